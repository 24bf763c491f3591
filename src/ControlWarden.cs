/*
 * Turns off every laser in LaserWarden at start, and holds the platform list that
 * TriggerInicioControlWarden copies to the warden.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlWarden : MonoBehaviour
{
    public List<WardenPlatform> PlataformasWarden;
    public List<Rayo> LaserWarden; 

    void Start()
    {
        for (int a = 0; a < LaserWarden.Count; a++)
        {
            LaserWarden[a].ApagaLaser();
        }
    }
}
