using UnityEngine;

public class BombActivador : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Needs bombaCarcelero on the parent; detonates only on "hurtBox_a" while puedeChocar is true.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "hurtBox_a" && transform.parent.gameObject.GetComponent<bombaCarcelero>().puedeChocar)
		{
			transform.parent.gameObject.GetComponent<bombaCarcelero>().initExplote ();
		}
	}
}
