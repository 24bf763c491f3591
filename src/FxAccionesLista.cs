/*
 * Serializable sets of effect names, one per character action, filled in the inspector for the
 * actor labelled by nameActor. Single-event actions use fxClass, which holds only a name. The run,
 * walk and back-walk loops use lists of fxByFrame, so each effect carries a frame number and a
 * loop can hold several. The class holds data only and has no methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxAccionesLista : MonoBehaviour {

	[System.Serializable]
	public class fxClass
	{
		public string nameFx;
	}

	[System.Serializable]
	public class fxByFrame
	{
		/// <summary>
		/// Pairs an effect name with a frame number.
		/// </summary>
		public string	nameFx;
		public int 		frame;
	}


	/// <summary>
	/// Free-form label; nothing here checks it against the nameFx values.
	/// </summary>
	public string nameActor;

	public fxClass _FxStand;
	public fxClass _FxCrouchIn;
	public fxClass _FxCrouchOut;
	public fxClass _FxCrouchLoop;

	public fxClass _FxRunIn;
	public fxClass _FxRunOut;
	/// <summary>
	/// One entry per effect in the running loop, each with its own frame.
	/// </summary>
	public List<fxByFrame> _FxRunLoop;



	public fxClass _FxWalkIn;
	public fxClass _FxWalkOut;
	public List<fxByFrame> _FxWalkLoop;

	public fxClass _FxBackWalkIn;
	public fxClass _FxBackWalkOut;
	public List<fxByFrame> _FxBackWalkLoop;

	public fxClass _FxJump;
	public fxClass _FxJumpParkour;
	public fxClass _FxJumpVertical;
	public fxClass _FxBackDash;
	public fxClass _FxRecovery;

	public fxClass _FxLedge;
	public fxClass _FxLedgeParedSlow;
	public fxClass _FxLedgeParedFast;


	public fxClass _FxJumpLedge;
	public fxClass _FxCornerSlowY;
	public fxClass _FxCornerSlowX;
	public fxClass _FxCornerFastY;
	public fxClass _FxCornerFastX;
	public fxClass _FxWallGrab;
	public fxClass _FxWallDeslice;

	public fxClass _FxOverhead;

	public fxClass _FxFace1;
	public fxClass _FxFace2;
	public fxClass _FxFace3;
	public fxClass _FxTorso1;
	public fxClass _FxTorso2;
	public fxClass _FxTorso3;

	public fxClass _FxLegs1;
	public fxClass _FxLegs2;

	public fxClass _FxCrouch1;
	public fxClass _FxCrouch2;
	public fxClass _FxTrip1;
	public fxClass _FxTrip2;
	public fxClass _FxCrumple;
	public fxClass _FxGrabDash;

	public fxClass _FxGrabGround;
	public fxClass _FxMental;
	public fxClass _FxAirGrab;

	public fxClass _FxHard_Knockdown;
	public fxClass _FxHard_Knockdown2;
	public fxClass _FxHard_Trip;
	public fxClass _FxMentalAir;
	public fxClass _FxSoft_Knockdown;
	public fxClass _FxSoft_Trip;
	public fxClass _FxUpperCut;
	public fxClass _FxAir_Reset; 
	public fxClass _FxAirGrabRebote;
	public fxClass _FxHard_KnockdownRebote;
	public fxClass _FxHard_Knockdown2Rebote;
	public fxClass _FxHard_TripRebote;
	public fxClass _FxMentalAirRebote;
	public fxClass _FxSoft_KnockdownRebote;
	public fxClass _FxSoft_TripRebote;
	public fxClass _FxUpperCutRebote;

	public fxClass _FxDigIn;
	public fxClass _FxDigOut;

	public fxClass _FxCollisionCabezita;

	public fxClass _FxdesplazamientoCabezita;
	public fxClass _FxDisparoCabecita;
	public fxClass _FxDisparoImpactoCabecita;

	public fxClass _FxExplosionMuerte;

}
