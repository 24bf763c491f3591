/*
 * Runs a fighting tutorial: entry by the non-spider player's hurt box starts the encounter, the
 * opening cinematic, a repeating instruction dialog and the check loop. checkCurrentAction waits
 * for the first enemy to enter a reaction, then matches the player's blows during it against the
 * current action's golpes in order. A completed combo counts a try; three tries move to the next
 * action, and a completed combo on the last action ends the tutorial with the final cinematic.
 * openDialog and checkCurrentAction share the current action through currentActionCount.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialManager: MonoBehaviour {
	public bool isTutorialActive;
	public EncounterObject encounterController;

	public TriggerCinematic cinematicaInicial;
	public TriggerCinematic cinematicaFinal;

	public DialogoTutorial dialogoInstrucciones;
	public AccionTutorial[] acciones;

	private int currentActionCount = 0;
	private bool tutorialTriggered = false;

	void Start()
	{
		dialogoInstrucciones.setTransform();
		// Resets the first action; each later one is reset when it becomes current.
		CurrentAction.tries = 0;
	}

	public IEnumerator checkCurrentAction()
	{
		EnemyStateControllerBase enemy = EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>();
		// Waits for the enemy to enter a reaction; all counting happens within a single reaction.
		while(!enemy.bodyController.reactionActive)
		{
			yield return new WaitForFixedUpdate();
		}

		int golpesCount = 0;
		while(enemy.bodyController.reactionActive)
		{
			if(EncounterController.Instance.ThePlayerController.currentGolpe != null)
			{
				if(golpesCount < CurrentAction.golpes.Length)
				{
					if(EncounterController.Instance.ThePlayerController.currentGolpe.NAME == CurrentAction.golpes[golpesCount])
					{
						golpesCount++;
					} else if(golpesCount == 0){
						closeDialog();
						yield return new WaitForSeconds(1f);
						StartCoroutine("openDialog");
					}
				} else{
					// Reached on the next step with a current blow after all golpes matched; e.g.
					// golpes of length 2 needs two matching blows first.
					CurrentAction.tries++;
					closeDialog();
					yield return new WaitForSeconds(1f);
					if (currentActionCount < acciones.Length - 1)
					{
						// Three completed tries advance to the next action; fewer repeat the same
						// instruction.
						if(CurrentAction.tries >= 3)
						{
							currentActionCount++;
							CurrentAction.tries = 0;
						}
						yield return new WaitForSeconds(1f);
						StartCoroutine("openDialog");
						break;
					}
					// On the last action a completed try ends the tutorial once the reaction is
					// over.
					isTutorialActive = false;
				}
			}

			yield return new WaitForFixedUpdate();
		}
		// Restarted for each new reaction while the tutorial is active.
		if(isTutorialActive)
		{
			StartCoroutine("checkCurrentAction");
		} else{
			startFinalCinematic();
		}
	}

	public void startFinalCinematic()
	{
		// Stops the dialog and check loops before the final cinematic.
		StopAllCoroutines();
		closeDialog();
		StartCoroutine("finalCinematic");
	}

	public IEnumerator finalCinematic()
	{
		yield return new WaitForSeconds(1f);
		cinematicaFinal.StartCinematic();
	}

	void OnTriggerEnter(Collider col)
	{
		if(!tutorialTriggered && col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider)
		{
			tutorialTriggered = true;
			EncounterController.Instance.startEncounter(encounterController.EncounterId);
			startTutorial();
		}
	}

	public void startTutorial()
	{
		isTutorialActive = true;
		cinematicaInicial.StartCinematic();
		StartCoroutine("openDialog");
		StartCoroutine("checkCurrentAction");
	}

	public IEnumerator openDialog()
	{
		// Holds the first instruction until the opening cinematic's object is inactive.
		while(cinematicaInicial.gameObject.activeInHierarchy)
		{
			yield return new WaitForFixedUpdate();
		}
		DialogoInstrucciones.showDialog(CurrentAction.dialogText, dialogoInstrucciones.dialogPos, Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual.ID, dialogoInstrucciones.timeOnScreen);
		float seconds = 0;
		while(seconds <= dialogoInstrucciones.timeOnScreen)
		{
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}
		seconds = 0;
		while(seconds <= dialogoInstrucciones.dialogCooldown)
		{
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}
		// Restarts itself, so the instruction reappears every timeOnScreen plus dialogCooldown,
		// e.g. 4 s plus 2 s gives about every 6 s, until closeDialog stops it.
		StartCoroutine("openDialog");
	}

	public void closeDialog()
	{
		StopCoroutine("openDialog");
		dialogoInstrucciones.dialogo.StartCoroutine("hideDialog");
	}

	public DialogController DialogoInstrucciones
	{
		get
		{
			return dialogoInstrucciones.dialogo;
		}
	}

	public AccionTutorial CurrentAction
	{
		get
		{
			// Indexes acciones by currentActionCount, so acciones must hold at least one entry.
			return acciones[currentActionCount];
		}
	}
}

[System.Serializable]
public class AccionTutorial
{
	public string dialogText;
	public string[] golpes;

	private bool done;

	/// <summary>
	/// Completed-combo count for this action, reset to 0 when the action becomes current.
	/// </summary>
	public int tries = 0;

	public bool Done
	{
		get
		{
			return done;
		}
		set
		{
			done = value;
		}
	}


}

[System.Serializable]
public class DialogoTutorial
{
	public DialogController dialogo;
	public Transform dialogPos;
	public float timeOnScreen;
	public float dialogCooldown;

	public void setTransform()
	{
		dialogo.gameObject.transform.position = dialogPos.position;
	}
}
