using UnityEngine;

/// <summary>
/// It has no fields or behaviour; GetComponent finding it is all it offers.
/// </summary>
public class CanvasObjetos : MonoBehaviour {

	public CanvasObjetos(){
	}
	
}// fin clase
