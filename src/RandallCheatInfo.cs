/*
 * Shows a read-only cheat page whose three labels are rebuilt only when the canvas opens, not
 * every frame. Two labels pair the live gauges of the player controller with the values stored in
 * the game's character data. The third lists the player's ability flags along with its
 * regeneration and strength values.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallCheatInfo : RandallCheatCanvas 
{
    public Text hpText;
	public Text mentalText;
	public Text remunerationText;

	public override void ShowCanvas ()
	{
		base.ShowCanvas ();

        UpdateHp();
		UpdateMental();
		UpdateRemuneration();
	}

	void UpdateHp()
	{
		if( hpText )
		{
			string newString = "HP: ";
			// Without an encounter, the live part shows ### placeholders, but the character data
			// part is still read. Only the encounter itself is checked, so it must have a player
			// controller.
			if( EncounterController.Instance )
			{
				Barra playerLifeBar = EncounterController.Instance.ThePlayerController.LifeGauge;
				newString += playerLifeBar.CurrentValue+" / "+playerLifeBar.CurrentMaxValue+", CharDataHP: ";
			}
			else
			{
				newString += "### / ###, CharDataHP: ";
			}

			newString += RandallGame.Instance.CharData.CurrentLife + " / " + RandallGame.Instance.CharData.FullLife;
			hpText.text = newString;
		}
	}
	
	void UpdateMental()
	{
		if( mentalText )
		{
			string newString = "Mental: ";
			if( EncounterController.Instance )
			{
				Barra mentalBar = EncounterController.Instance.ThePlayerController.MentalGauge;
				newString += mentalBar.CurrentValue+" / "+mentalBar.CurrentMaxValue+", CharDataMental: ";
			}
			else
			{
				newString += "### / ###, CharDataMental: ";
			}

			newString += RandallGame.Instance.CharData.CurrentMentalPower + " / " + RandallGame.Instance.CharData.FullMentalPower;
			mentalText.text = newString;
		}
	}
	
	void UpdateRemuneration()
	{
		if( remunerationText )
		{
			string newString = "Remuneration: ";
			if( EncounterController.Instance )
			{
				randallCharacterController PlayerController = EncounterController.Instance.ThePlayerController;
				newString += " WallCol:"+PlayerController.hasWallCollision
						   + ", MentalPunch:"+PlayerController.hasMentalPunch
					       + ", Puppet:"+PlayerController.hasPuppet
						   + ", Specials:"+PlayerController.hasSpecials
						   + ", DontUseLedge:"+PlayerController.IObj.DontUse_ledge
						   + ", DontUseDash:"+PlayerController.IObj.DontUse_dash
						   + ", LifeRegenValue:"+PlayerController.LifeGauge.AR_Seconds
						   + "MentalRegenValue:"+PlayerController.MentalGauge.AR_Seconds
						   + "BuyedPhysicalStrenght:"+PlayerController.BuyedPhysicalStrengthBoost
						   + "BuyedMentalStrenght:"+PlayerController.BuyedMentalStrengthBoost
						   + "SegundosParaPosesion"+PlayerController.SegundosPosesionPorPiezaMental;



			}
			else
			{
				newString += "NOT AVAILABLE";
			}

			remunerationText.text = newString;
		}
	}
}
