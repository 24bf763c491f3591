/*
 * Attack and move-entry routines for the character controller: a scripted interaction jump, a
 * spider grab, ground and air jab chains, specials, heal, possession moves, uppercut, fierce
 * pounds and dashes. Most entry methods follow one pattern. They look a move up by name with
 * searchGolpePR. When FASE_CANCEL, FASE and ANIM are all empty, they start it at once: they append
 * its name to Golpes and keys, set FightAltura and FightGolpeCount on the animator, and start the
 * fight component's framesFight coroutine. When a cancel phase is open instead, they only append
 * the name to both lists. Ground and air jabs share cat, catTemp, prioridadJabs and
 * prioridadAirJab, so a chain step carries over when the player switches between jab tables.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class randallCharacterController : MonoBehaviour
{
    /// <summary>
    /// BRINCO DURANTE INTERACCION
    /// </summary>
    /// <param name="tFinalMax"></param>
    /// <param name="velInitY"></param>
    /// <param name="velInitX"></param>
    /// <returns></returns>
    public IEnumerator jumpUpInteraccionChango(float tFinalMax, float velInitY, float velInitX)
    {
        // A set limit area gets its AreaLimite exitObligado call and is then deactivated before
        // the jump begins.
        if (limitArea != null)
        {
            limitArea.GetComponent<AreaLimite>().exitObligado();
            limitArea.SetActive(false);
        }

        // Facing follows the sign of velInitX, and the x scale mirrors the sprite. A zero velInitX
        // leaves direction and scale as they were.
        if (velInitX < 0){
            direction = -1.0f;
            _randall.transform.localScale = new Vector3(direction, 1, 1);
        }
        if (velInitX > 0){
            direction = 1.0f;
            _randall.transform.localScale = new Vector3(direction, 1, 1);
        }

        // The parkour direction and directionRandy are kept in step with the new facing.
        dirParkour = direction;

        directionRandy = direction;

        raysFloorHit = false;

        float tStart = 0;

        float valStart = 1;
        float valChange = 0;
        float count = 0;

        int _frame = 0;

        float ease = 0;

        bool cancelInteraction = false;

        //animations
        if (gameObject.name == "RandallCC"){
            // The object named RandallCC always uses the ZACK jump type. Other objects choose
            // SPIDER or CHANGO, and only when not isVolante; volante objects keep whatever
            // TypeJump they had.
            anim.SetFloat("TypeJump", (float)Jump_type.ZACK);
        }else{
            if (!isVolante){
                if (isSpider){
                    anim.SetFloat("TypeJump", (float)Jump_type.SPIDER);
                }else{
                    anim.SetFloat("TypeJump", (float)Jump_type.CHANGO);
                }
            }
        }
        if (!isVolante)
        {
            anim.SetFloat("JumpUpDown", 0);
        }

        //Velocity

        if (gameObject.name != "RandallCC"){
            // SpeedX holds the negated input and velocity.x is set to -SpeedX, so velocity.x ends
            // equal to velInitX. For example, 3 gives SpeedX -3 and velocity.x 3. RandallCC keeps
            // its current horizontal velocity.
            SpeedX = -velInitX;
            velocity.x = -SpeedX;
        }
        
        velocity.y = velInitY;
        float _SpeedY = velInitY;

        // Each loop pass is one physics step. The rise ends when speed drops to 0.01 or below, or
        // when reactionActive turns true. cancelInteraction is a local that is never set true
        // here. Example: velInitY 10, with accY*AceleracionGeneral 20 and a fixed step of 0.02,
        // loses 0.4 per step and stops after about 25 steps.
        while (_SpeedY > 0.01f && (cancelInteraction==false && reactionActive==false)){
            _SpeedY -= accY * Time.fixedDeltaTime * AceleracionGeneral;
            
            velocity.y = _SpeedY;

            jumpActive = true;

            // FrameJumpUp receives the number of steps already taken, starting at 0.
            anim.SetFloat("FrameJumpUp", _frame);
            _frame++;

            // _frame is incremented before this test, so inGrabOfChango clears from the sixth step
            // on.
            if (_frame > 5)
            {
                inGrabOfChango = false;
            }

            yield return new WaitForFixedUpdate();
        }

        
        // The rise is over. Vertical speed and all jump flags are reset so the fall starts from a
        // clean state.
        velocity.y = 0;
        
        jumpActive = false;
        releaseJumpActive = false;
        jumpFalling = false;
        isJumpFromLedgeSolo = false;
        someJumpVert = false;
        stopUpJump = false;
        hitGolpeInAir = false;
        endDown = false;
        isGrounded = false;

        // A fall coroutine already stored in jumpDown is stopped first, so at most one stored
        // jumpDw runs.
        if (jumpDown != null){
            StopCoroutine(jumpDown);
        }
        jumpDown = StartCoroutine(jumpDw(0, -1));
    }
    /// <summary>
    /// Switches into the spider grab. It disables the hurt box and loads the TopeRandallSpider
    /// prefab from Resources. The prefab is parented to _randall at the local position its
    /// TopeRandallSpiderJump component gives. Then inGrabOfSpider is set, the InteraccionSpider
    /// animation is raised, and randyWithSpiderIn is started to finish the switch over time.
    /// </summary>
    private void InGrabSpider()
    {
        myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;

        objTope = Resources.Load("TopeRandallSpider") as GameObject;
        tope = Instantiate(objTope) as GameObject;
        tope.transform.parent = _randall.transform;
        tope.transform.localPosition = tope.GetComponent<TopeRandallSpiderJump>().Position;

        inGrabOfSpider = true;

        // randyIsSpider stays false until randyWithSpiderIn's timer has run out.
        randyIsSpider = false;
        anim.SetBool("InteraccionSpider", true);

        StartCoroutine(randyWithSpiderIn());
    }
    private IEnumerator randyWithSpiderIn()
    {
        myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;

        float tStart = 0;
        // The timer runs 16/24 s, about 0.667 s. With a 0.02 s fixed step that is roughly 34
        // steps, and the animator transform is collapsed to zero scale from roughly the 27th step,
        // once more than 12/24 s has passed.
        float tEnd = 16f/24f;

        while (tStart < tEnd){
            if (tStart > 12f/24f){
                anim.transform.localScale = Vector3.zero;
            }

            tStart += Time.fixedDeltaTime;

            yield return new WaitForFixedUpdate();
        }

        // The zero scale is applied again after the loop, so the sprite is hidden when
        // randyIsSpider turns true.
        anim.transform.localScale = Vector3.zero;
        randyIsSpider = true;

        // Both action icons are moved 1.5 units above and 0.8 units ahead of the controller in the
        // facing direction. Either icon may be null; only the ex-action icon is activated.
        Vector3 pos = controller.transform.position;
        pos.y += 1.5f;
        pos.x += 0.8f*direction;
        if (iconExAction!=null){
            iconExAction.SetActive(true);
            iconExAction.transform.position = pos;
        }

        if (iconNoAction!=null){
            iconNoAction.transform.position = pos;
        }
    }

    /// <summary>
    /// Starts the GrabSpider move at once, without checking FASE, FASE_CANCEL or ANIM. It enables
    /// the height mask first and resets IObj's controller afterwards.
    /// </summary>
    public void addGrabSpider(){
        GetComponent<HeightMaskTick>().EnableMask(true);

        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("GrabSpider");
        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
        animaPreventMultiple=true;
        anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);

        StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));

        IObj.ResetController();
    }
    /// <summary>
    /// Appends GrabAirOk and sets the animator values, but does not start framesFight here.
    /// minJump, stopUpJump and endDown are set to cut the current jump short.
    /// </summary>
    public void addGrabOk()
    {
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("GrabAirOk");
        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
        animaPreventMultiple=true;
        minJump = 0.05f;
        stopUpJump = true;
        endDown = true;

        anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
    }
    /// <summary>
    /// Appends especialOk with the same animator values as the other confirm moves, without
    /// starting framesFight.
    /// </summary>
    public void addEspecialOk()
    {
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("especialOk");
        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
        animaPreventMultiple=true;

        anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
    }
    public void addGrabDashOk()
    {
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("GrabDashOk");
        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
        // Unlike the other confirm moves, GrabDashOk leaves animaPreventMultiple false, so
        // routines that check it are not blocked afterwards.
        animaPreventMultiple=false;

        anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
    }
    public void addGrabGroundOk()
    {
        // Appends GrabGroundOk and locks further input with animaPreventMultiple, without starting
        // framesFight.
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("GrabGroundOk");
        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
        animaPreventMultiple=true;

        anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
    }
    /// <summary>
    /// Ground jab entry. It classifies the stick direction, picks a jab table and its code (A1 for
    /// mids or ledge, A2 for lows), updates the chain counters, then starts or appends step cat of
    /// that table and advances cat on success.
    /// </summary>
    private void jabsGround(){
        bool condicionGrabLedge = false;
        // This flag is true only while hanging on a ledge that hitterLedgeCode reports as
        // climbable.
        if (ledgeGrabbed && hitterLedgeCode.puedeSubir){
            condicionGrabLedge = true;
        }
        
        // Jabs are refused while a move locks input, while airborne, or during longRangeFierce.
        // Hanging on a ledge or randyMoveToFloor bypasses all three checks.
        if ((animaPreventMultiple || !isGrounded || ANIM == "longRangeFierce") && !(ledgeGrabbed || randyMoveToFloor)){
            return;
        }

        bool tempChanguito = false;
        // A player-controlled non-RandallCC whose enemy class is EnemigoChango_Proyectil is forced
        // to the neutral jab further down.
        if (gameObject.name != "RandallCC" && PLAYERCONTROLLED && IObj.GetComponent<EnemyStateControllerBase>().MyClass == EnemyClass.EnemigoChango_Proyectil){
            tempChanguito = true;
        }

        string namePego = string.Empty;
        string condicionGrabLedgeA = string.Empty;
        string[] pegArr = Jabs;
        string dirPego = string.Empty;

        // No horizontal input gives neutral, or up when vertical is positive. Horizontal input
        // matching directionRandy's sign gives front, or up when vertical is positive. Anything
        // else is back, unless dirTemp is nonzero with the input's sign. Example: facing -1, stick
        // right, dirTemp +1 gives front.
        if (_axisHorizontal == 0){
            dirPego = "neutral";
            
            if (_axisVertical > 0){
                dirPego = "up";
            }

        }else if ((_axisHorizontal > 0 && directionRandy > 0) || (_axisHorizontal < 0 && directionRandy < 0)){
            dirPego = "front";
            if (_axisVertical > 0){
                dirPego = "up";
            }
        }else{
            dirPego = "back";
            if (dirTemp != 0){
                if (_axisHorizontal > 0 && dirTemp > 0){
                    dirPego = "front";
                }else if (_axisHorizontal < 0 && dirTemp < 0){
                    dirPego = "front";
                }
            }
        }

        // A spider underground always takes the up branch. Above ground, its vertical input is
        // zeroed so it uses the plain neutral jab.
        if (isSpider){
            if (spiderUnderGround){
                dirPego = "up";
            }else{
                _axisVertical = 0;
                dirPego = "neutral";
            }
        }

        if (tempChanguito){
            dirPego = "neutral";
            _axisVertical = 0;
        }

        // Neutral or front with no vertical input uses LedgeJab on a ledge and Jabs otherwise.
        // Down uses JabsLows, but not on a ledge. Up uses LedgeJab only on a ledge. Back matches
        // no branch, so it keeps Jabs with an empty code.
        if (dirPego == "neutral" || dirPego == "front"){
            if (_axisVertical == 0){
                if (condicionGrabLedge){
                    condicionGrabLedgeA = "A1";
                    pegArr = LedgeJab;
                }else{
                    condicionGrabLedgeA = "A1";
                    
                    pegArr = Jabs;
                }
            }else if (_axisVertical < 0){
                if (condicionGrabLedge){
                    return;
                }
                condicionGrabLedgeA = "A2";
                
                pegArr = JabsLows;
            }else if (_axisVertical > 0){
                if (condicionGrabLedge){
                    condicionGrabLedgeA = "A1";
                    pegArr = LedgeJab;
                }else{
                    return;
                }
            }
        }else if (dirPego == "up"){
            // Up input is routed to the uppercut and skips the jab chain entirely.
            UppercutIn();

            return;
        }

        //CONTADORES DE JABS

        if (prioridadJabs != condicionGrabLedgeA && prioridadJabs!=string.Empty){
            // Switching between two ground codes (say A1 to A2) replays the step just used from
            // the new table. Example: A1 step 1 succeeded, so catTemp is 1 and cat is 2; pressing
            // down sets cat back to 1. Two switches in a row are allowed before cJabs wraps to 1.
            if (cJabs<2){
                if (catTemp>0){
                    cat = catTemp;
                    cJabs++;
                }
            }else{
                cJabs = 1;
            }
        }else if (prioridadJabs != condicionGrabLedgeA){
            // Coming from an air jab (A3/A4), cJabs restarts. The step just used is replayed in
            // the ground table only if searchSameGolpe does not find that table's move at index
            // catTemp.
            if (prioridadAirJab=="A3" || prioridadAirJab == "A4"){
                cJabs = 1;
                for (int i = 1; i < 4; i++){
                    if (catTemp == i){
                        namePego = pegArr[catTemp-1];
                        break;
                    }
                }

                if (catTemp>0 && !searchSameGolpe(namePego)){
                    cat = catTemp;
                }
            }
        }

        // Repeating the same code restarts the switch counter.
        if (prioridadJabs == condicionGrabLedgeA){
            cJabs = 1;
        }
        
        // The air code is cleared here, so the next air jab sees a change of table and can carry
        // the step over.
        prioridadJabs = condicionGrabLedgeA;
        prioridadAirJab = string.Empty;
        //END CONTADORES DE JABS

        //START JABS

        bool success = false;

        // Only cat values 1 to 3 do anything. The chosen table needs at least cat entries, because
        // it is indexed at cat-1.
        for(int i=1;i<4;i++){
            if (cat==i){
                PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(pegArr[cat-1]);
                if (_golpe_jabA!=null){
                    // Nothing is playing, so the move starts immediately.
                    if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){

                        // Called with its default argument, this may turn the character toward the
                        // stick before the hit starts.
                        getAngleJoystickFight();

                        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                        
                        countJabs = _golpe_jabA.CATEGORIA;
                        countJabsLow = _golpe_jabA.CATEGORIA;

                        // Code A1 plays as a mid (FightAltura 1). A2, and the empty back code,
                        // play as lows (0).
                        if (condicionGrabLedgeA == "A1"){
                            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
                        }else{
                            anim.SetFloat("FightAltura", 0);//0 lows 1 mids y 2 high
                        }

                        // A spider locks out further inputs after any jab.
                        if (isSpider){
                            animaPreventMultiple = true;
                        }

                        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);

                        // The ledge kick starts the climb onto the floor and clears puedeSubir, so
                        // the next call no longer sees a climbable ledge.
                        if (_golpe_jabA.NAME == "ledgeKick"){
                            StartCoroutine(uploadToFloorLedge());

                            hitterLedgeCode.puedeSubir = false;
                            condicionGrabLedge = false;
                        }

                        chargeButtonInit();

                        StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));

                        success = true;
                    }else{
                        // Busy branch: the move currently playing is looked up to read its
                        // whiff-cancel flag.
                        PeleaReacciones.ClassGolpe _golpe_Anima = searchGolpePR(ANIM);

                        bool _stop = true;
                        // During a parry with two or more keys already recorded, no jab is
                        // appended.
                        if (ANIM == "parry" && keys.Count >= 2){
                            _stop = false;
                        }

                        // A jab is appended only during a cancel phase with input not locked. The
                        // current move must also have hit, allow whiff cancels, or be a dash, and
                        // no parry may be starting.
                        if (keys.Count > 0 && FASE_CANCEL!=string.Empty && !animaPreventMultiple){
                            if (hitStrike || _golpe_Anima.WHIFF_CANCEL || ANIM == "dash" || ANIM == "dashDw"){
                                if (initParry == false){
                                    if (_stop == true){
                                        if (_golpe_jabA!=null){
                                            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                                            animaPreventMultiple=true;

                                            success = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Only the entry matching cat is handled; the loop stops there.
                break;
            }
        }

        // After a success, cat steps 1→2→3→1 and catTemp remembers the step just used. After step
        // 3 catTemp is 0, so a table switch then has nothing to replay.
        if (success){
            if (cat > 0 && cat<3){
                catTemp = cat;
                cat++;
            }else if (cat == 3){
                catTemp = 0;
                cat = 1;
            }
        }
    }
    private void jabsAir(){
        // Air jabs are refused while input is locked, when NoGolpeInAir is set, for spiders, or
        // when no air jabs are defined.
        if (animaPreventMultiple || NoGolpeInAir || isSpider || AirJabs.Length==0){
            return;
        }

        bool success = false;
        string namePego = string.Empty;
        string condicionGrabLedge = string.Empty;
        string[] pegArr = AirJabs;
        string dirPego = string.Empty;

        if (_axisHorizontal == 0){
            dirPego = "neutral";
        }else if ((_axisHorizontal > 0 && directionRandy > 0) || (_axisHorizontal < 0 && directionRandy < 0)){
            dirPego = "front";
        }else{
            dirPego = "back";
            if (dirTemp != 0){
                if (_axisHorizontal > 0 && dirTemp > 0){
                    dirPego = "front";
                }else if (_axisHorizontal < 0 && dirTemp < 0){
                    dirPego = "front";
                }
            }
        }

        // Direction and vertical input are forced to neutral here, so every air jab takes the A3
        // branch with AirJabs whatever the stick held.
        dirPego = "neutral";
        _axisVertical = 0;

        if (dirPego == "neutral" || dirPego == "front"){
            if (_axisVertical == 0){
                condicionGrabLedge = "A3";
                pegArr = AirJabs;
            }else{
                if (_axisVertical < 0){
                    condicionGrabLedge = "A3";
                    pegArr = AirJabs;
                    return;
                }else if (_axisVertical > 0){
                    condicionGrabLedge = "A3";
                    pegArr = AirJabs;
                    return;
                }
            }
        }

        //CONTADORES DE JABS

        if (prioridadAirJab != condicionGrabLedge && prioridadAirJab!=string.Empty){
            // This mirrors the ground switch logic, using cAirJab. Switching codes up to twice
            // replays the step held in catTemp.
            if (cAirJab<2){
                if (catTemp>0){
                    cat = catTemp;
                    cAirJab++;
                }
            }else{
                cAirJab = 1;
            }
        }else if (prioridadAirJab != condicionGrabLedge){
            // Coming from a ground jab (A1/A2), the air chain replays the previous step unless
            // searchSameGolpe finds that AirJabs entry.
            if (prioridadJabs == "A1" || prioridadJabs == "A2"){
                cAirJab = 1;
                for (int i = 1; i < 4; i++){
                    if (catTemp == i){
                        namePego = pegArr[catTemp-1];
                        break;
                    }
                }

                if (catTemp>0 && !searchSameGolpe(namePego)){
                    cat = catTemp;
                }
            }
        }

        if (prioridadAirJab == condicionGrabLedge){
            cAirJab = 1;
        }
        
        // The ground code is cleared so the next ground jab sees the switch.
        prioridadAirJab = condicionGrabLedge;
        prioridadJabs = string.Empty;
        //END CONTADORES DE JABS

        //START JABS

        for(int i=1;i<4;i++){
            if (cat==i){
                    
                PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(pegArr[cat-1]);
                if (_golpe_jabA!=null){
                    if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
                
                        getAngleJoystickFight();

                        success = true;

                        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);

                        countAirJabs = _golpe_jabA.CATEGORIA;

                        // Air jabs always play as lows (FightAltura 0).
                        anim.SetFloat("FightAltura", 0);//0 lows 1 mids y 2 high

                        anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);

                        StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));

                    }else{
                        bool _stop = true;
                        // During an air parry with two or more keys, no jab is appended.
                        if (ANIM == "parryAir" && keys.Count >= 2){
                            _stop = false;
                        }

                        PeleaReacciones.ClassGolpe _golpe_Anima = searchGolpePR(ANIM);

                        if (keys.Count > 0 && FASE_CANCEL!=string.Empty && !animaPreventMultiple){
                            // Unlike the ground version, a missing current move is tolerated here,
                            // and a hop counts as cancelable alongside a landed hit.
                            if ((_golpe_Anima!=null && _golpe_Anima.WHIFF_CANCEL) || (hitStrike || ANIM == "hop")){
                                if (initParry == false){
                                    if (_stop==true){
                                        success = true;
                                        Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                                        animaPreventMultiple=true;
                                    }
                                }
                            }
                        }
                    }
                }

                break;
            }
        }

        // Same 1→2→3→1 step advance as the ground chain.
        if (success){
            if (cat > 0 && cat<3){
                catTemp = cat;
                cat++;
            }else if (cat == 3){
                catTemp = 0;
                cat = 1;
            }
        }
        //END JABS
    }
    /// <summary>
    /// Appends doubleJab only while another move is in a cancel phase, and only if that move has
    /// hit or allows whiff cancels, is not itself doubleJab, and no parry is starting. When idle,
    /// nothing happens.
    /// </summary>
    private void doubleJabIn(){
        PeleaReacciones.ClassGolpe _golpe_Anima = searchGolpePR("doubleJab");
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
        }else{
            PeleaReacciones.ClassGolpe _golpe_Anima2 = searchGolpePR(ANIM);

            if (keys.Count > 0 && FASE_CANCEL!=string.Empty){
                if (hitStrike || _golpe_Anima2.WHIFF_CANCEL){
                    if (ANIM != "doubleJab" && initParry == false){
                        Golpes.Add(_golpe_Anima.NAME); keys.Add(_golpe_Anima.NAME);
                        animaPreventMultiple=true;
                    }
                }
            }
        }
    }

    //START SPECIAL
    
    /// <summary>
    /// ACCION APARTIR DE BASE DE ENERGIA
    /// </summary>
    public void StartSpecialEnergy(){
        // The energy bar has its own current value subtracted whether or not specialInEnergy
        // actually started the move.
        specialInEnergy();
        IObj.barraDelayAccion.RemoveFromCurrentValue(IObj.barraDelayAccion.CurrentValue);
    }
    private void specialInEnergy(){
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("especialEnergyWave");

        // The energy wave only starts from idle; it is never appended during another move.
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));
        }
    }
    private void specialIn(){
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("especial");

        // The grounded special also starts only from idle. getAngleJoystickFight may turn the
        // character first.
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            if (isMino){
                Debug.Log("Special In Enters");
            }
            getAngleJoystickFight();
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));
        }
    }

    //heal
    private void healIn(){
        // The heal does nothing if this character has no heal move, or if anything is playing.
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("heal");

        if (_golpe_jabA==null){
            return;
        }

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));
        }
    }

    //custom
    public void customAnima(string animaName){
        // Starts any named move from idle. Unknown names return without changes.
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(animaName);

        if (_golpe_jabA==null){
            return;
        }

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);

            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));
        }
    }
    
    //specialAir
    private void addPosesionAir(){
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("posesionAir");

        if (_golpe_jabA==null){
            return;
        }

        // Air possession is refused while braking against a wall.
        if (inFrenado && hasWallCollision){
            return;
        }

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            // Possession passes false as the last framesFight argument, where most other moves
            // pass true.
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, false ));
        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA2 = searchGolpePR(ANIM);

            // During another move's cancel phase, possession is appended unless it is already
            // playing or a parry is starting. The hit-stop timer is zeroed first.
            if (keys.Count > 0 && FASE_CANCEL!=string.Empty && ANIM!="posesionAir" && initParry == false){
                timehitStopGolpe = 0;
                Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                animaPreventMultiple=true;
            }
        }
    }
    private void addPosesionGround(){
        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR("posesionGround");

        if (_golpe_jabA==null){
            return;
        }

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();
            animaPreventMultiple=true;
            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, false ));
        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA2 = searchGolpePR(ANIM);

            if (keys.Count > 0 && FASE_CANCEL!=string.Empty && ANIM!="posesionGround" && initParry == false){
                // The ground version also clears the stick direction before appending.
                joystickDirNull();
                timehitStopGolpe = 0;
                Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                animaPreventMultiple=true;
            }
        }
    }

    private void specialPoundEnemy(float dir){
        string keyGolpe = "fierceAirPound";

        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(keyGolpe);

        if (_golpe_jabA==null){
            return;
        }

        // The enemy pound only starts from idle and sets endDown afterwards.
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            
            getAngleJoystickFight();
            
            if (isMinero){
                // For isMinero, the y scale takes dir. For example, -1 flips the sprite vertically
                // while the x facing is kept.
                _randall.transform.localScale = new Vector3(_randall.transform.localScale.x,dir,1);
            }

            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            animaPreventMultiple=true;

            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));

            endDown = true;
        }
    }

    private void specialRandallAir()
    {
        // Each air special costs 1 from MentalGauge and is refused below 1.
        if (MentalGauge.CurrentValue < 1f){
            return;
        }
        string keyGolpe = "especialAir";

        // The angle is read without turning the character. Atan2(h, v) puts 0° at straight up,
        // ±90° at the sides and ±180° at straight down. Under 22.5° gives the up special,
        // 22.5–157.5° the front special, and beyond that the pound. Example: h 0.3, v -0.9 gives
        // about 161.6°, so the pound.
        getAngleJoystickFight(false);
        if (_axisAngleActive && hasSpecials){
            if (Mathf.Abs(_axisAngle) < 22.5f){
                keyGolpe = "especialUpAir";
            }else if (Mathf.Abs(_axisAngle) >= 22.5f && Mathf.Abs(_axisAngle) <= 157.5f){
                keyGolpe = "especialFrontAir";
            }else if (Mathf.Abs(_axisAngle) >= 157.5f){
                keyGolpe = "fierceAirPound";
            }
        }

        bool _activeSpecialUpAir = false;

        // Pressing the special that is already playing does nothing.
        if (keyGolpe == ANIM){
            return;
        }

        // Exception to the input lock. A neutral air special pressed during hit stop, while a
        // directional air special plays and was not the last key, is let through.
        if (keys.Count > 0 && keyGolpe == "especialAir" && hitStop==true && keyGolpe != keys[keys.Count-1].ToString()){
            if (ANIM == "especialUpAir" || ANIM == "especialFrontAir" || ANIM== "fierceAirPound"){
                _activeSpecialUpAir = true;
            }   
        }

        if (animaPreventMultiple && !_activeSpecialUpAir){
            return;
        }

        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(keyGolpe);

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();

            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            animaPreventMultiple=true;

            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));

            // Starting from idle also cuts the jump short and clears _stopDispatchJump.
            minJump = 0.05f;
            stopUpJump = true;
            _stopDispatchJump = false;
            MentalGauge.RemoveFromCurrentValue(1f);
        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA2 = searchGolpePR(ANIM);

            // During a cancel phase, the special is appended unless the same one is playing or a
            // parry is starting. The gauge is charged here too.
            if (keys.Count > 0 && FASE_CANCEL!=string.Empty && ANIM!=keyGolpe && initParry == false){
                Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                animaPreventMultiple=true;
                MentalGauge.RemoveFromCurrentValue(1f);
            }
        }
    }
    public void getAngleJoystickFight(bool updateDir=true)
    {
        // Input past either deadzone updates the angle and marks it active. Below both thresholds,
        // _axisAngle and _axisAngleActive keep their previous values.
        if (Mathf.Abs(IObj.HorizontalAxisValue) > minAxisHorizontal || Mathf.Abs(IObj.VerticalAxisValue) > minAxisVertical){
            _axisAngle = Mathf.Atan2(IObj.HorizontalAxisValue, IObj.VerticalAxisValue) * Mathf.Rad2Deg;
            _axisAngleActive = true;
        }
        if (updateDir && _axisAngleActive){
            // With updateDir, 22.5–157.5° faces right and -22.5 to -157.5° faces left.
            // Near-vertical angles keep the current direction. A volante character's scale is left
            // alone.
            if (_axisAngle > 22.5f && _axisAngle < 157.5f){
                direction = 1;
            }
            if (_axisAngle < -22.5f && _axisAngle > -157.5f){
                direction = -1;
            }
            directionRandy = direction;
            if (!isVolante){
                _randall.transform.localScale = new Vector3(direction, _randall.transform.localScale.y, 1);
            }
        }
    }
    private void specialRandall()
    {
        // Enemies skip the gauge check, yet the removal calls below still run for them.
        if (!ThisIsAnEnemy && MentalGauge.CurrentValue < 1f){
            return;
        }
        string keyGolpe = "especialGround";

        getAngleJoystickFight(false);
        // The ground special has no downward variant. Angles beyond 157.5° keep the neutral
        // especialGround.
        if (_axisAngleActive && hasSpecials){
            if (Mathf.Abs(_axisAngle) < 22.5f){
                keyGolpe = "especialUpGround";
            }else if (Mathf.Abs(_axisAngle) >= 22.5f && Mathf.Abs(_axisAngle) <= 157.5f){
                keyGolpe = "especialFrontGround";
            }
        }

        bool _activeSpecialUpGround = false;

        if (keyGolpe == ANIM){
            return;
        }

        // Same exception as in the air: a neutral special during hit stop can cancel a directional
        // ground special.
        if (keys.Count > 0 && keyGolpe == "especialGround" && hitStop==true && keyGolpe != keys[keys.Count-1].ToString()){
            if (ANIM == "especialUpGround" || ANIM == "especialFrontGround"){
                _activeSpecialUpGround = true;
            }   
        }

        if (animaPreventMultiple && !_activeSpecialUpGround){
            return;
        }

        PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(keyGolpe);

        // A missing move returns before any state changes.
        if (_golpe_jabA==null){
            return;
        }

        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();

            Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
            animaPreventMultiple=true;

            anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _golpe_jabA.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _golpe_jabA, 0, true ));
            MentalGauge.RemoveFromCurrentValue(1f);
        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA2 = searchGolpePR(ANIM);

            if (keys.Count > 0 && FASE_CANCEL!=string.Empty && ANIM!=keyGolpe && initParry == false){
                Golpes.Add(_golpe_jabA.NAME); keys.Add(_golpe_jabA.NAME);
                animaPreventMultiple=true;
                MentalGauge.RemoveFromCurrentValue(1f);
            }
        }
    }
    //END SPECIAL

    private void UppercutIn(){

        // Uppercut is reached from the up branch of the ground jab routine.
        PeleaReacciones.ClassGolpe _up = searchGolpePR("Uppercut");

        if (_up!=null){
            if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){

                getAngleJoystickFight();

                animaPreventMultiple=true;
                Golpes.Add(_up.NAME); keys.Add(_up.NAME);

                anim.SetFloat("FightAltura", 1);//0 lows 1 mids y 2 high
                anim.SetFloat("FightGolpeCount", _up.CATEGORIA);

                StartCoroutine(_fightComponent.framesFight( _up, 0, true ));
            }else{
                PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(ANIM);

                if (keys.Count > 0 && FASE_CANCEL!=string.Empty){
                    // Appending requires a cancel phase plus a landed hit, a whiff-cancel move or
                    // a dash, and no parry starting.
                    if (hitStrike || _golpe_jabA.WHIFF_CANCEL || ANIM == "dash"){
                        if (initParry == false){
                            Golpes.Add(_up.NAME); keys.Add(_up.NAME);
                            animaPreventMultiple=true;
                        }
                    }
                }
            }
        }
    }

    //SPECIAL AIR LOW
    private void fierceAirLowPound(){
        PeleaReacciones.ClassGolpe _down = searchGolpePR("fierceAirPound");
        // From idle, the pound plays as a low, sets btnFierceActive, and cuts the jump with
        // minJump 0.08.
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            getAngleJoystickFight();
            btnFierceActive = true;

            animaPreventMultiple=true;
            Golpes.Add(_down.NAME); keys.Add(_down.NAME);

            anim.SetFloat("FightAltura", 0);//0 lows 1 mids y 2 high
            anim.SetFloat("FightGolpeCount", _down.CATEGORIA);
            StartCoroutine(_fightComponent.framesFight( _down, 0, true ));
            minJump = 0.08f;
            stopUpJump = true;
            endDown = true;

        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(ANIM);

            if (keys.Count > 0 && FASE_CANCEL!=string.Empty){
                // It can also cancel out of a hop. It is never appended over itself or while
                // hitGrab is set.
                if (hitStrike || ANIM == "hop" || _golpe_jabA.WHIFF_CANCEL){
                    if (ANIM != "fierceAirPound" && hitGrab == false){
                        if (initParry == false){
                            btnFierceActive = true;
                            Golpes.Add(_down.NAME); keys.Add(_down.NAME);
                            animaPreventMultiple=true;
                        }
                    }
                }
            }
        }
    }
    //END SPECIAL AIR LOW

    private void fierceLongRangeIn(){
        PeleaReacciones.ClassGolpe _down = searchGolpePR("longRangeFierce");
        // From idle, the long-range fierce sets no animator floats and does not lock input with
        // animaPreventMultiple. Ground jabs refuse input while it plays.
        if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty){
            btnFierceActive = true;
            Golpes.Add(_down.NAME); keys.Add(_down.NAME);
            StartCoroutine(_fightComponent.framesFight( _down, 0, true ));
        }else{
            PeleaReacciones.ClassGolpe _golpe_jabA = searchGolpePR(ANIM);

            if (keys.Count > 0 && FASE_CANCEL!=string.Empty){
                // It cancels only after a hit or out of a dash, not from the pound, the uppercut,
                // a grab or a starting parry. The basic fight categories are reset before
                // appending.
                if (hitStrike || ANIM == "dash"){
                    if (ANIM != "fierceAirPound" && ANIM != "Uppercut" && hitGrab == false){
                        if (initParry == false){
                            resetCategoriasPeleaBasica();
                            
                            btnFierceActive = true;
                            Golpes.Add(_down.NAME); keys.Add(_down.NAME);
                        }
                    }
                }
            }
        }
    }

    //START DASH
    private void dashDwIn(){
        // The low dash switches to run acceleration and deceleration and resets the dash recovery
        // and cancel flags. It then stops horizontal motion before starting.
        Acceleration = AccelerationRun;
        Deceleration = DecelerationRun;
        
        acc = MaxVelRunOriginal;

        dashDwRecovery = false;
        cancelCurrentDash = false;

        animaPreventMultiple=true;
        PeleaReacciones.ClassGolpe _dashsDw = searchGolpePR("dashDw");

        Golpes.Add(_dashsDw.NAME); keys.Add(_dashsDw.NAME);

        resetCategoriasPeleaBasica();

        SpeedX = 0;
        velocity.x = 0;

        StartCoroutine( _fightComponent.framesFight( _dashsDw, 0, true ));
        anim.SetBool("DashActive", true);
        // TypeDash 1 selects the low dash, where dashIn uses 0.
        anim.SetFloat("TypeDash", 1);
        _randall.transform.localScale = new Vector3(getDirection(), _randall.transform.localScale.y,1);

        // noMoveDashDw runs alongside framesFight; the low dash FX is shown at scale 1.
        StartCoroutine(noMoveDashDw());

        showFXRandall("FX1-LowDash", 1, 1);
    }
    private void dashAirIn(){
        // The air dash is refused on the ground, while already dashing, or when dashAir is the
        // last recorded key, so it is never appended twice in a row.
        if (ANIM == "dashAir" || isGrounded){
            return;
        }
        if (keys.Count>0 && keys[keys.Count-1].ToString() == "dashAir"){
            return;
        }
        animaPreventMultiple=true;
        PeleaReacciones.ClassGolpe _dashsDw = searchGolpePR("dashAir");

        Golpes.Add(_dashsDw.NAME); keys.Add(_dashsDw.NAME);

        resetCategoriasPeleaBasica();

        anim.SetBool("FightActiveDash", true);
        anim.SetFloat("FightAltura", 0);//0 lows 1 mids y 2 high
        anim.SetFloat("FightGolpeCount", _dashsDw.CATEGORIA);

        // The fight component is fetched with GetComponent here and the move starts at once,
        // without checking the current phase.
        StartCoroutine(GetComponent<fight>().framesFight( _dashsDw, 0, true ));
    }
    private void dashIn(){
        Acceleration = AccelerationRun;
        Deceleration = DecelerationRun;
        
        acc = MaxVelRunOriginal;

        dashDwRecovery = false;
        cancelCurrentDash = false;

        animaPreventMultiple=true;
        PeleaReacciones.ClassGolpe _dash = searchGolpePR("dash");

        Golpes.Add(_dash.NAME); keys.Add(_dash.NAME);

        resetCategoriasPeleaBasica();

        SpeedX = 0;
        velocity.x = 0;

        StartCoroutine( _fightComponent.framesFight( _dash, 0, true ));
        anim.SetBool("DashActive", true);
        anim.SetFloat("TypeDash", 0);//GROUND
        anim.SetFloat("DashState", 0);//START

        // The startup, active and recovery times of the dash move are copied before noMoveDash is
        // started.
        timeDashNoMove = _dash._FaseStartup.timeS;
        timeDashMove = _dash._FaseActive.timeA;
        timeDashRecovery = _dash._FaseRecovery.timeR;

        // The character faces getDirection() before the dash moves.
        _randall.transform.localScale = new Vector3(getDirection(), _randall.transform.localScale.y,1);

        StartCoroutine(noMoveDash());
    }
    //END DASH
}
