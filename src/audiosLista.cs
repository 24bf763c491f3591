/*
 * Holds, per actor, the sound names for movement, death, hit-reaction and projectile events, set
 * in the Unity inspector, and plays a named sound through MasterAudio. Most events keep one name
 * wrapped in audioClass. The run, walk and back-walk loops instead keep lists of audioByFrame
 * entries that pair a name with a frame number, edited through the add and remove helpers. Other
 * components, such as bossReactionController, call playSound with a sound name, and blank names
 * are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class audiosLista : MonoBehaviour {

    public string nameActor;
    public audioClass _audioStand;
    public audioClass _audioCrouchIn;
    public audioClass _audioCrouchOut;
    public audioClass _audioCrouchLoop;

    public audioClass _audioRespawn;
    public audioClass _audioDeath;
    public audioClass _audioElectricDeath;
    public audioClass _audioPoisonedDeath;
    public audioClass _audioMeltedDeath;
    public audioClass _audioVisceralDeath;


    public audioClass _audioRunIn;
    public audioClass _audioRunOut;
    /// <summary>
    /// Unlike the single-name events, the run loop keeps an ordered list of sound names, each
    /// tagged with a frame. The walk and back-walk loops below follow the same pattern.
    /// </summary>
    public System.Collections.Generic.List<audioByFrame> _audioRunLoop;

    public audioClass _audioWalkIn;
    public audioClass _audioWalkOut;
    public System.Collections.Generic.List<audioByFrame> _audioWalkLoop;

    public audioClass _audioBackWalkIn;
    public audioClass _audioBackWalkOut;
    public System.Collections.Generic.List<audioByFrame> _audioBackWalkLoop;

    public audioClass _audioJump;
    public audioClass _audioJumpParkour;
    public audioClass _audioJumpVertical;

    public audioClass _audioBackDash;

    public audioClass _audioRecovery;


    public audioClass _audioLedge;
    public audioClass _audioLedgeParedSlow;
    public audioClass _audioLedgeParedFast;

    public audioClass _audioJumpLedge;

    public audioClass _audioCornerSlowY;
    public audioClass _audioCornerSlowX;
    public audioClass _audioCornerFastY;
    public audioClass _audioCornerFastX;

    public audioClass _audioWallGrab;
    public audioClass _audioWallDeslice;

    public audioClass _audioOverhead;

    public audioClass _audioFace1;
    public audioClass _audioFace2;
    public audioClass _audioFace3;

    public audioClass _audioTorso1;
    public audioClass _audioTorso2;
    public audioClass _audioTorso3;

    public audioClass _audioLegs1;
    public audioClass _audioLegs2;
    public audioClass _audioCrouch1;
    public audioClass _audioCrouch2;
    public audioClass _audioTrip1;
    public audioClass _audioTrip2;
    public audioClass _audioCrumple;
    public audioClass _audioGrabDash;
    public audioClass _audioGrabGround;

    public audioClass _audioMental;
    public audioClass _audioAirGrab;
    public audioClass _audioHard_Knockdown;
    public audioClass _audioHard_Knockdown2;
    public audioClass _audioHard_Trip;
    public audioClass _audioMentalAir;
    public audioClass _audioSoft_Knockdown;
    public audioClass _audioSoft_Trip;
    public audioClass _audioUpperCut;
    public audioClass _audioAir_Reset;

    public audioClass _audioAirGrabRebote;
    public audioClass _audioHard_KnockdownRebote;
    public audioClass _audioHard_Knockdown2Rebote;
    public audioClass _audioHard_TripRebote;
    public audioClass _audioMentalAirRebote;
    public audioClass _audioSoft_KnockdownRebote;
    public audioClass _audioSoft_TripRebote;
    public audioClass _audioUpperCutRebote;

    public audioClass _audioDigIn;
    public audioClass _audioDigOut;

    public audioClass _audioCollisionCabezita;
    public audioClass _audiodesplazamientoCabezita;
    public audioClass _audioDisparoCabecita;
    public audioClass _audioDisparoImpactoCabecita;
    public audioClass _audioExplosionMuerte;


    /// <summary>
    /// Pairs a sound name with a frame number. The attribute lets Unity serialize the list entries
    /// and show them in the inspector.
    /// </summary>
    [System.SerializableAttribute]
    public class audioByFrame
    {
        public string nameAudio;
        public int frame;

    }

    /// <summary>
    /// Wraps one sound name in a serializable class, so each event field is saved and shown on its
    /// own in the inspector.
    /// </summary>
    [System.SerializableAttribute]
    public class audioClass
    {
        public string nameAudio;

    }


    void Start()
    {
      
    }
    /// <summary>
    /// Appends an entry with a null name and frame 0, which is filled in afterwards.
    /// </summary>
    void AddNewRunLoop()
    {
        _audioRunLoop.Add(new audioByFrame());
    }
    /// <summary>
    /// Removes by position and shifts later entries down by one. An index outside 0..Count-1 makes
    /// List.RemoveAt throw ArgumentOutOfRangeException. The two helpers below behave the same way.
    /// </summary>
    void RemoveRunLoop(int index)
    {
        _audioRunLoop.RemoveAt(index);
    }

    void AddNewWalkLoop()
    {
        _audioWalkLoop.Add(new audioByFrame());
    }
    void RemoveWalkLoop(int index)
    {
        _audioWalkLoop.RemoveAt(index);
    }

    void AddNewBackWalkLoop()
    {
        _audioBackWalkLoop.Add(new audioByFrame());
    }
    void RemoveBackWalkLoop(int index)
    {
        _audioBackWalkLoop.RemoveAt(index);
    }


    /* Sonidos Pelea */
    public void playSound(string Clip,bool StopOtherBus=true)
    {
        // An empty string or a single space counts as no sound, so unset names play nothing. Any
        // other string, including longer whitespace, is passed on as a sound name.
        if (Clip != string.Empty && Clip != " ")
        {
             // Forwards the name to the static MasterAudio API, so this component needs no audio
             // source of its own. Nothing is returned to the caller.
             DarkTonic.MasterAudio.MasterAudio.PlaySound(Clip, 1, null, 0, null, false, false);

        }
    }

    public void stopCancelables()
    {
        
    }

}
