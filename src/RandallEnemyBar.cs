/*
 * Drives two enemy health bars, a main one and a secondary one. UpdateBar receives an enemy to
 * show and routes it to a slot, pushing the current main enemy down to the secondary slot when a
 * new enemy takes over. FixedUpdate refreshes each occupied slot, counts down its hide timer and,
 * once the main slot empties, moves the secondary enemy up. A slot counts as empty exactly when
 * its enemyCC is null, which HideBar sets.
 */
using UnityEngine;

public class RandallEnemyBar : MonoBehaviour
{
	public const float barHideTime = 5;
	public const float barDeadHideTime = 1.33f;
	public const float LifeValueForChunk = 15;

	public RandallContinuousBarIcon mainEnemyBar;
	public RandallContinuousBarIcon secondaryEnemyBar;

	private RandallBarData mainEnemyData;
	private RandallBarData secondaryEnemyData;

	/// <summary>
	/// Per-slot state: the enemy shown, its bar, whether it is a boss and the seconds left before
	/// hiding. A hideTime of -1 marks a boss bar with no timeout.
	/// </summary>
	private class RandallBarData
	{
		// public
		public randallCharacterController enemyCC = null;
		public RandallContinuousBarIcon hudBar = null;
		public bool isBoss = false;
		public float hideTime = -1;
		public float lifeForChunk = 33;

		public bool IsEmpty
		{
			get
			{
				return enemyCC == null;
			}
		}

		public void UpdateHudBar()
		{
            // Boss bars stay until life reaches zero, then show the dead icon and hide
            // barDeadHideTime seconds later.
            if ( isBoss )
            {
                if ( hideTime > 0 )
                {
                    hideTime -= Time.fixedDeltaTime;

                    if ( hideTime <= 0 )
                    {
                        HideBar();
                    }
                }
                else
                {
                    float percentLife = UpdateLife();

                    if ( percentLife < float.Epsilon )
                    {
                        hudBar.ToggleDeadIcon ( true );
                        hideTime = barDeadHideTime;
                    } // if
                } // else
            }
            else
            {
                // Ordinary bars hide barHideTime seconds after the last UpdateBar for that enemy.
                // A death can only shorten the remaining wait to barDeadHideTime, never lengthen
                // it.
                hideTime -= Time.fixedDeltaTime;

                if ( hideTime <= 0 )
                {
                    HideBar();
                    return;
                }

                float percentLife = UpdateLife();

                if ( percentLife < float.Epsilon && hideTime > barDeadHideTime )
				{
					hudBar.ToggleDeadIcon(true);
					hideTime = barDeadHideTime;
				}
			}
		}

		private float UpdateLife()
		{
			// Calc sections
			float percentLife = enemyCC.LifeGauge.CurrentValue / enemyCC.LifeGauge.CurrentMaxValue;
			int numberChunks = (int)(enemyCC.LifeGauge.CurrentMaxValue / lifeForChunk);
			// Example: a maximum of 100 with lifeForChunk 15 gives 6 chunks and 4 sections. Any
			// maximum below 45 gives fewer than 3 chunks and is clamped to 0 sections.
			int barSections = numberChunks - 2;

			// Avoid negative
			if (barSections < 0)
				barSections = 0;

			// Put on bar
            hudBar.RefreshBar (percentLife, barSections);

            return percentLife;
        }

        // Disable
        public void HideBar()
        {
            hudBar.gameObject.SetActive(false);
            enemyCC = null;
        }
	}

	#region MonoBehaviour

	public void Start()
	{
		// Create internal data
		mainEnemyData = new RandallBarData();
		mainEnemyData.hudBar = mainEnemyBar;
		mainEnemyData.lifeForChunk = LifeValueForChunk;

		// Restart
		mainEnemyData.HideBar();

		// Create internal data
		secondaryEnemyData = new RandallBarData();
		secondaryEnemyData.hudBar = secondaryEnemyBar;
		secondaryEnemyData.lifeForChunk = LifeValueForChunk;
		
		// Restart
		secondaryEnemyData.HideBar();
    }

	public void hideBothBars()
	{
        // Restart
        mainEnemyData.HideBar();
        secondaryEnemyData.HideBar();
    }

    public void UpdateBar(randallCharacterController enemyCC, bool isBoss)
    {
        // Is a boss
        if ( isBoss )
		{

			if (mainEnemyData.IsEmpty)
			{
				ActivateBossBar(ref mainEnemyData, enemyCC);
				return;
			}

			// A different boss takes over the main slot, and the previous main enemy moves to
			// secondary, replacing whatever was there. The same boss again changes nothing.
			if (mainEnemyData.enemyCC != enemyCC)
			{
				CopyFromBar(ref secondaryEnemyData, mainEnemyData);
				ActivateBossBar(ref mainEnemyData, enemyCC);
			}
		}
		else
		{
			// If not
			if (mainEnemyData.IsEmpty)
			{
				ActivateBar(ref mainEnemyData, enemyCC);
				return;
			}

			if (mainEnemyData.enemyCC == enemyCC)
			{
				mainEnemyData.hideTime = barHideTime;
				return;
			}

			// Simple change
			if (mainEnemyData.isBoss)
			{
				// An ordinary enemy never displaces a boss from the main slot and goes to
				// secondary instead.
				ActivateBar(ref secondaryEnemyData, enemyCC);
				return;
			}

			CopyFromBar(ref secondaryEnemyData, mainEnemyData);
			ActivateBar(ref mainEnemyData, enemyCC);
		}
	}

	public void FixedUpdate()
	{
		// Update life and time for hide
		if (!secondaryEnemyData.IsEmpty)
		{
			secondaryEnemyData.UpdateHudBar();
		}

		if (!mainEnemyData.IsEmpty)
		{
			mainEnemyData.UpdateHudBar();
		}

		// "Move" secondary to primary
		if (mainEnemyData.IsEmpty && !secondaryEnemyData.IsEmpty)
		{
			// isBoss is copied separately because CopyFromBar leaves it alone. The hide timer
			// restarts at barHideTime.
			CopyFromBar(ref mainEnemyData, secondaryEnemyData);
			mainEnemyData.isBoss = secondaryEnemyData.isBoss;
			secondaryEnemyData.HideBar();
		}
	}

	private void ActivateBossBar(ref RandallBarData barData, randallCharacterController enemyCC)
	{
		ActivateBar(ref barData, enemyCC);

		barData.isBoss = true;
		barData.hideTime = -1;
	}

	private void ActivateBar(ref RandallBarData barData, randallCharacterController enemyCC)
	{
		barData.enemyCC = enemyCC;
		barData.hideTime = barHideTime;
		barData.isBoss = false;

        // The class-based icon is set first so that an enemy's own hudIcon, when present,
        // overrides it.
        barData.hudBar.AssignIcon ( enemyCC.MyBotController.MyClass );

        // Set active
        barData.hudBar.gameObject.SetActive(true);

		// Change icon
		if (enemyCC.hudIcon != null)
		{
			barData.hudBar.BarIcon = enemyCC.hudIcon;
		}

		// Clean dead
		barData.hudBar.ToggleDeadIcon(false);
	}

	/// <summary>
	/// Copies the enemy, the icon and the dead-icon state into barData and restarts its timer at
	/// barHideTime. isBoss is not copied.
	/// </summary>
	private void CopyFromBar(ref RandallBarData barData, RandallBarData otherBar)
	{
		barData.enemyCC = otherBar.enemyCC;
		barData.hideTime = barHideTime;

		barData.hudBar.gameObject.SetActive(true);
		barData.hudBar.BarIcon = otherBar.hudBar.BarIcon;
		barData.hudBar.ToggleDeadIcon(otherBar.hudBar.IsShowingDeadIcon());
	}

	#endregion
}
