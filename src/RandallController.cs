/*
 * Replaces the player character with a fresh instance while keeping its progress. ResetRandall
 * only raises a static flag, and the swap runs in the next Update. ResetRandallNow clones
 * randallCCGO at the old character's position and parent, and points input, camera, GameController
 * and EncounterController at the clone. It then copies abilities, gauge AR_Seconds, bought boosts
 * and SegundosPosesionPorPiezaMental across, destroys the old object and keeps the clone in
 * randallCC.
 */
using UnityEngine;

public class RandallController : MonoBehaviour {

	public	randallCharacterController	randallCC;
	public	GameObject	randallCCGO;

	/// <summary>
	/// Scratch copies that carry the old character's values across to the clone in ResetRandallNow.
	/// </summary>
	bool			hasWallCollision		= false;
	bool			hasMentalPunch			= false;
	bool			hasPuppet				= false;
	bool			hasSpecials				= false;

	float			Life_AR_Seconds			= 0f;
	float			Mental_AR_Seconds		= 0f;

	float			BuyedPhysicalStrenghtBoost	= 0f;
	float			BuyedMentalStrenghtBoost	= 0f;
	float			BuyedAllyStrenghtBoost		= 0f;
	float			BuyedEnduranceBoost			= 0f;

	float			SegundosPosesionPorPiezaMental	= 0f;

	/// <summary>
	/// Static so the static ResetRandall can set it; Awake clears any pending request.
	/// </summary>
	static	bool	resetRandallNow			= false;

	void	Awake ()
	{
		resetRandallNow = false;
	}

	void	Start ()
	{
	}
	
	void	Update ()
	{
		if (resetRandallNow)
		{
			resetRandallNow = false;
			ResetRandallNow ();
		}
	}

	public	static	void	ResetRandall ()
	{
		resetRandallNow = true;
	}

	void	ResetRandallNow ()
	{
		// The clone comes from randallCCGO, not from the live character, so its fields hold the
		// template's values until copied below.
		GameObject newObject = Instantiate (randallCCGO, randallCC.transform.parent) as GameObject;
		newObject.transform.position = randallCC.transform.position;
		newObject.name = randallCC.name;
		randallCharacterController newRCC = newObject.GetComponent<randallCharacterController> ();
		GetComponent<InputControlObject> ().randallCC = newRCC;
		newRCC.IObj = GetComponent<InputControlObject> ();
		CameraSmoothFollow2D.FindCamera ().cameraTarget = newObject;
		GameController.Instance.SetRandall (newRCC);
		EncounterController.Instance.SetPlayerController (newRCC);

		// Read from the old character before it is destroyed below.
		hasWallCollision		= randallCC.hasWallCollision		;
		hasMentalPunch			= randallCC.hasMentalPunch			;
		hasPuppet				= randallCC.hasPuppet				;
		hasSpecials				= randallCC.hasSpecials				;
		Life_AR_Seconds			= randallCC.LifeGauge.AR_Seconds	;
		Mental_AR_Seconds		= randallCC.MentalGauge.AR_Seconds	;
		BuyedPhysicalStrenghtBoost	= randallCC.BuyedPhysicalStrengthBoost	;
		BuyedMentalStrenghtBoost	= randallCC.BuyedMentalStrengthBoost	;
		BuyedAllyStrenghtBoost		= randallCC.BuyedAllyStrenghtBoost		;
		BuyedEnduranceBoost			= randallCC.BuyedEnduranceBoost			;
		SegundosPosesionPorPiezaMental	= randallCC.SegundosPosesionPorPiezaMental	;

		newRCC.hitterInteraccionFisica		= randallCC.hitterInteraccionFisica;
		Destroy (randallCC.gameObject);

		randallCC = newRCC;
		randallCC.hasWallCollision		= hasWallCollision		;
		randallCC.hasMentalPunch		= hasMentalPunch		;
		randallCC.hasPuppet				= hasPuppet				;
		randallCC.hasSpecials			= hasSpecials			;
		randallCC.LifeGauge.AR_Seconds	= Life_AR_Seconds		;
		randallCC.MentalGauge.AR_Seconds = Mental_AR_Seconds	;
		randallCC.BuyedPhysicalStrengthBoost = BuyedPhysicalStrenghtBoost	;
		randallCC.BuyedMentalStrengthBoost = BuyedMentalStrenghtBoost	;
		randallCC.BuyedAllyStrenghtBoost = BuyedAllyStrenghtBoost	;
		randallCC.BuyedEnduranceBoost = BuyedEnduranceBoost	;
		randallCC.SegundosPosesionPorPiezaMental = SegundosPosesionPorPiezaMental	;

		randallCC.CAN_PAUSE = false;
	}
}
