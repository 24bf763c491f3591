/*
 * Gives every sprite under this object, including its own, one new random opaque colour when
 * ACambiarColor is called; the empty Start and FixedUpdate do nothing.
 */
using UnityEngine;

public class CambioColor : MonoBehaviour
{
	void Start ()
	{
			
	}	
	
	void FixedUpdate ()
	{
	
	}
	
	public void ACambiarColor()
	{
		Transform[] allChildren = this.GetComponentsInChildren<Transform>();
		

		foreach ( Transform child in allChildren )
		{	
			if(child.GetComponent<SpriteRenderer>())
			{
				// Red, green and blue are each drawn from 0 to 1, with alpha fixed at 1.
				SpriteRenderer renderer = child.GetComponent<SpriteRenderer>();
				float r = Random.Range(0f,1f);
				float g = Random.Range(0f,1f);
				float b = Random.Range(0f,1f);				
				Color randomColor = new Vector4(r,g,b, 1f);
				renderer.color = new Vector4(r,g,b, 1f);
			}
		}

	}	
}
