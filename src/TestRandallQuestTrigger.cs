/*
 * A test trigger that starts or finishes the quest on its own components when RandallCC enters.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TestRandallQuestTrigger : MonoBehaviour {
	
	void Start () {
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// Set as a trigger so that OnTriggerEnter fires.
		boxCollider.isTrigger = true;
	}
	
	protected void OnTriggerEnter(Collider col) {
		if(col.name == "RandallCC")
		{
			Debug.Log("Randall Enter Quest Test TRIGGER");
			TryDoQuestAction ();
		}
	}

	private void TryDoQuestAction()
	{
		RandallQuestGiver questGiver;
		// The assignment inside the if relies on Unity's object-to-bool conversion; a giver takes
		// precedence over a finisher.
		if (questGiver = this.gameObject.GetComponent<RandallQuestGiver>()) 
		{
			Debug.Log("Starting quest: " + questGiver.QuestName);
			questGiver.StartQuest();
			return;
		}
		
		RandallQuestFinisher questFinisher;
		if (questFinisher = this.gameObject.GetComponent<RandallQuestFinisher>()) 
		{
			Debug.Log("Finishing quest: " + questFinisher.QuestName);
			questFinisher.CompleteQuestObjectives();
			return;
		}
	}
}
