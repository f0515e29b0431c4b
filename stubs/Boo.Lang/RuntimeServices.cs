// Stand-in of Boo's runtime library: the truth test that the status-effect scripts use.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool ToBool(object value)
		{
			// Boo's truth: null is false, a bool is itself.
			if (value is bool)
			{
				return (bool)value;
			}
			return value != null;
		}
	}
}
