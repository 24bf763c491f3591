/*
 * Picks the station a platform heads to after reaching a crossing. It uses the X pair when
 * Horizontal is set and the Y pair otherwise.
 */
using UnityEngine;

public class StationCross : MonoBehaviour {

	public Station Xaxis1;
	public Station Xaxis2;
	public Station Yaxis1;
	public Station Yaxis2;

	public bool Horizontal = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public Station CalculateNextPath(Station comeFrom){

		// Arriving from one end of the active pair returns the other end. Arriving from any other
		// station returns the first end, Xaxis1 or Yaxis1.
		if(Horizontal){
			if(comeFrom == Xaxis1){
				return Xaxis2;
			}else if(comeFrom == Xaxis2){
				return Xaxis1;
			}else if(comeFrom != Xaxis2 && comeFrom != Xaxis1){
				return Xaxis1;
			}
		}else{

			if(comeFrom == Yaxis1){
				return Yaxis2;
			}else if(comeFrom == Yaxis2){
				return Yaxis1;
			}else if(comeFrom != Yaxis2 && comeFrom != Yaxis1){
				return Yaxis1;
			}
		}
		print ("llego aca");
		return comeFrom;

	}
}
