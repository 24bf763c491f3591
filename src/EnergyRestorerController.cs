/*
 * Holds one tunable energy amount, 30 by default, with no behaviour.
 */
using UnityEngine;

public class EnergyRestorerController : MonoBehaviour {

    public float EneryToRestore = 30;
}
