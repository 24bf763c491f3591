/*
 * Phase lifecycle Inactive, Start, Action, Complete, numbered 0 to 3, with Inactive as the
 * default.
 */
using System;

public enum PhaseState
{
	Inactive,
	Start,
	Action,
	Complete
}
