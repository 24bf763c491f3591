/*
 * Gathers every RandomColorIntensity under this object's parent, then stops and disables them at
 * start. A trigger can later switch the whole group on or off together.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableDisableCentral : MonoBehaviour {

	List<RandomColorIntensity> listaElementos; 
	private RandomColorIntensity _element;

	// Use this for initialization
	void Start () {
		listaElementos = new List<RandomColorIntensity>();
		
		// GetComponentsInChildren includes the parent itself, so the parent, this object's
		// siblings and all their descendants are searched.
		Transform[] _allChildren = transform.parent.GetComponentsInChildren<Transform>();	

		foreach( Transform _child in _allChildren ){
			_element = _child.GetComponent<RandomColorIntensity>();
			if( _element != null ){
				_element.stopComponent();
				_element.enabled = false;
				listaElementos.Add(_element);
			}				
			_element = null;
		}
	}

	public void processAction( bool status ){
		for(int i = 0; i < listaElementos.Count; i++) {
			listaElementos[i].enabled = status;
			if(status) {
				listaElementos[i].initComponent();
			} else {
				listaElementos[i].stopComponent();
			}
		}
	}

}
