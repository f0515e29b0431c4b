/*
 * Serializable enum with three members: INSTANT, OVERTIME and PERMANENT.
 */
using System;

[Serializable]
public enum StatusEffectDurationType
{
	INSTANT,
	OVERTIME,
	PERMANENT
}
