/*
 * Extends TileMapLedgeDetector with transforms and serialisable point lists, split into internal
 * or external and above or below. The class declares data only and overrides none of the base
 * hooks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TileMapLedgePrinter : TileMapLedgeDetector
{ 
	public Transform LedgeRigth, LedgeLeft, Paredes, ContentLedges, ContentParedes;



	[Serializable]
	public class Punto 
	{
		public LedgeType ledgeType;
		public Vector3 location, direction;
	}

	public List<Punto> puntosInternosAbajo = new List<Punto>();
	public List<Punto> puntosExternosAbajo = new List<Punto>();

	public List<Punto> puntosInternosArriba = new List<Punto>();
	public List<Punto> puntosExternosArriba = new List<Punto>();

	public List<Punto> puntosAbajo = new List<Punto>();


	private Punto puntoX;


	string lado = string.Empty;

}
