/*
 * Fires every ExplosionFinalDelay in ListaExplosiones as one round. It waits 0.05 s, starts them
 * all, then checks each physics step until none reports Started, and then starts the next round.
 * The loop runs for as long as the component does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlExplosionFinal : MonoBehaviour
{
	public List<ExplosionFinalDelay> ListaExplosiones;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("FinalBang");
	}


	IEnumerator FinalBang ()
	{
		// True means a new round is fired on the next pass.
		bool doAgain = true;

		while (true) {
			if (doAgain) {
				yield return new WaitForSeconds (0.05f);
				doAgain = false;

				for (int i = 0; i <ListaExplosiones.Count; i++) {
					ListaExplosiones [i].initAnimation ();
				}
			}

			// doAgain goes back to true only if no explosion is still Started. Any one still
			// running holds the next round back.
			doAgain = true;
			for (int i = 0; i <ListaExplosiones.Count; i++) {
				if (ListaExplosiones [i].Started) {
					doAgain = false;
					break;
				}
			}

			yield return new WaitForFixedUpdate ();
		}
	}
}
