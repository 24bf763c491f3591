/*
 * Drops rocks over an area around this object through the shared projectile spawner, either on
 * demand or automatically after delayInit when ActiveOnStart is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FallingRocksController : MonoBehaviour {
    private Vector3 origin;
    public float AreaSpreadFromCenter;
    public int numeroRocas;
    public float timeBetweenRocks;
    public float delayInit;
    public bool ActiveOnStart;

    private void Start() {
        origin = transform.position;
        if (ActiveOnStart) {
            StartCoroutine("startFallingRocks");
        }
    }

    private IEnumerator startFallingRocks() {
        yield return new WaitForSeconds(delayInit);
        fallingRocks();
    }

    public void fallingRocks() {
        // The raised origin is kept, so each call spawns 0.5 higher than the last; three calls end
        // up 1.5 above the start.
        origin.y += 0.5f;
        EncounterController.Instance.MyProjectileSpawner.Origin = origin;
        EncounterController.Instance.MyProjectileSpawner.GenerateRandomlyOverArea(numeroRocas, numeroRocas, AreaSpreadFromCenter, timeBetweenRocks, timeBetweenRocks);
    }
}
