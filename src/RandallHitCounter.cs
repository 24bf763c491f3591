/*
 * Counts a combo of landed hits and shows it as two digit images. Callers bracket each attack with
 * StartHit and EndHit under a name, and call VerifyHit in between if the attack connects. EndHit
 * then grows the combo or, for a miss, resets it. Update hides the counter after timeToHide
 * seconds with no new landed hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallHitCounter : MonoBehaviour
{
	private const string HitTextMessage = " Hit Combo!";

	public GameObject hitText;
	public GameObject hitsText;

	public RandallHitCounterNumber num0;
	public RandallHitCounterNumber num1;

	public int hitCounterStart = 2;
	public float timeToHide = 0.5f;

	// All internal data
	private float hitTime;
	private int hitCount;
	/// <summary>
	/// Per attack name, whether the current attack has connected since StartHit.
	/// </summary>
	private Dictionary<string, bool> currentHits;

	#region MonoBehaviour

	public void Start()
	{
		HideCounter();
		currentHits = new Dictionary<string, bool>();
	}

	public void Update()
	{
		if (hitTime > 0)
		{
			hitTime -= Time.deltaTime;

			if (hitTime <= 0)
			{
				HideCounter();
			}
		}
	}

	#endregion

	#region Public Methods

	public void StartHit(string hitName)
	{
		if (!currentHits.ContainsKey(hitName))
		{
			currentHits.Add(hitName, false);
		}
		else
		{
			currentHits[hitName] = false;
		}
	}

	public void VerifyHit(string hitName)
	{
		if (currentHits.ContainsKey(hitName))
		{
			currentHits[hitName] = true;
		}
	}

	public void EndHit(string hitName)
	{
		if (!currentHits.ContainsKey(hitName))
			return;

		bool hasHit = currentHits[hitName];

		if (hasHit)
		{
			hitTime = timeToHide;
			hitCount++;

			if (hitCount >= hitCounterStart)
			{
				ShowHitNumber(hitCount);
			}

			// Every five hits heal the player a little
			if (hitCount % 5 == 0)
			{
				// On every fifth hit the player gets 10% of maximum life, capped at the maximum:
				// max 100 and life 95 gives 100. The healing effect plays only when life was below
				// the maximum.
				float life = EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue;
				float maxLife = EncounterController.Instance.ThePlayerController.LifeGauge.CurrentMaxValue;

				if (life < maxLife)
				{
					EncounterController.Instance.GenerateHealingEffect(null);
				}

				life += maxLife * 0.1f;

				if (life > maxLife)
					life = maxLife;

				EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue = life;
			}
		}
		else
		{
			HideCounter();
		}

		currentHits[hitName] = false;
	}

	#endregion

	#region Private Methods

	private void HideCounter()
	{
		hitText.SetActive(false);
		hitsText.SetActive(false);
		num0.Hide();
		num1.Hide();

		// -1 stops the countdown in Update until the next landed hit.
		hitTime = -1;
		hitCount = 0;
	}

	private void ShowHitNumber(int number)
	{
		int tens = 0;
		int units = 0;

		// Counts of 100 or more show as 99; otherwise 37 splits into tens 3 and units 7.
		if (number >= 100)
		{
			tens = 9;
			units = 9;
		}
		else if (number >= 10)
		{
			tens = number / 10;
			units = number - tens * 10;
		}
		else
		{
			units = number;
		}

		if (number < 10)
		{
			num0.Hide();
		}
		else
		{
			num0.ShowNumber(tens);
		}

		num1.ShowNumber(units);

		if (number > 1)
		{
			hitText.SetActive(false);
			hitsText.SetActive(true);
		}
		else
		{
			hitText.SetActive(true);
			hitsText.SetActive(false);
		}
	}

	#endregion
}
