/*
 * Sorts its children into player teleport points (named TeleportPos) and enemy points (all other
 * children). At Start it draws totalRandomPositions random indices for each list. getGridPosition
 * and getGridPositionForEnemy walk these sequences in a cycle, so the chosen positions repeat
 * every totalRandomPositions calls. StartLaser runs a warning effect and then the beam for one
 * index, with sounds, and KillAllLaser stops and hides every laser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleportGrid : MonoBehaviour
{
	private const string		SOUND_LOADLASER = "proximidad_laser_con_chispa";
	private const string		SOUND_LASER = "laser_loop";
	private List<Transform>		_teleportPointCollection;
	public Animator 			animacionFinal;
	public GameObject 			explosionFinalControl;
	private List<Transform>		_teleportPointEnemyCollection;
	private List<Transform>		_finalExplosionCollection;
	private List<int>			indexCollection;
	private List<int>			indexCollectionEnemy;
	private int 				currentIndex;
	private int 				currentIndexEnemy;
	private int					_index;
	public List<GameObject>		SalidaLaserCollection;
	public List<GameObject>		LaserCollection;
	public int 					totalRandomPositions = 50;
	public float 				SecondsLaserTell = 1.4f;
	public float 				SecondsLaserActive = 2.8f;


	// Use this for initialization
	void Start ()
	{
		_teleportPointCollection = new List<Transform> ();
		_teleportPointEnemyCollection = new List<Transform> ();

		Transform child;

		for (int i = 0; i < transform.childCount; i++) {
			child = transform.GetChild (i);

			if (child.name == "TeleportPos") {
				_teleportPointCollection.Add (child);
			} else {
				_teleportPointEnemyCollection.Add (child);
			}
		}

		currentIndex = 0;
		indexCollection = new List<int> ();

		for (int i = 0; i < totalRandomPositions; i++) {
			// The integer Random.Range excludes its upper bound, so each index falls in [0,
			// Count).
			_index = Random.Range (0, _teleportPointCollection.Count);
			indexCollection.Add (_index);
		}

		currentIndex = 0;
		indexCollectionEnemy = new List<int> ();

		for (int i = 0; i < totalRandomPositions; i++) {
			_index = Random.Range (0, _teleportPointEnemyCollection.Count);
			indexCollectionEnemy.Add (_index);
		}

		currentIndexEnemy = 0;
	}

	public Vector3 getGridPosition ()
	{
		_index = indexCollection [currentIndex];
		currentIndex++;

		// Wraps back to the start. With 50 positions, the 51st call returns the same point as the
		// first.
		if (currentIndex >= totalRandomPositions) {
			currentIndex = 0;
		}
		
		return _teleportPointCollection [ _index ].position;
	}

	public Transform getGridPositionForEnemy ()
	{
		_index = indexCollectionEnemy [currentIndexEnemy];
		currentIndexEnemy++;
		
		if (currentIndexEnemy >= totalRandomPositions) {
			currentIndexEnemy = 0;
		}
		
		return _teleportPointEnemyCollection [_index];
	}

	IEnumerator laserProcess (int id) {
		DarkTonic.MasterAudio.MasterAudio.PlaySound(SOUND_LOADLASER);
		SalidaLaserCollection [id].SetActive (true);
		yield return new WaitForSeconds (SecondsLaserTell);
		SalidaLaserCollection [id].SetActive (false);
		DarkTonic.MasterAudio.MasterAudio.PlaySound(SOUND_LASER);
		LaserCollection[id].SetActive(true);
		yield return new WaitForSeconds (SecondsLaserActive);
		// Stops every sound on this transform, including those of other lasers still running.
		DarkTonic.MasterAudio.MasterAudio.StopAllSoundsOfTransform(transform);
		LaserCollection[id].SetActive(false);
	}

	public void KillAllLaser() {
		StopAllCoroutines ();
		DarkTonic.MasterAudio.MasterAudio.StopAllSoundsOfTransform(transform);
		// SalidaLaserCollection is indexed by the same loop, so it must be at least as long as
		// LaserCollection.
		for (int i = 0; i < LaserCollection.Count; i++) {
			SalidaLaserCollection[i].SetActive(false);
			LaserCollection[i].SetActive(false);
		}
	}

	public void StartLaser(int id) {
		// Started by name with the laser index as its single argument.
		StartCoroutine ("laserProcess", id);
	}
}
