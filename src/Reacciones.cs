/*
 * Holds an editable list of reaction entries, each tying a reaccionName to an id, four phase
 * integers, knockdown recovery flags and times, and an optional effect object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Reacciones : MonoBehaviour {

    public List<ClassReaccion> ReaccionObj = new List<ClassReaccion>(1); 
	
	void AddNew()   { ReaccionObj.Add(new ClassReaccion()); }
	void Remove(int index) { ReaccionObj.RemoveAt(index);   }
	 
	[System.Serializable] public class ClassReaccion
	{		
		public reaccionName name;
		public int id;
		public int Fase1;
		public int Fase2;
		public int Fase3;
		public int Fase4;		
		public bool useKD;
		public bool KDDownRecovery;
		public float KDDownRecoveryTime;
		public bool KDUpRecovery;
		public float KDUpRecoveryTime;
		public GameObject fxAnimaReaction;		
	}

	/// <summary>
	/// Unity stores these as integers, so inserting members before existing ones shifts saved
	/// values, including PeleaReacciones.reactionObject.reaccionAnima.
	/// </summary>
	public enum reaccionName
	{
		Overhead,
		Face1,
		Face2,
		Face3,
		Torso1,
		Torso2,
		Torso3,
		Legs1,
		Legs2,
		Crouch1,
		Crouch2,
		Trip1,
		Trip2,
		Crumple,
		GrabDash,
		GrabGround,
		Mental,
		Face1Escudo,
		Rocks,
		vsEscudo,
		Nada}
	;

}
