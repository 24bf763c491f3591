/*
 * Passes entry of the object named "RandallCC" to controlPuertaLaser: type 0 opens the door, type
 * 1 closes it, and other values do nothing.
 */
using UnityEngine;

public class TriggerPuertaLaser : MonoBehaviour {


	public ControlPuertaLaser controlPuertaLaser;

	public int type;

	void OnTriggerEnter(Collider col)
	{
		if (col.transform.name == "RandallCC")
		{
			if (type==0)
			{
				controlPuertaLaser.AbrirPuerta();
			}
			if (type==1)
			{
				controlPuertaLaser.CerrarPuerta();
			}
		}
	}

}
