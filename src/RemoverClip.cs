/*
 * Small actions that end an effect: destroy this object, hide the parent, or reset an efectoPelea
 * through RestartNoTransform. Parent variants act on the direct parent, self variants on this
 * object.
 */
using UnityEngine;

public class RemoverClip : MonoBehaviour {

	void Remover(){
		Destroy (gameObject);
	}

	/// <summary>
	/// Only logs a message and changes nothing.
	/// </summary>
	void RemoverParent(){
		Debug.Log ("Child Debe ser removido");
	}

	void desabilitaParent(){
		Debug.Log ("Parent Debe ser removido");
		transform.parent.gameObject.SetActive(false);
	}

	void ReturnToPoolOnParent(){
		if (transform.parent.GetComponent<efectoPelea> ()) {
			transform.parent.GetComponent<efectoPelea> ().RestartNoTransform ();			
		}
	}

	void ReturnToPoolSelf(){
		if (transform.GetComponent<efectoPelea> ()) {
			transform.GetComponent<efectoPelea> ().RestartNoTransform ();			
		}
	}
	/// <summary>
	/// Acts only while the parent is active. It resets the parent's efectoPelea, if any, before
	/// deactivating the parent.
	/// </summary>
	void enabledParentNoTransform(){
        if (transform.parent.gameObject.activeSelf)
        {
            if (transform.parent.gameObject.GetComponent<efectoPelea>())
            {
                transform.parent.gameObject.GetComponent<efectoPelea>().RestartNoTransform();
            }
            transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as enabledParentNoTransform, but applied to this object instead of its parent.
    /// </summary>
    void enabledNoTransform()
    {
        if (transform.gameObject.activeSelf)
        {
            if (transform.gameObject.GetComponent<efectoPelea>())
            {
                transform.gameObject.GetComponent<efectoPelea>().RestartNoTransform();
            }
            transform.gameObject.SetActive(false);
        }
    }
}
