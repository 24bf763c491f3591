/*
 * Drives a basic enemy on top of EnemyStateControllerBase: Awake and Start find the behaviour
 * component and the life, shield and mental-shield bars, and FixedUpdate then polls those bars and
 * the body's reaction flag every physics step. FixedUpdate restarts or breaks shields and moves
 * the enemy into Reacting when a reaction begins. When the reaction ends, it either sends the
 * enemy to Die or returns it to an active state, always through SetGeneralState. SetGeneralState
 * turns every active-type state into EnemyActive and enables the behaviour. resetEnemy restores
 * heading, life, shield and start-enabled sensors for reuse, and SetDirectControl moves the body
 * into mind control and back.
 */
using System;
using UnityEngine;

public class EnemyControllerBasico : EnemyStateControllerBase
{
	/// <summary>
	/// Kept from Start so resetEnemy can rebind BarraEscudo after FixedUpdate has set it to null on
	/// a permanent shield break.
	/// </summary>
	private Transform barraEscudoTransform;

	/// <summary>
	/// Raised while a shield restart is under way so the FixedUpdate checks don't start a second
	/// one; restartShield and the start of a reaction lower it again.
	/// </summary>
	private bool esperandoParaRegenerar;

	/// <summary>
	/// Launch angle, speed factor and gravity factor for the projectile thrown when the shield
	/// breaks, recomputed on every break.
	/// </summary>
	private float angle;

	private float speedModifier;

	private float gravityModifier;

	/// <summary>
	/// Number of hit-effect children counted just before they are destroyed.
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
		// Without a MindControlBar child the method stops here, leaving the shield bars, Gun,
		// LifeGauge and MuerteAnimadaPosOriginal unset.
		if (barraControlMentalTransform == null)
		{
			return;
		}
		// A ShieldBar child marks the enemy as shielded; if there is none, BarraEscudo stays unset
		// and EnemigoConEscudo is left as it was.
		this.barraEscudoTransform = senialetica.FindChild("ShieldBar");
		if (this.barraEscudoTransform != null)
		{
			this.BarraEscudo = this.barraEscudoTransform.GetComponent<Barra>();
			this.EnemigoConEscudo = true;
		}
		Transform barraEscudoMentalTransform = senialetica.FindChild("MentalShieldBar");
		if (barraEscudoMentalTransform != null)
		{
			this.BarraEscudoMental = barraEscudoMentalTransform.GetComponent<Barra>();
			this.EnemigoConEscudoMental = true;
		}
		this.Gun = base.GetComponent<GunCannon>();
		// The life bar is looked up on the body's _randall object rather than under Senialetica.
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
			// -1000 marks a missing saved life. A saved value such as 35 goes into both
			// currentLife and the bar. Otherwise the bar itself holds -1000, which the zero-life
			// checks in FixedUpdate exclude with their greater-than -1000 test.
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
	/// Turns on automatic replenishing for the given bar and lowers esperandoParaRegenerar again in
	/// the same step.
	/// </summary>
	private void restartShield(Barra shield)
	{
		shield.StartAutoReplenish = true;
		this.esperandoParaRegenerar = false;
	}

	private void FixedUpdate()
	{
		// Nothing runs until the base marks the enemy initialised, and the whole step is skipped
		// once dying has started.
		if (!this.EnemigoInicializado)
		{
			return;
		}
		if (!this.DyingProcessStarted)
		{
			// An empty mental shield restarts only when no restart is pending, the bar isn't
			// already refilling and the enemy isn't reacting; during a reaction the restart waits
			// for the exit branch below.
			if (this.BarraEscudoMental != null && this.BarraEscudoMental.CurrentValue <= 0f && !this.esperandoParaRegenerar && !this.BarraEscudoMental.Replenishing && this.generalState != AwarenessLevel.Reacting)
			{
				this.EnemigoConEscudoMental = false;
				this.esperandoParaRegenerar = true;
				this.restartShield(this.BarraEscudoMental);
			}
			// An empty shield regenerates when its bar allows auto-replenish and the enemy isn't
			// reacting; otherwise it breaks for good.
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
					// The projectile is thrown at 50 degrees with speed and gravity factors of 1,
					// or at 15 degrees with 1.4 speed and 0.95 gravity when DisparadoHaciaArriba
					// is set. The angle is negated when the body's direction is 1, so it becomes
					// -50 or -15.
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
					// With BarraEscudo null, every later shield check here is skipped until
					// resetEnemy rebinds the bar.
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
			// Once life lies above -1000 and at or below 0, the body is set invincible on every
			// step until the reaction ends and the exit branch calls Die.
			if (this.LifeGauge.CurrentValue > -1000f && this.LifeGauge.CurrentValue <= 0f)
			{
				this.bodyController.IsInvencible = true;
			}
			if (this.generalState != AwarenessLevel.Reacting)
			{
				// A reaction has just begun: hit effects are cleared, the state becomes Reacting
				// and both bars' automatic processes are stopped.
				if (this.bodyController.reactionActive)
				{
					if (this.bodyController.FXGolpes != null)
					{
						// Destroy takes effect at the end of the frame, so the children keep their
						// indices while the loop walks them.
						this.FXCount = this.bodyController.FXGolpes.transform.childCount;
						if (this.bodyController.FXGolpes.transform.childCount > 0)
						{
							for (int i = 0; i < this.FXCount; i++)
							{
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
					// Outside a reaction, the passive limit area is hidden during a Dash and shown
					// otherwise, and each branch toggles it only when its active state differs.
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
				// The reaction is over. With life at or below 0 (but not -1000), Die runs with
				// CanDie cleared, and the return skips the state change.
				if (this.LifeGauge.CurrentValue > -1000f && this.LifeGauge.CurrentValue <= 0f)
				{
					this.CanDie = false;
					this.Die();
					return;
				}
				// The behaviour is disabled first. SetGeneralState re-enables it for EnemyActive
				// and flags the return from the reaction, while Communicating, chosen for
				// EnemigoRandallViejo, leaves it disabled.
				this.BehaviourComponent.enabled = false;
				if (this.MyClass == EnemyClass.EnemigoRandallViejo)
				{
					this.SetGeneralState(AwarenessLevel.Communicating);
				}
				else
				{
					this.SetGeneralState(AwarenessLevel.EnemyActive);
				}
				// Shields are settled on leaving the reaction: an empty bar restarts its
				// replenishing, and a non-empty one marks that shield up again.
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
		// SetSensorAviability is empty in this class, so this call has no effect here.
		this.SetSensorAviability(false);
		switch (state)
		{
		case AwarenessLevel.Retreating:
		case AwarenessLevel.EnemyActive:
		case AwarenessLevel.Searching:
		case AwarenessLevel.Engaging:
			// Retreating, Searching and Engaging all end as EnemyActive. Coming from Reacting also
			// sets ReturningFromReaction and ActivateInterruptor on the behaviour.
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
		// Idle and Dying zero both input axes, whereas Communicating and Reacting reset the input
		// controller instead.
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
		// Sensors sit under a child named after MyClass; for EnemigoRandallViejo the path is
		// EnemigoRandallViejo/ProximitySensor. If that child is missing, no sensor is registered.
		Transform anchor = base.transform.Find(this.MyClass.ToString() + "/ProximitySensor");
		this.SensorAnchor = anchor;
		if (this.SensorAnchor != null)
		{
			foreach (Transform child in this.SensorAnchor)
			{
				// Each child must carry a BotSensorProximity, and sensors flagged InterrumpirCombo
				// are also counted in ContadorSensoresInterrupcion.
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
		// The heading is cast to a float direction, and a value of 0 becomes -1 so the body always
		// gets a nonzero direction.
		float direction = (float)h;
		if (direction == 0f)
		{
			direction = -1f;
		}
		this.CanBeControlled = false;
		this.CanDie = false;
		this.DyingProcessStarted = false;
		this.bodyController._randall.transform.localScale = new Vector3(1f, 1f, 1f);
		this.bodyController.direction = direction;
		this.bodyController.directionRandy = direction;
		this.BehaviourComponent.DireccionActualMovimiento = h;
		this.bodyController.currentPlatformID = -1;
		// The shield is rebound from the stored transform, because a break in FixedUpdate nulls
		// BarraEscudo. It is then topped up by 9999 and its visual is shown again.
		if (this.barraEscudoTransform != null)
		{
			this.BarraEscudo = this.barraEscudoTransform.GetComponent<Barra>();
			this.EnemigoConEscudo = true;
			this.BarraEscudo.AddToCurrentValue(9999f);
			this.RepresentacionEscudo.SetActive(true);
		}
		// Life, the bar's maximum and its current value all return to StartingLife, which replaces
		// any -1000 marker set by initEnemyStats.
		this._currentLife = this.StartingLife;
		if (this.LifeGauge != null)
		{
			this.LifeGauge.MaxValue = this.StartingLife;
			this.LifeGauge.CurrentMaxValue = this.StartingLife;
			this.LifeGauge.CurrentValue = this.StartingLife;
		}
		// Only sensors flagged EnabledOnStart are switched back on; the others keep their current
		// active state.
		for (int i = 0; i < this.SensorCollection.Count; i++)
		{
			if (this.SensorCollection[i].EnabledOnStart)
			{
				this.SensorCollection[i].gameObject.SetActive(true);
			}
		}
		// Applied after the reset. If the enemy is still Reacting, an active-type a is flagged as
		// a return from the reaction.
		this.SetGeneralState(a);
	}

	public override void SensorResponse(sensorTypeEnumeration sense, TriggerState state, HeadingState targetHeading)
	{
	}

	public override bool SetDirectControl(bool state, bool setEnemyActive = false)
	{
		if (state)
		{
			// Taking control succeeds at once if the body is already under mind control. It fails
			// while the mind-control bar is below 30, so 29 returns false with nothing changed.
			if (this.bodyController.IObj.UnderMindControl)
			{
				return true;
			}
			if (this.BarraControlMental.CurrentValue < 30f)
			{
				return false;
			}
			// A controlled body moves to layer 26 and a released one to layer 27, on both the body
			// controller and its GameObject.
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
		// Taking control hands the behaviour to DirectControl, calls cancelWonkie, turns off
		// useLimitFloor and disables every proximity sensor.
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
			// On release with setEnemyActive, only sensors flagged
			// ActivarAlFinalizarComportamiento that don't interrupt combos come back, and then the
			// enemy returns to EnemyActive.
			for (int i = 0; i < count; i++)
			{
				if (this.ProximitySensorCollection[i].ActivarAlFinalizarComportamiento && !this.ProximitySensorCollection[i].InterrumpirCombo)
				{
					this.ProximitySensorCollection[i].gameObject.SetActive(true);
				}
			}
			this.SetGeneralState(AwarenessLevel.EnemyActive);
		}
		// A release without setEnemyActive leaves sensors and state as they were, and both release
		// paths return true.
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
