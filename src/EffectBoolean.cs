/// <summary>
/// Sets a boolean attribute while its status effect lasts.
/// </summary>
[System.Serializable]
public class EffectBoolean : Effect 
{
	public AttrBooleanType targetAttr;
	public bool value;
}
