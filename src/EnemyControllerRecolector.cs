/*
 * Drives a collector enemy on top of EnemyStateControllerBase: Awake and Start find the behaviour
 * component and the life, shield and mental-shield bars. Once the enemy is initialised,
 * FixedUpdate polls those bars and the body's reaction flag every physics step. FixedUpdate
 * restarts or breaks shields, moves the enemy into Reacting when a reaction starts, and when it
 * ends either calls Die or returns the enemy to EnemyActive through SetGeneralState. resetEnemy
 * first resets the recolectorExtendedController on the same object, then restores heading, life
 * and start-enabled sensors. SetDirectControl moves the body between mind control and normal play.
 */
using System;
using UnityEngine;

public class EnemyControllerRecolector : EnemyStateControllerBase
{
	/// <summary>
	/// Set while a shield restart is in progress so FixedUpdate doesn't start another;
	/// restartShield and the start of a reaction clear it.
	/// </summary>
	private bool esperandoParaRegenerar;

	/// <summary>
	/// Angle, speed factor and gravity factor for the projectile thrown on a permanent shield
	/// break, refilled on each break.
	/// </summary>
	private float angle;

	private float speedModifier;

	private float gravityModifier;

	/// <summary>
	/// Child count of the hit-effect holder, taken just before those children are destroyed.
	/// </summary>
	private int FXCount;

	private void Awake()
	{
		this.posInicialMareo0 = this.SenialeticaMareo.transform.localPosition;
		this.posFinalMareo0 = this.SenialeticaMareo.transform.localPosition;
		this.BehaviourComponent = base.GetComponent<BehaviourSystemBase>();
		this.LinkRandallEngine();
	}

	private void Start()
	{
		Transform senialetica = base.transform.FindChild("SetLuz").FindChild("Senialetica");
		Transform barraControlMentalTransform = senialetica.FindChild("MindControlBar");
		if (barraControlMentalTransform == null)
		{
			// Without a MindControlBar child, Start ends here with the bars, Gun, LifeGauge and
			// MuerteAnimadaPosOriginal left unset.
			return;
		}
		Transform barraEscudoTransform = senialetica.FindChild("ShieldBar");
		if (barraEscudoTransform != null)
		{
			this.BarraEscudo = barraEscudoTransform.GetComponent<Barra>();
			this.EnemigoConEscudo = true;
		}
		Transform barraEscudoMentalTransform = senialetica.FindChild("MentalShieldBar");
		if (barraEscudoMentalTransform != null)
		{
			this.BarraEscudoMental = barraEscudoMentalTransform.GetComponent<Barra>();
			this.EnemigoConEscudoMental = true;
		}
		this.Gun = base.GetComponent<GunCannon>();
		// The life bar is found on the body's _randall object, not under Senialetica.
		this.LifeGauge = this.bodyController._randall.transform.FindChild("LifeBar").GetComponent<Barra>();
		if (this.ObjetoMuerteAnimada != null)
		{
			this.MuerteAnimadaPosOriginal = this.ObjetoMuerteAnimada.transform.localPosition;
		}
	}

	public override void initEnemyStats()
	{
		base.initEnemyStats();
		if (this.LifeGauge != null)
		{
			this.LifeGauge.MaxValue = this.StartingLife;
			// A saved life of -1000 means none was saved, so the bar is given -1000, which the
			// zero-life check in FixedUpdate skips. A saved 35 sets both currentLife and the bar
			// to 35.
			if (this.SavedBotCurrentLife != -1000f)
			{
				this.currentLife = this.SavedBotCurrentLife;
				this.LifeGauge.CurrentValue = this.SavedBotCurrentLife;
			}
			else
			{
				this.LifeGauge.CurrentValue = -1000f;
			}
			this.LifeGauge.InicializaBarra();
		}
	}

	/// <summary>
	/// Starts the bar's automatic replenishing and clears esperandoParaRegenerar within the same
	/// call.
	/// </summary>
	private void restartShield(Barra shield)
	{
		shield.StartAutoReplenish = true;
		this.esperandoParaRegenerar = false;
	}

	private void FixedUpdate()
	{
		// Skipped until the base marks the enemy initialised; after that the step runs every time,
		// since DyingProcessStarted isn't read here.
		if (!this.EnemigoInicializado)
		{
			return;
		}
		// The mental shield restarts only when it is empty, no restart is pending, the bar isn't
		// refilling and the enemy isn't reacting.
		if (this.BarraEscudoMental != null && this.BarraEscudoMental.CurrentValue <= 0f && !this.esperandoParaRegenerar && !this.BarraEscudoMental.Replenishing && this.generalState != AwarenessLevel.Reacting)
		{
			this.EnemigoConEscudoMental = false;
			this.esperandoParaRegenerar = true;
			this.restartShield(this.BarraEscudoMental);
		}
		// An empty shield either regenerates, if its bar can auto-replenish outside a reaction, or
		// breaks and is thrown.
		if (this.BarraEscudo != null && this.BarraEscudo.CurrentValue <= 0f && !this.esperandoParaRegenerar && !this.BarraEscudo.Replenishing)
		{
			this.EnemigoConEscudo = false;
			if (this.BarraEscudo.CanAutoReplenish && this.generalState != AwarenessLevel.Reacting)
			{
				this.esperandoParaRegenerar = true;
				this.restartShield(this.BarraEscudo);
			}
			else
			{
				// The default throw is 50 degrees at factors of 1. DisparadoHaciaArriba switches
				// it to 15 degrees, 1.4 speed and 0.95 gravity, and direction 1 flips the sign,
				// giving -50 or -15.
				if (this.ProyectilEscudo != null)
				{
					this.angle = 50f;
					this.speedModifier = 1f;
					this.gravityModifier = 1f;
					if (this.DisparadoHaciaArriba)
					{
						this.angle = 15f;
						this.speedModifier = 1.4f;
						this.gravityModifier = 0.95f;
					}
					if (this.bodyController.direction == 1f)
					{
						this.angle *= -1f;
					}
					EncounterController.Instance.ShootOnce(this.angle, this.ClaseProyectilEscudo, this.RepresentacionEscudo.transform.position, this.speedModifier, this.gravityModifier);
				}
				if (this.RepresentacionEscudo != null)
				{
					this.RepresentacionEscudo.SetActive(false);
				}
				// With BarraEscudo null, the shield checks in later steps are all skipped.
				this.BarraEscudo = null;
			}
		}
		// A regenerated shield is up again once the enemy is out of its reaction, as on leaving one.
		if (this.BarraEscudoMental != null && this.BarraEscudoMental.CurrentValue > 0f && !this.bodyController.reactionActive)
		{
			this.EnemigoConEscudoMental = true;
		}
		if (this.BarraEscudo != null && this.BarraEscudo.CurrentValue > 0f && !this.bodyController.reactionActive)
		{
			this.EnemigoConEscudo = true;
		}
		// On the step a reaction begins, hit effects are removed, the state becomes Reacting and
		// both bars stop their automatic processes.
		if (this.generalState != AwarenessLevel.Reacting)
		{
			if (this.bodyController.reactionActive)
			{
				if (this.bodyController.FXGolpes != null)
				{
					this.FXCount = this.bodyController.FXGolpes.transform.childCount;
					if (this.bodyController.FXGolpes.transform.childCount > 0)
					{
						for (int i = 0; i < this.FXCount; i++)
						{
							// Destroy is deferred to the end of the frame, so indexing by i stays
							// valid through the loop.
							UnityEngine.Object.Destroy(this.bodyController.FXGolpes.transform.GetChild(i).gameObject);
						}
					}
				}
				this.SetGeneralState(AwarenessLevel.Reacting);
				if (this.BarraEscudoMental != null)
				{
					this.esperandoParaRegenerar = false;
					this.BarraEscudoMental.DetenerProcesosAutomaticos();
				}
				if (this.BarraEscudo != null)
				{
					this.esperandoParaRegenerar = false;
					this.BarraEscudo.DetenerProcesosAutomaticos();
				}
			}
			else if (this.bodyController.limitAreaPasive != null)
			{
				// While not reacting, the passive limit area is off during a Dash and on
				// otherwise, and each branch toggles it only when needed.
				if (this.bodyController.stateRandall == randallCharacterController.State.Dash && this.bodyController.limitAreaPasive.gameObject.activeSelf)
				{
					this.bodyController.limitAreaPasive.gameObject.SetActive(false);
				}
				if (this.bodyController.stateRandall != randallCharacterController.State.Dash && !this.bodyController.limitAreaPasive.gameObject.activeSelf)
				{
					this.bodyController.limitAreaPasive.gameObject.SetActive(true);
				}
			}
		}
		else if (!this.bodyController.reactionActive)
		{
			// After the reaction, life at or below 0 (excluding the -1000 marker) calls Die with
			// CanDie cleared; otherwise the enemy goes back to EnemyActive.
			if (this.LifeGauge.CurrentValue > -1000f && this.LifeGauge.CurrentValue <= 0f)
			{
				this.CanDie = false;
				this.Die();
			}
			else
			{
				// Disabling first lets SetGeneralState re-enable the behaviour with
				// ReturningFromReaction set, since the state is still Reacting at that moment.
				this.BehaviourComponent.enabled = false;
				this.SetGeneralState(AwarenessLevel.EnemyActive);
				// Each bar is settled as the reaction ends: an empty one starts replenishing and a
				// non-empty one marks that shield up again.
				if (this.BarraEscudoMental != null)
				{
					if (this.BarraEscudoMental.CurrentValue <= 0f)
					{
						this.EnemigoConEscudoMental = false;
						this.esperandoParaRegenerar = true;
						this.restartShield(this.BarraEscudoMental);
					}
					else
					{
						this.EnemigoConEscudoMental = true;
					}
				}
				if (this.BarraEscudo != null)
				{
					if (this.BarraEscudo.CurrentValue <= 0f)
					{
						this.EnemigoConEscudo = false;
						this.esperandoParaRegenerar = true;
						this.restartShield(this.BarraEscudo);
					}
					else
					{
						this.EnemigoConEscudo = true;
					}
				}
			}
		}
	}

	public override void SetGeneralState(AwarenessLevel state)
	{
		// SetSensorAviability is empty in this class, so the call does nothing here.
		this.SetSensorAviability(false);
		switch (state)
		{
		case AwarenessLevel.Retreating:
		case AwarenessLevel.EnemyActive:
		case AwarenessLevel.Searching:
		case AwarenessLevel.Engaging:
			// All four active-type states become EnemyActive. Leaving Reacting additionally sets
			// ReturningFromReaction and ActivateInterruptor on the behaviour.
			if (this.generalState == AwarenessLevel.Reacting)
			{
				this.BehaviourComponent.ReturningFromReaction = true;
				this.BehaviourComponent.ActivateInterruptor = true;
			}
			else
			{
				this.BehaviourComponent.ReturningFromReaction = false;
			}
			this.generalState = AwarenessLevel.EnemyActive;
			this.BehaviourComponent.enabled = true;
			break;
		case AwarenessLevel.Controlled:
			// Mind control marks the enemy and keeps it active, so its behaviour runs the
			// mind-control branches.
			this.EnemyUnderMindControl = true;
			this.generalState = AwarenessLevel.EnemyActive;
			this.BehaviourComponent.enabled = true;
			break;
		// Idle and Dying zero both input axes; Communicating and Reacting reset the input
		// controller.
		case AwarenessLevel.Idle:
			this.generalState = state;
			this.bodyController.IObj.SetAxisValue(HeadingState.HeadingZero);
			this.bodyController.IObj.SetVerticalAxisValue(UpDownState.ZERO);
			break;
		case AwarenessLevel.Communicating:
		case AwarenessLevel.Reacting:
			this.bodyController.IObj.ResetController();
			this.generalState = state;
			break;
		case AwarenessLevel.Dying:
			this.generalState = state;
			this.bodyController.IObj.SetAxisValue(HeadingState.HeadingZero);
			this.bodyController.IObj.SetVerticalAxisValue(UpDownState.ZERO);
			break;
		}
	}

	public override void SetSensorAviability(bool isEnabled)
	{
	}

	public override void InitSensors()
	{
		// The sensor root is the child path MyClass plus /ProximitySensor; when it isn't found, no
		// sensors are added.
		Transform anchor = base.transform.Find(this.MyClass.ToString() + "/ProximitySensor");
		this.SensorAnchor = anchor;
		if (this.SensorAnchor != null)
		{
			foreach (Transform child in this.SensorAnchor)
			{
				// Each child is expected to hold a BotSensorProximity, and those with
				// InterrumpirCombo raise ContadorSensoresInterrupcion.
				BotSensorProximity sensor = child.gameObject.GetComponent<BotSensorProximity>();
				sensor.SetProperties(this);
				if (sensor.InterrumpirCombo)
				{
					this.ContadorSensoresInterrupcion++;
				}
				this.ProximitySensorCollection.Add(sensor);
			}
		}
	}

	public override void resetEnemy(HeadingState h, AwarenessLevel a)
	{
		// The extended controller on the same GameObject is reset before anything else.
		base.gameObject.GetComponent<recolectorExtendedController>().reset();
		// A heading that casts to 0 is turned into -1, so the body direction is never zero.
		float direction = (float)h;
		if (direction == 0f)
		{
			direction = -1f;
		}
		this.bodyController.direction = direction;
		this.bodyController.directionRandy = direction;
		this.BehaviourComponent.DireccionActualMovimiento = h;
		this.bodyController.currentPlatformID = -1;
		// Life and the bar's maximum and current values return to StartingLife, overwriting any
		// -1000 marker.
		this._currentLife = this.StartingLife;
		if (this.LifeGauge != null)
		{
			this.LifeGauge.MaxValue = this.StartingLife;
			this.LifeGauge.CurrentMaxValue = this.StartingLife;
			this.LifeGauge.CurrentValue = this.StartingLife;
		}
		// Only EnabledOnStart sensors are reactivated; the rest stay as they are.
		for (int i = 0; i < this.SensorCollection.Count; i++)
		{
			if (this.SensorCollection[i].EnabledOnStart)
			{
				this.SensorCollection[i].gameObject.SetActive(true);
			}
		}
		// Set last, so a call made while Reacting marks an active-type a as a return from the
		// reaction.
		this.SetGeneralState(a);
	}

	public override void SensorResponse(sensorTypeEnumeration sense, TriggerState state, HeadingState targetHeading)
	{
	}

	public override bool SetDirectControl(bool state, bool setEnemyActive = false)
	{
		if (state)
		{
			// An already-controlled body returns true at once, and a mind-control bar under 30,
			// such as 25, refuses control and returns false with no changes.
			if (this.bodyController.IObj.UnderMindControl)
			{
				return true;
			}
			if (this.BarraControlMental.CurrentValue < 30f)
			{
				return false;
			}
			// Layer 26 is used while controlled and layer 27 after release, on both the controller
			// and its GameObject.
			this.bodyController.LayerCC = 26;
			this.bodyController.gameObject.layer = 26;
		}
		else
		{
			this.bodyController.LayerCC = 27;
			this.bodyController.gameObject.layer = 27;
		}
		this.bodyController.IObj.UnderMindControl = state;
		this.bodyController.PLAYERCONTROLLED = state;
		this.bodyController.IObj.ResetController();
		this.CambiaZCajas(state);
		// Under control, the behaviour switches to DirectControl, cancelWonkie runs, useLimitFloor
		// is turned off and all proximity sensors are disabled.
		int count = this.ProximitySensorCollection.Count;
		if (state)
		{
			this.BehaviourComponent.DirectControl();
			this.bodyController.cancelWonkie();
			this.bodyController.useLimitFloor = false;
			for (int i = 0; i < count; i++)
			{
				this.ProximitySensorCollection[i].gameObject.SetActive(false);
			}
		}
		else if (setEnemyActive)
		{
			// On release with setEnemyActive, only sensors that are
			// ActivarAlFinalizarComportamiento and not InterrumpirCombo come back before the
			// switch to EnemyActive.
			for (int i = 0; i < count; i++)
			{
				if (this.ProximitySensorCollection[i].ActivarAlFinalizarComportamiento && !this.ProximitySensorCollection[i].InterrumpirCombo)
				{
					this.ProximitySensorCollection[i].gameObject.SetActive(true);
				}
			}
			this.SetGeneralState(AwarenessLevel.EnemyActive);
		}
		// Every path except the under-30 refusal returns true.
		return true;
	}

	public override void CancelAllAttack()
	{
		Debug.Log("NOT IMPLEMENTED");
	}

	public override void enableMeleeSensor()
	{
		Debug.Log("NOT IMPLEMENTED");
	}

	public override bool MindControlEnemy(bool Activate)
	{
		Debug.Log("NOT IMPLEMENTED");
		return false;
	}

	public override void setAnimationVisibility(bool visible)
	{
		Debug.Log("NOT IMPLEMENTED");
	}

	public override void SetInvertedHeading()
	{
		Debug.Log("NOT IMPLEMENTED");
	}
}
