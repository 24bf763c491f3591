/*
 * Internal enum of four values; Nada comes first, so it is the default 0.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

internal enum CARPETASPREFABS
{
	Nada,
	Arboles,
	GamePlay,
	Prop
}
