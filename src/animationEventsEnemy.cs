/*
 * After animation each frame, loads for every child sprite a normal map named after its texture
 * and sets it as _NormalsTex on that child's material.
 */
using UnityEngine;
using System.Collections.Generic;

public class animationEventsEnemy : MonoBehaviour 
{
	private Animator anima;
	private AnimatorStateInfo stateInfo;

	public List<string> spriteSegmentCollection;

	// Use this for initialization
	void Start () 
	{
		anima = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void LateUpdate()
	{
		// The work repeats once per entry, so an empty spriteSegmentCollection means no normals
		// are assigned.
		foreach(string spriteSegment in spriteSegmentCollection)
		{
			for(int i = 0; i < transform.childCount; i ++)
			{
				// Every child needs a SpriteRenderer; children without a sprite are skipped, and
				// using .material gives each renderer its own material instance.
				SpriteRenderer sr = transform.GetChild(i).GetComponent<SpriteRenderer>();
				if(sr.sprite != null)
				{
					// The path depends on the texture's name.
					string normal = sr.sprite.texture.name + "_Normal";
					// For a texture named Hero and an animator whose parent is named Boss, the
					// path is Normals/Boss/Hero_Normal.
					string spriteRoute = "Normals/"+anima.transform.parent.name + "/" + normal;
					Texture2D texturaNormals = Resources.Load(spriteRoute) as Texture2D;
					transform.GetChild(i).GetComponent<SpriteRenderer>().material.SetTexture("_NormalsTex", texturaNormals);
				}
			}
		}

	}
	
	void FixedUpdate()
	{
	}

	void startAnima(string anim)
	{
	}
	
	void endAnima(string anim)
	{
	}

	void playSound(string name)
	{
	}
}
