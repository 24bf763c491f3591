/*
 * Links a trigger volume to the MovingPlatform that processPlatform switches on when the boss
 * stands inside it.
 */
using UnityEngine;

public class TriggerPlataformaLavaman : MonoBehaviour
{
	public MovingPlatform		AssignedPlatform;
}
