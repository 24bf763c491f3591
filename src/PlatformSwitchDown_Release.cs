/*
 * Drives the MovingPlatform entries in pltaformas while the collider named or tagged "RandallCC"
 * is inside the trigger. Entering calls SwitchPointsToTravel with tipoSwitchRelease, staying keeps
 * each platform on with its index, and leaving turns each off.
 */
using UnityEngine;




public class PlatformSwitchDown_Release : MonoBehaviour {

public TiposDeSwitchRelease tipoSwitchRelease = TiposDeSwitchRelease.Ida_Y_Vuelta;

	public Transform[] pltaformas;
	
	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerEnter (Collider col)
	{
		if((col.name == "RandallCC" || col.tag == "RandallCC") || col.name == "RandallCC"){
			
			int iCont=0;
			foreach (Transform child in pltaformas) {
				if(child.GetComponent<MovingPlatform>()){
					// Called once per entry event, before OnTriggerStay begins turning the
					// platforms on.
					child.GetComponent<MovingPlatform>().SwitchPointsToTravel(tipoSwitchRelease); 
				}
			}
		}
	}

	void OnTriggerStay (Collider col)
	{
		
		if((col.name == "RandallCC" || col.tag == "RandallCC") || col.name == "RandallCC"){
			int iCont=0;
			foreach (Transform child in pltaformas) {
				if(child.GetComponent<MovingPlatform>()){
					// Reasserted on every physics step while the collider stays inside, so a
					// platform turned off elsewhere is switched back on.
					child.GetComponent<MovingPlatform>().encendido = true;
					child.GetComponent<MovingPlatform>().indicePlataforma = iCont;
				}
				iCont++;
			}
		}
		
	}

	void OnTriggerExit (Collider col)
	{
		
		if((col.name == "RandallCC" || col.tag == "RandallCC") || col.name == "RandallCC"){
			int iCont=0;
			foreach (Transform child in pltaformas) {
				if(child.GetComponent<MovingPlatform>()){
					// Leaving stops every platform, so they run only while the collider is inside.
					child.GetComponent<MovingPlatform>().encendido = false;
					child.GetComponent<MovingPlatform>().indicePlataforma = iCont;
				}
				iCont++;
			}
		}
		
	}


}
