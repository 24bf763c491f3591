/*
 * Plays, stops and reports the state of one trap's sound. PlaySound uses MasterAudio and only
 * plays when the trap's room is the room the main camera is following. IsHazzardActive reads the
 * running flag of whichever trap component matches trampa.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AudioHazzardController : MonoBehaviour
{
    public string AudioName;
    
    [Range(0f, 1f)]
    public float Intensity;
    
    // La sala donde está.
    public Room room;

    public TipoTrampa trampa;

    public void PlaySound()
    {
        if (room == Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual)
        {
            // Intensity, kept in 0..1 by the Range attribute, is passed as the volume argument.
            MasterAudio.PlaySound(AudioName, Intensity);
        }
    }

    public void StopSound()
    {
        MasterAudio.StopAllSoundsOfTransform(transform);
    }

    public bool IsHazzardActive()
    {
        bool result = false;
        switch (trampa)
        {
            // GAS
            case TipoTrampa.Gas:
                result = GetComponent<GasController>().Active;
                break;
                // LASER
            case TipoTrampa.Laser:
                result = GetComponent<Rayo>().isRunning;
                break;
                    // FLAME
            case TipoTrampa.Lanzallamas:
                result = GetComponent<Lanzallamas>().Active;
                break;
            // Any other trap type counts as always active.
            default:
                result = true;
                break;
        }

        return result;
    }
}
