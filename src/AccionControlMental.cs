/*
 * Three actions, CaminaIzquierda, CaminaDerecha and Pararse, numbered 0 to 2 in order.
 */
using UnityEngine;

public enum AccionControlMental
{
	CaminaIzquierda,
	CaminaDerecha,
	Pararse
}
