/*
 * Collects the Rayo components found anywhere beneath this object into an array at start, then
 * switches them all on to close the door or all off to open it.
 */
using UnityEngine;

public class ControlPuertaLaser : MonoBehaviour
{
	public Transform[] lasers;
	private int countChilds;

	// Use this for initialization
	void Start ()
	{
		// Three slots, filled in depth-first order as GetLasers finds Rayo children.
		lasers = new Transform[3];
		GetLasers(transform);
	}
	private void GetLasers(Transform parent)
	{
		foreach (Transform child in parent)
		{
			Rayo rayoChild = child.GetComponent<Rayo>();
			
			if (rayoChild != null)
			{
				lasers[countChilds] = child;
				countChilds++;
			}
			
			// Recursing into every child collects Rayo objects at any depth, not only direct
			// children.
			GetLasers(child); 
		}
	}
	public void CerrarPuerta(){
		foreach (Transform laser in lasers) {
			Rayo rayoChild = laser.GetComponent<Rayo>();
			rayoChild.PrendeRayo();
		}
	}
	public void AbrirPuerta(){
		foreach (Transform laser in lasers) {
			Rayo rayoChild = laser.GetComponent<Rayo>();
			rayoChild.ApagaRayo();
		}
	}
}
