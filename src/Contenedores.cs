/*
 * Holds a depth, a layer index and a name, and SetProperties writes all three onto the referenced
 * transform. It replaces only z in the position, sets the GameObject layer and renames the object.
 */
using UnityEngine;
using System;

[System.Serializable]
[ExecuteInEditMode]
public class Contenedores{
	

	
	public float LaZ;
	public int ELLayer;
	public string Nombre;

	private Transform objectReference;
	
	
	
	public Contenedores(float _z,int _layer,Transform _contenedor,string _nombre,Transform _objectReference){
		
		LaZ = _z;
		ELLayer = _layer;
		Nombre = _nombre;

		objectReference = _objectReference;
	}
	
	
	
	public void SetProperties(){
		objectReference.position = new Vector3(objectReference.position.x,objectReference.position.y,LaZ);
		objectReference.gameObject.layer = ELLayer;
		objectReference.name = Nombre;
	}
	
	
	
}
