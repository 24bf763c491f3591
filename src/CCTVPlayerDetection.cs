/*
 * Each physics step that the player stays inside this trigger, a ray is cast from this object
 * toward the player. If the first thing the ray hits is the player, the player's position is
 * written into LastPlayerSighting.
 */
using UnityEngine;

public class CCTVPlayerDetection : MonoBehaviour {
    GameObject player;
    LastPlayerSighting lastPlayerSighting;
    void Awake () {
        player = GameObject.FindGameObjectWithTag("Player");
        lastPlayerSighting = GameObject.FindGameObjectWithTag("GameController").GetComponent<LastPlayerSighting>();
    }
    void OnTriggerStay (Collider other) {
        if(other.gameObject == player) {
            Vector3 direction = player.transform.position - transform.position;
            RaycastHit hit;
            // The ray has no length limit, so any collider between camera and player blocks the
            // sighting.
            if(Physics.Raycast (transform.position, direction, out hit)) {
                if(hit.collider.gameObject == player) {
                    lastPlayerSighting.position = player.transform.position;
                }
            }
        }
    }
}
