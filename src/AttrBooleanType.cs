/*
 * Serializable boolean attribute kinds; STUN drives the unit's stun notification.
 */
using System;

[Serializable]
public enum AttrBooleanType
{
	STUN
}
