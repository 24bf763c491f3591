/*
 * Tracks which enemy the player holds under mind control during an encounter. Update drops the
 * hold when no encounter is running, when grab is released or when the held enemy's object is
 * inactive. CheckEnemyWithinRange tests a hitbox against every encounter enemy's hurt box through
 * areasCollide and takes the first overlap as controlledEnemy, and doEnemy lets that enemy
 * parkour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MindControlComponent : MonoBehaviour
{
	public GameObject MindControlParkourTrigger;

	public GameObject MindControlHitBox;

	public float MindControlRangeRadius;

	private randallCharacterController randallCC;

	private List<EnemyStateControllerBase> affectedEnemyCollection;

	private GameObject fxGrab;

	private bool _hasEnemyUnderControl;

	public EnemyStateControllerBase controlledEnemy;

	private bool collided;

	private bool activatedCanParkour;

	public bool HasEnemyUnderControl
	{
		get
		{
			return this._hasEnemyUnderControl;
		}
	}

	private void Start()
	{
		this.randallCC = base.GetComponent<randallCharacterController>();
	}

	private void Action()
	{
	}

	private void Update()
	{
		// With no encounter, all control state is cleared without calling MindControlEnemy on the
		// held enemy.
		if (EncounterController.Instance == null || EncounterController.Instance.currentEncounterObject == null)
		{
			this._hasEnemyUnderControl = false;
			this.controlledEnemy = null;
			this.activatedCanParkour = false;
			return;
		}
		// Releasing grab calls MindControlEnemy(false) on the held enemy before forgetting it.
		if (this.randallCC.IObj.ButtonValueUp_grab && this._hasEnemyUnderControl)
		{
			this._hasEnemyUnderControl = false;
			this.controlledEnemy.MindControlEnemy(false);
			this.controlledEnemy = null;
		}
		if (this._hasEnemyUnderControl && !this.controlledEnemy.gameObject.activeSelf)
		{
			this._hasEnemyUnderControl = false;
			this.controlledEnemy = null;
			return;
		}
	}

	public void doEnemy()
	{
		this.controlledEnemy.bodyController.IObj.isDoingJump = false;
		this.controlledEnemy.bodyController.EnemyCanParkour();
	}

	private bool areasCollide(GameObject area1, GameObject area2)
	{
		Transform area1Transform = area1.transform;
		Transform area2Transform = area2.transform;
		Vector3 area1Position = area1.transform.position;
		// When the encounter sets useTransformPoint, both positions are passed through this
		// object's TransformPoint first.
		if (EncounterController.Instance.currentEncounterObject.useTransformPoint)
		{
			area1Position = base.gameObject.transform.TransformPoint(area1Position);
		}
		Vector3 area2Position = area2.transform.position;
		if (EncounterController.Instance.currentEncounterObject.useTransformPoint)
		{
			area2Position = base.gameObject.transform.TransformPoint(area2Position);
		}
		// Each area becomes a rectangle centred on its position, sized by localScale x and y.
		// Position (2, 1) with scale (4, 2) spans (0, 0) to (4, 2), and allowInverse accepts
		// negative sizes from mirrored scales.
		float width = area1Transform.localScale.x;
		float height = area1Transform.localScale.y;
		float left = area1Position.x - width / 2f;
		float bottom = area1Position.y - height / 2f;
		Rect rect1 = new Rect(left, bottom, width, height);
		width = area2Transform.localScale.x;
		height = area2Transform.localScale.y;
		left = area2Position.x - width / 2f;
		bottom = area2Position.y - height / 2f;
		Rect rect2 = new Rect(left, bottom, width, height);
		return rect1.Overlaps(rect2, true);
	}

	private bool CheckEnemyWithinRange(GameObject hitbox)
	{
		bool collides = false;
		// A new list is built on each call and holds every enemy whose hurt box overlaps the
		// hitbox.
		this.affectedEnemyCollection = new List<EnemyStateControllerBase>();
		foreach (GameObject enemyObject in EncounterController.Instance.enemyCollection)
		{
			EnemyStateControllerBase enemy = enemyObject.GetComponent<EnemyStateControllerBase>();
			collides = this.areasCollide(hitbox, enemy.bodyController.myHurtBox);
			if (collides)
			{
				this.affectedEnemyCollection.Add(enemy);
			}
		}
		if (this.affectedEnemyCollection.Count == 0)
		{
			return false;
		}
		this._hasEnemyUnderControl = true;
		// The first overlapping enemy in enemyCollection order becomes the controlled one.
		this.controlledEnemy = this.affectedEnemyCollection[0];
		this.controlledEnemy.MindControlEnemy(true);
		return collides;
	}
}
