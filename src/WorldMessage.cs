/*
 * Shows text at a world position, then hides itself after timeOnScreen seconds by deactivating its
 * object.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class WorldMessage : MonoBehaviour 
{
	public TextMeshPro mainMessage;

    void Start()
    {
        HideMessage();
    }
	public void ShowMessage(Vector3 messagePosition,string mainMessageText,float timeOnScreen)
	{
        mainMessage.text = mainMessageText;
		transform.position = messagePosition;
        gameObject.SetActive(true);
		// Restarting the timer gives a new message its full time, even if an earlier one was still
		// showing.
		StopCoroutine("WaitToHide");
		StartCoroutine("WaitToHide",timeOnScreen);
	}	
	
	IEnumerator WaitToHide(float timeOnScreen)
	{
		yield return new WaitForSeconds(timeOnScreen);
		HideMessage();
	}
	
	public void HideMessage()
	{
		gameObject.SetActive(false);
	}

}
