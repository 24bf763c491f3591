/*
 * Reparents this object under the EncounterController instance when it starts.
 */
using UnityEngine;

public class ShowRecolectorDeadBody : MonoBehaviour
{

	void Start ()
	{
	    this.transform.parent = EncounterController.Instance.transform;
	}
}
