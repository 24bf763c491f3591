/*
 * Holds sprite and other transform lists; a static helper creates a named GameObject with this
 * component, and GeneraListSprites has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerfilColorSystem : MonoBehaviour {
	public List<Transform> SpritesList = new List<Transform>();
	public List<Transform> FerrsList = new List<Transform>();
	static void InstantatePerfilColor () {
		GameObject perfilColorSystem = new GameObject("Perfil Color System");
		perfilColorSystem.AddComponent<PerfilColorSystem>();
		
	}
	public void GeneraListSprites () {

	}
}
