/*
 * Enumerates character movement states and modes for carrying movement into jumps.
 */
using System;
using UnityEngine;

[Serializable]
public enum CharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
    Jumping
}

[Serializable]
public enum MovementTransferOnJump
{
	None,
	InitTransfer,
	PermaTransfer,
	PermaLocked
}
