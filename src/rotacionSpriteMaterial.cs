using UnityEngine;

public class RotacionSpriteMaterial : MonoBehaviour {
	public ParticleSystemRenderer ps;
	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystemRenderer> ();
		UnityEngine.Debug.Log("medida: " + ps.material.GetTextureScale("_MainTex"));
		Vector2 medida = ps.material.GetTextureScale("_MainTex");
		// Negating Y flips the texture vertically. Renderer.material gives this renderer its own
		// copy, so the shared material is unchanged.
		ps.material.SetTextureScale("_MainTex",new Vector2(medida.x,-medida.y));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
