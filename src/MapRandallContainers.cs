/*
 * On each enable, fills two UI texts with the character's quarter life count and quarter mental
 * power count, each multiplied by four and prefixed with "0".
 */
using UnityEngine;

public class MapRandallContainers : MonoBehaviour {

	public UnityEngine.UI.Text currentHeartsInternal;
	public UnityEngine.UI.Text currentMentalInternal;

	void OnEnable(){
		// For example, a count of 3 gives 4 × 3 = 12 and shows "012".
		string currentHearts = "0" + (4f*RandallGame.Instance.CharData.QuarterLifeCount).ToString();
		string currentMental = "0" + (4f*RandallGame.Instance.CharData.QuarterMentalPowerCount).ToString();
		currentHeartsInternal.text = currentHearts;
		currentMentalInternal.text = currentMental;
	}

	void Update () {
		
	}


}
