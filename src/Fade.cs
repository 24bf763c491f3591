/*
 * Static front end to one screen-covering MeshCollection, which Awake stores so the static methods
 * can reach it. The methods set full or zero alpha, or start a fade. IsFading turns true when a
 * fade starts, and Update clears it once the collection stops fading.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{

	public	MeshCollection	meshCollection;
	public	static MeshCollection	mcStatic;

	public	static bool IsFading;

	void	Awake () 
	{
		mcStatic = meshCollection;
	}

	void	Start ()
	{
		IsFading = false;
	}

	void	Update ()
	{
		if (IsFading && !meshCollection.isFading)
			IsFading = false;
	}

	public	static void SetBlackScreen ()
	{
		mcStatic.SetAlpha (1f);
	}

	public	static void SetTransparentScreen ()
	{
		mcStatic.SetAlpha (0f);
	}


	public	static void FadeIn ()
	{
		mcStatic.FadeIn ();
		IsFading = true;
	}

	public	static void FadeOut ()
	{
		mcStatic.FadeOut ();
		IsFading = true;
	}
}
