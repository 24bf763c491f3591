/*
 * Drives a barrier made of floor, middle and optional ceiling pieces: CloseDoor shows them and
 * OpenDoor hides them. Start copies the barrier's box collider size onto the wall object, then
 * calls one of the two depending on EncendidoEnStart. When usarComoPared is set, closing shows the
 * separate wall and turns off the barrier's collider, so the wall does the blocking. An optional
 * object is shown while the door is open and hidden while it is closed.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class EncounterDoorController : MonoBehaviour
{
    public List<Rayo> rayosPuerta = new List<Rayo>();

	[SerializeField]
	public GameObject miPared;
	public bool usarComoPared;
	public GameObject ActivateWhenDoorOpens;
	public bool EncendidoEnStart;

	float _minLocation = 0f;

	public GameObject baseTecho;
    public GameObject barreraTecho;
    public GameObject barrera;
    public GameObject barreraPiso;
	public GameObject basePiso;

    [Range(0.1f, 10f)]
    public float altura = 1f;

	public bool activateTop = false;

    public float Direction
    {
        get
        {
            // A negative x scale gives -1; any other value, including 0, gives 1.
            return transform.localScale.x >= 0 ? 1.0f : -1.0f;
        }
    }

    public bool ajusteAutomatico = true;

    public float OnContactLocationActivateWhenDoorCloses
    {
        get { return _minLocation; }
    }

    // Start is called before the first frame update
    void Start()
    {
		// Copying the size keeps the wall's box matching the barrier when usarComoPared swaps one
		// for the other.
		miPared.GetComponent<BoxCollider> ().size = barrera.GetComponent<BoxCollider> ().size;

		if (!EncendidoEnStart)
		{
			// Without activateTop, the ceiling base is hidden on both branches.
			if (!activateTop)
			{
				baseTecho.SetActive(false);
			}
			OpenDoor ();
		}
		else 
			{
				if (!activateTop)
				{
					baseTecho.SetActive(false);
				}
				CloseDoor ();
			}
	}

    /// <summary>
    /// Linear map from scale to position; for example, scale 1 gives 2.9646657 - 2.042333 =
    /// 0.9223327.
    /// </summary>
    public float GetDoorPosition(float scale)
    {
        return (2.9646657f * scale) - 2.042333f; 
    }

    // Update is called once per frame
    void Update()
    {
        
	}
		
    public void CloseDoor()
    {

		barreraPiso.SetActive (true);
        barrera.SetActive(true);
        
		if (activateTop)
		{
        	barreraTecho.SetActive(true);
		}

        if (usarComoPared)
        {
			
            barrera.GetComponent<BoxCollider>().enabled = false;
            miPared.SetActive(true);

        }
        else
        {
            miPared.SetActive(false);
			barrera.GetComponent<Collider> ().enabled = true;
        }

		if (ActivateWhenDoorOpens != null) 
		{
			ActivateWhenDoorOpens.SetActive (false);
		}

    }

    public void OpenDoor()
    {
		barreraPiso.SetActive (false);
        barrera.SetActive(false);

		if (activateTop)
		{
			barreraTecho.SetActive(false);
		}
		barrera.GetComponent<Collider>().enabled = false;
		miPared.SetActive(false);
		if (ActivateWhenDoorOpens != null) 
		{
			ActivateWhenDoorOpens.SetActive (true);
		}
    }
}
