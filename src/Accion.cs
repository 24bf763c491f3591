/*
 * Two-value enum with Encender as default 0 and Apagar as 1.
 */
using UnityEngine;

public enum Accion
{
	Encender,
	Apagar
}
