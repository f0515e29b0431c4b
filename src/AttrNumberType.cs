/*
 * Serializable number attribute kinds, mirrored into the health and moveSpeed fields.
 */
using System;

[Serializable]
public enum AttrNumberType
{
	HEALTH,
	MOVESPEED
}
