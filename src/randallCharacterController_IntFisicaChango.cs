/*
 * Runs the aiming window after Randall grabs another character, then launches both of them.
 * timeSelectDirection gives timeJoystickInteraction seconds, or less if jump is pressed, to aim
 * with the stick. It turns the angle into vertical and horizontal fractions and rotates an arrow
 * to match. It then clears jump, grab and reaction flags on both characters and starts the jump
 * coroutines and SpeedXInteraccionChango for each, or SpeedXYInteraccionCabezita for a flying
 * enemy, with the enemy's horizontal push opposite to Randall's.
 */
using System.Collections;
using UnityEngine;
public partial class randallCharacterController : MonoBehaviour
{
    /// <summary>
    /// enemy is the other character in the grab; both it and this controller are changed here.
    /// </summary>
    private IEnumerator timeSelectDirection(randallCharacterController enemy)
    {
        float tStart = 0;
        float tEnd = timeJoystickInteraction;
        enemy.hitGolpeInAir = true;
        hitGolpeInAir = true;
        // Reaction flags are cleared on both sides, so neither one reacts during the aiming
        // window.
        enemy.reactionActive = false;
        _reaccionandoUppercutEnemigo = false;
        underMentalReaction = false;

        if (circuloInteraccionChango != null)
        {
            Fx_circuloInteraccionChango = GameObject.Instantiate(circuloInteraccionChango) as GameObject;
            Fx_circuloInteraccionChango.transform.parent = transform.parent;
            Vector3 pos = controller.transform.position;
            pos.y = pos.y + 1.5f;
            pos.x = pos.x + 0.5f * direction;
            Fx_circuloInteraccionChango.transform.position = pos;
        }
        // Forces Randall out of his limit area and disables it; scaleEaseZero turns it back on
        // when control of an enemy begins.
        if (limitArea != null)
        {
            limitArea.GetComponent<AreaLimite>().exitObligado();
            limitArea.SetActive(false);
        }




        Vector3 rotate = Vector3.zero;
        float _ax = 0;
        float percentX = 0;
        float percentY = 0;


        // Looked up once by tag; without it the angle is still read, but no arrow turns.
        GameObject flechaInterObj = GameObject.FindGameObjectWithTag("flechaInteraccionChango");

        while (tStart < tEnd)
        {
            if(IObj.ButtonValueDown_jump)
            {
                tStart = tEnd;
            }
            getAngleJoystickFight(false);

            // A burrowed enemy fixes the angle at 0, which gives percentY 1 and percentX 0, a
            // straight upward launch.
            if (enemy.spiderUnderGround)
            {
                _ax = 0;
            }
            else
            {
                _ax = _axisAngle;
            }

            // 0 means up, ±90 sideways and ±180 down, and percentX takes the sign of the angle.
            // For example, 30 gives percentY 0.667 and percentX 0.333, and -45 gives 0.5 and -0.5.
            if (Mathf.Abs(_ax) <= 90)
            {
                percentY = (90 - Mathf.Abs(_ax)) / 90;
                if (_ax < 0)
                {
                    percentX = (1 - percentY) * -1;
                }
                else
                {
                    percentX = 1 - percentY;
                }
            }
            else if (Mathf.Abs(_ax) > 90)
            {
                // Past 90, percentY turns negative; for example, 135 gives percentY -0.5 and
                // percentX 0.5, and 180 gives -1 and 0.
                percentY = ((Mathf.Abs(_ax) - 90) / 90) * -1;
                if (_ax < 0)
                {
                    percentX = (1 - Mathf.Abs(percentY)) * -1;
                }
                else
                {
                    percentX = 1 - Mathf.Abs(percentY);
                }
            }

            // The arrow's z rotation is -(angle + 45), so an angle of 0 sets it to -45.
            rotate.z = (_ax + 45) * -1;
            if (flechaInterObj)
            {
                flechaInterObj.transform.localEulerAngles = rotate;
            }



            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        enemy.anim.SetBool("ReactionActive", false);
        enemy.anim.SetBool("ReactionAir", false);


        Vector3 posPolvito = controller.transform.position;
        posPolvito.y = posPolvito.y + 1.5f;
        // The dust effect appears 1.5 above and 0.8 ahead of the controller in the facing
        // direction.
        posPolvito.x = posPolvito.x + 0.8f * direction;
        GameObject polvito = Instantiate(Resources.Load("EfectoPolvito", typeof(GameObject))) as GameObject;
        polvito.transform.parent = transform.parent;
        polvito.transform.position = posPolvito;

        if (circuloInteraccionChango != null && Fx_circuloInteraccionChango != null)
        {
            Fx_circuloInteraccionChango.GetComponent<Animator>().SetBool("exit", true);
        }

        float timeShake = 0.05f;
        float ShakeAgarre = 0.08f;

		EncounterController.Instance.CameraShakeController.Shake(timeShake, ShakeAgarre);

        enemy.hitGolpeInAir = false;
        hitGolpeInAir = false;
        if (enemy.isSpider)
        {
            if (enemy.spiderUnderGround)
            {
                enemy.anim.SetBool("InteraccionSpiderUnder", false);
                enemy.anim.SetBool("DigActive", true);
            }
            else
            {
                enemy.anim.SetBool("InteraccionSpider", false);
            }
        }
        else
        {
            // Only the object named RandallCC, while randyInPosesion is set, calls Desmonta here,
            // with a time of 0.
            if(name=="RandallCC" && randyInPosesion ){
                Desmonta(0);
            }
            enemy.anim.SetBool("InteraccionChango", false);
        }
        anim.SetBool("InteraccionChango", false);
        enemy.DecelerationInt = DecelerationInt;


        //================================================================================== VALORES JUMP
        float timeYFactor = timeJumpInteraccionFisicaChango * Mathf.Abs(percentY);
        // Vertical time scales with |percentY|, while horizontal time always uses the full base
        // value.
        float timeXFactor = timeJumpInteraccionFisicaChango;

        float velYFactor = speedYInteracionChango * percentY;
        float velYnoFactor = 0;
        if (percentY < 0)
        {
            velYnoFactor = speedYInteracionChango * -1f;
        }
        else
        {
            velYnoFactor = speedYInteracionChango;
        }
        float velXFactor = speedXInteracionChango * percentX;


        jumpActive = false;
        releaseJumpActive = false;
        jumpFalling = false;
        canParkour = false;
        inGrabOfChango = false;
        isJumpFromLedgeSolo = false;
        someJumpVert = false;
        hitterWall.GetComponent<Collider>().enabled = true;
        stopUpJump = false;
        enemy.cancelAnyGolpe();
        if (enemy.isVolante)
        {
            enemy.GetComponent<movesVolador>().cancelByGolpe();
        }
        enemy.jumpActive = false;
        enemy.releaseJumpActive = false;
        enemy.jumpFalling = false;
        enemy.inGrabOfChango = false;
        enemy.stopUpJump = false;
        myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
        enemy.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
        selecAngleInteraccionFisica = false;
        enemy.selecAngleInteraccionFisica = false;

        IsInvencible = false;
        enemy.IsInvencible = false;
        bool canDw = true;
        // Vertical magnitudes of 18 or less are raised to 18 and set canDw false, and 0 counts as
        // upward. Since the downward branch needs canDw, a shallow downward aim still jumps
        // Randall up at 18. For example, speed 30 and percentY -0.3 give -9, which becomes -18 and
        // then an upward jump at 18.
        float minLimit = 18f;
        if (velYFactor >= 0 && velYFactor <= minLimit)
        {
            canDw = false;
            velYFactor = minLimit;
        }
        else if (velYFactor <= 0 && velYFactor >= -minLimit)
        {
            canDw = false;
            velYFactor = minLimit * -1;
        }
        // Randall falls only for a downward value below -18; any running jumpDw is stopped first.
        if (velYFactor <= 0 && canDw) // SI ES NEGATIVO HAY QUE ABAJO 
        {
            enemy.anim.SetFloat("TypeJump", 9);
            enemy.anim.SetFloat("JumpUpDown", 1);
            inGrabOfChango = true;
            doingDesplazaXinteraction = true;
            if (jumpDown != null)
            {
                StopCoroutine(jumpDown);
            }
            jumpDown = StartCoroutine(jumpDw(velYFactor, -1, false));
            StartCoroutine(SpeedXInteraccionChango(timeXFactor, velXFactor));

        }
        else if (enemy.spiderUnderGround)
        {
            // A burrowed enemy sends Randall up with the spider time and speed and no horizontal
            // push.
            anim.transform.localScale =Vector3.one;
            inGrabOfChango = true;
            doingDesplazaXinteraction = true;
            StartCoroutine(jumpUpInteraccionChango(timeJumpInteraccionFisicaSpider, jumpSpeedInteracionFisicaSpider, 0));
            StartCoroutine(SpeedXInteraccionChango(timeXFactor, 0));
        }
        else
        {
            if (enemy.GetComponent<HeightMaskTick>())
            {
                enemy.GetComponent<HeightMaskTick>().EnableMask(true);
            }
            inGrabOfChango = true;
            doingDesplazaXinteraction = true;
            StartCoroutine(jumpUpInteraccionChango(timeYFactor, Mathf.Abs(velYFactor), velXFactor));
            StartCoroutine(SpeedXInteraccionChango(timeXFactor, velXFactor));
        }
        //================================================================  SI NO ES VOLANTE TIENE QUE EJECUTAR CON EL OBJETIVO
        if (!enemy.isVolante)
        {
            if (enemy.spiderUnderGround)
            {
                enemy.inGrabOfChango = true;
                enemy.doingDesplazaXinteraction = true;

                enemy.StartCoroutine(enemy.SpeedXInteraccionChango(timeXFactor, 0));
                enemy.SpeedX = 0;
                enemy.velocity.x = 0;
            }
            else if (velYFactor * -1 < 0 && canDw)
            {
                enemy.inGrabOfChango = true;
                enemy.doingDesplazaXinteraction = true;

                if (!enemy.isVolante)
                {
                    if (enemy.isSpider)
                    {
                        enemy.anim.SetFloat("TypeJump", 0);
                    }
                    else
                    {
                        enemy.anim.SetFloat("TypeJump", 1);
                    }
                    
                    enemy.anim.SetFloat("JumpUpDown", 1);
                }
                if (jumpDown != null)
                {
                    StopCoroutine(jumpDown);
                }
                jumpDown = StartCoroutine(enemy.jumpDw(velYFactor, -1, false));
                // These calls use this component's StartCoroutine, so they run on Randall's object
                // even though the methods belong to the enemy.
                StartCoroutine(enemy.SpeedXInteraccionChango(timeXFactor, velXFactor * -1));
                enemy.SpeedX = velXFactor;
                enemy.velocity.x = -SpeedX;
            }
            else
            {
                enemy.inGrabOfChango = true;
                enemy.doingDesplazaXinteraction = true;
                if (enemy.GetComponent<HeightMaskTick>())
                {
                    enemy.GetComponent<HeightMaskTick>().EnableMask(true);
                }
                StartCoroutine(enemy.SpeedXInteraccionChango(timeXFactor, velXFactor * -1));
                StartCoroutine(enemy.jumpUpInteraccionChango(timeYFactor, Mathf.Abs(velYFactor), velXFactor * -1));
            }
        }
        //================================================================ SI ES VOLANTE
        else
        {
            underMentalReaction = false;
            reactionActive = false;
            _reaccionandoUppercutEnemigo = false;
            canMoveVolante = true;
            enemy.inGrabOfChango = false;
            enemy.doingDesplazaXinteraction = true;
            // The enemy's movesVolador caps are raised to the interaction speeds and its
            // coroutines are stopped; SpeedXYInteraccionCabezita restores the controlled caps when
            // it finishes.
            enemy.GetComponent<movesVolador>().MaxSpeedY = Mathf.Abs(speedYInteracionChango);
            enemy.GetComponent<movesVolador>().MaxSpeedX = Mathf.Abs(speedXInteracionChango);
            enemy.MaxSpeed = Mathf.Abs(speedXInteracionChango);
            enemy.GetComponent<movesVolador>().StopAllCoroutines();

            if (velYFactor * -1 < 0)
            {
                StartCoroutine(enemy.SpeedXYInteraccionCabezita(timeXFactor, velXFactor * -1, velYFactor * -1));
            }
            else
            {
                StartCoroutine(enemy.SpeedXYInteraccionCabezita(timeXFactor, velXFactor * -1, velYFactor * -1));
            }
        }

        // Clears only the local parameter; the enemy object itself is not changed.
        enemy = null;
        jumpUpShared = false;
    }
}
