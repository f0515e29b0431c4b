/*
 * Serializable enum with two members, SUM and MULTIPLY, for Unity serialization.
 */
using System;

[Serializable]
public enum EffectNumberType
{
	SUM,
	MULTIPLY
}
