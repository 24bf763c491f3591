/*
 * Acts as parent of the fragments of a breakable object. InitBreak activates every BajadaExplosion
 * child and starts InitExplosionGrafica. That coroutine spawns an optional fire effect, waits
 * briefly, counts the fragments and starts each one's motion. For a resettable object, each
 * fragment later calls ResetablePiecesCountdown, and the report that brings the count to zero
 * returns the container to its recorded parent, local position and scale, then hides it.
 */
using UnityEngine;
using System.Collections;

public class ExplosionContenedor : MonoBehaviour {

	public bool ResetableObject = false;

	/// <summary>
	/// Set from outside before the break and applied when the count reaches zero.
	/// </summary>
	Vector3 _originalPosition = new Vector3();
	public Vector3 OriginalPosition
	{
		get{return _originalPosition;}
		set{_originalPosition = value;}
	}

	Transform _originalParent;
	public Transform OriginalParent
	{
		get{return _originalParent;}
		set{_originalParent = value;}
	}
	public GameObject explosionFuego;
	Vector3 originalScale = new Vector3();
	void Start()
	{
		originalScale = transform.localScale;
	}

	public void InitBreak()
	{
		foreach(Transform child in transform)
		{
			if(child.GetComponent<BajadaExplosion>())
			{
				child.gameObject.SetActive(true);
			}
		}
		StartCoroutine("InitExplosionGrafica");
	}
	int totalPieces;
	public void ResetablePiecesCountdown()
	{
		// With 4 fragments started, the fourth report restores and hides the container.
		totalPieces--;
		if(totalPieces <= 0)
		{
			transform.parent = _originalParent;
			transform.localPosition = _originalPosition;
			transform.localScale = originalScale;
			gameObject.SetActive(false);
		}
	}
	public IEnumerator InitExplosionGrafica()
	{
		if(explosionFuego != null)
		{
			GameObject explosionFuegoClone = Instantiate(explosionFuego, transform.position, transform.rotation) as GameObject;
			explosionFuegoClone.transform.parent = transform;
		}
		// WaitForSeconds always yields at least one frame, so fragments activated in InitBreak
		// have run Start, which sets the fields SetCorrutins uses, before the calls below.
		yield return new WaitForSeconds(0.05f);
		// Counted here, while starting each fragment, so the countdown matches the fragments
		// actually launched.
		totalPieces = 0;
		foreach(Transform hijo in transform)
		{
			if(hijo.GetComponent<BajadaExplosion>())
			{
				totalPieces++;
				hijo.gameObject.SetActive(true);
				hijo.GetComponent<BajadaExplosion>().SetCorrutins();
			}
		}

		int totalHijos = 0;
		int tot = transform.childCount;
		if(!ResetableObject)
		{
			while(true)
			{
				foreach(Transform hijo in transform)
				{
					if(hijo.GetComponent<BajadaExplosion>())
					{
						totalHijos++;
					}
					if(totalHijos == 0)
					{
						break;
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
