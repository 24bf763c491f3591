/*
 * Watches the falling drop's trigger. While a fall is armed, contact with objects named Piso,
 * Pared, ParedPlataforma or starting with Chunk counts as a landing and calls AcidDrop.StopDrop to
 * splash.
 */
using UnityEngine;
using System.Collections;

public class AcidDropAnimation : MonoBehaviour {

	public	AcidDrop acidDrop;

	/// <summary>
	/// Set through SetFall by DropAcid and cleared on landing, so one fall yields one splash.
	/// </summary>
	bool	isFalling					= false;

	// Use this for initialization
	void	Start ()
	{
	
	}

	// Update is called once per frame
	void	Update ()
	{
	
	}

	public	void	SetFall ()
	{
		isFalling = true;
	}

	public	void	CancelFall ()
	{
		isFalling = false;
	}

	void	OnTriggerEnter (Collider other)
	{
		if (isFalling)
		{
			if (other.gameObject.name.Equals ("Piso") || other.gameObject.name.Equals ("Pared")
				|| other.gameObject.name.Equals ("ParedPlataforma") || IsChunk (other.gameObject.name))
			{
				acidDrop.StopDrop (true);

				StartCoroutine (WaitForAnimation ());
			}
		}
	}

	IEnumerator	WaitForAnimation ()
	{
		// Clearing the flag first makes later contacts during the splash ignored; after 1 s an
		// auto drop has RestartDrop called.
		isFalling = false;
		yield return new WaitForSeconds (1f);
		if (acidDrop.AutoAcidDrop)
			acidDrop.RestartDrop ();
	}

	bool	IsChunk (string otherName)
	{
		// Names shorter than 6 characters are rejected before Substring runs, so "Chunk" alone
		// never matches while "Chunk1" does.
		if (otherName.Length < 6)
			return (false);
		if (otherName.Substring (0, 5).Equals ("Chunk"))
			return (true);
		return (false);
	}
}
