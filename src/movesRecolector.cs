/*
 * Drives a character's arm aiming and shooting by writing integer and bool parameters to the
 * controller's Animator, and fires through the parent's GunCannon. FixedUpdateCC sorts the stick
 * angle into three aim buckets and starts one timed aim coroutine when none is running. fire
 * starts a shot coroutine for the current bucket, or sets a buffered-press flag if a shot is
 * already running. Each shot coroutine runs two timed phases, watching the stick to cancel or to
 * record a follow-up direction. It then chains into a transition coroutine, fires again, or ends
 * in returnToAim, which clears isShooting so aiming can resume. The flip methods stop these
 * coroutines by name and force the aim to diagonal.
 */
using UnityEngine;
using System.Collections;

public class movesRecolector : MonoBehaviour
{

	public Animator arma;

	/// <summary>
	/// Source of the Animator, stick angle, facing transform and pause/flip flags; fetched in Awake
	/// from the same GameObject, so that component must be present before Start runs.
	/// </summary>
	randallCharacterController ObjCharacterController;

	/// <summary>
	/// Enum values are up=0, diagonal=1, front=2, but the Animator aim and shoot codes use the
	/// reverse order (front 0, diagonal 1, up 2), which is why the code adds +2, +0 or literals
	/// instead of passing the enum value.
	/// </summary>
	public enum directionAimEnum
	{
		up,
		diagonal,
		front
	}

	/// <summary>
	/// Settled aim direction. It changes only when an aim coroutine finishes, in the flip methods,
	/// or in returnToAim; it is not updated while a transition plays.
	/// </summary>
	directionAimEnum _aimDirection;
	/// <summary>
	/// returnToAim copies this into _aimDirection, so every path that calls returnToAim assigns
	/// this field first.
	/// </summary>
	directionAimEnum aimShootDirection; // guarda en momento del disparo, la direccion en la que estaba la mano ACTUALMENTE (no la del fixedTimer);

	/// <summary>
	/// When true, a pending disparoAsincrono shot is dropped. FixedUpdateCC sets it when it starts
	/// gotoFront, and gotoTransitionShootDiagonal clears it before scheduling its shots.
	/// </summary>
	bool _cancelaDisparoRepetido;

	/// <summary>
	/// Chooses the order of the three sweep shots in gotoTransitionShootDiagonal: UP gives 90, 50,
	/// 30 (moving from horizontal toward 0, the up angle), and DOWN gives 0, 30, 50.
	/// </summary>
	UpDownState _direccionVertical;

	/// <summary>
	/// Set by fire while a shot is running. The shot and transition coroutines read it after their
	/// timed phases to decide whether to chain another shot or return to aiming.
	/// </summary>
	bool shootInBuffer;

	/// <summary>
	/// Each flag is false only while its own aim coroutine runs. FixedUpdateCC starts a new
	/// transition only when all three are true, so at most one aim transition runs at a time.
	/// </summary>
	bool transUpEnd = true;
	bool transDiagonalEnd = true;
	bool transFrontEnd = true;

	/// <summary>
	/// Length of every timed phase, counted in fixed steps. With a 0.02 s fixed step, 0.25 s takes
	/// 13 steps, because 12 steps only reach 0.24.
	/// </summary>
	float timeTransitionAim = 0.25f;
	float timeTransitionShoot = 0.5f;

	// Use this for initialization
	void Awake()
	{
		// Starts aimed front; the Animator is set to match this in Start.
		_aimDirection = directionAimEnum.front;
		ObjCharacterController = GetComponent<randallCharacterController>();
	}



	// Use this for initialization
	void Start()
	{
		// -1 is the "no shot" value for both shoot parameters; startShoot and the shot coroutines
		// overwrite it.
		ObjCharacterController.anim.SetInteger("AngleShoot", -1);
		ObjCharacterController.anim.SetInteger("AngleShootTransition", -1);
		if (this._aimDirection == directionAimEnum.front && !transUpEnd && !transDiagonalEnd && !transFrontEnd)
		{
			ObjCharacterController.anim.SetInteger("AngleAimIda", 0);
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 0);
		}

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Reports the settled direction only, so during a 0.25 s transition it still shows the
	/// direction being left.
	/// </summary>
	public directionAimEnum AimDirection
	{
		get
		{
			return _aimDirection;
		}
	}


	/// <summary>
	/// Updates aim from the stick, skipped while flipping, shooting or paused. A direction change
	/// that arrives mid-transition is picked up on a later call, after the running transition ends
	/// and sets its flag back to true.
	/// </summary>
	public void FixedUpdateCC()
	{
		if (ObjCharacterController.flipStand == false && isShooting == false && !ObjCharacterController.pauseStateByReaction)
		{
			if (ObjCharacterController._axisAngleActive)
			{
				// Buckets by magnitude, so the sign (facing) doesn't matter. For example, -30
				// gives |30|, which falls in 22.5–67.5 and selects diagonal; exactly 67.5 is
				// front, and values above 180 match no branch, so the aim stays put.
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					if (this.transFrontEnd && this.transDiagonalEnd && this.transUpEnd && this._aimDirection != directionAimEnum.up)
						StartCoroutine("gotoUp");
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					if (this.transFrontEnd && this.transDiagonalEnd && this.transUpEnd && this._aimDirection != directionAimEnum.diagonal)
						StartCoroutine("gotoDiagonal");
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					if (this.transFrontEnd && this.transDiagonalEnd && this.transUpEnd && this._aimDirection != directionAimEnum.front)
					{
						// Marks the move to front so any sweep shot still waiting in
						// disparoAsincrono is dropped.
						_cancelaDisparoRepetido = true;
						StartCoroutine("gotoFront");
					}
				}
			}
			else
			{
				// With no stick input, the arm returns to front.
				if (this.transFrontEnd && this.transDiagonalEnd && this.transUpEnd && this._aimDirection != directionAimEnum.front)
				{
					_cancelaDisparoRepetido = true;
					StartCoroutine("gotoFront");
				}
			}
		}
	}

	/// <summary>
	/// Animator transition codes: from diagonal 2, from front 5. If starting from up, no transition
	/// code is written. After the timed wait, AngleAimIda becomes 2 (up).
	/// </summary>
	IEnumerator gotoUp()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		this.transUpEnd = false;
		string from = string.Empty;

		if (this._aimDirection == directionAimEnum.diagonal)
		{
			from = "diagonal";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.up + 2);
		}
		else if (this._aimDirection == directionAimEnum.front)
		{
			from = "front";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.up + 5);
		}

		// The timer advances only on unpaused fixed steps, so a reaction pause stretches the
		// transition instead of skipping it.
		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}
		ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.up + 2);
		this.transUpEnd = true;
		this._aimDirection = directionAimEnum.up;
	}

	/// <summary>
	/// Transition codes: from up 3, from front 1. The final AngleAimIda is 1 (diagonal).
	/// </summary>
	IEnumerator gotoDiagonal()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		this.transDiagonalEnd = false;
		string from = string.Empty;

		if (this._aimDirection == directionAimEnum.up)
		{
			from = "up";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.diagonal + 2);
		}
		else if (this._aimDirection == directionAimEnum.front)
		{
			from = "front";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.diagonal + 0);
		}

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}
		ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.diagonal + 0);
		this.transDiagonalEnd = true;
		this._aimDirection = directionAimEnum.diagonal;
	}

	/// <summary>
	/// Transition codes: from up 6 (front+4), from diagonal 4 (front+2). The final AngleAimIda is
	/// 0.
	/// </summary>
	IEnumerator gotoFront()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		this.transFrontEnd = false;
		string from = string.Empty;

		if (this._aimDirection == directionAimEnum.up)
		{
			from = "up";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.front + 4);
		}
		else if (this._aimDirection == directionAimEnum.diagonal)
		{
			from = "diagonal";
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.front + 2);
		}

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}
		ObjCharacterController.anim.SetInteger("AngleAimIda", 0);
		this.transFrontEnd = true;
		this._aimDirection = directionAimEnum.front;
	}

	/// <summary>
	/// Stops every aim, shot and transition coroutine by name and resets the Animator and flags to
	/// a not-shooting state. It zeroes layer 1's weight, which endFlip restores to 1. StopCoroutine
	/// by string stops only coroutines started by string, which is how all of them are started
	/// here. _aimDirection itself is left unchanged.
	/// </summary>
	public void cancelAllByFlip()
	{
		ObjCharacterController.anim.SetLayerWeight(1, 0);
		StopCoroutine("gotoUp");
		StopCoroutine("gotoDiagonal");
		StopCoroutine("gotoFront");

		StopCoroutine("ShootFront");
		StopCoroutine("ShootUp");
		StopCoroutine("ShootDiagonal");
		StopCoroutine("gotoTransitionShootFront");
		StopCoroutine("gotoTransitionShootUp");
		StopCoroutine("gotoTransitionShootDiagonal");
		ObjCharacterController.anim.SetInteger("AngleShoot", -1);
		ObjCharacterController.anim.SetInteger("AngleShootTransition", -1);
		// Leaves the Animator aim at code 1 (diagonal), matching what inFlip and endFlip set.
		ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.diagonal);
		ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.diagonal);
		ObjCharacterController.anim.SetBool("rotationActive", true);
		ObjCharacterController.anim.SetBool("flipActive", true);
		ObjCharacterController.anim.SetBool("LocomotioActive", false);
		ObjCharacterController.anim.SetBool("isShooting", false);
		isShooting = false;
		shootInBuffer = false;
		this.transUpEnd = true;
		this.transDiagonalEnd = true;
		this.transFrontEnd = true;
		shootInBuffer = false;
	}


	/// <summary>
	/// Hides layer 1 and forces the aim to diagonal, both in _aimDirection and in the Animator,
	/// code 1.
	/// </summary>
	public void inFlip()
	{
		ObjCharacterController.anim.SetLayerWeight(1, 0);
		ObjCharacterController.anim.SetBool("rotationActive", false);
		this._aimDirection = directionAimEnum.diagonal;
		ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.diagonal);
		ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.diagonal);
	}

	/// <summary>
	/// Resets shooting and transition flags, sets the aim to diagonal and shows layer 1 again at
	/// full weight. AngleShoot is set to 0 here, not to -1.
	/// </summary>
	public void endFlip()
	{
		isShooting = false;
		this.transUpEnd = true;
		this.transDiagonalEnd = true;
		this.transFrontEnd = true;
		this._aimDirection = directionAimEnum.diagonal;
		ObjCharacterController.anim.SetBool("isShooting", false);
		ObjCharacterController.anim.SetInteger("AngleShoot", 0);
		ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.diagonal);
		ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.diagonal);
		ObjCharacterController.anim.SetLayerWeight(1, 1);

	}

	/// <summary>
	/// Stops aim transitions but leaves their trans*End flags as they were. A stopped transition's
	/// flag can stay false until returnToAim or a flip method sets all three back to true.
	/// </summary>
	void cancelAim()
	{
		StopCoroutine("gotoUp");
		StopCoroutine("gotoDiagonal");
		StopCoroutine("gotoFront");
		ObjCharacterController.anim.SetInteger("AngleAimIda", -1);
	}

	bool isShooting = false;
	public bool _IsShooting
	{
		get
		{
			return isShooting;
		}
	}

	/// <summary>
	/// Starts a shot when idle. While a shot runs, it only records the press in shootInBuffer.
	/// Presses during a flip are ignored in both cases.
	/// </summary>
	public void fire()
	{
		if (!isShooting)
		{
			if (!ObjCharacterController.flipStand)
			{
				float a = ObjCharacterController._axisAngle;
				if (!ObjCharacterController._axisAngleActive)
				{
					// With no stick input the shot is horizontal, and facing gives the sign: for
					// example, localScale.x of -1 gives -90.
					a = 90 * ObjCharacterController._randall.transform.localScale.x;
				}
				// active=false makes getAngleToShoot pick ShootFront, whatever the angle.
				startShoot(ObjCharacterController._axisAngleActive, a);
			}
		}
		else
		{
			if (!ObjCharacterController.flipStand)
			{
				shootInBuffer = true;
			}
		}
	}

	/// <summary>
	/// Starts the bucket's shot coroutine first; it runs to its first yield and sets AngleShoot.
	/// Then any aim transition is stopped and AngleAimIda is set to -1, and the weapon fires once
	/// at the raw angle.
	/// </summary>
	private void startShoot(bool active, float angle)
	{
		getAngleToShoot(active, angle);
		cancelAim();
		ObjCharacterController.anim.SetBool("isShooting", true);
		ObjCharacterController.anim.SetFloat("Shoot", 1);
		transform.parent.GetComponent<GunCannon>().ShootWeapon(angle, false);
		isShooting = true;
	}

	/// <summary>
	/// Ends the shooting state so FixedUpdateCC resumes. It re-enables all aim transitions, clears
	/// the Animator shoot codes, and adopts aimShootDirection as the settled aim.
	/// </summary>
	private void returnToAim()
	{
		isShooting = false;
		shootInBuffer = false;
		this.transUpEnd = true;
		this.transDiagonalEnd = true;
		this.transFrontEnd = true;
		ObjCharacterController.anim.SetInteger("AngleShoot", -1);
		ObjCharacterController.anim.SetInteger("AngleShootTransition", -1);
		ObjCharacterController.anim.SetBool("isShooting", false);
		_aimDirection = aimShootDirection;
	}

	/// <summary>
	/// Front shot. Phase 1 (0.25 s) cancels if the stick moves into the up or diagonal bucket; a
	/// released stick does not cancel. Phase 2 (another 0.25 s, skipped on cancel) records the
	/// latest up or diagonal input for a buffered press.
	/// </summary>
	IEnumerator ShootFront()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		bool cancelState = false;

		ObjCharacterController.anim.SetInteger("AngleShoot", 0);

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
				// control de cancel en estado!!!!
				if (ObjCharacterController._axisAngleActive)
				{
					if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
					{
						cancelState = true;
					}
					else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
					{
						cancelState = true;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}

		// The second phase reuses the same 0.25 s length, so an uncancelled front shot lasts about
		// 0.5 s before it decides what follows.
		tStart = 0.0f;
		string DirectionSaved = string.Empty;
		// guardamos (ultimo estado) direccion de buffer para despues del disparo
		while (tStart < tEnd && !cancelState)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				if (ObjCharacterController._axisAngleActive)
				{
					if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
					{
						DirectionSaved = "Up";
					}
					else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
					{
						DirectionSaved = "Diagonal";
					}
				}
			}
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// Any diagonal transition started from a front shot sweeps upward (90, 50, 30).
		_direccionVertical = UpDownState.UP;

		// cancel state
		if (cancelState)
		{
			ObjCharacterController.anim.SetInteger("AngleShoot", -1);
			StartCoroutine("gotoTransitionShootDiagonal");
		}
		else
		{
			// no hay buffer; no ha querido disparar otra vez... retornas a aim
			if (!shootInBuffer)
			{
				ObjCharacterController.anim.SetInteger("AngleAimIda", 0);
				ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 0);
				this.aimShootDirection = directionAimEnum.front;
				returnToAim();
			}
			// hay buffer
			else
			{
				// RECOGEMOS LA DIRECCIÓN DEL BUFFER GUARDADO
				shootInBuffer = false;
				// A buffered press with a recorded up or diagonal input always goes to the
				// diagonal transition first, even when "Up" was recorded.
				if (DirectionSaved != string.Empty)
				{
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootDiagonal"); // siempre del front al diagonal
				}
				else
				{
					// Buffered press with no recorded direction: fires another front shot at the
					// current facing.
					startShoot(false, 90 * ObjCharacterController._randall.transform.localScale.x);
				}
			}
		}

	}

	/// <summary>
	/// Diagonal shot. Phase 1 cancels on the up bucket (toward up) or on the front bucket or a
	/// released stick (toward front); the last match in the phase decides the direction. Phase 2
	/// records the latest front or up input for a buffered press.
	/// </summary>
	IEnumerator ShootDiagonal()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		bool cancelState = false;
		ObjCharacterController.anim.SetInteger("AngleShoot", (int)directionAimEnum.diagonal);

		// Filled only in phase 1. Any value other than "up" leads to the front transition.
		string cancelStateDirection = string.Empty;
		// timer de entrada
		while (tStart < tEnd) // controlador del cancelado... tiempo de constraint
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
				// control de cancel en estado!!!!
				if (ObjCharacterController._axisAngleActive)
				{
					if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
					{
						cancelState = true;
						cancelStateDirection = "up";
					}
					else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
					{
						cancelState = true;
						cancelStateDirection = "front";
					}
				}
				else
				{
					cancelState = true;
					cancelStateDirection = "front";
				}
			}
			yield return new WaitForFixedUpdate();
		}

		// timer de constraint + salida
		tStart = 0.0f;

		string DirectionSaved = string.Empty;

		// A released stick records "Front", so a buffered press after letting go leads to the
		// front transition.
		while (tStart < tEnd && !cancelState) // timer de constraint; guardamos direccion del buffer
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				if (ObjCharacterController._axisAngleActive)
				{
					if ((Mathf.Abs(ObjCharacterController._axisAngle) > 67.5f) && (Mathf.Abs(ObjCharacterController._axisAngle) <= 180))
					{
						DirectionSaved = "Front";
					}
					else if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
					{
						DirectionSaved = "Up";
					}
				}
				else
				{
					DirectionSaved = "Front";
				}
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}

		// cancel state
		if (cancelState)
		{
			// A cancel plays no second diagonal shot; it goes straight to the transition shoot
			// coroutine for the new direction.
			ObjCharacterController.anim.SetInteger("AngleShoot", -1);
			if (cancelStateDirection == "up")
			{
				StartCoroutine("gotoTransitionShootUp");
			}
			else
			{
				StartCoroutine("gotoTransitionShootFront");
			}

		}
		else
		{
			// no hay buffer; no ha querido disparar otra vez... retornas a aim
			if (!shootInBuffer)
			{
				ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
				ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 1);
				aimShootDirection = directionAimEnum.diagonal;
				returnToAim();
			}
			// hay buffer
			else // ordenem segons direccio de buffer: quina direccion de buffer es mes propera -> passem a aquella! 
			{
				shootInBuffer = false;
				if (DirectionSaved != string.Empty)
				{
					if (DirectionSaved == "Front")
					{
						ObjCharacterController.anim.SetInteger("AngleShoot", -1);
						StartCoroutine("gotoTransitionShootFront");
					}
					else
					{
						ObjCharacterController.anim.SetInteger("AngleShoot", -1);
						StartCoroutine("gotoTransitionShootUp");
					}
				}
				else
				{
					// Buffered press with no recorded direction: 45 times facing falls in the
					// diagonal bucket, so ShootDiagonal starts again.
					startShoot(true, 45 * ObjCharacterController._randall.transform.localScale.x);
				}
			}


		}

	}

	/// <summary>
	/// Up shot. Phase 1 cancels on the diagonal or front bucket or a released stick. Phase 2
	/// records the latest front or diagonal input. Every exit other than a plain return or a repeat
	/// goes through the diagonal transition, sweeping down.
	/// </summary>
	IEnumerator ShootUp()
	{
		float tStart = 0.0f;
		float tEnd = this.timeTransitionAim;
		bool cancelState = false;

		// 2 is the Animator shoot code for up.
		ObjCharacterController.anim.SetInteger("AngleShoot", 2);
		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
				// control de cancel en estado!!!!
				if (ObjCharacterController._axisAngleActive)
				{
					if ((Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f) && (Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f))
					{
						cancelState = true;
					}
					else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
					{
						cancelState = true;
					}
				}
				else
				{
					cancelState = true;
				}
			}
			yield return new WaitForFixedUpdate();
		}

		tStart = 0.0f;
		string DirectionSaved = string.Empty;

		while (tStart < tEnd && !cancelState) // timer de constraint; guardamos direccion del buffer
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				if (ObjCharacterController._axisAngleActive)
				{
					if ((Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f) && (Mathf.Abs(ObjCharacterController._axisAngle) <= 180))
					{
						DirectionSaved = "Front";
					}
					else if ((Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f) && (Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f))
					{
						DirectionSaved = "Diagonal";
					}
				}
				else
				{
					DirectionSaved = "Front";
				}
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}
		// cancel state
		if (cancelState)
		{
			ObjCharacterController.anim.SetInteger("AngleShoot", -1);

			// DOWN makes the sweep run 0, 30, 50, starting from straight up.
			_direccionVertical = UpDownState.DOWN;
			StartCoroutine("gotoTransitionShootDiagonal");
		}
		else
		{
			// no hay buffer; no ha querido disparar otra vez... retornas a aim
			if (!shootInBuffer)
			{
				ObjCharacterController.anim.SetInteger("AngleAimIda", (int)directionAimEnum.up + 2);
				ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", (int)directionAimEnum.up + 2);
				this.aimShootDirection = directionAimEnum.up;
				returnToAim();
			}
			// hay buffer
			else // ordenem segons direccio de buffer: quina direccion de buffer es mes propera -> passem a aquella! 
			{
				shootInBuffer = false;
				if (DirectionSaved != string.Empty)
				{
					_direccionVertical = UpDownState.DOWN;


					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootDiagonal");
				}
				else
				{
					// Buffered press with the stick still in the up bucket or released is not
					// recorded, so this repeats the up shot at angle 0.
					startShoot(true, 0);
				}
			}
		}
	}




	/// <summary>
	/// Front transition shot. It fires nothing itself, waits two 0.25 s phases (0.5 s), and then
	/// either returns to front aim or, if the button was pressed during those phases, routes by the
	/// current stick bucket.
	/// </summary>
	IEnumerator gotoTransitionShootFront()
	{
		float tStart = 0.0f;
		float tEnd = timeTransitionAim;
		string from = string.Empty;
		shootInBuffer = false;        //ESTA ALERTA esto es el "comboCancel" no queremos que entre (antes de las transiciones); lo que querremos es esperar a que hayan acabado las 2 animaciones
		ObjCharacterController.anim.SetInteger("AngleShootTransition", 0);

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}

		// Second timed phase. shootInBuffer was cleared at the start, so only presses made during
		// these 0.5 s count.
		tStart = 0.0f;
		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}

		// ESPERAMOS A QUE ACABEN DE REPRODUCIRSE LAS ANIMACIONES DE TRANSITION A (ponemos tiempo...). Y ahora veremos si el artista utiliza el cancel o no
		if (!shootInBuffer)
		{
			ObjCharacterController.anim.SetBool("isShooting", false);
			ObjCharacterController.anim.SetInteger("AngleAimIda", 0);
			ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 0);
			this.aimShootDirection = directionAimEnum.front;
			returnToAim();
		}
		else // ha habido buffer; redireccionar OJO BUFFER controler!!!! GET REPLACE BUFFER!!!!! (no enganchar)
		{
			// Default sweep is DOWN. Only the up bucket switches it to UP before the diagonal
			// transition.
			_direccionVertical = UpDownState.DOWN;
			if (ObjCharacterController._axisAngleActive)
			{
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					_direccionVertical = UpDownState.UP;

					ObjCharacterController.anim.SetInteger("AngleShoot", -1);

					StartCoroutine("gotoTransitionShootDiagonal");
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootDiagonal");
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					// prolonguemos disparo frontal
					startShoot(false, 90 * ObjCharacterController._randall.transform.localScale.x);
					//  llarguem l'atac! contraatac!
				}
			}
			else
			{
				// Released stick: continues with a front shot at the current facing.
				startShoot(false, 90 * ObjCharacterController._randall.transform.localScale.x);
			}
		}

	}

	/// <summary>
	/// Fires one sweep shot a fixed step later. The angle is multiplied by localScale.x at firing
	/// time, so facing is read then, not when the shot was scheduled.
	/// </summary>
	IEnumerator disparoAsincrono(float _angle)
	{
		yield return new WaitForFixedUpdate();
		// If gotoFront was started before this resumes, the shot is dropped.
		if (!_cancelaDisparoRepetido)
		{
			_angle = _angle * ObjCharacterController._randall.transform.localScale.x;
			transform.parent.GetComponent<GunCannon>().ShootWeapon(_angle, false);
		}
	}

	/// <summary>
	/// Diagonal transition shot. It clears the drop flag and the buffer, then fires three delayed
	/// sweep shots: one at the start, one after 0.25 s, and one after 0.5 s. After that it returns
	/// to diagonal aim or routes a buffered press by the current stick bucket.
	/// </summary>
	IEnumerator gotoTransitionShootDiagonal()
	{
		float tStart = 0.0f;
		float tEnd = timeTransitionAim;

		_cancelaDisparoRepetido = false;
		shootInBuffer = false;
		ObjCharacterController.anim.SetInteger("AngleShootTransition", (int)directionAimEnum.diagonal);
		// First sweep shot: 90 when sweeping UP, 0 when sweeping DOWN. The next two are 50 then 30
		// for UP, or 30 then 50 for DOWN.
		if (_direccionVertical == UpDownState.UP)
		{
			StartCoroutine("disparoAsincrono", 90f);
		}
		else
		{
			StartCoroutine("disparoAsincrono", 0f);
		}

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}

		tStart = 0.0f;
		if (_direccionVertical == UpDownState.UP)
		{
			StartCoroutine("disparoAsincrono", 50f);
		}
		else
		{
			StartCoroutine("disparoAsincrono", 30f);
		}
		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}
		// The third shot is scheduled with no wait after it, so it lands one fixed step after this
		// coroutine may already have called returnToAim.
		if (_direccionVertical == UpDownState.UP)
		{
			StartCoroutine("disparoAsincrono", 30f);
		}
		else
		{
			StartCoroutine("disparoAsincrono", 50f);
		}

		// ESPERAMOS A QUE ACABEN DE REPRODUCIRSE LAS ANIMACIONES DE TRANSITION A* (ponemos tiempo...). Y ahora veremos si el artista utiliza el cancel o no
		if (!shootInBuffer)
		{
			// Sets AngleAimIda to 1 (diagonal) and picks a transition code from the current
			// bucket: up 3, diagonal -1 (none), front or released 4.
			if (ObjCharacterController._axisAngleActive)
			{
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 3);

				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", -1);
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 4);
				}
			}
			else
			{
				ObjCharacterController.anim.SetBool("isShooting", false);
				ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
				ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 4);
			}
			// The settled aim becomes diagonal whatever the stick shows; FixedUpdateCC then moves
			// it on once isShooting is false.
			this.aimShootDirection = directionAimEnum.diagonal;
			returnToAim();
		}
		else // ha habido buffer; redireccionar OJO BUFFER controler!!!! (no enganchar) (GET RECEIVER YYYY)
		{
			// Buffered press: the up bucket goes to the up transition, diagonal repeats a
			// 45-degree diagonal shot, and front or a released stick goes to the front transition.
			if (ObjCharacterController._axisAngleActive)
			{
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootUp");          // y aqui el siguiente estado lo vuelve a sostener (SI o SI ES QUE FUNCIONA)!!!*
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					// prolonguemos disparo diagonal
					startShoot(true, 45 * ObjCharacterController._randall.transform.localScale.x);
					//  llarguem l'atac! contraatac!
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootFront");
				}
			}
			else
			{
				ObjCharacterController.anim.SetInteger("AngleShoot", -1);
				StartCoroutine("gotoTransitionShootFront");
			}
		}

	}

	/// <summary>
	/// Up transition shot. Like the front transition, it fires nothing itself and waits two 0.25 s
	/// phases. Only presses made during those phases count as buffered.
	/// </summary>
	IEnumerator gotoTransitionShootUp()
	{
		float tStart = 0.0f;
		float tEnd = timeTransitionAim;
		shootInBuffer = false;        //ESTA ALERTA esto es el "comboCancel" no queremos que entre (antes de las transiciones); lo que querremos es esperar a que hayan acabado las 2 animaciones
		ObjCharacterController.anim.SetInteger("AngleShootTransition", 2);    // 2

		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}

		tStart = 0.0f;
		while (tStart < tEnd)
		{
			if (ObjCharacterController.pauseStateByReaction == false)
			{
				tStart += Time.fixedDeltaTime;
			}
			yield return new WaitForFixedUpdate();
		}


		// ESPERAMOS A QUE ACABEN DE REPRODUCIRSE LAS ANIMACIONES DE TRANSITION A* (ponemos tiempo...). Y ahora veremos si el artista utiliza el cancel o no
		if (!shootInBuffer)
		{
			// Sets the Animator aim by the current bucket: up gives 2 with no transition code,
			// diagonal gives 1 with code 3, and front or a released stick gives 1 with code 4.
			if (ObjCharacterController._axisAngleActive)
			{
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 2);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", -1);

				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 3);
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					ObjCharacterController.anim.SetBool("isShooting", false);
					ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
					ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 4);
				}
			}
			else
			{
				ObjCharacterController.anim.SetBool("isShooting", false);
				ObjCharacterController.anim.SetInteger("AngleAimIda", 1);
				ObjCharacterController.anim.SetInteger("AngleAimTransitionIda", 4);
			}
			// The settled aim becomes up even when the Animator was sent toward diagonal or front
			// above.
			this.aimShootDirection = directionAimEnum.up;
			returnToAim();
		}
		else // ha habido buffer; redireccionar OJO BUFFER controler!!!! (no enganchaR)
		{
			// Buffered press: the up bucket repeats the up shot at 0. The diagonal and front
			// buckets go to the diagonal transition sweeping UP, and a released stick goes there
			// sweeping DOWN.
			_direccionVertical = UpDownState.UP;
			if (ObjCharacterController._axisAngleActive)
			{
				if (Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f)
				{
					// prolonguemos disparo frontal (?)
					startShoot(true, 0);
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 22.5f && Mathf.Abs(ObjCharacterController._axisAngle) < 67.5f)
				{
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootDiagonal");
				}
				else if (Mathf.Abs(ObjCharacterController._axisAngle) >= 67.5f && Mathf.Abs(ObjCharacterController._axisAngle) <= 180)
				{
					//  llarguem l'atac! contraatac!
					ObjCharacterController.anim.SetInteger("AngleShoot", -1);
					StartCoroutine("gotoTransitionShootDiagonal");
				}
			}
			else
			{
				ObjCharacterController.anim.SetInteger("AngleShoot", -1);
				_direccionVertical = UpDownState.DOWN;
				StartCoroutine("gotoTransitionShootDiagonal");
			}
		}

	}

	/// <summary>
	/// Starts the shot coroutine for the angle's bucket, using the same 22.5 and 67.5 thresholds as
	/// FixedUpdateCC.
	/// </summary>
	void getAngleToShoot(bool active, float angle)
	{
		if (active)
		{
			if (Mathf.Abs(angle) < 22.5f)
			{
				StartCoroutine("ShootUp");
			}
			else if (Mathf.Abs(angle) >= 22.5f && Mathf.Abs(angle) < 67.5f)
			{
				StartCoroutine("ShootDiagonal");
			}
			else if (Mathf.Abs(angle) >= 67.5f && Mathf.Abs(angle) <= 180)
			{
				StartCoroutine("ShootFront");
			}
		}
		else
		{
			// Without stick input, the shot is always the front shot.
			StartCoroutine("ShootFront");
		}

	}




}
