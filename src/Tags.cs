/*
 * Fixed tag strings held as public constants, readable without any instance of this component.
 */
using UnityEngine;

public class Tags : MonoBehaviour {
    public const string player = "Player";
    public const string alarm = "AlarmLight";
    public const string siren = "Siren";
    public const string gameController = "GameController";
    public const string mainLight = "MainLight";
    public const string fader = "Fader";

    public const string enemy = "Enemy";
}
