/*
 * Drives the player character through scripted scenes, one xUnit fact per behaviour. Each fact
 * builds a scene through Rig and Host, holds or presses keys through Input, Host and Rig, and
 * advances the simulation frame by frame with Engine.Step. It then asserts on the hero's
 * transform, animator parameters, gauges and flags. Scene props are built in a callback handed to
 * Rig.Hero. The usual order is: build the scene, register moves with Rig.Move, change fields
 * directly, then press keys and step. Static helpers build shared props (a wall, a ledge platform,
 * the old boss's fight, a control zone) and shared move lists.
 */
using UnityEngine;
using Xunit;

// Jobs P1-P21: the player character.
public class PlayerTests
{
    [Fact]
    public void P1_RunsRightOnTheFloorWhileRightIsHeld()
    {
        // Rig.Hero with no arguments gives the plain floor scene, and the first assert checks that
        // the hero starts standing, so later heights are measured from ground level.
        randallCharacterController hero = Rig.Hero();
        Assert.True(hero.isGrounded);
        Rig.Hold(40, KeyCode.RightArrow);
        // After 40 held frames he must be past x 3; the message prints x, so a short run shows how
        // far he got.
        Assert.True(hero.transform.position.x > 3f, "x=" + hero.transform.position.x);
        Assert.True(hero.isGrounded);
        // His y must stay within a tenth of the floor, so running neither lifts nor sinks him.
        Assert.InRange(hero.transform.position.y, -0.01f, 0.1f);
        // Facing is read from the sign of the _randall child's x scale: 1 after running right, and
        // -1 after the 40 frames of Left that follow.
        Assert.Equal(1f, hero._randall.transform.localScale.x);
        Assert.Equal("run", hero.ANIM_NAME);
        Rig.Hold(40, KeyCode.LeftArrow);
        Assert.Equal(-1f, hero._randall.transform.localScale.x);
        // Each fact ends with this check, so a scene also fails when an exception was recorded
        // during its steps, even if every other assert passed.
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Steps the simulation frames times and returns the highest y the hero reached, counting his y
    /// before the first step; a single later reading could miss the peak of a jump.
    /// </summary>
    static float MaxY(randallCharacterController hero, int frames)
    {
        float top = hero.transform.position.y;
        for (int i = 0; i < frames; i++) { Engine.Step(); top = Mathf.Max(top, hero.transform.position.y); }
        return top;
    }

    [Fact]
    public void P2_JumpsFallsLandsAndJumpsAgainInTheAir()
    {
        randallCharacterController hero = Rig.Hero();
        // Space stays held for the whole 30-frame sample, so the peak measures a fully held jump
        // rather than a tap.
        Input.SetKey(KeyCode.Space, true);
        float top = MaxY(hero, 30);
        Input.SetKey(KeyCode.Space, false);
        Assert.True(top > 3f, "top=" + top);
        // He is still airborne after 30 frames, and the 80 steps that follow must be enough for
        // him to fall and land back on the floor.
        Assert.False(hero.isGrounded);
        Engine.Step(80);
        Assert.True(hero.isGrounded);
        Assert.InRange(hero.transform.position.y, -0.01f, 0.1f);

        // Double jump is switched on by setting the fields directly: two jumps available and
        // percentDecVelMultiplesJumps at 0.25.
        hero.CanDoubleJump = true;
        hero.jumpsDisponibles = 2;
        hero.percentDecVelMultiplesJumps = 0.25f;
        Host.Press(KeyCode.Space);
        Engine.Step(20);
        // This is his height 20 frames into the first jump; the second press must raise the peak
        // of the next 10 frames more than 1 above it, which a plain fall cannot do.
        float before = hero.transform.position.y;
        Host.Press(KeyCode.Space);
        Assert.True(MaxY(hero, 10) > before + 1f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P3_CrouchesAndDropsThroughAPlatform()
    {
        // The platform box has centre y 4.5 and height 1, so its top is at 5, where the asserts
        // below expect the hero to stand; it is put on the Background layer before he drops
        // through it.
        randallCharacterController hero = Rig.Hero(0f, () => Rig.Box("ParedPlataforma", new Vector3(0f, 4.5f, 0f), new Vector3(8f, 1f, 4f)).layer = LayerMask.NameToLayer("Background"), 5f);
        Engine.Step(10);
        Assert.True(hero.isGrounded);
        Assert.InRange(hero.transform.position.y, 4.9f, 5.1f);
        // Down is held for 15 frames so CrouchActive is set before Space is pressed; Down is
        // released right after the press.
        Input.SetKey(KeyCode.DownArrow, true);
        Engine.Step(15);
        Assert.True(hero.anim.GetBool("CrouchActive"));
        Host.Press(KeyCode.Space);
        Input.SetKey(KeyCode.DownArrow, false);
        // 60 frames to fall the 5 units from the platform top and land on the floor at y 0.
        Engine.Step(60);
        Assert.True(hero.isGrounded);
        Assert.InRange(hero.transform.position.y, -0.01f, 0.1f);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The hero jumping at a tall wall on his right, Right still held.</summary>
    static randallCharacterController JumpAtAWall()
    {
        // The wall's centre x 4 and width 2 put its near face at x 3, and height 20 around centre
        // y 10 spans y 0 to 20. A jump cannot clear it, so he stays against it.
        randallCharacterController hero = Rig.Hero(0f, () => Rig.Box("Pared", new Vector3(4f, 10f, 0f), new Vector3(2f, 20f, 4f)));
        // hasWallCollision is switched on here. The hero is returned mid-jump with Right still
        // held, so each caller releases Right itself.
        hero.hasWallCollision = true;
        Input.SetKey(KeyCode.RightArrow, true);
        Rig.Hold(12, KeyCode.Space);
        return hero;
    }

    [Fact]
    public void P4_JumpsOffAWall()
    {
        randallCharacterController hero = JumpAtAWall();
        int frames = 0;
        while (!hero.canParkour && frames++ < 40) Engine.Step();
        Assert.True(hero.canParkour, "no wall contact at x=" + hero.transform.position.x);
        Assert.True(hero.anim.GetBool("WallCollisionActive"));
        // Recorded at contact: within 8 frames the jump-off must take him more than 0.5 left of
        // this x, now facing left.
        float wallX = hero.transform.position.x;
        // Right is released before Space, so the jump-off is not steered back into the wall.
        Input.SetKey(KeyCode.RightArrow, false);
        Host.Press(KeyCode.Space);
        Engine.Step(8);
        Assert.True(hero.transform.position.x < wallX - 0.5f, "x=" + hero.transform.position.x);
        Assert.Equal(-1f, hero._randall.transform.localScale.x);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A platform at height 10 whose left edge, at x, holds a ledge trigger.</summary>
    static void Ledge(float x)
    {
        // Centre x + 2 and width 4 make the platform span x to x + 4, so its left edge is at x.
        // Centre y 9.6 and height 1 put its top at 10.1, within the 10.05 to 10.2 that P5 expects
        // him to stand at after climbing.
        GameObject platform = Rig.Box("Piso", new Vector3(x + 2f, 9.6f, 0f), new Vector3(4f, 1f, 4f));
        GameObject ledge = Rig.Box("Ledge", new Vector3(x, 10f, 0f), new Vector3(0.4f, 0.4f, 4f));
        ledge.GetComponent<BoxCollider>().isTrigger = true;
        // The trigger is placed at the edge first and then parented to the platform; setting
        // transform.parent keeps its world position at x and 10.
        ledge.transform.parent = platform.transform;
    }

    /// <summary>The hero, given the ledge-grab reward, jumps and holds the grab key from the top of his jump until he hangs.</summary>
    static void JumpAndGrabTheLedge(randallCharacterController hero)
    {
        hero.IObj.DontUse_ledge = false; // the ledge-grab reward (RemunerationManager)
        // Hanging x is asserted as ledge x minus this 0.62: 6 - 0.62 = 5.38 in P5, and 0.76 - 0.62
        // = 0.14 in the second P5 test.
        hero.hitterLedge.transform.localPosition = new Vector3(0.62f, 1.9f, 0f); // at the hands
        Host.Press(KeyCode.Space);
        // Steps at most 80 frames while he still rises or is above y 9, so Z is only held once he
        // is falling at or below 9, under the ledge at 10.
        for (int i = 0; i < 80 && (hero.velocity.y >= 0f || hero.transform.position.y > 9f); i++) Engine.Step();
        Input.SetKey(KeyCode.Z, true);
        // Z is held for up to 20 steps and released once ledgeGrabbed is true, so it is not still
        // down when the caller presses its next key.
        for (int i = 0; i < 20 && !hero.ledgeGrabbed; i++) Engine.Step();
        Input.SetKey(KeyCode.Z, false);
        Assert.True(hero.ledgeGrabbed);
    }

    [Fact]
    public void P5_GrabsALedgeAndKicksUpOntoIt()
    {
        randallCharacterController hero = Rig.Hero(5f, () => Ledge(6f));
        // Registers ledgeKick, the move that C is expected to play while he hangs.
        Rig.Move(hero, "ledgeKick", 3, 3, 6);
        JumpAndGrabTheLedge(hero);
        Engine.Step(30);
        // 5.38 is the ledge x 6 minus the hand offset x 0.62 set in JumpAndGrabTheLedge.
        Assert.Equal(5.38f, hero.transform.position.x, 3); // hanging from the edge
        Assert.Equal(10f - 1.9074f, hero.transform.position.y, 3);
        Assert.Equal("platformLedge", hero.tipoLedge);
        Assert.True(hero.anim.GetBool("LedgeGrabbed"));
        // Two frames after C while hanging, the kick must be the current animation; 50 frames
        // later he is off the ledge, standing on the platform top at 10.1.
        Host.Press(KeyCode.C);
        Engine.Step(2);
        Assert.Equal("ledgeKick", hero.ANIM); // the kick, and the climb with it
        Engine.Step(50);
        Assert.False(hero.ledgeGrabbed);
        Assert.True(hero.isGrounded);
        // The ledge edge is at 6 and the platform reaches 10, so 6.2 to 7 places him just inside
        // the edge.
        Assert.InRange(hero.transform.position.x, 6.2f, 7f);
        Assert.InRange(hero.transform.position.y, 10.05f, 10.2f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P5_AHangThatEndsARoundingStepOffTheLedgeStillLetsTheHeroJumpUp()
    {
        // From x -0.24 the move to the hang point (x 0.14) ends one float step short of it.
        randallCharacterController hero = Rig.Hero(-0.24f, () => Ledge(0.76f));
        JumpAndGrabTheLedge(hero);
        Engine.Step(130); // past the grip's first two seconds, when only a fast climb takes a jump
        Assert.Equal(0.14f, hero.transform.position.x, 3); // hanging from the edge
        float hanging = hero.transform.position.y;
        // Up is held through the Space press. After 10 frames he must have let go and risen more
        // than 1 above his hanging y.
        Input.SetKey(KeyCode.UpArrow, true);
        Host.Press(KeyCode.Space); // jumps up off the ledge
        Engine.Step(10);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.False(hero.ledgeGrabbed);
        Assert.True(hero.transform.position.y > hanging + 1f, "y=" + hero.transform.position.y);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P6_DashesForward()
    {
        randallCharacterController hero = Rig.Hero();
        hero.IObj.DontUse_dash = false; // a new game's hero gets the dash from a cutscene (OnDeactivateGrantDash)
        // Registers the dash that X plays; three frames after the press, DashActive and ANIM must
        // already show it.
        Rig.Move(hero, "dash", 2, 20, 6);
        Host.Press(KeyCode.X);
        Engine.Step(3);
        Assert.True(hero.anim.GetBool("DashActive"));
        Assert.Equal("dash", hero.ANIM);
        Engine.Step(20);
        // 23 frames after the press the dash must have covered more than 3 units; 40 frames later
        // it has ended with him back on the floor.
        Assert.True(hero.transform.position.x > 3f, "x=" + hero.transform.position.x);
        Engine.Step(40);
        Assert.Equal("", hero.ANIM);
        Assert.True(hero.isGrounded);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Registers the three-hit jab chain with the same frame numbers for each hit, all given the
    /// same reaction argument; when none is given, null is passed through.
    /// </summary>
    static void Jabs(randallCharacterController hero, PeleaReacciones.reactionObject reaction = null)
    {
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(hero, n, 3, 3, 6, reaction);
    }

    [Fact]
    public void P7_AJabHitsTheEnemyAndItReacts()
    {
        randallCharacterController hero = Rig.Hero();
        Jabs(hero);
        // The enemy stands 2 units to the hero's right, where the jab is expected to reach.
        EnemyControllerBasico bot = Rig.Enemy(2f);
        Engine.Step(5);
        // The gauge is read after 5 steps, so only the jab changes it.
        float life = bot.bodyController.LifeGauge.CurrentValue;
        Host.Press(KeyCode.C);
        Engine.Step(6);
        Assert.True(bot.bodyController.reactionActive);
        // Damage is 1 times BuyedPhysicalStrengthBoost; with a boost of 1.5 the life would drop by
        // 1.5.
        Assert.Equal(life - 1f * hero.BuyedPhysicalStrengthBoost, bot.bodyController.LifeGauge.CurrentValue);
        Engine.Step(60);
        // 60 more frames for the reaction to run out.
        Assert.False(bot.bodyController.reactionActive);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P13_ADashIntoAnEnemyHitParries()
    {
        // The hero is at 4 and the enemy at 0, so the enemy is on his left.
        randallCharacterController hero = Rig.Hero(4f);
        hero.IObj.DontUse_dash = false;
        PeleaReacciones.ClassGolpe dash = Rig.Move(hero, "dash", 2, 20, 6);
        dash.WHIFF_CANCEL = false; // a dash gives way to a queued parry only without whiff cancel (fight.framesFight)
        // The dash is given an empty reaction list, so it carries no reactions of its own.
        dash.reacciones = new PeleaReacciones.reactionObject[0];
        Rig.Move(hero, "parry", 2, 6, 6);
        Rig.Move(hero, "parryAir", 2, 6, 6);
        randallCharacterController enemy = Rig.Enemy(0f).bodyController;
        // The enemy's jab carries 2 damage. Since the hero's life must stay unchanged, any hit
        // that lands fails the test.
        Rig.Move(enemy, "jab", 6, 30, 6, Rig.Reaction(2f));
        Engine.Step(5);
        float life = hero.LifeGauge.CurrentValue;
        float mental = hero.MentalGauge.CurrentValue;
        // Two frames of Left turn the hero toward the enemy before the dash.
        Rig.Hold(2, KeyCode.LeftArrow);
        // The enemy's jab and the hero's X press are set up before the same step, so the dash
        // meets the attack.
        enemy.IObj.SetButtonDown(InputAction.JabButton);
        Host.Press(KeyCode.X);
        bool parried = false;
        // Steps at most 30 frames, stopping on the first frame ANIM reads parry.
        for (int i = 0; i < 30 && !parried; i++) { Engine.Step(); parried = hero.ANIM == "parry"; }
        Assert.True(parried);
        Engine.Step(30);
        Assert.Equal(life, hero.LifeGauge.CurrentValue);
        // The parry costs exactly one mental unit and no life.
        Assert.Equal(mental - 1f, hero.MentalGauge.CurrentValue);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P11_PossessesADazedEnemyDrivesItAndDismounts()
    {
        GameObject rider = Engine.MakePrefab(new GameObject("RandyIkChango"));
        rider.AddComponent<Animator>();
        rider.AddComponent<RandallIk>();
        // The rider prefab is registered in Resources under PoolFXManager's path, and a
        // CameraEvents object with Bloom is built in the same setup callback.
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            Resources.Add(PoolFXManager.RUTA + PoolFXManager.RANDY_IK_CHANGO, rider);
            new GameObject("CameraEvents").AddComponent<CameraEvents>().gameObject.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
        });
        GameObject slowMo = new GameObject("RandallInPosesion"); // the possession animation and its effect
        slowMo.AddComponent<Animator>();
        slowMo.AddComponent<RandallInPosesion>().fx = Host.Child(slowMo, "fx");
        slowMo.GetComponent<RandallInPosesion>().fx.AddComponent<Animator>();
        // The possession animation object starts inactive and is handed to the hero as
        // animaPosesion; hasPuppet is switched on next.
        slowMo.SetActive(false);
        hero.animaPosesion = slowMo;
        hero.hasPuppet = true;
        Circle(hero);
        // The hero's jabs carry the Mental reaction, so the first C dazes the enemy;
        // posesionGround is registered next.
        Jabs(hero, MentalReaction());
        Rig.Move(hero, "posesionGround", 3, 6, 6);
        randallCharacterController enemy = Rig.Enemy(2f).bodyController;
        // The enemy's own jabs carry 2 damage, which its jab later costs the second enemy at x 6
        // once the hero rides it.
        Jabs(enemy, Rig.Reaction(2f));
        randallCharacterController other = Rig.Enemy(6f, "Otro").bodyController;
        Engine.Step(5);
        Host.Press(KeyCode.C); // dazes it
        Engine.Step(30);
        Host.Press(KeyCode.S); // takes it
        Engine.Step(30);
        // Possession runs in slow motion: the time scale stays under 0.05 until SlowIn2End is
        // sent, and is back to 1 ten steps later.
        Assert.True(Time.timeScale < 0.05f);
        slowMo.SendMessage("SlowIn2End"); // the animation's last event
        Engine.Step(10);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(hero.randyInPosesion);
        Assert.True(enemy.PLAYERCONTROLLED);
        // While riding, the hero's animator transform is scaled to zero; dismounting sets it back
        // to one.
        Assert.Equal(Vector3.zero, hero.anim.transform.localScale);
        // Holds Right one frame per pass, at most 60, stopping once the enemy reaches x 4, so it
        // ends between 4 and 4.5, near the other enemy.
        for (int i = 0; i < 60 && enemy.transform.position.x < 4f; i++) Rig.Hold(1, KeyCode.RightArrow);
        Assert.InRange(enemy.transform.position.x, 4f, 4.5f);
        Assert.InRange(hero.transform.position.x, enemy.transform.position.x - 0.2f, enemy.transform.position.x + 0.2f); // riding it
        float life = other.LifeGauge.CurrentValue;
        Host.Press(KeyCode.C); // its jab
        Engine.Step(10);
        // The ridden enemy's jab deals its own 2 damage to the other enemy.
        Assert.Equal(life - 2f, other.LifeGauge.CurrentValue);
        Engine.Step(60);
        Host.Press(KeyCode.S); // again: off it
        Engine.Step(2);
        Assert.False(hero.randyInPosesion);
        Assert.False(enemy.PLAYERCONTROLLED);
        Assert.Equal(Vector3.one, hero.anim.transform.localScale);
        // Control returns to the hero within 60 steps of dismounting.
        Engine.Step(60);
        Assert.True(hero.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }

    static void Circle(randallCharacterController hero)
    {
        // Gives the hero an aim circle prefab with an Animator; the grab and possession tests call
        // this before any grab.
        hero.circuloInteraccionChango = Engine.MakePrefab(new GameObject("CirculoInteraccion")); // the aim circle of a grab
        hero.circuloInteraccionChango.AddComponent<Animator>();
    }

    [Fact]
    public void P12_RidesAMindControlledUndergroundSpiderAndJumpsOff()
    {
        // This prefab is registered under its bare name, not under the PoolFXManager path.
        GameObject tope = Engine.MakePrefab(new GameObject("TopeRandallSpider"));
        tope.AddComponent<TopeRandallSpiderJump>();
        randallCharacterController hero = Rig.Hero(0f, () => Resources.Add("TopeRandallSpider", tope));
        EnemyControllerBasico bot = Rig.Enemy(2f, "Spider");
        randallCharacterController spider = bot.bodyController;
        spider.gameObject.AddComponent<movesSpider>();
        spider.gameObject.AddComponent<HeightMaskTick>();
        // The spider body gets movesSpider, HeightMaskTick and a GrabSpider move, and is then dug
        // in and put under mind control by setting the flags directly.
        Rig.Move(spider, "GrabSpider", 3, 6, 6);
        Engine.Step(5);
        spider.spiderUnderGround = true; // dug in
        bot.EnemyUnderMindControl = true;
        // Down and Z are held together for 3 frames, then 40 frames let the ride start.
        Input.SetKey(KeyCode.DownArrow, true);
        Input.SetKey(KeyCode.Z, true);
        Engine.Step(3);
        Input.SetKey(KeyCode.DownArrow, false);
        Input.SetKey(KeyCode.Z, false);
        Engine.Step(40);
        Assert.True(hero.randyIsSpider);
        Assert.Equal(Vector3.zero, hero.anim.transform.localScale);
        Assert.InRange(hero.transform.position.x, spider.transform.position.x - 0.2f, spider.transform.position.x + 0.2f); // carried along
        Host.Press(KeyCode.Space);
        Engine.Step(10);
        Assert.False(hero.randyIsSpider);
        Assert.Equal(Vector3.one, hero.anim.transform.localScale);
        // Space must free him, show him again and lift him more than 3 up within 10 frames.
        Assert.True(hero.transform.position.y > 3f, "y=" + hero.transform.position.y);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P19_AMentalSpecialBreaksABreakableWall()
    {
        GameObject wall = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            // A 3-high trigger centred at x 1.8, 1.8 units ahead of the hero at x 0, with
            // BRK_ParedReceiveGolpes on it.
            wall = Rig.Box("HurtBoxAlone", new Vector3(1.8f, 1.5f, 0f), new Vector3(1f, 3f, 4f));
            wall.GetComponent<BoxCollider>().isTrigger = true;
            wall.AddComponent<BRK_ParedReceiveGolpes>();
        });
        hero.hasMentalPunch = true;
        PeleaReacciones.reactionObject breaks = Rig.Reaction(3f);
        // With hasMentalPunch on, D plays especialGround with this 3-damage mental special
        // reaction, and within 15 steps the wall must be switched off.
        breaks.IsMentalSpecialAttack = true;
        Rig.Move(hero, "especialGround", 4, 4, 8, breaks);
        breaks.TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo; // the entry for world objects
        Engine.Step(5);
        Host.Press(KeyCode.D);
        Engine.Step(15);
        Assert.False(wall.activeSelf);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P20_AProjectileHitsTheHeroAndHeReacts()
    {
        randallCharacterController hero = Rig.Hero();
        // The shot starts 6 units to the hero's left and is moved by hand below.
        GameObject shot = Rig.Box("Proyectil", new Vector3(-6f, 1.5f, 0f), new Vector3(0.5f, 0.5f, 1f));
        shot.GetComponent<BoxCollider>().isTrigger = true;
        ReactionAlone hit = shot.AddComponent<ReactionAlone>();
        hit.ReaccionObj.Add(Rig.Reaction(2f));
        hit.ReaccionObj[0].TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Ground;
        hit.XVelocity = 8f; // flying right, at the hero's back
        Engine.Step(2);
        float life = hero.LifeGauge.CurrentValue;
        // Moves the shot right by 8 times fixedDeltaTime each frame, the same speed as XVelocity,
        // for at most 50 frames, stopping once the hero reacts.
        for (int i = 0; i < 50 && !hero.reactionActive; i++)
        {
            shot.transform.position += new Vector3(8f * Time.fixedDeltaTime, 0f, 0f);
            Engine.Step();
        }
        Assert.True(hero.reactionActive);
        Assert.True(hero.LifeGauge.CurrentValue < life);
        Assert.Equal(-1f, hero._randall.transform.localScale.x); // turned toward the shot
        Engine.Step(60);
        // 60 more frames for the reaction to end.
        Assert.False(hero.reactionActive);
        Assert.Null(Engine.LastException);
    }

    static PeleaReacciones.BounceReaction Bounce()
    {
        // One bounce; P14 gives a single reaction two of them and expects one rise above y 2 for
        // each.
        return new PeleaReacciones.BounceReaction { timeUp = 0.2f, yVelUp = 15f, timeDw = 0.3f, yVelDw = 20f, xvel = 2f };
    }

    [Fact]
    public void P14_AKnockdownHitThrowsTheHeroIntoEveryBounce()
    {
        randallCharacterController hero = Rig.Hero(2f);
        randallCharacterController enemy = Rig.Enemy(0f).bodyController;
        Jabs(enemy, Rig.Reaction(2f, Bounce(), Bounce()));
        Engine.Step(5);
        float life = hero.LifeGauge.CurrentValue;
        enemy.IObj.SetButtonDown(InputAction.JabButton);
        int rises = 0;
        bool high = false;
        // Counts rising edges: rises grows only on a frame where y is above 2 and the frame before
        // was not. Each bounce counts once however long it stays high, so two bounces give 2.
        for (int i = 0; i < 150; i++)
        {
            Engine.Step();
            if (hero.transform.position.y > 2f && !high) rises++;
            high = hero.transform.position.y > 2f;
        }
        // Damage 2 is scaled by BuyedEnduranceBoost; with a boost of 0.5 the hero would lose 1.
        Assert.Equal(life - 2f * hero.BuyedEnduranceBoost, hero.LifeGauge.CurrentValue);
        Assert.Equal(2, rises);
        Assert.True(hero.isGrounded);
        Assert.Null(Engine.LastException);
    }

    static RespawnAnimatorControl Playing()
    {
        // Returns the scene's RespawnAnimatorControl, or null while there is none; the death and
        // respawn loops poll it.
        return Object.FindObjectOfType<RespawnAnimatorControl>();
    }

    [Fact]
    public void P15_P16_AFatalHitKillsTheHeroWhoRespawnsAtTheLastCheckpointWithFullLifeAndHisBoosts()
    {
        randallCharacterController hero = Rig.Hero(2f, () =>
        {
            // The checkpoint at x 6 gets a 6-high trigger child with RespawnObject; walking
            // through it must set LastRespawnPosition to the checkpoint's own position.
            GameObject point = new GameObject("Checkpoint");
            point.transform.position = new Vector3(6f, 0f, 0f);
            GameObject trigger = Host.Child(point, "Trigger");
            trigger.AddComponent<BoxCollider>().isTrigger = true;
            trigger.transform.localScale = new Vector3(1f, 6f, 1f);
            trigger.AddComponent<RespawnObject>();
        });
        randallCharacterController enemy = Rig.Enemy(0f).bodyController;
        // 500 damage per jab, so a single landed jab takes the life gauge to zero or below, as
        // asserted.
        Jabs(enemy, Rig.Reaction(500f));
        // Walks right, at most 60 frames, until past x 7, through the checkpoint at 6; the next
        // loop walks back left to x 2.
        for (int i = 0; i < 60 && hero.transform.position.x < 7f; i++) Rig.Hold(1, KeyCode.RightArrow);
        Assert.Equal(new Vector3(6f, 0f, 0f), GameController.Instance.LastRespawnPosition);
        for (int i = 0; i < 60 && hero.transform.position.x > 2f; i++) Rig.Hold(1, KeyCode.LeftArrow); // back to the enemy
        Engine.Step(20);
        // The boosts and wall ability are set just before death; the respawned hero must carry the
        // same values.
        hero.BuyedAllyStrenghtBoost = 3f;
        hero.BuyedEnduranceBoost = 0.5f;
        hero.hasWallCollision = true;
        enemy.IObj.SetButtonDown(InputAction.JabButton);
        // At most 200 steps, waiting for the death animation's RespawnAnimatorControl to appear.
        for (int i = 0; i < 200 && Playing() == null; i++) Engine.Step();
        Assert.False(hero.PLAYERCONTROLLED);
        Assert.True(hero.LifeGauge.CurrentValue <= 0f);
        Assert.Equal(1f, hero.anim.GetFloat("TypeDeadRespawn"));
        Playing().EndAnimation(); // the death animation's last event
        // At most 300 steps, waiting for GameController to hold a different hero.
        for (int i = 0; i < 300 && GameController.Instance.randallController == hero; i++) Engine.Step();
        randallCharacterController fresh = GameController.Instance.randallController;
        Assert.NotSame(hero, fresh);
        // A destroyed Unity object compares to false, so this checks that the old hero was
        // destroyed.
        Assert.False(hero);
        Assert.Equal(6f, fresh.transform.position.x, 1);
        Assert.Equal(3f, fresh.BuyedAllyStrenghtBoost);
        Assert.Equal(0.5f, fresh.BuyedEnduranceBoost);
        Assert.True(fresh.hasWallCollision);
        // The respawn animation also has a RespawnAnimatorControl; ContinueRespawn ends it and
        // hands control back.
        for (int i = 0; i < 300 && Playing() == null; i++) Engine.Step();
        Playing().ContinueRespawn(); // the respawn animation's last event
        Engine.Step(30);
        Assert.True(fresh.PLAYERCONTROLLED);
        Assert.Equal(fresh.LifeGauge.CurrentMaxValue, fresh.LifeGauge.CurrentValue);
        Rig.Hold(20, KeyCode.RightArrow);
        Assert.True(fresh.transform.position.x > 7f, "x=" + fresh.transform.position.x);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The old boss at x 12 as its fight holds it: the boss (its shield, dizzy sign and stun ball), its teleport grid,
    /// its bomb, and four more enemies in the fight, so that it attacks instead of summoning.
    /// </summary>
    static void OldBoss()
    {
        // The bomb prefab with its HitBox, Grafico and Activador children is registered in
        // Resources under the PoolFXManager path.
        GameObject bomb = Engine.MakePrefab(new GameObject("CarceleroBomb"));
        bomb.AddComponent<Rigidbody>();
        bombaCarcelero b = bomb.AddComponent<bombaCarcelero>();
        b._FactorTime = 10f;
        b.HitBox = Host.Child(bomb, "HitBox");
        b.grafico = Host.Child(bomb, "Grafico");
        b.activador = Host.Child(bomb, "Activador");
        Resources.Add(PoolFXManager.RUTA + "CarceleroBomb", bomb);
        GameObject grid = new GameObject("EnemigoViejoGridTeleport");
        grid.AddComponent<TeleportGrid>();
        Host.Child(grid, "TeleportPos").transform.position = new Vector3(12f, 0f, 0f);
        Host.Child(grid, "EnemyPos");
        // The four extra enemies stand at x -30, -26, -22 and -18, far from the hero and the boss.
        for (int i = 0; i < 4; i++) Rig.Enemy(-30f + 4f * i, "Enemigo" + i);
        EnemyControllerBasico boss = Rig.Enemy(12f, "RandallViejo", 50f);
        boss.MyClass = EnemyClass.EnemigoRandallViejo;
        RandallViejoBehaviour old = boss.gameObject.AddComponent<RandallViejoBehaviour>();
        old.senialeticaViejoMareado = Host.Child(boss.gameObject, "Mareado");
        old.fxEscudoViejoRandall = Host.Child(boss.gameObject, "Escudo");
        old.stunBall = Host.Child(boss.gameObject, "StunBall").AddComponent<StunBallRadius>();
        old.stunBall.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        old.stunBall.gameObject.SetActive(false);
        // Both waits are set to 1; the tests using this boss allow up to 2000 steps for its
        // attacks.
        old.timeMovingBeforeAttack = 1f;
        old.restingTime = 1f;
    }

    [Fact]
    public void P17_TheOldBossLocksTheHerosMindAndMashingJabBreaksIt()
    {
        // Kept outside the callback so its fields can be set right after Host.Wire.
        UIMindControlBar bar = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            bar = new GameObject("MindControlBar").AddComponent<UIMindControlBar>();
            Host.Wire(bar);
            bar.MaxValueAdded = 0.4f;
            bar.ReplenishValue = 0.1f;
            bar.ReplenishTime = 1f;
            OldBoss();
        });
        hero.efectoRayosStun = new GameObject("EfectoRayosStun");
        hero.gameObject.AddComponent<ReactionManager>();
        for (int i = 0; i < 2000 && hero.PLAYERCONTROLLED; i++) Engine.Step(); // its first attack, then the second
        // Holding Right for 20 frames while locked must leave him at x 0 to 2 decimals.
        Rig.Hold(20, KeyCode.RightArrow);
        Assert.False(hero.PLAYERCONTROLLED);
        Assert.Equal(0f, hero.transform.position.x, 2);
        Assert.True(hero.efectoRayosStun.activeSelf);
        Assert.True(RenderSettings.ambientLight.r > RenderSettings.ambientLight.g + 0.3f); // lit red
        int presses = 0;
        // Presses C every 10 frames, at most 30 times, until control returns; presses is
        // incremented after each press, so it ends equal to the number of presses made.
        for (; presses < 30 && !hero.PLAYERCONTROLLED; presses++) { Host.Press(KeyCode.C); Engine.Step(10); }
        Assert.True(hero.PLAYERCONTROLLED);
        Assert.InRange(presses, 10, 15); // the bar drains between presses
        Assert.False(hero.efectoRayosStun.activeSelf);
        Rig.Hold(20, KeyCode.RightArrow);
        Assert.True(hero.transform.position.x > 1f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P17_TheMindLocksRedLightFadesBackWhenTheOldBossIsTakenAway()
    {
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            Host.Wire(new GameObject("MindControlBar").AddComponent<UIMindControlBar>());
            OldBoss();
        });
        hero.efectoRayosStun = new GameObject("EfectoRayosStun");
        hero.gameObject.AddComponent<ReactionManager>();
        // Captured before the lock, so the fade-back can be compared with the colour the encounter
        // began with.
        Color initial = EncounterController.Instance.InitialAmbientColor;
        for (int i = 0; i < 2000 && hero.PLAYERCONTROLLED; i++) Engine.Step();
        Engine.Step(60);
        Assert.True(RenderSettings.ambientLight.r > RenderSettings.ambientLight.g + 0.3f); // lit red
        // The boss's object is switched off mid-lock; 80 steps later the ambient light must equal
        // the initial colour exactly.
        Object.FindObjectOfType<RandallViejoBehaviour>().gameObject.SetActive(false);
        Engine.Step(80);
        Assert.Equal(initial, RenderSettings.ambientLight);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A TriggerControlRandall zone at pos, with the cinematic bars and the GUIS it shows and hides around it.</summary>
    internal static TriggerControlRandall ControlTrigger(Vector3 pos)
    {
        // The cinematic bars, with top and bottom InteractableObject children, and a
        // GUISCollection object are built alongside the zone.
        GameObject bars = new GameObject("CinematicBars");
        RealTimeEventBars rte = bars.AddComponent<RealTimeEventBars>();
        rte.topBar = Host.Child(bars, "Top").AddComponent<InteractableObject>();
        rte.bottomBar = Host.Child(bars, "Bottom").AddComponent<InteractableObject>();
        new GameObject("GUIS").AddComponent<GUISCollection>();
        // The zone is a 1-wide, 4-high trigger at pos with TriggerControlRandall on it; it is
        // returned so the test can fill in its actions.
        GameObject zone = Rig.Box("Tutorial", pos, new Vector3(1f, 4f, 4f));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<TriggerControlRandall>();
    }

    [Fact]
    public void P18_AControlTriggerWalksTheHeroByScript()
    {
        TriggerControlRandall script = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            script = ControlTrigger(new Vector3(3f, 2f, 0f));
            // One series of 1 second: WalkRight for 1 second, then Walk for 0 seconds.
            script.DireccionInicial = HeadingState.HeadingRight;
            script.Acciones.Add(new SerieAcciones { segundosAccion = 1f, acciones = new System.Collections.Generic.List<AccionMovimientoRandy>
            {
                new AccionMovimientoRandy { ActionType = InputAction.WalkRight, SecondsForAction = 1f },
                new AccionMovimientoRandy { ActionType = InputAction.Walk, SecondsForAction = 0f },
            } });
        });
        Input.SetKey(KeyCode.RightArrow, true);
        // Right is held for at most 60 steps until the zone takes control, then released, so only
        // the script moves him.
        for (int i = 0; i < 60 && hero.PLAYERCONTROLLED; i++) Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.False(hero.PLAYERCONTROLLED);
        Engine.Step(40);
        // He must stop between 3 and 4, at the zone; during the next 80 steps the scripted walk
        // must carry him more than 1 further.
        float stopped = hero.transform.position.x;
        Assert.InRange(stopped, 3f, 4f);
        Engine.Step(80);
        Assert.True(hero.transform.position.x > stopped + 1f, "x=" + hero.transform.position.x);
        Engine.Step(60);
        // The zone's object is switched off once the script has run.
        Assert.False(script.gameObject.activeSelf);
        Assert.True(hero.PLAYERCONTROLLED); // handed back when the bars have gone
        float x = hero.transform.position.x;
        // Left moving him more than 1 unit shows that control is back.
        Rig.Hold(20, KeyCode.LeftArrow);
        Assert.True(hero.transform.position.x < x - 1f, "x=" + hero.transform.position.x);
        Assert.Null(Engine.LastException);
    }

    static PeleaReacciones.reactionObject MentalReaction()
    {
        // A 1-damage reaction whose reaccionAnima is Mental; P8, P10 and P11 put it on the hero's
        // jabs so the jab dazes.
        PeleaReacciones.reactionObject mental = Rig.Reaction(1f);
        mental.reaccionAnima = Reacciones.reaccionName.Mental;
        return mental;
    }

    [Fact]
    public void P8_GrabsADazedEnemyAndJumpsOffItWhereTheStickAims()
    {
        randallCharacterController hero = Rig.Hero();
        Jabs(hero, MentalReaction());
        // GrabDash is registered for the F press that follows the daze.
        Rig.Move(hero, "GrabDash", 3, 6, 6);
        Circle(hero);
        EnemyControllerBasico bot = Rig.Enemy(2f);
        randallCharacterController enemy = bot.bodyController;
        Engine.Step(5);
        Host.Press(KeyCode.C); // dazes it
        Engine.Step(30);
        Host.Press(KeyCode.F);
        Engine.Step(4);
        // Both the hero and the enemy must report inGrabOfChango.
        Assert.True(hero.inGrabOfChango && enemy.inGrabOfChango);
        Assert.True(hero.anim.GetBool("InteraccionChango"));
        // Up and Right are held for 10 frames to aim up-right, and Space ends the aim.
        Input.SetKey(KeyCode.UpArrow, true);
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Step(10);
        Host.Press(KeyCode.Space); // ends the aim
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.RightArrow, false);
        Engine.Step(10);
        Assert.False(hero.anim.GetBool("InteraccionChango"));
        // The hero must leave up and right while the enemy, which started at x 2, ends left of
        // -0.5.
        Assert.True(hero.transform.position.y > 2f, "hero y=" + hero.transform.position.y);
        Assert.True(hero.transform.position.x > 0.5f, "hero x=" + hero.transform.position.x);
        Assert.True(enemy.transform.position.x < -0.5f, "enemy x=" + enemy.transform.position.x);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P9_AMentalSpecialCostsAGaugeUnitAndHits()
    {
        randallCharacterController hero = Rig.Hero();
        hero.hasMentalPunch = true;
        // especialGround carries a 3-damage reaction.
        Rig.Move(hero, "especialGround", 4, 4, 8, Rig.Reaction(3f));
        EnemyControllerBasico bot = Rig.Enemy(2f);
        Engine.Step(5);
        float mental = hero.MentalGauge.CurrentValue;
        float life = bot.bodyController.LifeGauge.CurrentValue;
        Host.Press(KeyCode.D);
        Engine.Step(10);
        // The current move's name confirms that D played the special, and the mental gauge drops
        // by exactly one unit.
        Assert.Equal("especialGround", hero.currentGolpe.NAME);
        Assert.Equal(mental - 1f, hero.MentalGauge.CurrentValue);
        // Damage is 3 times BuyedPhysicalStrengthBoost; with a boost of 1 the enemy loses 3.
        Assert.Equal(life - 3f * hero.BuyedPhysicalStrengthBoost, bot.bodyController.LifeGauge.CurrentValue);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P10_AMentalHitDazesTheEnemy()
    {
        randallCharacterController hero = Rig.Hero();
        Jabs(hero, MentalReaction());
        EnemyControllerBasico bot = Rig.Enemy(2f);
        Engine.Step(5);
        // Before the mental jab the enemy cannot be controlled; ten frames after it, it can.
        Assert.False(bot.CanBeControlled);
        Host.Press(KeyCode.C);
        Engine.Step(10);
        Assert.True(bot.CanBeControlled);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void P21_AHitEffectComesFromThePoolAndGoesBack()
    {
        randallCharacterController hero = Rig.Hero();
        Jabs(hero);
        // Gives the first entry of the hero's GolpesObj an fx name, so its hit is expected to take
        // EfectoGolpe from the pool.
        hero.GetComponent<PeleaReacciones>().GolpesObj[0].fx = "EfectoGolpe";
        Rig.Enemy(2f);
        Engine.Step(5);
        Host.Press(KeyCode.C);
        Engine.Step(4);
        Transform pool = PoolFXManager.Instance.transform;
        // The effect is found as a child of PoolFXManager's object named after the fx.
        GameObject fx = pool.Find("EfectoGolpe").gameObject;
        Assert.True(fx.activeSelf);
        // It must be active within 1.5 of the enemy at x 2.
        Assert.InRange(fx.transform.position.x, 0.5f, 3.5f);
        fx.GetComponent<efectoPelea>().DisabledAndRestart(); // the effect's last animation frame
        Assert.False(fx.activeSelf);
        // GetPooledObject hands back the same instance, so the effect is reused rather than
        // recreated.
        Assert.Same(fx, PoolFXManager.Instance.GetPooledObject("EfectoGolpe"));
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void Faults_AWallHoldEndsInTheSlideItsInspectorTimeChooses()
    {
        randallCharacterController hero = JumpAtAWall();
        bool slid = false;
        // At most 120 steps, stopping once the animator's TypeCollision float reads 6; Right is
        // released afterwards.
        for (int i = 0; i < 120 && !slid; i++) { Engine.Step(); slid = hero.anim.GetFloat("TypeCollision") == 6f; }
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(slid);
        Assert.Null(Engine.LastException);
    }
}
