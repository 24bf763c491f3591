/*
 * Sets up a grab between the controller in _randallControl and a victim controller. Two entry
 * points check whether the grab may start. AcomodoForInteraction then freezes both actors. It uses
 * posAcomodoActor to measure how much nearby walls cut into the room the pair needs. It pushes the
 * grabber clear and snaps the victim onto it, facing it, before InGrabChango registers the grab.
 * The parameter and result arrays of posAcomodoActor are read by position, so both ends must keep
 * the same order.
 */
using System.Linq; // For sorting array
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class hitBoxInteraccionFisica : MonoBehaviour
{
    public GameObject _randallCC; // Parece innecesario
    public randallCharacterController _randallControl;
    randallCharacterController RecieverCode;

    /// <summary>
    /// Ignores colliders without a hurtBox_a_randall component. Unlike ActivaInteraccionFisica, it
    /// reads the control flags from the EnemyStateControllerBase on IObj and does not exclude the
    /// Dash state.
    /// </summary>
    void hitTriggerEnemyOpc1(Collider other)
    { //ANTIGUO HIDDEN BOX ENEMIGO .

        //Solo es reconocido por golpes subterraneos
        if (other.GetComponent<hurtBox_a_randall>() == null) return;

        RecieverCode = other.GetComponent<hurtBox_a_randall>().playerCCcode;

        if (!RecieverCode.IsInvencible && !RecieverCode.inGrabOfChango)
        {
            if (RecieverCode.IObj.GetComponent<EnemyStateControllerBase>().CanBeControlled || RecieverCode.IObj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl)
            {
                if (!RecieverCode.spiderUnderGround)
                { //Anula agarre si el enemigo está IA y no en combate
                    AcomodoForInteraction(RecieverCode);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the grab was set up. The victim must be neither invincible, already
    /// grabbed, underground nor dashing, and its bot must be controllable or under mind control;
    /// otherwise only RecieverCode changes.
    /// </summary>
    public bool ActivaInteraccionFisica(randallCharacterController someRecieverCode) {

        RecieverCode = someRecieverCode; //El cc del enemigo victima
        if (!RecieverCode.IsInvencible && !RecieverCode.inGrabOfChango && !RecieverCode.spiderUnderGround && RecieverCode.stateRandall != randallCharacterController.State.Dash) {
            //Permite agarre en los 2 estados mientras no este en combate
            if (RecieverCode.MyBotController.CanBeControlled || RecieverCode.MyBotController.EnemyUnderMindControl)
            {
                AcomodoForInteraction(RecieverCode);
                return true;
            }
        }
        return false;
    }

    public void AcomodoForInteraction(randallCharacterController RecieverCode)
    {
        //en el caso del Enemigo
        RecieverCode.cancelAnyGolpe();
        // Both actors lose their running attack, speed and controller state before being moved, so
        // no leftover motion carries them apart after repositioning.
        RecieverCode.velocity.x = 0;
        RecieverCode.SpeedX = 0;
        RecieverCode.velocity.y = 0;
        RecieverCode.IObj.ResetController();

        //en el caso de randall
        _randallControl.cancelAnyGolpe();
        _randallControl.velocity.x = 0;
        _randallControl.SpeedX = 0;
        _randallControl.velocity.y = 0;
        _randallControl.IObj.ResetController();

        //ahora pedimos por el posicionamiento
        object[] parmsAcomodo = new object[] { _randallControl, RecieverCode, false, true, false, 0f, 0f };
        // Positional arguments: grabber, victim, withOtherActors false, grabInString true,
        // grabInDash false, no extra offset, no height difference, so the room needed on the
        // facing side is half the sum of both widths.
        object[] acomodo = posAcomodoActor(parmsAcomodo);

        float offsetY = 0.25f;

        Vector3 vector2_2 = _randallControl.transform.localPosition;
        // acomodo[0] and acomodo[1] are the left and right wall distances, zero when nothing was
        // hit. A left wall pushes the grabber right by the shortfall in acomodo[2], and a right
        // wall pushes it left by acomodo[3]. Example: widths 1 and 1.5 need 1.25, and a left wall
        // at 0.5 leaves 0.75, so x grows by 0.75.
        if ((float)acomodo[0] > 0)
        {
            vector2_2.x = _randallControl.transform.localPosition.x + (float)acomodo[2];
        }
        if ((float)acomodo[1] > 0)
        {
            vector2_2.x = _randallControl.transform.localPosition.x - (float)acomodo[3];
        }
        vector2_2.y = vector2_2.y + offsetY;
        _randallControl.transform.localPosition = vector2_2;

        // acomodo[4..6] echo the mode flags passed in, so with the arguments above the middle
        // branch places the victim on the grabber's x and y, keeping its own z. The other branches
        // place it beside the grabber by half of each width, plus the extra offset in the dash
        // mode, along the grabber's direction.
        if ((bool)acomodo[4])
        {
            RecieverCode.transform.position = new Vector3(_randallControl.transform.position.x + (_randallControl.transform.localScale.x * 0.5f + RecieverCode.transform.localScale.x * 0.5f) * _randallControl.direction, _randallControl.transform.position.y, RecieverCode.transform.position.z);
        }
        else if ((bool)acomodo[5])
        {
            RecieverCode.transform.position = new Vector3(_randallControl.transform.position.x, _randallControl.transform.position.y, RecieverCode.transform.position.z);
        }
        else if ((bool)acomodo[6])
        {
            RecieverCode.transform.position = new Vector3(_randallControl.transform.position.x + (_randallControl.transform.localScale.x * 0.5f + RecieverCode.transform.localScale.x * 0.5f + (float)acomodo[7]) * _randallControl.direction, _randallControl.transform.position.y, RecieverCode.transform.position.z);
        }

        //orientamos al enemigo en el mismo sentido del agarre del personaje
        if (RecieverCode.isVolante)
        {
            // A flying victim stops its coroutines and turns through flipCabeza. Any other victim
            // takes the opposite sign of the grabber's visual x scale as its direction and scale.
            RecieverCode.GetComponent<movesVolador>().StopAllCoroutines();
            RecieverCode.GetComponent<movesVolador>().flipCabeza(_randallControl._randall.transform.localScale.x, true);
        }
        else {
            RecieverCode.direction = _randallControl._randall.transform.localScale.x * -1;
            RecieverCode.directionRandy = RecieverCode.direction;
            RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction, 1, 1);
        }
        _randallControl.InGrabChango(RecieverCode);
    }

    /// <summary>
    /// Returns [left hit distance, right hit distance, left shortfall, right shortfall, the three
    /// mode flags, the extra offset]. A distance counts only when the ray hit a collider whose name
    /// starts with Pared, and is zero otherwise.
    /// </summary>
    public object[] posAcomodoActor(object[] parms) //Calcula distancia de corrección
    {
        randallCharacterController randall = (randallCharacterController)parms[0];
        randallCharacterController enemigo = (randallCharacterController)parms[1];
        bool withOtherActors = (bool)parms[2];
        bool grabInString = (bool)parms[3];
        bool grabInDash = (bool)parms[4];

        float desfasesService = (float)parms[5];

        float checkIzq = 0;
        float checkDer = 0;
        float checkArriba = 0;
        float alturaDif = (float)parms[6];
        float disNecIZQ = 0;
        float disNecDER = 0;
        float disNecAR = 0;

        // Serves as the mask of every raycast below, so only colliders on the Oculto layer are
        // tested.
        LayerMask layerIgnore = 1 << LayerMask.NameToLayer("Oculto");

        //Pared izquierda
        //proyeción para medir si le debemos corregir el randall, tiene que ver con que la capsula es redonda, siempre hay un espacio que conlleva a que se atrape entre las paredes.
        if (randall._randall.transform.localScale.x < 0)
        {
            // Only the side the grabber faces, by the sign of its visual x scale, gets a needed
            // distance, so the other side's ray has zero length. The first true mode flag wins, in
            // the order withOtherActors, grabInString, grabInDash.
            if (withOtherActors)
            {
                disNecIZQ = randall.transform.localScale.x / 2 + enemigo.transform.localScale.x;
            }
            else if (grabInString)
            {
                disNecIZQ = (randall.transform.localScale.x + enemigo.transform.localScale.x) / 2;
            }
            else if (grabInDash)
            {
                disNecIZQ = (randall.transform.localScale.x / 2 + enemigo.transform.localScale.x + desfasesService);
            }
        }
        else
        {

            if (withOtherActors)
            {
                disNecDER = randall.transform.localScale.x / 2 + enemigo.transform.localScale.x;
            }
            else if (grabInString)
            {
                disNecDER = (randall.transform.localScale.x + enemigo.transform.localScale.x) / 2;
            }
            else if (grabInDash)
            {
                disNecDER = randall.transform.localScale.x / 2 + enemigo.transform.localScale.x + desfasesService;
            }
        }
        if (randall.transform.localScale.y > enemigo.transform.localScale.y)
        {
            disNecAR = randall.transform.localScale.y / 2 + alturaDif;
        }
        else
        {
            disNecAR = enemigo.transform.localScale.y / 2 + alturaDif;
        }

        // offsetY is half the taller actor's height, and the rays start that far above the
        // grabber. Example: heights 2 and 3 with alturaDif 0 give an origin 1.5 up and an upward
        // check of 1.5.
        float offsetY = disNecAR - alturaDif;
        Vector3 position = randall.transform.position;
        position.y = randall.transform.position.y + offsetY;

        //check pared izq
        Vector3 direccion = Vector3.left;
        RaycastHit hit;
        Ray ray = new Ray(position, direccion);
        if (Physics.Raycast(ray, out hit, disNecIZQ, layerIgnore))
        {
            if (hit.collider.name.Substring(0, 5) == "Pared")
            {
                checkIzq = hit.distance;
            }
        }

        //check pared der 
        direccion = Vector3.right;
        RaycastHit hit2;
        Ray ray2 = new Ray(position, direccion);
        if (Physics.Raycast(ray2, out hit2, disNecDER, layerIgnore))
        {
            if (hit2.collider.name.Substring(0, 5) == "Pared")
            {
                checkDer = hit2.distance;
            }
        }

        //check pared arriba
        direccion = Vector3.up;
        RaycastHit hit3;
        Ray ray3 = new Ray(position, direccion);
        if (Physics.Raycast(ray3, out hit3, disNecAR, layerIgnore))
        {
            if (hit3.collider.name.Substring(0, 5) == "Pared")
            {
                checkArriba = hit3.distance;
            }
        }

        //Logica comprobacion direccionamiento - ya el personaje debe haber detectado lado en el que esta la pared
        object[] output = new object[] { checkIzq, checkDer, disNecIZQ - checkIzq, disNecDER - checkDer, withOtherActors, grabInString, grabInDash, desfasesService};
        return output;
    }

    /// <summary>
    /// Compares the axis-aligned world bounds of each object's Collider, not their exact shapes.
    /// </summary>
    public bool intersectObjects(GameObject objA, GameObject objB)
    {
        Bounds c = objA.GetComponent<Collider>().bounds;
        Bounds c2 = objB.GetComponent<Collider>().bounds;
        if (c.Intersects(c2))
        {
            return true;
        }
        return false;
    }

}
