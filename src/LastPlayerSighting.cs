using UnityEngine;

/// <summary>
/// On the GameController object: where a camera last saw the player.
/// </summary>
public class LastPlayerSighting : MonoBehaviour
{
	public Vector3 position;
}
