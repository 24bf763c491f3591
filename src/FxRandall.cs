using UnityEngine;

public class FxRandall : MonoBehaviour {

	public int [] frameShow;
	public Vector3 position = Vector3.zero;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroys the whole effect GameObject, not only this component.
	/// </summary>
	void Destroyer()
	{
		Destroy(gameObject);
	}
}
