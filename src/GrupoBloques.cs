/*
 * Polls each fixed step until activate is set. It then calls Detected on each block in array
 * order, with delayEntreBloques seconds between calls. Polling ends at the first activation, so
 * the sequence runs once.
 */
using UnityEngine;
using System.Collections;

public class GrupoBloques : MonoBehaviour 
{
	public ChompBlocks[] bloques;
    public bool activate;
    public float delayEntreBloques = 0.3f;

	// Use this for initialization
	void Start () 
    {
        StartCoroutine("esperandoActivacion");   	
	}

    // Update is called once per frame
    void Update () 
    {
	
	}

    IEnumerator esperandoActivacion()
    {
        while (true)
        {
            if (activate)
            {
                StartCoroutine("activarBloques");
                break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

	public IEnumerator activarBloques()
    {
        for (int i = 0; i < bloques.Length; i++)
        {
            activaBloque(i);
			
			// The delay also follows the last block before the coroutine ends.
			yield return new WaitForSeconds (delayEntreBloques);
        }
    }

	public void activaBloque (int i) {
		bloques[i].Detected();
	}
}
