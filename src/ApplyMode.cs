/*
 * Serializable enum; reapplication of temporary number effects skips any effect whose mode is
 * LEAVE.
 */
using System;

[Serializable]
public enum ApplyMode
{
	ENTRY,
	TICK,
	LEAVE
}
