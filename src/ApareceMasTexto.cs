/*
 * Reveals the texts in textos one at a time. Start makes every entry fully transparent.
 * MuestraTextos, if the array is not empty, starts a chain of coroutines: each waits delayTextos
 * seconds, makes the current text opaque, advances indice and starts the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ApareceMasTexto : MonoBehaviour {

	public float delayTextos;
	public Text[] textos;
	private int indice;
	public Text textoCurrent;
	// Use this for initialization
	void Start () {
		foreach (Text _texto in textos) {
			
			
			Color colorTexto =_texto.color;
			colorTexto.a = 0f;
			_texto.color = colorTexto;
		}

		indice = 0;
	}
	public void MuestraTextos ()
	{
		if(textos.Length>0){
			textoCurrent = textos [0];
			StartCoroutine (ShowTexto ());
		}
	}
	IEnumerator ShowTexto ()
	{
		yield return new WaitForSeconds (delayTextos);

		
		Color colorTexto = textoCurrent.color;
		colorTexto.a = 1f;
		textoCurrent.color = colorTexto;

		indice ++;

		if (indice < textos.Length) {
			textoCurrent = textos[indice];
			StartCoroutine (ShowTexto ());
		}
	}
}
