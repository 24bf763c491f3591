/*
 * Every LateUpdate, builds the path "Normals/" + parent name + "/" + sprite texture name with
 * COLOR replaced by NORMAL. It loads that texture from Resources into the material's _NormalsTex,
 * so the normal map follows each sprite frame. A missing resource sets null.
 */
using UnityEngine;

public class animationEvents : MonoBehaviour {
	
	private Animator anima;
	private AnimatorStateInfo stateInfo;
	// Use this for initialization
	void Start () {
		anima = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate(){
		string texColor = GetComponent<SpriteRenderer>().sprite.texture.name;
		string normalPath = "Normals/" + transform.parent.name + "/" +texColor.Replace("COLOR","NORMAL");
		Texture2D Tex2D;
		Tex2D = Resources.Load(normalPath) as Texture2D;
		GetComponent<SpriteRenderer>().material.SetTexture("_NormalsTex", Tex2D);
	}
	
	void FixedUpdate(){
	}
	
	void startAnima(string anim){ 
	}
	
	void endAnima(string anim){ 
	}
	
	void playSound(string name){
	}
}
