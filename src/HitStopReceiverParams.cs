/*
 * Bundles a reaction object, an integer id and four boolean flags.
 */
using UnityEngine;

public class hitStopReceiverParams
{ 
	public PeleaReacciones.reactionObject reaction;
	public int idInfoReaccion;
	public bool electricidad;
	public bool veneno;
	public bool fuego;
	public bool humo;
} 
