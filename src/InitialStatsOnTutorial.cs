/*
 * Ten seconds after the scene starts, turns off the player's dash and wall collision, then
 * deactivates its own GameObject so this runs once.
 */
using UnityEngine;
using System.Collections;

public class InitialStatsOnTutorial : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine("DelayedRemoveStats");
    }


    IEnumerator DelayedRemoveStats()
    {
        yield return new WaitForSeconds(10f);
        EncounterController.Instance.ThePlayerController.IObj.DontUse_dash = true;
        EncounterController.Instance.ThePlayerController.hasWallCollision = false;
        gameObject.SetActive(false);
    }

}
