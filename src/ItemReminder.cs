using UnityEngine;
using System.Collections;

public class ItemReminder : MonoBehaviour {

	public RandallCharItems ItemToRemind;
	public DialogController dialog;
	public string text;
	public float duration;

	TeletransportadorLocal teleporter;

	void Start()
	{
		teleporter = GetComponent<TeletransportadorLocal> ();
	}

	/// <summary>
	/// If the item is already owned, this ends after 0.1 s. Otherwise the dialog is shown for
	/// duration seconds and then hidden.
	/// </summary>
	public IEnumerator showDialog()
	{

		if (RandallGame.Instance.CharData.HasItem(ItemToRemind))
		{
			yield return new WaitForSeconds (0.1f);
			yield break;
		}else
		{
			ActivateDialog();
			yield return new WaitForSeconds (duration);
			dialog.gameObject.SetActive (false);
		}
		
	}

	public void ActivateDialog()
	{
		// Activated first: an inactive bubble's Awake finds its text and hides it (scale zero), so the text and the
		// scale are set after it.
		dialog.gameObject.SetActive(true);
		dialog.setText(text);
		dialog.ShowDialogNow();
	}

}
