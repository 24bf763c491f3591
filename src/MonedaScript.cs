using UnityEngine;

public class MonedaScript : MonoBehaviour {
	public Animator animThis;
	// Use this for initialization
	void Start () {
		animThis = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Removes the coin's parent object, taking this object with it.
	/// </summary>
	void Destroy(){
		animThis.SetBool("colision",false);
		Destroy(gameObject.transform.parent.gameObject);
	}
}
