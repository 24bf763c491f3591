/*
 * Resolves what happens when an attack's hit box meets a character or a breakable object: it picks
 * a reaction entry from infoReacciones, plays it on the attacker and the receiver, spawns a pooled
 * hit effect and, for grabs and possession, moves both bodies so they do not overlap walls. Which
 * path runs depends on the attacker. For the object named "RandallCC", FixedUpdate polls every
 * enemy from EncounterController on each physics step and dispatches by move name to
 * hitTriggerRandall or to the Acomodo helpers. For any other attacker, Unity's trigger callbacks
 * feed hitTriggerEnemy. The paths share PosCollision, RecieverCode, EnemyInGrab and the attacker's
 * hitStrike flag. The flag is set here and never cleared here, and once it is true it blocks
 * further hits from the same move. The grab helpers all rely on posAcomodoActor's wall raycasts
 * and read its object array by index.
 */
using UnityEngine;
using System.Timers;

public class hitBox_a_randall : MonoBehaviour
{
		/// <summary>
		/// Must be assigned before Start runs, because Start reads its controller. Its name decides
		/// the path: "RandallCC" uses the polling in FixedUpdate, and any other name uses
		/// OnTriggerEnter and OnTriggerStay.
		/// </summary>
		public GameObject Attacker;
		/// <summary>
		/// Filled in Start from Attacker. Every hit path reads its FASE, hitStrike and
		/// currentGolpe, so it must be non-null before any collision is processed.
		/// </summary>
		public randallCharacterController AttackerCode = null;
		/// <summary>
		/// Overwritten by hitTriggerEnemy for each hurt box it accepts, and by the grab fallback
		/// search in FixedUpdate. hitStopSpecial reads whichever value was stored last.
		/// </summary>
		public randallCharacterController RecieverCode = null;
		/// <summary>
		/// Set in FixedUpdate when a grab move picks an enemy. reactionGrab plays reaccionGrab on
		/// it, so reactionGrab is only meaningful after such a pick.
		/// </summary>
		private randallCharacterController EnemyInGrab;
		/// <summary>
		/// Assigned in FixedUpdate when the "especial" move puts an enemy under control.
		/// </summary>
		private randallCharacterController enemyInMental;
		/// <summary>
		/// Besides the hit check, OnTriggerEnter uses a mismatch with this tag to send other
		/// colliders to the barrier-breaking path.
		/// </summary>
		public string TagToReact;  //Toma el tag del gameObject que reaccionara al golpe
		/// <summary>
		/// hitTriggerRandall compares this name with the jab family and "Uppercut". "Uppercut" arms
		/// the enemy's uppercut lock, and the jab names are refused while that lock is set.
		/// </summary>
		public string NombreDelGolpe;								//Para no permitir un segundo uppercut(Daño repetido)

		/// <summary>
		/// Scanned in order, and each scan stops at the first usable entry, so entry order decides
		/// priority. OtherGround and OtherAir entries are chosen only in hitTriggerEnemy, for
		/// receivers not named "RandallCC". Nulo entries serve the barrier path.
		/// </summary>
		public PeleaReacciones.reactionObject[] infoReacciones;				 //Reaccion dependiendo del tipo de golpe del enemigo
		/// <summary>
		/// Used only by reactionGrab. It is passed as stored, not copied, and its own Damage value
		/// is sent to the receiver.
		/// </summary>
		public PeleaReacciones.reactionObject reaccionGrab;                  //Reaccion para la animacion Grab 2
		public Transform efectosHit;

		/// <summary>
		/// Written by intersectObjects, hitTriggerEnemy and the barrier path, and read by HitFX and
		/// every attackerReaction call. Because it is shared, a reaction always uses the most
		/// recent write, which is why each path computes it before reacting.
		/// </summary>
		public Vector3 PosCollision;                                         //Posicion donde bace el golpe
		/// <summary>
		/// Only createRayDwGrabDistance writes it, and only when at least one downward ray hits
		/// non-trigger ground. Otherwise it keeps its previous value.
		/// </summary>
		private float DistToFloor;                                             //Distancia del jugador al suelo
		/// <summary>
		/// The comparison in AcomodoGrabs is &gt;=, so a floor distance of exactly 3 with the
		/// default still takes the UpperCut branch.
		/// </summary>
		public float DistToFloorMin = 3f;                                            //Distancia del ataque al suelo minima permitida para elegir la otra reaccion

	private void Start ()
	{
		// FixedUpdate and OnTriggerEnter test this for null before using it.
		AttackerCode = Attacker.GetComponent<randallCharacterController> ();		//Se toma a "Atacker" como el object que realiza el golpe
	}

	/// <summary>
	/// Handles a hit from a non-player attacker. It resolves the receiver from the hurt box, picks
	/// the first reaction matching the receiver's state, and either queues the reaction (receiver
	/// already reacting) or plays it at once (receiver idle). A dash can turn the hit into a parry.
	/// The attacker's hitStrike flag limits each active phase to one landed hit.
	/// </summary>
	private void hitTriggerEnemy (Collider other)
	{
		// All three gates must pass: the tag matches, the move is in its "active" phase, and it
		// has not struck yet. Because nothing in this class clears hitStrike, repeated
		// OnTriggerStay calls after a hit do nothing.
		if (other.tag == TagToReact)
			if (AttackerCode.FASE == "active")
					if (!AttackerCode.hitStrike) {			//Si el ataque no a pegado
						// The collider must carry hurtBox_a_randall. Its playerCCcode becomes the
						// receiver for the rest of this call.
						RecieverCode = other.GetComponent<hurtBox_a_randall> ().playerCCcode;
						if(RecieverCode.IsInvencible){
							return;
						}
						// idEnemy is set to the receiver's own instance id just below, so after
						// the first accepted hit the id test passes. From then on, a hitBoxForever
						// move is refused while the receiver is still in the same state it was in
						// when that hit was recorded.
						if (RecieverCode.GetInstanceID()==RecieverCode.idEnemy)
							if(RecieverCode.stateRandy == RecieverCode.stateFirstGolpe)
								if(AttackerCode.currentGolpe.hitBoxForever)
									return;
						RecieverCode.stateFirstGolpe = RecieverCode.stateRandy;
						RecieverCode.idEnemy = RecieverCode.GetInstanceID();
				// Starts from the receiver's own state. For a receiver other than "RandallCC", a
				// Ground state becomes OtherGround when the list holds an OtherGround entry, and
				// Air becomes OtherAir in the same way. For example, an enemy hit on the ground by
				// a move listing Ground and OtherGround gets the OtherGround reaction.
				PeleaReacciones.reactionObject.GolpeType FirstCaseGolpe = RecieverCode.stateRandy;
				if(RecieverCode.gameObject.name != "RandallCC")
				{
					// Only checks whether an Other* entry exists anywhere in the list. The entry's
					// position does not matter.
					for (int i = 0; i < infoReacciones.Length; i++) {
						if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.OtherGround)
						{
							if( RecieverCode.stateRandy == PeleaReacciones.reactionObject.GolpeType.Ground)
							{
								FirstCaseGolpe = PeleaReacciones.reactionObject.GolpeType.OtherGround;
							}
						}
						if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.OtherAir)
						{
							if( RecieverCode.stateRandy == PeleaReacciones.reactionObject.GolpeType.Air)
							{
								FirstCaseGolpe = PeleaReacciones.reactionObject.GolpeType.OtherAir;
							}
						}
					}
				}
						// The first entry whose type equals FirstCaseGolpe wins and the loop
						// breaks. If the receiver is inGrabOfChango, no entry can match and no
						// reaction is applied.
						for (int i = 0; i < infoReacciones.Length; i++) {   //ciclo de reacciones
							// This block sits at the top of every iteration, ahead of the type
							// test below, so it runs for each entry examined until a match is
							// found.
							if(AttackerCode.currentGolpe.ShieldStompAttack)
							{
								if(RecieverCode.gameObject.name == "RandallCC")
								{
									// Asks for the NoMuro fit with a 2.3 offset. With scales of 1
									// on both bodies, the wall ray reaches 0.5 + 1 + 2.3 = 3.8
									// units on the side the attacker faces.
									var Done = posAcomodoActor(new object[] {AttackerCode,RecieverCode,false,false,true,2.3f,0f});       //Para acomodar a randall para que no atraviese paredes al agarrar pero de pie

									// Pushes the attacker back by the part of the ray that was
									// blocked. For example, a 3.8 reach that hits a left wall at
									// 1.8 gives Done[2] = 2.0, so the attacker moves 2.0 to the
									// right, away from the wall.
									Vector3 temp = AttackerCode.transform.localPosition;
										if ((float)Done[0] > 0)
											temp.x = AttackerCode.transform.localPosition.x + (float)Done[2];
										if ((float)Done[1] > 0)
											temp.x = AttackerCode.transform.localPosition.x - (float)Done[3];
									        AttackerCode.transform.localPosition =temp;
									
									// The receiver's visual is set to the attacker's x scale
									// negated, so the two face each other, and the receiver's
									// direction is synced to it.
									RecieverCode._randall.transform.localScale = new Vector3(AttackerCode._randall.transform.localScale.x * -1, RecieverCode._randall.transform.localScale.y, 1);
									RecieverCode.direction = RecieverCode._randall.transform.localScale.x;
									// With the flags passed above, only Done[6] is true. The
									// receiver is therefore placed at attacker.x + (0.5 + 0.5 +
									// 2.3) * direction, for example 3.3 units ahead when both
									// scales are 1.
									if((bool)Done[4])
									{
										RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
									}
									else if((bool)Done[5])
									{
										RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
									}
									else if((bool)Done[6])
									{
										RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)+(float)Done[7]) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
									}

										
								}else if(EncounterController.Instance.ThePlayerController.randyInPosesion){
									// When the receiver is not "RandallCC" and the player is in
									// possession, the stomp dismounts the player and no reaction
									// is applied.
									EncounterController.Instance.ThePlayerController.Desmonta(1);
									return;
								}
							}

							if (infoReacciones [i].TypeGolpe == FirstCaseGolpe)							//Verifica si sera golpe aereo o golpe normal
								if(!RecieverCode.inGrabOfChango)
								{
									// A ground reaction cannot land on a jumping receiver. The
									// method returns before hitStrike is set, so a later frame can
									// still connect.
									if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground || infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.OtherGround)
										if(RecieverCode.jumpActive)
											return;
									// Set before any reaction is sent, so OnTriggerStay calls in
									// the same phase are refused even if a return below skips the
									// receiver's reaction.
									AttackerCode.hitStrike = true;								
									if(!RecieverCode.isVolante)
									{
										// Only when both characters face the same way is the
										// receiver turned around to face the attacker. Flying
										// receivers are turned afterwards through flipCabeza
										// instead.
										if(AttackerCode._randall.transform.localScale.x == RecieverCode._randall.transform.localScale.x){
											RecieverCode.direction = RecieverCode._randall.transform.localScale.x*-1;
											RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, RecieverCode._randall.transform.localScale.y, 1);
										}

									}
						
									Bounds a = base.gameObject.GetComponent<Collider>().bounds;
									Bounds b = other.GetComponent<Collider>().bounds;
									// The contact x is the point on the receiver's bounds closest
									// to this hit box. The y comes from the midpoint of the two
									// centers minus the size difference. For example, centers at y
									// 2 and 0 with heights 1 and 3 give 1 - (1 - 3) = 3. z is
									// forced to 0.
									var screenPos = other.ClosestPointOnBounds(base.transform.position).x;
									var center = (a.center + b.center) * 0.5f;
									var newCenter = center - (a.size - b.size);
									PosCollision = new Vector3(screenPos, newCenter.y, 0);  //se calcula el centro del golpe
		
									// The attacker and the receiver each receive their own object
									// from GetReactionObject, so one side adjusting its reaction
									// does not touch the other side or the stored entry.
									PeleaReacciones.reactionObject tempReactionA = new PeleaReacciones.reactionObject();
									tempReactionA = infoReacciones[i].GetReactionObject();      //se crea una copia de la reaccion
									PeleaReacciones.reactionObject tempReactionR = new PeleaReacciones.reactionObject();
									tempReactionR = infoReacciones[i].GetReactionObject();      //se crea una copia de la reaccion

									// Only player-controlled attackers get the ally boost. For
									// example, a Damage of 10 with a boost of 1.5 sends 15. Any
									// other attacker sends the entry's raw Damage.
									float damageTotal = 1;
									if(AttackerCode.PLAYERCONTROLLED){
										damageTotal = tempReactionA.Damage * AttackerCode.BuyedAllyStrenghtBoost;
									}else{
										damageTotal = tempReactionA.Damage;
									}

									// The receiver is already bouncing, in hit stun or stunned, so
									// the old reaction is flagged for cancel and both sides get
									// their new reaction through the waitForNewReaction coroutines
									// instead of immediately.
									if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN) //Si recibe un golpe en corso se le da la nueva reaccion
									{
										AttackerCode.preHitStop = true;
										RecieverCode.cancelOldReaction = true;
										AttackerCode.reactionAttacker = tempReactionA;
										AttackerCode.StartCoroutine(AttackerCode.waitForNewReactionA(tempReactionA, PosCollision));
										HitFX();
										// A dash that is hit can become a parry instead of a
										// reaction.
										if(RecieverCode.ANIM== "dash" || RecieverCode.ANIM == "dashAir")
										{
											// A parry requires the receiver to be "RandallCC", to
											// have exactly one entry in keys, and to have a
											// positive MentalGauge value. The entry's HitStopTime
											// then becomes the parry's hit stop, and no damage
											// reaction is sent.
											if(RecieverCode.gameObject.name =="RandallCC" && RecieverCode.keys.Count ==1 && RecieverCode.MentalGauge.CurrentValue>0)
											{
												RecieverCode.initParry = true;
												RecieverCode.CancelAnima = true;
												RecieverCode.timeHisStopParry= infoReacciones[i].HitStopTime;
												RecieverCode.addParry();
											}
											else{
												RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal)); //Envia la nueva reaccion
											}
										}else{
											RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal)); //Envia la nueva reaccion
										}
										

									}
									else  //De no tener una reaccion encima iniciara la primera
									{
										// The receiver is not reacting yet, so the attacker's
										// recoil, hit stop and effect start immediately at
										// PosCollision.
										AttackerCode.reactionAttacker = tempReactionA;
										AttackerCode.attackerReaction(tempReactionA, PosCollision,true);
										HitFX();
										
										if(RecieverCode.ANIM== "dash" || RecieverCode.ANIM == "dashAir")
										{
											if(RecieverCode.gameObject.name =="RandallCC" && RecieverCode.keys.Count ==1 && RecieverCode.MentalGauge.CurrentValue>0)
											{
												RecieverCode.initParry = true;
												RecieverCode.CancelAnima = true;
												RecieverCode.timeHisStopParry= infoReacciones[i].HitStopTime;
												RecieverCode.addParry();
											}
											else{
												// When an enemy hits a receiver that is already in a
												// reaction, the receiver's reaction is skipped. The
												// attacker's reaction and the effect above have
												// already played by then.
												if(AttackerCode.ThisIsAnEnemy)
												{
													if(RecieverCode.reactionActive) //Si es enemy atacando y le llega un golpe de otro enemigo que pare
														return;
												}
												RecieverCode.receiverReaction (tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal, false);
											}

										}else{
											if(AttackerCode.ThisIsAnEnemy)
											{
												if(RecieverCode.reactionActive) //Si es enemy atacando y le llega un golpe de otro enemigo que pare
													return;
											}
											RecieverCode.receiverReaction (tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal, false);
										}
										
									}

									// Flying receivers turn their head toward the attacker's
									// facing after the reaction is sent.
									if(RecieverCode.isVolante)
									{
										RecieverCode.GetComponent<movesVolador>().flipCabeza(AttackerCode.directionRandy, true);
									}


									// A vsEscudo entry tells the attacker's enemy behaviour that
									// it was caught by a shield. This requires the attacker's IObj
									// to carry EnemyStateControllerBase.
									if(infoReacciones[i].reaccionAnima == Reacciones.reaccionName.vsEscudo)
									{
				 						AttackerCode.IObj.GetComponent<EnemyStateControllerBase>().BehaviourComponent.catchedByShield();
									}

									// A dash that lands a hit and has cancelDashIfHitAnEnemy set
									// is marked to cancel into recovery.
									if(AttackerCode.ANIM == "dash" || AttackerCode.ANIM == "dashAir")
									{
										if(AttackerCode.cancelDashIfHitAnEnemy)
										{
											AttackerCode.CancelHitToRecovery = true;
										}
									}


									break;
								}
						}
				}
	}

	/// <summary>
	/// Spawns the move's pooled effect at PosCollision, so PosCollision must be updated before the
	/// call. Nothing happens if the pool manager is absent or returns no object.
	/// </summary>
	private void HitFX()
	{
		if(Singleton<PoolFXManager>.Instance != null)
		{		
			GameObject go = Singleton<PoolFXManager>.Instance.GetPooledObject(AttackerCode.currentGolpe.fx);
			if (go != null)
			{
				go.transform.position = PosCollision;
				// Copying the attacker's visual scale mirrors the effect whenever the attacker
				// faces left.
				go.transform.localScale = AttackerCode._randall.transform.localScale;
				go.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Applies a player hit to one enemy. counts is the number of enemies already handled in the
	/// same FixedUpdate pass, and only the first one (counts 0) triggers the attacker's own
	/// reaction and effect. The method picks the first reaction matching the enemy's state, then
	/// applies the uppercut lock, facing, boosted damage and any mental stun timer.
	/// </summary>
	private void hitTriggerRandall (randallCharacterController RecieverCode, int counts)
	{
			// While hit counting is on, a move lands at most once, because hitCount is incremented
			// on each successful hit below.
			if(AttackerCode.bUseHitCount )
				if(AttackerCode.hitCount > 0)
				{
					return;
				}
			// Moves marked bDenyGrabReaction skip receivers that are currently being grabbed.
			if(AttackerCode.bDenyGrabReaction)
				if(RecieverCode.IsBeingGrabbed())
				{
					return;
				}

			if(RecieverCode.IsInvencible){
				return;
			}
				
			for (int i =0; i < infoReacciones.Length; i++) { //Revisa cuales reacciones se pueden aplicar en el estado del recibidor
					if(RecieverCode.ThisIsAnEnemy) {
						if(RecieverCode.MyBotController != null) {
							// An enemy in permanent mental stun accepts only Mental reactions.
							// Every other entry is skipped.
							if(RecieverCode.MyBotController.MareoMentalPermanente) {
								if(infoReacciones[i].reaccionAnima != Reacciones.reaccionName.Mental) {
									continue;
								}
							}
							// Every entry is skipped for an invincible enemy. No reaction is
							// applied and hitStrike stays false.
							if(RecieverCode.MyBotController.InvincibleEnemy){
								continue;
							}
						}
					}

					// The entry must match the enemy's current state exactly. Other* types are not
					// remapped on this path.
					if (infoReacciones [i].TypeGolpe == RecieverCode.stateRandy) {
				if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground)
					if(RecieverCode.jumpActive)
						return;
							// Set before the uppercut lock below, so a hit refused by that lock
							// still uses up the move's strike.
							AttackerCode.hitStrike = true;
				PeleaReacciones.reactionObject tempReactionA = new PeleaReacciones.reactionObject();
							tempReactionA = infoReacciones[i].GetReactionObject(); 		//se crea una copia de la reaccion
				PeleaReacciones.reactionObject tempReactionR = new PeleaReacciones.reactionObject();
							tempReactionR = infoReacciones[i].GetReactionObject(); 		//se crea una copia de la reaccion

								if(RecieverCode.ThisIsAnEnemy)
								{
									// The uppercut lock applies to non-boss enemies. An "Uppercut"
									// arms it. While armed, jab-family moves and another
									// "Uppercut" are refused, and any other move clears it and
									// lands. For example, Uppercut then jab is refused, while
									// Uppercut then a kick lands and disarms the lock.
									if(!RecieverCode.isBoss)
									{
										if(RecieverCode.ReaccionandoUppercutEnemigo)
										{
											if(NombreDelGolpe == "jab" || NombreDelGolpe == "jabFollowup"|| NombreDelGolpe == "jabEnder"
											   || NombreDelGolpe == "jabLow" || NombreDelGolpe == "jabLowFollowup"|| NombreDelGolpe == "jabLowEnder" 
											   || NombreDelGolpe == "Uppercut"
											   )
											{
												return;
											}
											else
											{
												RecieverCode.ReaccionandoUppercutEnemigo = false;
											}
										}
										else{
											if(NombreDelGolpe == "Uppercut")
											{
												RecieverCode.ReaccionandoUppercutEnemigo = true;
											}
											else{
												RecieverCode.ReaccionandoUppercutEnemigo = false;
											}
										}
									}
								}


								// Counting happens after the lock checks, so refused hits do not
								// raise hitCount.
								if(AttackerCode.bUseHitCount)
								{ 
									AttackerCode.hitCount++;
								}

								if(RecieverCode.isVolante)
								{
									RecieverCode.GetComponent<movesVolador>().flipCabeza(AttackerCode.directionRandy, true);
								}
								else{
									// When both characters face the same way, the receiver's
									// direction is negated and mirrored into directionRandy and
									// its scale, so it ends up facing the attacker.
									if(AttackerCode._randall.transform.localScale.x == RecieverCode._randall.transform.localScale.x){
							     	  
										RecieverCode.direction = RecieverCode.direction*-1;
										RecieverCode.directionRandy = RecieverCode.direction;
							     		RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, RecieverCode._randall.transform.localScale.y, 1);
							     	  }
								}

								float damageTotal =0f;

								// Mental special attacks use the mental boost and every other
								// attack uses the physical boost. For example, a Damage of 8 with
								// a physical boost of 1.25 sends 10.
								if(!tempReactionA.IsMentalSpecialAttack){
									damageTotal = tempReactionA.Damage * AttackerCode.BuyedPhysicalStrengthBoost;
								}else{
									damageTotal = tempReactionA.Damage * AttackerCode.BuyedMentalStrengthBoost;
								}

								if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN) //Si recibe un golpe en corso se le da la nueva reaccion
								{
									// A player uppercut cannot re-hit an enemy whose running
									// reaction is already an uppercut from this character, which
									// stops juggling with repeated uppercuts.
									if(AttackerCode.name == "RandallCC"){
										if(RecieverCode.currentReaction.AttackClass == TipoAtaque.UppercutRandall){
											if(tempReactionA.AttackClass == TipoAtaque.UppercutRandall){
												return;
											}	
										}
									}

									// The new attack class is recorded before the reaction is
									// queued, so the uppercut check above sees it on the next hit.
									RecieverCode.currentReaction.AttackClass = tempReactionA.AttackClass;
									// Only the first enemy in a pass queues the attacker's recoil
									// and effect. Later enemies hit in the same step get only
									// their own reaction.
									if(counts == 0)
									{
										AttackerCode.reactionAttacker = tempReactionA;
										AttackerCode.preHitStop = true;
										AttackerCode.StartCoroutine(AttackerCode.waitForNewReactionA(tempReactionA, PosCollision));
										HitFX();
									}

									RecieverCode.cancelOldReaction = true;
									RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal)); //Envia la nueva reaccion

								}
								else
								{
									// The same first-enemy rule applies to the immediate branch.
									if(counts == 0)
									{
										AttackerCode.reactionAttacker = tempReactionA;
										AttackerCode.attackerReaction(tempReactionA, PosCollision,true);
										HitFX();
									}
									RecieverCode.currentReaction.AttackClass = tempReactionR.AttackClass;
									RecieverCode.receiverReaction (tempReactionR,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, damageTotal, false); //Envia la nueva reaccion
								}
								// A Mental or MentalAir hit starts the control timer on the
								// enemy's parent EnemyStateControllerBase unless that enemy is
								// already dizzy. The parent must carry that component.
								if(infoReacciones[i].reaccionAnima == Reacciones.reaccionName.Mental || infoReacciones[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir)
								{
									if(RecieverCode.transform.parent.GetComponent<EnemyStateControllerBase>().BehaviourComponent.EnemigoMareado)
										return;
										RecieverCode.transform.parent.GetComponent<EnemyStateControllerBase>().StartTimerForControl(EncounterController.Instance.SegundosDeMareo);
								}
								break;
							}
					}
	}
			
	 /// <summary>
	 /// Plays the first Ground entry on the attacker once, then sets canPound so that later calls
	 /// do nothing. It acts on the RecieverCode field as last stored by another path.
	 /// </summary>
	 public void hitStopSpecial ()
	{
		if(RecieverCode.IsInvencible){
			return;
		}

		if (!AttackerCode.canPound) {
			for (int i = 0; i < infoReacciones.Length; i++) {
				if (infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground) {
					if(RecieverCode.jumpActive)
						return;
					// The stored entry itself is passed here, not a copy.
					AttackerCode.attackerReaction (infoReacciones[i], PosCollision,true);
					AttackerCode.canPound = true;
					break;
				}
			}
		}


	}

	/// <summary>
	/// Looks up the attacker's "GrabAirOk" move and returns its first reaction of the requested
	/// type. It returns null when the move or the type is absent. The returned object is the one
	/// held in the list, since reactionObject is a reference type and no copy is made.
	/// </summary>
	private PeleaReacciones.reactionObject buscaValoresReaccion(PeleaReacciones.reactionObject.ReaacionType cual)         // reacciones extras
	{
		PeleaReacciones.reactionObject temp = null;
		for (int a = 0; a < AttackerCode.peleaReaccion.GolpesObj.Count; a++) {
			if(AttackerCode.peleaReaccion.GolpesObj[a].NAME == "GrabAirOk")
			{
				for (int i = 0; i < AttackerCode.peleaReaccion.GolpesObj[a].reacciones.Length; i++) {
					if(AttackerCode.peleaReaccion.GolpesObj[a].reacciones[i].TypeReaccion == cual)
					{
						temp = AttackerCode.peleaReaccion.GolpesObj[a].reacciones[i];
						break;
					}
				}
				break;
			}
		}
		return temp;
	}


	/// <summary>
	/// Measures how much room walls leave for a grab. The input array is: 0 attacker, 1 receiver, 2
	/// Atras, 3 Frente, 4 NoMuro, 5 NoMuroOffset, 6 vertical offset. The output array is: 0 and 1
	/// are the left and right wall hit distances (0 when no wall is hit), 2 and 3 are how much of
	/// each ray's reach was blocked, and 4 to 7 echo the flags and the offset for the caller's
	/// placement.
	/// </summary>
	public object [] posAcomodoActor(object[] parms ){
		randallCharacterController AttackerCode = (randallCharacterController)parms [0];  	//
		randallCharacterController RecieverCode = (randallCharacterController)parms [1]; 	//punteros a randy y enemigo
		bool Atras = (bool)parms [2];														//Cuando es agarre de atras = 1, false
		bool Frente = (bool)parms [3];	    	//cuando es agarre de frente = 1 , false
		bool NoMuro = (bool)parms [4];														//cuando no quiere acomodo por muro = 1 , false
		float NoMuroOffset = (float)parms [5];
		float distanciaMax = 0;																//distancia maxima del ray de  "RandallPivot"
		float distanciaPivoteDer = 0; 														//distanc,ira  comparar paredes en der
		float distanciaPivoteArriba = 0;
		float floatOffset = (float)parms [6];																//la distancia del collider vs su centro (por lo general 1)
		float distanciaIzq = 0;																//regreso de rayos cuando hay una pared
		float distanciaDer = 0;
		float distanciaArriba = 0;
		// The rays test only the "Oculto" layer.
		LayerMask mask = 1<<LayerMask.NameToLayer("Oculto");
		//Verificar donde esta el frente, si la izquierda o la derecha
		if(AttackerCode._randall.transform.localScale.x < 0){  //revisa que el enemigo este a la izquierda de randy
			if(Atras){															//punteros a distintos ataques (agarre de atras)
				distanciaMax = (AttackerCode.transform.localScale.x/2) + RecieverCode.transform.localScale.x;
			}
			else if(Frente){													//punteros a distintos ataques (agarre de frente)
				// The Frente reach is half of both widths combined. For example, widths of 1 and 1
				// give 1. Atras reaches half the attacker plus the whole receiver. NoMuro adds its
				// offset to the Atras reach.
				distanciaMax = ((AttackerCode.transform.localScale.x + RecieverCode.transform.localScale.x)/2);
			}
			else if(NoMuro){													//punteros a distintos ataques (sin considerar paredes)
				distanciaMax = (AttackerCode.transform.localScale.x/2) + RecieverCode.transform.localScale.x + NoMuroOffset;
			}
		}
		else{  //revisa que el enemigo este a la Derecha de randy 
				if(Atras){															//punteros a distintos ataques (agarre de atras)
				distanciaPivoteDer = (AttackerCode.transform.localScale.x/2) + RecieverCode.transform.localScale.x;
			}
			else if(Frente){													//punteros a distintos ataques (agarre de frente)
				distanciaPivoteDer = ((AttackerCode.transform.localScale.x + RecieverCode.transform.localScale.x)/2);
			}
			else if(NoMuro){													//punteros a distintos ataques (sin considerar paredes)
				distanciaPivoteDer = (AttackerCode.transform.localScale.x/2) + RecieverCode.transform.localScale.x +NoMuroOffset;
			}
		}


		// The upward reach is half the taller body's y scale plus the vertical offset. For
		// example, heights of 2 and 3 with an offset of 0 give 1.5.
		if(AttackerCode.transform.localScale.y > RecieverCode.transform.localScale.y){   		  // checar cual object es mas grande de tamaño en Y
			distanciaPivoteArriba = ((AttackerCode.transform.localScale.y/2) + floatOffset);  //se toma su mitad de tamaño + un pequeño offset
		}
		else{
			distanciaPivoteArriba = ((RecieverCode.transform.localScale.y/2) + floatOffset);
		}

		// Subtracting the offset again leaves half the taller height, so the pivot sits at that
		// height above the attacker's origin.
		float preparaOffsetY = distanciaPivoteArriba - floatOffset;
		Vector3 PivotePosition = AttackerCode.transform.position;
		PivotePosition.y = AttackerCode.transform.position.y + preparaOffsetY;
		Vector3 forwardDir = Vector3.left;							//para create ray con vector izquierdo
		RaycastHit hitInfo;
		Ray myRay1 = new Ray (PivotePosition, forwardDir);
		if (Physics.Raycast (myRay1, out hitInfo,distanciaMax, mask) == true) {   //tomando en cuenta la mascara Layer
			// A hit counts only if the collider's name begins with "Pared". Other objects on the
			// layer leave the distance at 0.
			if(hitInfo.collider.name.StartsWith("Pared", System.StringComparison.Ordinal))    //toma en cuenta solo los rays que tocaron una pared y no un int
				distanciaIzq = hitInfo.distance;
			}
		Vector3 forwardDir2 = Vector3.right;			//para create ray con vector derecho
		RaycastHit hitInfo2;
		Ray myRay2 = new Ray (PivotePosition, forwardDir2);
		if (Physics.Raycast (myRay2, out hitInfo2,distanciaPivoteDer, mask) == true) {   //tomando en cuenta la mascara Layer
			if(hitInfo2.collider.name.StartsWith("Pared", System.StringComparison.Ordinal)) //toma en cuenta solo los rays que tocaron una pared y no un int
				distanciaDer = hitInfo2.distance;
		}

		Vector3 forwardDir3 = Vector3.up;			//para create ray con vector up
		RaycastHit hitInfo3;
		Ray myRay3 = new Ray (PivotePosition, forwardDir3);
		if (Physics.Raycast (myRay3, out hitInfo3, distanciaPivoteArriba, mask) == true) {   //tomando en cuenta la mascara Layer
			if(hitInfo3.collider.name.StartsWith("Pared", System.StringComparison.Ordinal)) //toma en cuenta solo los rays que tocaron una pared y no un int
				distanciaArriba = hitInfo3.distance;
		}

		// Callers shift the attacker by index 2 when index 0 is positive, and by index 3 when
		// index 1 is positive. For example, a reach of 1 hitting a wall at 0.3 returns 0.3 and
		// 0.7.
		return new object [8] {distanciaIzq, distanciaDer, (distanciaMax - distanciaIzq), (distanciaPivoteDer - distanciaDer), Atras, Frente, NoMuro, NoMuroOffset};  //regresamos un arreglo de objetos para caso de economia
	}


	/// <summary>
	/// Locks two characters into an interaction. It cancels both characters' moves and motion, fits
	/// them away from walls, stacks the receiver on the attacker, turns the receiver to face the
	/// attacker, and only then calls InGrabChango, so the grab starts from the settled positions.
	/// </summary>
	public void AcomodoForInteraction(randallCharacterController RecieverCode){
				RecieverCode.cancelAnyGolpe();

				RecieverCode.velocity.x = 0;
				RecieverCode.SpeedX = 0;
				RecieverCode.velocity.y = 0;
				RecieverCode.IObj.ResetController();

				AttackerCode.cancelAnyGolpe();

				AttackerCode.velocity.x = 0;
				AttackerCode.SpeedX = 0;
				AttackerCode.velocity.y = 0;
				AttackerCode.IObj.ResetController();

				// Uses the Frente fit, which sizes the wall ray to half of both widths.
				var Done = posAcomodoActor(new object[] {AttackerCode,RecieverCode,false,true,false,0f,0f});  //Para acomodar a randy para que no atraviese paredes
			float tempYRandy = 0.25f;
				Vector3 temp = AttackerCode.transform.localPosition;
				if ((float)Done[0] > 0)
					temp.x = AttackerCode.transform.localPosition.x + (float)Done[2];
				if ((float)Done[1] > 0)
					temp.x = AttackerCode.transform.localPosition.x - (float)Done[3];
				// The attacker is lifted by 0.25 after the wall shift.
				temp.y = temp.y +tempYRandy;
				AttackerCode.transform.localPosition = temp;

				// With the Frente flags only Done[5] is true, so the receiver takes the attacker's
				// x and y while keeping its own z.
				if((bool)Done[4])
					{
						RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
					}
					else if((bool)Done[5])
					{
						RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
					}
					else if((bool)Done[6])
					{
						RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)+(float)Done[7]) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
					}

				if(RecieverCode.isVolante)
				{
						// A flying receiver's coroutines are stopped before its head is turned,
						// presumably so its running flight routines cannot move it during the
						// hold.
						RecieverCode.GetComponent<movesVolador>().StopAllCoroutines();
					RecieverCode.GetComponent<movesVolador>().flipCabeza(AttackerCode._randall.transform.localScale.x, true);
				}
				else{
					// A grounded receiver faces opposite to the attacker's visual.
					RecieverCode.direction = AttackerCode._randall.transform.localScale.x*-1;
					RecieverCode.directionRandy = RecieverCode.direction;
					RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, RecieverCode._randall.transform.localScale.y, 1);
				}
				AttackerCode.InGrabChango(RecieverCode);

	}

	/// <summary>
	/// Applies a dash grab (Tipo 1) or ground grab (Tipo 0) to the first reaction matching the
	/// receiver's state. It starts the receiver's grab action, sends the reactions, sets facing,
	/// and places the receiver 1 unit beyond body contact in front of the attacker after the wall
	/// fit.
	/// </summary>
	private void AcomodoGrabDash (randallCharacterController RecieverCode , int Tipo)
	{
		
		if(RecieverCode.IsInvencible){
			return;
		}
		for (var i = 0; i < infoReacciones.Length; i ++) {
				if (infoReacciones [i].TypeGolpe == RecieverCode.stateRandy) {
			if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground)
				if(RecieverCode.jumpActive)
					return;
					// The grab action starts before either reaction is sent.
					RecieverCode.StartGrabAction();	
					AttackerCode.hitStrike = true;

					// When the receiver is already reacting, the queued reaction carries zero
					// damage and lastGrabChar is cleared. An idle receiver takes the entry's full
					// Damage and is stored as lastGrabChar.
					if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN) //Si recibe un golpe en corso se le da la nueva reaccion
					{							
						
						AttackerCode.preHitStop = true;
						AttackerCode.lastGrabChar = null;
						AttackerCode.StartCoroutine(AttackerCode.waitForNewReactionA(infoReacciones[i],PosCollision));
						RecieverCode.cancelOldReaction = true;
						RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(infoReacciones[i],AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo,0)); //Envia la nueva reaccion

					}
					else
					{
						AttackerCode.attackerReaction(infoReacciones[i],PosCollision,true);
						AttackerCode.lastGrabChar = RecieverCode;
						RecieverCode.receiverReaction (infoReacciones[i],AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, infoReacciones[i].Damage, false);
					}

					// Tipo 1 turns the receiver to match the attacker's directionRandy. Tipo 0
					// flips the receiver only when both already face the same way.
					if(Tipo == 1){
						if(AttackerCode.directionRandy != RecieverCode.directionRandy)
						{
							RecieverCode.direction = AttackerCode.directionRandy;
							RecieverCode.directionRandy = AttackerCode.directionRandy;
							RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, 1, 1);
						}

						// This is the NoMuro fit with offset 1. With scales of 1, the receiver
						// lands at attacker.x + (0.5 + 0.5 + 1) * direction, which is 2 units
						// ahead.
						var Done = posAcomodoActor(new object[] {AttackerCode,RecieverCode,false,false,true,1f,0f});       //Para acomodar a randaal para que no atraviese paredes al agarrar pero de pie

						Vector3 temp = AttackerCode.transform.localPosition;
							if ((float)Done[0] > 0)
							temp.x = AttackerCode.transform.localPosition.x + (float)Done[2];
							if ((float)Done[1] > 0)
							temp.x = AttackerCode.transform.localPosition.x - (float)Done[3];
							AttackerCode.transform.localPosition =temp;
						HitFX();
						if((bool)Done[4])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
						else if((bool)Done[5])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
						else if((bool)Done[6])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)+(float)Done[7]) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
					}
					else
					{

						if(AttackerCode.directionRandy == RecieverCode.directionRandy)
						{
							RecieverCode.direction = RecieverCode.direction*-1;
							RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, 1, 1);
						}
						
						var Done = posAcomodoActor(new object[] {AttackerCode,RecieverCode,false,false,true,1f,0f});       //Para acomodar a randaal para que no atraviese paredes al agarrar pero de pie

						Vector3 temp = AttackerCode.transform.localPosition;
							if ((float)Done[0] > 0)
							temp.x = AttackerCode.transform.localPosition.x + (float)Done[2];
							if ((float)Done[1] > 0)
							temp.x = AttackerCode.transform.localPosition.x - (float)Done[3];
							AttackerCode.transform.localPosition =temp;
						HitFX();
						if((bool)Done[4])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
						else if((bool)Done[5])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
						else if((bool)Done[6])
						{
							RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)+(float)Done[7]) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
						}
					}
					break;
				}
		}
	}

	/// <summary>
	/// Starts a possession. It releases any limit area, marks the strike, moves the attacker flush
	/// against the receiver, makes both characters invincible, and runs scaleEaseZero. The
	/// coroutine runs on this component, so it stops if this hit box's object is deactivated.
	/// </summary>
	private void AcomodoPosession (randallCharacterController AttackerCode , randallCharacterController RecieverCode)
	{
					// A present limit area is forced to exit and is then disabled.
					if(AttackerCode.limitArea != null){
					AttackerCode.limitArea.GetComponent<AreaLimite>().exitObligado();
					AttackerCode.limitArea.SetActive(false);
				}
					AttackerCode.hitStrike = true;


					// The attacker moves to the receiver's x plus half of each width in the
					// attacker's direction. For example, with widths 1 and 1 and direction -1, it
					// lands 1 unit left of the receiver, at the receiver's height and its own z.
					Vector3 temp = new Vector3 (RecieverCode.transform.position.x +((RecieverCode.transform.localScale.x/2)+(AttackerCode.transform.localScale.x/2))*AttackerCode.direction ,RecieverCode.transform.position.y,AttackerCode.transform.position.z);
					AttackerCode.transform.position = temp;

						AttackerCode.IsInvencible = true;
						RecieverCode.IsInvencible = true;
						StartCoroutine(AttackerCode.scaleEaseZero(RecieverCode));

	}


	/// <summary>
	/// Applies an air grab to the first reaction matching the receiver's state. An AirGrab entry
	/// swaps the receiver's reaction for a "GrabAirOk" variant chosen by DistToFloor, so
	/// createRayDwGrabDistance must run first. The method then freezes the receiver's motion, fits
	/// away from walls and stacks the receiver on the attacker.
	/// </summary>
	private void AcomodoGrabs (randallCharacterController RecieverCode)
	{

		if(RecieverCode.IsInvencible){
			return;
		}
		 for (int i = 0; i < infoReacciones.Length; i++) {
				if (infoReacciones [i].TypeGolpe == RecieverCode.stateRandy) {
			if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground)
				if(RecieverCode.jumpActive)
					return;
						AttackerCode.hitStrike = true;

						if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN) //Si recibe un golpe en corso se le da la nueva reaccion
						{							
							AttackerCode.preHitStop = true;
							AttackerCode.StartCoroutine(AttackerCode.waitForNewReactionA(infoReacciones[i],PosCollision));
							RecieverCode.cancelOldReaction = true;
							RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(infoReacciones[i],AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo,0)); //Envia la nueva reaccion

							if(infoReacciones[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
							{
								// At or above DistToFloorMin, the attacker takes action 2 with the
								// UpperCut variant. Below it, the attacker takes action 1 with
								// Soft_Knockdown. For example, a floor distance of 4 with a
								// minimum of 3 gives UpperCut.
								if(DistToFloor >= DistToFloorMin){   //Elije la reaccion en base a la altura Max
									AttackerCode.attackerAction = 2;
									RecieverCode.currentReaction = buscaValoresReaccion(PeleaReacciones.reactionObject.ReaacionType.UpperCut);}
								else{
									AttackerCode.attackerAction = 1;
									RecieverCode.currentReaction = buscaValoresReaccion(PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown);}

								// The damage is written onto the object returned by
								// buscaValoresReaccion, which is the one held in the attacker's
								// move list.
								RecieverCode.currentReaction.Damage = infoReacciones[i].Damage;
							}

						}
						else
						{
							AttackerCode.attackerReaction(infoReacciones[i],PosCollision,true);
							RecieverCode.receiverReaction (infoReacciones[i],AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, infoReacciones[i].Damage, false);

							if(infoReacciones[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab)
							{
								if(DistToFloor >= DistToFloorMin){	   //Elije la reaccion en base a la altura Max
									AttackerCode.attackerAction = 2;
									RecieverCode.currentReaction = buscaValoresReaccion(PeleaReacciones.reactionObject.ReaacionType.UpperCut);}
								else{
									AttackerCode.attackerAction = 1;
									RecieverCode.currentReaction = buscaValoresReaccion(PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown);}
							}
						}


					if(RecieverCode.isVolante)
					{
						// Flying receivers turn their head without the flag that the other paths
						// pass as true.
						RecieverCode.GetComponent<movesVolador>().flipCabeza(AttackerCode.directionRandy, false);
					}
					else{
						if(AttackerCode.directionRandy == RecieverCode.directionRandy){
							if(!RecieverCode.isVolante){
								RecieverCode.direction = RecieverCode.direction*-1;
								RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, 1, 1);
							}
						}
					}

						// An air grab holds the receiver in place: no fall, no jump, and zero
						// speed on both axes.
						if(infoReacciones[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.AirGrab) //Aclara a la posicion en Y, y velocidad de randy
						{
							RecieverCode.jumpFalling = false;
							RecieverCode.isGrounded = false;
							RecieverCode.velocity.y = 0;
							RecieverCode.velocity.x = 0;
							RecieverCode.SpeedX = 0;
							RecieverCode.SpeedXGolpes = 0;
							RecieverCode.jumpActive = false;
						}
						// With the Frente flags only Done[5] is true, so the receiver is placed on
						// the attacker's x and y after the wall shift.
						var Done = posAcomodoActor(new object[] {AttackerCode,RecieverCode,false,true,false,0f,0f});  //Para acomodar a randy para que no atraviese paredes
						Vector3 temp = AttackerCode.transform.localPosition;
							if ((float)Done[0] > 0)
								temp.x = AttackerCode.transform.localPosition.x + (float)Done[2];
							if ((float)Done[1] > 0)
								temp.x = AttackerCode.transform.localPosition.x - (float)Done[3];
							AttackerCode.transform.localPosition = temp;

							if((bool)Done[4])
							{
								RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
							}
							else if((bool)Done[5])
							{
								RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
							}
							else if((bool)Done[6])
							{
								RecieverCode.transform.position = new Vector3(AttackerCode.transform.position.x + ((AttackerCode.transform.localScale.x*.5f)+(RecieverCode.transform.localScale.x*.5f)+(float)Done[7]) * AttackerCode.direction, AttackerCode.transform.position.y, RecieverCode.transform.position.z);
							}


						break;
					
				}
		}
		 
	}

	/// <summary>
	/// Plays reaccionGrab on the attacker and on EnemyInGrab. This requires a grab in FixedUpdate
	/// to have chosen an enemy first.
	/// </summary>
	public void reactionGrab ()
	{
		AttackerCode.attackerReaction(reaccionGrab,PosCollision,true);
		EnemyInGrab.receiverReaction (reaccionGrab,AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego,AttackerCode.currentGolpe.ActiveFxHumo, reaccionGrab.Damage, false);
	}

	/// <summary>
	/// Tests whether the two colliders' axis-aligned bounds overlap. Both objects must have a
	/// Collider.
	/// </summary>
	public bool intersectObjects(GameObject objA, GameObject objB)
	{
		Bounds a = objA.GetComponent<Collider> ().bounds;
		Bounds b = objB.GetComponent<Collider> ().bounds;
		if (a.Intersects (b)) {
			// The contact point is written only on overlap. For example, centers at (0,0,0) and
			// (2,1,0) give (1,0.5,0).
			PosCollision = (a.center + b.center) * 0.5f;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A hurt box from a non-player attacker goes to hitTriggerEnemy. A collider with another tag
	/// named "HurtBoxAlone" is a breakable or switch, handled by the Nulo reaction below for any
	/// attacker.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		hurtBox_a_randall HurtBoxR = other.GetComponent<hurtBox_a_randall> ();
		if (HurtBoxR != null)
		{
			// A hit box scaled to 0 on x or y is treated as inactive.
			if(transform.localScale.x != 0 && transform.localScale.y != 0) //Ignora el caso cuando es un area irrelevante
				if (Attacker != null && AttackerCode != null)
					if (AttackerCode.currentGolpe != null)     
						if (Attacker.name != "RandallCC")                    //Si se realiza por los ataques de los enemigos hacia randy
							if (AttackerCode.currentGolpe.NAME != "GrabGround" && AttackerCode.currentGolpe.NAME != "GrabAir" && AttackerCode.currentGolpe.NAME != "GrabDash")
							{
							if(HurtBoxR == null)
								return;

							// A hurt box with _enabled off ignores these hits.
							if(HurtBoxR.playerCCcode != null && HurtBoxR._enabled)
								{

									hitTriggerEnemy(other);
								}
							}
		}

		else if (other.tag != TagToReact)
		{
			// Barrier hits need the move to be in its "active" phase. hitStrike is neither read
			// nor set here.
			if (other.name == "HurtBoxAlone")   //Derriba barreras
				if (AttackerCode.FASE == "active")
				{
					if(transform.localScale.x != 0 && transform.localScale.y != 0)
					{
						for (int i = 0; i < infoReacciones.Length; i++) {

							// The first Nulo entry gives the attacker's recoil at the contact
							// point.
							if(infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Nulo)
							{
							Bounds a = base.gameObject.GetComponent<Collider>().bounds;
							Bounds b = other.GetComponent<Collider>().bounds;
							var screenPos = other.ClosestPointOnBounds(base.transform.position).x;
							var center = (a.center + b.center) * 0.5f;
							var newCenter = center - (a.size - b.size);

								PosCollision = new Vector3(screenPos, newCenter.y, 0);  //se calcula el centro del golpe
							PeleaReacciones.reactionObject tempReactionA = new PeleaReacciones.reactionObject();
							tempReactionA = infoReacciones[i].GetReactionObject(); 		//se crea una copia de la reaccion
							AttackerCode.reactionAttacker = tempReactionA;
							AttackerCode.attackerReaction(tempReactionA,PosCollision,true);
									
								HitFX();
								// Only mental special attacks blow up BRK_ParedReceiveGolpes
								// walls, while any Nulo hit triggers a PlatformSwitchGolpe.
								if(infoReacciones[i].IsMentalSpecialAttack)
									if(other.GetComponent<BRK_ParedReceiveGolpes>() != null)
										other.GetComponent<BRK_ParedReceiveGolpes>().explota();
								if(other.GetComponent<PlatformSwitchGolpe>() != null)
									other.GetComponent<PlatformSwitchGolpe>().Activa();


								
							break;
							}
					}
				}
			}
		}
	}	
	/// <summary>
	/// Repeats the enemy hit check each physics step while overlapping, so a hurt box already
	/// inside when the move turns active is still hit. Unlike OnTriggerEnter, this path does not
	/// consult the hurt box's _enabled flag.
	/// </summary>
	void OnTriggerStay (Collider other)
	{
		if(transform.localScale.x != 0 && transform.localScale.y != 0) //Ignora el caso cuando es un area irrelevante
			if (Attacker.name != "RandallCC")                    //Si se realiza por los ataques de los enemigos hacia randy
				if (AttackerCode.currentGolpe != null)
					if (AttackerCode.currentGolpe.NAME != "GrabGround" && AttackerCode.currentGolpe.NAME != "GrabAir" && AttackerCode.currentGolpe.NAME != "GrabDash")
						if(other.GetComponent<hurtBox_a_randall>())
							 if(other.GetComponent<hurtBox_a_randall>().playerCCcode)
									hitTriggerEnemy(other);
	}

	/// <summary>
	/// Measures the attacker's height above ground for AcomodoGrabs. Two downward rays of up to 100
	/// units are cast from 0.5 left and 0.5 right of the attacker's controller, and the larger
	/// non-zero distance is stored in DistToFloor.
	/// </summary>
	private void createRayDwGrabDistance()
	{
		Vector3 forwardDir = Vector3.down;
		Vector3 PivotePosition = Vector3.zero;
		float distanciaMax = 100;
		float distanciaDw = 0;
		PivotePosition = AttackerCode.controller.transform.position;
		PivotePosition.x += 0.5f;
		RaycastHit hitInfo;
		Ray myRay = new Ray (PivotePosition, forwardDir);
		if (Physics.Raycast (myRay, out hitInfo, distanciaMax)){
			// A ray that hits a trigger collider is treated as a miss and keeps a distance of 0.
			if(!hitInfo.collider.isTrigger)
				distanciaDw = hitInfo.distance;
		}
		
		float distanciaDw2 = 0;
		PivotePosition = AttackerCode.controller.transform.position;
		PivotePosition.x -= 0.5f;
		RaycastHit hitInfo2;
		Ray myRay2 = new Ray (PivotePosition, forwardDir);
		if (Physics.Raycast (myRay2, out hitInfo2, distanciaMax)){
			if(!hitInfo2.collider.isTrigger)
				distanciaDw2 = hitInfo2.distance;
		}
		
		// The larger non-zero reading wins. For example, 2.5 and 4 store 4, and 0 and 3 store 3.
		// If both are 0, DistToFloor keeps its previous value.
		if(distanciaDw >= distanciaDw2 && distanciaDw != 0)
		{
			DistToFloor = distanciaDw;
		}
		if(distanciaDw2 >= distanciaDw && distanciaDw2 != 0)
		{
			DistToFloor = distanciaDw2;
		}
	}


	/// <summary>
	/// Drives the player's hits. While the move is active and has not struck, every enemy hurt box
	/// that overlaps triggerHitBox is dispatched by move name. The hitStrike check sits outside the
	/// loop, so several enemies can be hit in one step even though the first hit sets the flag.
	/// </summary>
	void FixedUpdate(){

		if(Attacker == null || AttackerCode == null) {
			return;
		}

		if(Attacker.name == "RandallCC")//Si es Randy que atacara a los enemigos
		if (AttackerCode.FASE == "active")
		if(!AttackerCode.hitStrike)
		{

		// Counts enemies handled this step. Possession, especial and grabs act only when it is 0,
		// so they take one enemy. Normal hits pass it to hitTriggerRandall so that only the first
		// enemy triggers the attacker's reaction.
		int countHitGrabs = 0;
		for(int i = 0; i < EncounterController.Instance.EnemyControllerCollection.Count;i++)
		{
				randallCharacterController tempEnemy = EncounterController.Instance.EnemyControllerCollection[i];

				if(tempEnemy.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled)
				{

					// On overlap, intersectObjects also refreshes PosCollision for the reactions
					// that follow.
					if(intersectObjects(tempEnemy.myHurtBox, AttackerCode.triggerHitBox) && tempEnemy.myHurtBox.tag == TagToReact)	//Para detectar colisiones
						{		
								if(AttackerCode.triggerHitBox.transform.localScale.x != 0) //Ignora el caso cuando es un area irrelevante
								{
									if(AttackerCode.currentGolpe.NAME == "posesionAir" || AttackerCode.currentGolpe.NAME == "posesionGround")
									{						
											if(countHitGrabs == 0)
											if(tempEnemy.MyBotController.BehaviourComponent.EnemigoMareado || tempEnemy.underMentalReaction)
												{
													// Possession needs a dizzy or mentally stunned enemy
													// that is not invincible while the player is not
													// already in possession. A mentally stunned enemy
													// that is not yet dizzy gets its dizzy timer started
													// first.
													if(!tempEnemy.IsInvencible && !AttackerCode.randyInPosesion)
													{
														if(!tempEnemy.MyBotController.BehaviourComponent.EnemigoMareado)
															tempEnemy.MyBotController.StartTimerForControl(EncounterController.Instance.SegundosDeMareo);
														countHitGrabs++;

														AcomodoPosession(AttackerCode,tempEnemy);
													}
												}
									}
									else if (AttackerCode.currentGolpe.NAME == "especial" && tempEnemy.MyBotController.CanBeControlled && !tempEnemy.MyBotController.EnemyUnderMindControl &&
											!tempEnemy.reactionActive)
									{
										//Aqui se valida si el enemigo puede ser tomado como victima del ataque especial
										if(countHitGrabs == 0)
										{

											// "especial" takes an enemy that can be controlled, is
											// not already under mind control and is not reacting.
											// The enemy is set to Controlled and the player is
											// marked as controlling something. A hit reaction is
											// added only if the enemy is grounded or flying.
											tempEnemy.MyBotController.SetGeneralState(AwarenessLevel.Controlled);
											AttackerCode.ControllingSomething = true; //Evita que luego busque mas posesionados
											enemyInMental = tempEnemy;
											if(tempEnemy.isGrounded)
											{
												hitTriggerRandall (tempEnemy, countHitGrabs); //Estos dos acomodan el estado (soy planos)
											}
											if(tempEnemy.isVolante)
											{
												hitTriggerRandall (tempEnemy, countHitGrabs); //Estos dos acomodan el estado (soy planos)
											}
												countHitGrabs++;

												// The player's hit stop is set after an especial
												// capture.
												AttackerCode.hitStop = true;

										}

									}else if (AttackerCode.currentGolpe.NAME != "GrabGround" && AttackerCode.currentGolpe.NAME != "GrabAir" && AttackerCode.currentGolpe.NAME != "GrabDash")  //Se censura artes de combate que no sean agarres para dar el hit padre.
									{
										// This mirrors the repeat guard in hitTriggerEnemy. A
										// hitBoxForever move skips an enemy still in the state
										// recorded at its first hit and moves on to the next
										// enemy.
										if(tempEnemy.GetInstanceID()==tempEnemy.idEnemy)
											if(tempEnemy.stateRandy == tempEnemy.stateFirstGolpe)
												if(AttackerCode.currentGolpe.hitBoxForever)
													continue;
										tempEnemy.stateFirstGolpe = tempEnemy.stateRandy;
										tempEnemy.idEnemy = tempEnemy.GetInstanceID();
										// Passing the running count means only the first enemy hit
										// in this step triggers the player's recoil and effect.
										hitTriggerRandall (tempEnemy, countHitGrabs);
										countHitGrabs++;
									}
									else if(AttackerCode.currentGolpe.NAME == "GrabAir" || AttackerCode.currentGolpe.NAME == "GrabDash" || AttackerCode.currentGolpe.NAME == "GrabGround")
									{
											// Grabs take only the first enemy, and skip enemies
											// under mind control and spiders.
											if(!tempEnemy.IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl && 	countHitGrabs == 0 && !tempEnemy.GetComponent<randallCharacterController>().isSpider)
										{
											countHitGrabs++;
											
											// Stored so that reactionGrab can replay reaccionGrab
											// on this enemy later.
											EnemyInGrab = tempEnemy;

											if(AttackerCode.currentGolpe.NAME == "GrabAir") {


												// The grab proceeds only when
												// ActivaInteraccionFisica returns false. An air grab
												// additionally needs a grabbable enemy that is
												// airborne.
												if(!AttackerCode.hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>().ActivaInteraccionFisica(EnemyInGrab)){

												if(tempEnemy.MyBotController.CanBeGrabbed)
													if(!tempEnemy.isGrounded){
														// The floor distance must be measured before
														// AcomodoGrabs reads DistToFloor.
														createRayDwGrabDistance();
														AcomodoGrabs(EnemyInGrab);
													}
												}

											}else if(AttackerCode.currentGolpe.NAME == "GrabDash"){


												if(!AttackerCode.hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>().ActivaInteraccionFisica(EnemyInGrab))
												{
													if(tempEnemy.MyBotController.CanBeGrabbed)
													{
														// A grabbable enemy gets the dash variant (Tipo 1).
														AcomodoGrabDash(EnemyInGrab,1);
													}
													else{
														// Otherwise the first enemy whose hurt box overlaps
														// this hit box and can be grabbed is taken instead.
														// It becomes RecieverCode, and the loop stops at it.
														for(int a = 0; a < EncounterController.Instance.enemyCollection.Count; a++)
														{
															randallCharacterController tempEnemy2 = EncounterController.Instance.enemyCollection[a].GetComponent<EnemyStateControllerBase>().bodyController;
															if(intersectObjects(base.gameObject, tempEnemy2.myHurtBox) && tempEnemy2.MyBotController.CanBeGrabbed)
															{
																RecieverCode = tempEnemy2;
																AcomodoGrabDash(tempEnemy2,1);
																break;
															}
														}
													}
														
												}


											}else if(AttackerCode.currentGolpe.NAME == "GrabGround"){

												if(!AttackerCode.hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>().ActivaInteraccionFisica(EnemyInGrab))
												{
													if(tempEnemy.MyBotController.CanBeGrabbed)
													{
														// The ground grab uses Tipo 0 and has the same
														// fallback search below.
														AcomodoGrabDash(EnemyInGrab,0);
													}
													else{
														for(int a = 0; a < EncounterController.Instance.enemyCollection.Count; a++)
														{
															randallCharacterController tempEnemy2 = EncounterController.Instance.enemyCollection[a].GetComponent<EnemyStateControllerBase>().bodyController;
															if(intersectObjects(base.gameObject, tempEnemy2.myHurtBox) && tempEnemy2.MyBotController.CanBeGrabbed)
															{
																RecieverCode = tempEnemy2;
																AcomodoGrabDash(tempEnemy2,0);
																break;
															}
														}
													}
												}

											}
										}
									}
								}
						}
				}else{
					// An enemy whose hurt box has _enabled off can still be possessed if it is
					// dizzy. No tag check or timer start is done here, and it cannot be hit or
					// grabbed.
					if(intersectObjects(tempEnemy.myHurtBox, AttackerCode.triggerHitBox))
					{
						if(AttackerCode.triggerHitBox.transform.localScale.x != 0) //Ignora el caso cuando es un area irrelevante
						{
							if(AttackerCode.currentGolpe.NAME == "posesionAir" || AttackerCode.currentGolpe.NAME == "posesionGround")
						 	{						
								if(countHitGrabs == 0){
									// Dizziness is read from the enemy's parent
									// EnemyStateControllerBase, which must be present.
									if(tempEnemy.transform.parent.GetComponent<EnemyStateControllerBase>().BehaviourComponent.EnemigoMareado)
									{	
										if(!tempEnemy.IsInvencible && !AttackerCode.randyInPosesion)
										{
											countHitGrabs++;
											
											AcomodoPosession(AttackerCode,tempEnemy);
										}
									}
								}
							}
						}
					}
				}
		}
		}
	}


}
