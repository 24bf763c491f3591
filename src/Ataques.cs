/*
 * Three attack slots, Ataque1 to Ataque3, with implicit values 0, 1 and 2.
 */
using UnityEngine;

public enum Ataques
{
	Ataque1,
	Ataque2,
	Ataque3
}
