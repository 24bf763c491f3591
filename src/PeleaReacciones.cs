/*
 * Serializable data for attacks and the reactions they cause, kept as an inspector list on this
 * component with no runtime logic beyond adding and removing entries. Each ClassGolpe entry holds
 * an attack's type, which heights it can hit, timing for its startup, active and recovery phases,
 * recovery after a grab succeeds or fails, frame-keyed invincibility, movement and hitboxes. It
 * also holds an array of reactionObject entries that describe what a hit does to the target: stun,
 * push velocities, bounces, animation timings, damage and camera shake. Reaction animations are
 * named through Reacciones.reaccionName.
 */
using UnityEngine;
using System.Collections.Generic;

public class PeleaReacciones : MonoBehaviour {

	/// <summary>
	/// Capacity 1 but zero elements; when the component loads, Unity's serialized inspector data
	/// replaces this initial list.
	/// </summary>
	public List<ClassGolpe> GolpesObj = new List<ClassGolpe>(1);		

	void AddNew()   { GolpesObj.Add(new ClassGolpe()); }
	/// <summary>
	/// Throws ArgumentOutOfRangeException when index is negative or not below the list's Count.
	/// </summary>
	void Remove(int index) { GolpesObj.RemoveAt(index);   }

	[System.Serializable] public class ClassGolpe
	{
		 public bool _showGolpe;
		 public string NAME = "Vacio";
		 /// <summary>
		 /// This GolpeType is a separate nested enum from reactionObject.GolpeType, and the same
		 /// holds for the two ReaacionType enums. Moving a value between a pair needs an explicit
		 /// cast that maps by integer position, so each pair's member lists must stay in the same
		 /// order.
		 /// </summary>
		 public enum GolpeType {Air, Ground, Invencible,OtherAir,OtherGround,Nulo}; 
		 public GolpeType TypeGolpe;

		public bool VUL_HIGH = true;
		public bool VUL_MEDIUM = true;
		public bool VUL_LOW;

		public enum StateForGolpe {Air, Ground, Invencible}; 
		public StateForGolpe states;

		public string FRAME;	//rango de frame donde aplica la reaccion					
		public int CATEGORIA = 0; //cateoria del golpe que ataca por ejemplo, patada, cabezazo
		public bool WHIFF_CANCEL = false; //si tiene true puede cancelar el goolpe a otro inmediatamente despues de mandarlo	
		public enum ReaacionType {Stunt_Regular, Soft_Knockdown, Hard_Knockdown,Hard_Knockdown2, UpperCut,Soft_Trip,Hard_Trip,Air_Reset,Crumple,AirGrab,MentalAir}; 		
		public ReaacionType TypeReaccion; ///REACCION AL ATAQUE(REGULAR, KNOCKDOWN, ETC)
        /// <summary>
        /// Each of the five phase objects carries a frame count, a time, a timeAuto flag and a
        /// freeze-on-last-frame flag; startup, active and recovery also carry audio and effect
        /// names.
        /// </summary>
        public FaseStartup _FaseStartup;
        public FaseActive _FaseActive;
        public FaseRecovery _FaseRecovery;
        public FaseRecoveryGrabOK _FaseRecoveryOk;
        public FaseRecoveryGrabFail _FaseRecoveryFail;
        /// <summary>
        /// These arrays key each element by a single start frame (_FStart, xMove_FStart, FStart)
        /// rather than a start and end pair.
        /// </summary>
        public objInvencible[] frameRangeInvencible; //objeto con rango de frame donde  es inevitable
        public objDesplzamiento[]  frameRangeMoves; //mueve cierto rango de frames
        public objDesplzamientoVertical frameRangeImpulse; //valro de impulso     
        public HitBox[] HIT_BOX;
        public bool StopInLimitPiso = true;
		/// <summary>
		/// Per-hit reaction entries, separate from this attack's own TypeReaccion, so both levels
		/// carry a reaction type.
		/// </summary>
		public  reactionObject[] reacciones;
		public string fx;
		public string AudioGolpeEfectivo;
        public bool ActiveFxElectrocutada;
        public bool ActiveFxFuego;
        public bool ActiveFxVeneno;
        public bool ActiveFxHumo;
        public bool AllowHitMultipleTargets;
        public bool DenyGrabTargetReaction;
        public bool hitBoxForever;
        public bool ShieldStompAttack;
        public bool freezeInAirStartup;
        public bool freezeInAirActive;
        public bool freezeInAirRecovery;
		public bool canChangeDir;
	}

    [System.Serializable] public class reactionObject
    {
        public string AudioHitEfectivo;
        public bool _showReaction;
        public enum GolpeType { Air, Ground, Invencible, OtherAir, OtherGround, Nulo };
        public GolpeType TypeGolpe;
        public enum ReaacionType { Stunt_Regular,Soft_Knockdown,Hard_Knockdown,Hard_Knockdown2,UpperCut,Soft_Trip,Hard_Trip,Air_Reset,Crumple,AirGrab,MentalAir}; 
        public ReaacionType TypeReaccion; //TIPO DE REACCION (GOLPE, AIRE, ETC)	
        public TipoAtaque AttackClass = TipoAtaque.AtaqueMelee;
        public bool IsMentalSpecialAttack = false;
        public bool HighQuadrant;
        public bool MediumQuadrant;
        public bool LowQuadrant;	
        public float Stun;
		public float MoveXPercent;
        public float MoveXVel;
        public float MoveYVel;
		public bool isProjectile = false;
        public bool isFatality = false;
		/// <summary>
		/// Each bounce step has up and down durations with vertical speeds, a horizontal speed and
		/// its own juggle time.
		/// </summary>
		public BounceReaction[] bounceReaction;
		public float ReboteAnimaTime;					
		public float TimeVelReboteAnima;		
		public float VelReboteAnima;													
		public float LoopAnimaTime;					
		public float RecoveryAnimaTime;	
		public float juggleTime;				
		public float timeEndAirReset;				
		public float TimeReboteWait;	//TIEMPO QUE TARDARA EN REBOTAR UN OBJETO
		public float HitStopTime;
		/// <summary>
		/// Picks the animation from the enum defined in Reacciones, so this field's stored integer
		/// depends on that enum's member order.
		/// </summary>
		public Reacciones.reaccionName reaccionAnima;
		public float Damage = 0;
        public float sharedFreeze;
        public bool shakeCamera;
        public float shake_decay;
        public float coef_shake_intensity;
        /// <summary>
        /// Returns this same instance, not a copy, so changes made through the result alter the
        /// entry held in the array.
        /// </summary>
        public reactionObject GetReactionObject()
        {
            return this;
        }
    }

	[System.Serializable] public class BounceReaction
	{
		public float timeUp;			
		public float yVelUp;
		public float timeDw;
		public float yVelDw;
		public float xvel;	
        public float juggleTime;		
	}

    [System.Serializable] public class FaseStartup
    {
        public bool freezeLastFrameS;
        public int frameS;
        public float timeS;
        public bool timeAuto;
        public string Audio;
        public string FXFase;
        public bool FXFasePosStage;        
    }

    [System.Serializable] public class FaseActive
    { 
        public bool freezeLastFrameA;
        public int frameA;
        public float timeA;
        public bool timeAuto;    
        public string Audio;
        public string FXFase;
        public bool FXFasePosStage;
        public bool UseShakeCameraNoHit;
        public float ShakeDecay;
        public float CoefShakeIntencity;
    }

    [System.Serializable] public class FaseRecovery
    {
        public bool freezeLastFrameR;
        public int frameR;
        public float timeR;
        public bool timeAuto;        
        public string Audio;
        public string FXFase;
        public bool FXFasePosStage;       
    }

    [System.Serializable] public class FaseRecoveryGrabOK
    {        
        public bool freezeLastFrameOk;
        public int frameOK;
        public float timeOK;
        public bool timeAuto;       
    }

    [System.Serializable] public class FaseRecoveryGrabFail
    {
        public bool freezeLastFrameFail;
        public int frameFail;
        public float timeFail;
        public bool timeAuto;    
    }

	[System.Serializable] public class objDesplzamiento{		
		public bool _showDesplazamiento;		
		public int xMove_FStart;
		public float xMove_VEL;
	}

	[System.Serializable] public class objDesplzamientoVertical{
		public bool _showDesplazamiento;		
		public string yMove_FASE = string.Empty;
		public float yMove_VEL;
		public float xMove_VEL;
	}
  
    [System.Serializable] public class objInvencible
    {        
        public bool _showinvencible;
        public int _FStart;

        public bool _Invencible;
    }

    [System.Serializable] public class HitBox
    {
        /// <summary>
        /// Both vectors start at (0,0), so a newly added hitbox has zero size until it is edited.
        /// </summary>
        public Vector2 hitBoxPosition = new Vector2();
        public Vector2 hitBoxScale = new Vector2();
        public int FStart;
    }

    /// <summary>
    /// Holds two integer coordinate pairs, (x1,y1) and (x2,y2).
    /// </summary>
    [System.Serializable] public class MyObjIn
    {
        public int x1;
        public int y1;
        public int x2;
        public int y2;
    }
}
