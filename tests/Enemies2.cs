using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs E13-E25: special enemies, bosses, mind-control zone, pathfinding and world FX.
public class Enemies2Tests
{
    static T Add<T>(string name, Vector3 pos, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }

    /// <summary>A surface enemy as its prefab holds it: movement and behaviour on the root, "Cuerpo" with a
    /// rigidbody, and the separate "Animacion" with its model.</summary>
    static GameObject SurfaceEnemy(string name, Vector3 pos)
    {
        GameObject root = new GameObject(name);
        root.transform.position = pos;
        Host.Child(root, "Cuerpo").AddComponent<Rigidbody>().useGravity = false;
        Host.Child(Host.Child(root, "Animacion"), "ModelAnimation").AddComponent<Animator>();
        return root;
    }

    /// <summary>A pooled projectile prefab, as Resources holds it under its class name.</summary>
    static GameObject ProjectilePrefab(ProjectileClass cls)
    {
        GameObject p = Engine.MakePrefab(new GameObject(cls.ToString()));
        p.AddComponent<Rigidbody>().useGravity = false;
        ProjectileController pc = p.AddComponent<ProjectileController>();
        pc.MyClass = cls;
        pc.ProjectileSpeed = 10f;
        pc.MaxLiveSeconds = 5f;
        pc.MaxFallSpeed = 20f;
        pc.myHitBox = Host.Child(p, "HitBox").AddComponent<ReactionAlone>();
        Resources.Add(cls.ToString(), p);
        return p;
    }

    /// <summary>A wall at x 6 and, behind it at x 12, a crawler heading right that patrols 3 either way and
    /// shoots acid drops.</summary>
    static BehaviorControlProyectilEnemy Crawler(out GameObject wall, out MoveControlProyectilEnemy move)
    {
        wall = Rig.Box("Muro", new Vector3(6f, 5f, 0f), new Vector3(1f, 10f, 1f));
        GameObject root = SurfaceEnemy("Crawler", new Vector3(12f, 0.5f, 0f));
        root.transform.Find("Cuerpo").gameObject.AddComponent<GunCannon>().cProjectile = ProjectileClass.GotaAcido01;
        move = root.AddComponent<MoveControlProyectilEnemy>();
        move.direccionHorizontalInicial = HeadingState.HeadingRight;
        BehaviorControlProyectilEnemy bot = root.AddComponent<BehaviorControlProyectilEnemy>();
        bot.PatrullajeLimite1 = bot.PatrullajeLimite2 = 3f;
        bot.MaxSpeedPatrullaje = bot.MaxSpeedSearch = 5f;
        bot.AccelerationPatrullaje = bot.AccelerationSearch = 10f;
        bot.DecelerationPatrullaje = bot.DecelerationSearch = 2f;
        bot.SegundosAntesDeDisparar = 0.2f;
        bot.distanciaSeparacionBusqueda = 5f;
        return bot;
    }

    [Fact]
    public void E13_CrawlerPatrolsItsSurfaceThenShootsTheHeroAtAClampedAngle()
    {
        GameObject wall = null;
        MoveControlProyectilEnemy move = null;
        Rig.Hero(0f, () =>
        {
            BehaviorControlProyectilEnemy bot = Crawler(out wall, out move);
            bot.SecondsIdleOnLimit = 0.1f;
            bot.secondsToLoseSight = 3f;
        });
        ProjectilePrefab(ProjectileClass.GotaAcido01);
        // Sight rays pass the hero's hit and hurt boxes (Ignore Raycast) and meet "RandallCC".
        Rig.Cc.myHurtBox.layer = Rig.Cc.triggerHitBox.layer = 2;
        Transform body = move.MyBody.transform;
        float maxX = 0f;
        for (int i = 0; i < 100; i++) { Engine.Step(); maxX = Mathf.Max(maxX, body.position.x); }
        // Behind the wall it ran right to its limit, turned and came back.
        Assert.True(maxX >= 15f && body.position.x < maxX);
        Assert.Equal(HeadingState.HeadingLeft, move.DireccionHorizontal);
        Assert.Empty(EncounterController.Instance.ProjectileCollection);

        Object.Destroy(wall);
        Engine.Step(60);
        // Seeing the hero, it stopped and fired up-left, clamped to 60 degrees off the vertical.
        Assert.Equal(Vector3.zero, move.MyCurrentSpeed);
        GameObject shot = EncounterController.Instance.ProjectileCollection[0];
        Vector3 v = shot.GetComponent<Rigidbody>().velocity.normalized;
        Assert.Equal(-0.866f, v.x, 2);
        Assert.Equal(0.5f, v.y, 2);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E13_CrawlerThatSpotsTheHeroWhileWaitingAtALimitPatrolsAgainOnceItLosesHim()
    {
        GameObject wall = null;
        MoveControlProyectilEnemy move = null;
        BehaviorControlProyectilEnemy bot = null;
        Rig.Hero(0f, () =>
        {
            bot = Crawler(out wall, out move);
            bot.SecondsIdleOnLimit = 1f;
            bot.secondsToLoseSight = 0.5f;
        });
        ProjectilePrefab(ProjectileClass.GotaAcido01);
        Rig.Cc.myHurtBox.layer = Rig.Cc.triggerHitBox.layer = 2;
        Transform body = move.MyBody.transform;
        // Behind the wall it runs right and stops at its limit to wait there.
        for (int i = 0; i < 100 && !(body.position.x > 14f && move.MyCurrentSpeed.x == 0f); i++) Engine.Step();
        Assert.Equal(0f, move.MyCurrentSpeed.x);

        // While it waits the hero shows up, then the wall hides him again until it gives up.
        Object.Destroy(wall);
        for (int i = 0; i < 20 && !bot.RandallDetected; i++) Engine.Step();
        Assert.True(bot.RandallDetected);
        Rig.Box("Muro", new Vector3(6f, 5f, 0f), new Vector3(1f, 10f, 1f));
        for (int i = 0; i < 60 && bot.RandallDetected; i++) Engine.Step();
        Assert.False(bot.RandallDetected);

        // Back on patrol, it turns and runs on instead of standing at the limit for good.
        float x = body.position.x;
        Engine.Step(100);
        Assert.True(body.position.x < x - 1f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E14_BouncerLeapsBetweenSurfacesAndExplodesNextToTheHero()
    {
        GameObject root = null;
        MoveControlRebotanteEnemy move = null;
        Random.seed = 7; // its leaps are random
        Rig.Hero(-38f, () =>
        {
            Rig.Box("Techo", new Vector3(0f, 9f, 0f), new Vector3(80f, 1f, 4f));
            root = SurfaceEnemy("Rebotante", new Vector3(10f, 0.5f, 0f));
            GameObject body = root.transform.Find("Cuerpo").gameObject;
            Host.Child(body, "Danio");
            BoxCollider sense = Host.Child(body, "Percepcion").AddComponent<BoxCollider>();
            sense.isTrigger = true;
            sense.gameObject.AddComponent<PerceptionRebotanteEnemy>();
            move = root.AddComponent<MoveControlRebotanteEnemy>();
            move.efecto = Host.Child(root, "Efecto");
            move.MaxSpeed = 20f;
            move.AttachableSurfaceNames = new List<string> { "Piso", "Techo" };
            BehaviorControlRebotanteEnemy bot = root.AddComponent<BehaviorControlRebotanteEnemy>();
            bot.minDistance = 3f;
            bot.PatroolIdleSecMin = bot.SearchIdleSecMin = 0.1f;
            bot.PatroolIdleSecMax = bot.SearchIdleSecMax = 0.2f;
            bot.secondsToLoseSight = 1f;
            bot.secondsToExplode = 0.2f;
        });
        Transform bodyT = move.MyBody.transform;
        bool ceiling = false, back = false;
        for (int i = 0; i < 400 && !back; i++)
        {
            Engine.Step();
            ceiling |= move.CurrentAnchorPosition == AnchorPosition.OnTheCeiling;
            back = ceiling && move.CurrentAnchorPosition == AnchorPosition.OnTheGround;
        }
        // It leapt onto the ceiling and from there back down to the floor.
        Assert.True(back);

        // Next to the hero's hurt box its sense fires: it stops, and blows up without a gun.
        bodyT.position = Rig.Cc.myHurtBox.transform.position;
        Engine.Step(20);
        Assert.True(root == null);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The hero with what his prefab and the HUD add for being held: ReactionManager, stun rays, the mash bar.</summary>
    static void HeldHero(System.Action scene)
    {
        Rig.Hero(0f, () =>
        {
            Rig.Cc.gameObject.AddComponent<ReactionManager>();
            Object.FindObjectOfType<randallObjectCollection>().efectoRayosStun = new GameObject("RayosStun");
            UIMindControlBar bar = new GameObject("MindControlBar").AddComponent<UIMindControlBar>();
            bar.MaxValue = bar.MaxValueAdded = 1f;
            bar.boton = Host.Child(bar.gameObject, "Boton");
            bar.barraObjeto = Host.Child(bar.gameObject, "Barra");
            scene();
        });
    }

    static Inhibidor Post(GameObject zone, string name)
    {
        return new Inhibidor { inhibidor = Host.Child(zone, name), foco1 = Host.Child(zone, name + "1"), foco2 = Host.Child(zone, name + "2") };
    }

    [Fact]
    public void E15_FlyingBodySteersWithTheStickAndBouncesOffTheFloor()
    {
        Rig.Hero(-20f);
        EnemyControllerBasico bot = Rig.Enemy(10f, "Cabecita");
        randallCharacterController body = bot.bodyController;
        movesVolador wings = body.gameObject.AddComponent<movesVolador>();
        wings.MaxSpeedX = wings.MaxSpeedY = wings.MaxSpeedControlledY = 8f;
        wings.AccelerationNormal = wings.DecelerationNormal = wings.DecelerationRelease = 1f;
        body.transform.position = new Vector3(10f, 5f, 0f);
        Engine.Step();
        Assert.True(body.isVolante);

        // Stick up-right: the body climbs and goes right.
        body.IObj.SetAxisValue(HeadingState.HeadingRight);
        body.IObj.SetVerticalAxisValue(UpDownState.UP);
        Engine.Step(30);
        Assert.True(body.transform.position.x > 11f && body.transform.position.y > 5.5f);

        // Stick down: it dives onto the floor and bounces up off it.
        body.IObj.SetAxisValue(HeadingState.HeadingZero);
        body.IObj.SetVerticalAxisValue(UpDownState.DOWN);
        bool bounced = false;
        for (int i = 0; i < 250 && !bounced; i++) { Engine.Step(); bounced = body.isGroudedVolante; }
        Assert.True(bounced);
        Assert.True(body.SpeedY < 0f); // bounced back up (this body's SpeedY counts downward)
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The hero at heroX and an enemy of the level's pool made by <paramref name="make"/> in the scene (the encounter
    /// controller keeps it inactive, waiting), summoned active by a wave of the current encounter at its position.
    /// </summary>
    static T Summon<T>(float heroX, EnemyClass cls, System.Func<T> make, System.Action scene = null, System.Action<T, EnemyInWaveObject> dress = null) where T : EnemyStateControllerBase
    {
        T bot = null;
        EncounterObject enc = null;
        Rig.Hero(heroX, () =>
        {
            bot = make();
            bot.MyClass = cls;
            enc = new GameObject("Encuentro").AddComponent<EncounterObject>();
            enc.withMusic = false;
            if (scene != null) scene();
        });
        EncounterController ec = EncounterController.Instance;
        ec.enemyCollection.Clear();
        ec.EnemyControllerCollection.Clear();
        ec.EnemyPoolCollection = new List<EnemyStateControllerBase> { bot };
        bot.gameObject.SetActive(false);
        ec._currentEncounterObject = enc;
        ec.currentEncounter = 0;
        EnemyInWaveObject wave = new EnemyInWaveObject { MyClass = cls, StartingState = AwarenessLevel.EnemyActive, StartingHeading = HeadingState.HeadingLeft, StartingHealth = 20f, ColeccionPerfiles = new List<ObjetoPerfilAtaque>() };
        wave.SpawnPoint = new GameObject("Spawn").transform;
        wave.SpawnPoint.position = bot.transform.position;
        if (dress != null) dress(bot, wave);
        enc.StartCoroutine("summonEnemy", new object[] { wave, false, 0 });
        for (int i = 0; i < 100 && !bot.EnemigoInicializado; i++) Engine.Step();
        return bot;
    }

    /// <summary>A plain enemy body (Rig) whose behaviour is the given variant, the way its prefab holds it.</summary>
    static EnemyControllerBasico Variant<B>(float x, string name, System.Action<B> set) where B : BehaviourSystemBase
    {
        EnemyControllerBasico bot = null;
        Engine.LoadObjects(() =>
        {
            bot = Rig.Enemy(x, name);
            // A jumping body also has its wall hitter.
            randallCharacterController body = bot.GetComponentInChildren<randallCharacterController>();
            body.hitterWall = Host.Child(body._randall, "HitterWall");
            body.hitterWall.AddComponent<BoxCollider>().isTrigger = true;
            body.hitterWall.AddComponent<hitterWallScript>();
            Object.DestroyImmediate(bot.GetComponent<BehaviourSystem>());
            set(bot.gameObject.AddComponent<B>());
        });
        return bot;
    }

    [Fact]
    public void E16_WallRunnerRunsUpAWallAndJumpsOffItStriking()
    {
        EnemyControllerBasico bot = Summon(-30f, EnemyClass.TribeWarrior_2, () => Variant<BehaviourSystemWallRunner>(4f, "Corredor", w =>
        {
            w.PerfilDirecciones = new List<DireccionXTiempo>();
            w.SecondsBetweenBurstList = new float[0];
            w.wallScannerRayLenght = 20f;
            w.percentageToGoOnWall = 100;
            w.cooldownSeconds = 0.2f;
            w.secondsToWalkOnWall = 0.4f;
            EnemyControllerBasico c = w.GetComponent<EnemyControllerBasico>();
            c.CanPerformParkour = c.CanJumpAttack = true;
        }), () => Rig.Box("Pared", new Vector3(16f, 30f, 0f), new Vector3(2f, 60f, 4f)));
        randallCharacterController body = bot.bodyController;
        body.hasWallCollision = true;
        Rig.Move(body, "Airjab");
        bool ranUp = false, struck = false;
        for (int i = 0; i < 400 && !(struck && body.isGrounded); i++)
        {
            Engine.Step();
            ranUp |= body.ColWall && body.velocity.y > 10f;
            struck |= ranUp && !body.isGrounded && body.currentGolpe != null && body.currentGolpe.NAME == "Airjab";
        }
        // It ran to the wall behind it, jumped onto it and ran up it, jumped off with an air jab and landed back.
        Assert.True(ranUp && struck);
        Assert.True(body.isGrounded && body.transform.position.x < 8f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E17_ShieldEnemyDashPinsTheHeroAtTheEdgeAndLeavesStaticDamage()
    {
        Summon(-39.8f, EnemyClass.EnemigoChango_Escudo, () => Variant<BehaviourSystemEscudo>(-38.2f, "Escudo", e =>
        {
            e.PerfilDirecciones = new List<DireccionXTiempo>();
            e.SecondsBetweenBurstList = new float[0];
            e.DashShieldAction = InputAction.FierceButton;
        }), null, (b, wave) =>
        {
            // The hero stands at the floor's left edge. The enemy's dash (a fierce move) holds the target against
            // its shield; its sensor fires it when the hero is in front.
            randallCharacterController dasher = b.bodyController;
            PeleaReacciones.reactionObject pin = Rig.Reaction(1f);
            pin.reaccionAnima = Reacciones.reaccionName.vsEscudo;
            Rig.Move(dasher, "JabExtra1", 2, 40, 6, pin).frameRangeMoves = new[] { new PeleaReacciones.objDesplzamiento { xMove_FStart = 0, xMove_VEL = -20f } };
            Rig.Move(dasher, "JabExtra2", 3, 3, 6);
            Host.Child(dasher._randall, "ProximitySensor");
            PerfilPrefab_SensorAtaque sensor = new GameObject("PerfilAtaque").AddComponent<PerfilPrefab_SensorAtaque>();
            sensor.SensorType = sensorTypeEnumeration.FirstRange;
            sensor.ActivarAlFinalizarComportamiento = true;
            sensor.AccionesAtaque = new List<PerfilAccionAtaque> { new PerfilAccionAtaque { PorcentajeSeleccion = 100, SegundosParaComenzar = 0.1f, AccionesEnPerfil = new List<AccionMovimiento>
                { new AccionMovimiento { ActionType = InputAction.FierceButton, SecondsForAction = 0.5f, DireccionParaAccion = ActionHeading.HaciaRandall } } } };
            wave.ColeccionPerfiles.Add(new ObjetoPerfilAtaque { PerfilAtaque = sensor, TriggerPosition = new Vector3(3f, 1.5f, 0f), TriggerScale = new Vector3(6f, 3f, 1f) });
        });
        BehaviourSystemEscudo shield = Object.FindObjectOfType<BehaviourSystemEscudo>();
        shield.DanioEstaticoHostil = ProjectilePrefab(ProjectileClass.GotaAcido01);
        randallCharacterController body = shield.myBodyController;
        bool slowed = false, cut = false;
        ProjectileController shock = null;
        for (int i = 0; i < 60 && shock == null; i++)
        {
            Engine.Step();
            slowed |= shield.RandallCaughtOnDashAttack && Time.timeScale < 1f;
            cut |= body.CancelHitToRecovery;
            shock = Object.FindObjectOfType<ProjectileController>();
        }
        // Its dash caught the hero (slow motion) at the floor's edge, which cut the dash short: the static
        // damage is left right beside him, and the enemy follows with a forward fierce attack.
        Assert.True(slowed && cut);
        Assert.NotNull(shock);
        Assert.Equal(Rig.Cc.transform.position.x + 0.1f, shock.transform.position.x, 2);
        bool followed = false;
        for (int i = 0; i < 10 && !followed; i++) { Engine.Step(); followed = body.ANIM == "JabExtra2"; }
        Assert.True(followed);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E17_ShieldEnemyIdlesWhileTheHeroIsInItsSearchWindowButAboveItsBand()
    {
        EnemyControllerBasico bot = Summon(0f, EnemyClass.EnemigoChango_Escudo, () => Variant<BehaviourSystemEscudo>(4f, "Escudo", e =>
        {
            e.PerfilDirecciones = new List<DireccionXTiempo>();
            e.SecondsBetweenBurstList = new float[0];
        }), null, (b, wave) => Enemies1Tests.SearchAndPatrol(wave));
        Enemies1Tests.IdlesUnderTheLedgeAndPatrolsBeyondTheWindow(bot.BehaviourComponent);
    }

    [Fact]
    public void E15_FlyingEnemyIdlesWhileTheHeroIsInItsSearchWindowButAboveItsBand()
    {
        EnemyControllerBasico bot = Summon(0f, EnemyClass.EnemigoVoladorCabecita, () => Variant<BehaviourSystemVolante>(4f, "Cabecita", v =>
        {
            v.PerfilDirecciones = new List<DireccionXTiempo>();
            v.SecondsBetweenBurstList = new float[0];
            v.AccionesIdle = new List<PerfilAccionMovimiento> { Enemies1Tests.Perfil(InputAction.BothAxisStop, 0.5f) };
            movesVolador wings = v.GetComponentInChildren<randallCharacterController>().gameObject.AddComponent<movesVolador>();
            wings.MaxSpeedX = wings.MaxSpeedY = wings.MaxSpeedControlledY = 8f;
            wings.AccelerationNormal = wings.DecelerationNormal = wings.DecelerationRelease = 1f;
            v.gameObject.AddComponent<GunCannon>();
            v.gameObject.AddComponent<EnemigoVolador_Cannon>();
        }), null, (b, wave) => Enemies1Tests.SearchAndPatrol(wave));
        Enemies1Tests.IdlesUnderTheLedgeAndPatrolsBeyondTheWindow(bot.BehaviourComponent);
    }

    /// <summary>The Recolector boss as its prefab holds it: the plain enemy body (Rig) under the boss controllers, cannon and phases.</summary>
    static EnemyControllerRecolector Recolector(float x)
    {
        EnemyControllerRecolector boss = null;
        Engine.LoadObjects(() =>
        {
            EnemyControllerBasico plain = Rig.Enemy(x, "Recolector", 20f);
            GameObject root = plain.gameObject;
            GameObject mareo = plain.SenialeticaMareo;
            Object.DestroyImmediate(plain);
            Object.DestroyImmediate(root.GetComponent<BehaviourSystem>());
            boss = root.AddComponent<EnemyControllerRecolector>();
            boss.SenialeticaMareo = mareo;
            BehaviourSystemRecolector ai = root.AddComponent<BehaviourSystemRecolector>();
            ai.PerfilDirecciones = new List<DireccionXTiempo>();
            ai.SecondsBetweenBurstList = new float[0];
            root.AddComponent<ManejoDeFasesEnemigos>();
            root.AddComponent<recolectorExtendedController>();
            root.AddComponent<GunCannon>().cProjectile = ProjectileClass.GotaAcido01;
            randallCharacterController body = root.GetComponentInChildren<randallCharacterController>();
            body.gameObject.AddComponent<movesRecolector>();
            body.FXGolpes = Host.Child(body._randall, "FXGolpes");
            Host.Child(body._randall, "DashActiveSensor").AddComponent<DashActiveSensor>();
            body.IObj.barraDelayAccion = Host.Child(root, "BarraDelay").AddComponent<Barra>();
            Rig.Move(body, "especial", 6, 6, 12);
            Rig.Move(body, "especialEnergyWave", 10, 60, 20);
        });
        return boss;
    }

    [Fact]
    public void E18_RecolectorBossPunchesTwiceOpensAGasGapWithItsWaveThenFiresItsCannon()
    {
        List<GasController> traps = new List<GasController>();
        EnemyControllerRecolector boss = Summon(-8f, EnemyClass.EnemigoRecolector, () => Recolector(4f), () =>
        {
            // The arena: three poison gas vents.
            GameObject arena = new GameObject("EncuentroRecolector");
            for (int i = 0; i < 3; i++)
            {
                GasController gas = Host.Child(Host.Child(arena, "GasVenenoso"), "Gas").AddComponent<GasController>();
                gas.gameObject.AddComponent<ParticleSystem>();
                gas.activateFade = false;
                gas.danio = Host.Child(gas.gameObject, "Danio");
                traps.Add(gas);
            }
        });
        ProjectilePrefab(ProjectileClass.GotaAcido01);
        randallCharacterController body = boss.bodyController;
        List<GameObject> shots = EncounterController.Instance.ProjectileCollection;
        int punches = 0, gapsInWave = 0, firstPunch = -1;
        string last = "";
        for (int i = 0; i < 1100 && shots.Count < 4; i++)
        {
            Engine.Step();
            if (body.ANIM == "especial" && last != "especial" && punches++ == 0) firstPunch = i;
            if (body.ANIM == "especialEnergyWave") gapsInWave = traps.FindAll(t => !t.Active).Count;
            last = body.ANIM;
        }
        // It stands through its start delay; then two punches, its energy wave with one vent (never the first)
        // shut, then the cannon: four shots at the hero, every vent back on.
        Assert.True(firstPunch * Time.fixedDeltaTime >= boss.GetComponent<recolectorExtendedController>().SecondsDelayInit);
        Assert.Equal(2, punches);
        Assert.Equal(1, gapsInWave);
        Assert.True(traps[0].Active && traps[1].Active && traps[2].Active);
        Assert.Equal(4, shots.Count);
        Assert.True(shots[0].GetComponent<Rigidbody>().velocity.x < 0f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E18_RecolectorWaitsWhileTheHeroIsInItsSearchWindowButAboveItsBand()
    {
        // Its fight has not begun: its start delay is long.
        EnemyControllerRecolector boss = Summon(0f, EnemyClass.EnemigoRecolector, () =>
        {
            EnemyControllerRecolector b = Recolector(4f);
            b.GetComponent<recolectorExtendedController>().SecondsDelayInit = 10f;
            return b;
        }, () => new GameObject("EncuentroRecolector"), (b, wave) => Enemies1Tests.SearchAndPatrol(wave));
        Enemies1Tests.IdlesUnderTheLedgeAndPatrolsBeyondTheWindow(boss.BehaviourComponent);
    }

    [Fact]
    public void E19_WardenTeleportsToAPlatformSummonsHelpersAndComesBackWhenTheyDie()
    {
        WardenBehavior warden = null;
        EnemyControllerBasico helper = null;
        ControlWarden fight = null;
        EnemyControllerBasico boss = Summon(-10f, EnemyClass.EnemigoWarden, () =>
        {
            EnemyControllerBasico b = Rig.Enemy(4f, "Warden", 20f);
            // Its phases (normal, alerted) and the helper it summons.
            ManejoDeFasesEnemigos phases = b.gameObject.AddComponent<ManejoDeFasesEnemigos>();
            phases.behaviourSystem = b.GetComponent<BehaviourSystem>();
            for (int i = 0; i < 2; i++)
                phases.listaDeFases.Add(new ManejoDeFasesEnemigos.FasesDelEnemigo { numeroDeFase = i, VidaParaIniciarFase = -1f,
                    ComportamientoParaFase = Host.Child(b.gameObject, "Fase" + i).AddComponent<PerfilPrefab_SearchAndAttack>() });
            warden = b.gameObject.AddComponent<WardenBehavior>();
            warden.enemyControllerBasico = b;
            warden.botController = b;
            warden.randallCC = b.GetComponentInChildren<randallCharacterController>();
            warden.phaseManager = phases;
            warden.enemyListToSummon = new[] { new EnemyInWaveObject { MyClass = EnemyClass.EnemigoChango, StartingState = AwarenessLevel.EnemyActive, ColeccionPerfiles = new List<ObjetoPerfilAtaque>() } };
            return b;
        }, () =>
        {
            helper = Rig.Enemy(20f, "Chango");
            helper.MyClass = EnemyClass.EnemigoChango;
            helper.GetComponentInChildren<randallCharacterController>().gameObject.AddComponent<audiosLista>();
            Add<SpawnPointObject>("SpawnWarden", new Vector3(16f, 0f, 0f)).allowWardenSpawn = true;
            fight = new GameObject("PeleaWarden").AddComponent<ControlWarden>();
            fight.LaserWarden = new List<Rayo>();
            fight.PlataformasWarden = new List<WardenPlatform> { Add<WardenPlatform>("Plataforma", new Vector3(10f, 6f, 0f)) };
            Rig.Box("PisoPlataforma", new Vector3(10f, 5.5f, 0f), new Vector3(4f, 1f, 4f));
            // The bomb among the pooled effects.
            GameObject bombPrefab = Engine.MakePrefab(new GameObject("CarceleroBomb"));
            bombPrefab.AddComponent<Rigidbody>();
            bombaCarcelero bombParts = bombPrefab.AddComponent<bombaCarcelero>();
            bombParts.HitBox = Host.Child(bombPrefab, "HitBox");
            bombParts.grafico = Host.Child(bombPrefab, "Grafico");
            bombParts.activador = Host.Child(bombPrefab, "Activador");
            Resources.Add(PoolFXManager.RUTA + "CarceleroBomb", bombPrefab);
        }, (b, wave) =>
        {
            helper.gameObject.SetActive(false);
            EncounterController.Instance.EnemyPoolCollection.Add(helper);
        });
        randallCharacterController body = boss.bodyController;
        // The hero walks into the fight's start trigger, which hands the platforms to the warden.
        BoxCollider start = Add<BoxCollider>("InicioWarden", new Vector3(-10f, 1.5f, 0f));
        start.isTrigger = true;
        start.gameObject.AddComponent<TriggerInicioControlWarden>().peleaWardenController = fight;
        Engine.Step(120);
        Assert.Single(warden.platformList);
        Assert.Equal(AwarenessLevel.EnemyActive, boss.generalState); // it walked in and stands ready

        // Hits take it under half its life: it teleports onto the platform, hidden from hits, and summons its helper.
        body.LifeGauge.RemoveFromCurrentValue(12f);
        for (int i = 0; i < 200 && !helper.EnemigoInicializado; i++) Engine.Step();
        Assert.True(Vector3.Distance(new Vector3(10f, 6f, 0f), body.transform.position) < 0.1f);
        Assert.False(body.myHurtBox.activeSelf);
        Assert.True(helper.gameObject.activeSelf);
        Assert.Equal(16f, helper.bodyController.transform.position.x, 1);

        bombaCarcelero bomb = null;
        for (int i = 0; i < 150 && bomb == null; i++) { Engine.Step(); bomb = Object.FindObjectOfType<bombaCarcelero>(); }
        Assert.True(bomb.started); // a bomb thrown in an arc at the hero
        Assert.Equal(Rig.Cc.transform.position.x, bomb.Target.x, 1);

        // Its helper dies (and goes back to the pool): the warden can be hit again and walks back down into the fight.
        helper.Die();
        for (int i = 0; i < 200 && !body.myHurtBox.activeSelf; i++) Engine.Step();
        Assert.True(body.myHurtBox.activeSelf);
        Engine.Step(30);
        Assert.True(body.transform.position.x < 9f);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E23_MindControlZoneWalksTheHeroUntilHeMashesFree()
    {
        MindControlZone zone = null;
        HeldHero(() =>
        {
            BoxCollider box = Add<BoxCollider>("ZonaControl", new Vector3(12f, 2f, 0f));
            box.isTrigger = true;
            box.size = new Vector3(6f, 8f, 2f);
            zone = box.gameObject.AddComponent<MindControlZone>();
            zone.accion = AccionControlMental.CaminaDerecha;
            zone.mindControlStartDelay = 0.1f;
            zone.mindControlDelay = 2f;
            zone.entrada = Post(zone.gameObject, "Entrada");
            zone.salida = Post(zone.gameObject, "Salida");
        });
        Color normal = RenderSettings.ambientLight;
        Rig.Cc.transform.position = new Vector3(12f, 0f, 0f);
        Engine.Step(50);
        // Seized: red light, no control, walked to the right, the inhibitors blink.
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Assert.Equal(1f, Rig.Cc.IObj.HorizontalAxisValue);
        Assert.True(RenderSettings.ambientLight.r > 0.9f && RenderSettings.ambientLight.g < 0.1f);
        Assert.True(zone.entrada.foco1.activeSelf || zone.entrada.foco2.activeSelf);

        Host.Press(KeyCode.C);
        Engine.Step(15);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        Assert.False(zone.entrada.foco1.activeSelf || zone.entrada.foco2.activeSelf);

        // Leaving the zone brings the light back.
        Rig.Cc.transform.position = new Vector3(-10f, 0f, 0f);
        Engine.Step(60);
        Assert.Equal(normal, RenderSettings.ambientLight);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E24_EncounterBuildsShortestPathsBetweenSearchNodes()
    {
        Engine.Reset();
        new GameObject("Dijkstra").AddComponent<Dijkstra>();
        EncounterObject enc = null;
        SearchObject[] nodes = new SearchObject[4];
        Engine.LoadObjects(() =>
        {
            enc = new GameObject("Encounter").AddComponent<EncounterObject>();
            enc.Persistance = EncounterPersistance.AlwaysActive;
            enc.EncounterWaveTree = new List<EncounterWaveTree>();
            Host.Child(enc.gameObject, "SpawnPoints");
            Host.Child(enc.gameObject, "OtherObjects");
            GameObject search = Host.Child(enc.gameObject, "SearchSystem");
            for (int i = 0; i < 4; i++)
            {
                nodes[i] = Host.Child(search, "Node" + i).AddComponent<SearchObject>();
                nodes[i].MyId = i;
                nodes[i].NodeCollection = new List<NodeConnectionObject>();
            }
        });
        // 0 -1- 1 -1- 2 -1- 3, and a costly shortcut 0 -5- 2; links go both ways.
        int[,] links = { { 0, 1, 1 }, { 1, 2, 1 }, { 2, 3, 1 }, { 0, 2, 5 } };
        for (int i = 0; i < 4; i++)
        {
            nodes[links[i, 0]].NodeCollection.Add(new NodeConnectionObject { ConnectedNode = nodes[links[i, 1]], PathCost = links[i, 2] });
            nodes[links[i, 1]].NodeCollection.Add(new NodeConnectionObject { ConnectedNode = nodes[links[i, 0]], PathCost = links[i, 2] });
        }

        enc.InitEncounterObject();

        // Each path is written from the goal back to the node after the start.
        Assert.Equal(new[] { "0", "1", "21", "321" }, nodes[0].ShortestPathCollection);
        Assert.Equal(new[] { "3", "012", "12", "2" }, nodes[3].ShortestPathCollection);
        Assert.Equal(new[] { "2", "3", "01", "1" }, nodes[2].ShortestPathCollection);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E25_ExplosionsStunBallGasButtonAndCameraWork()
    {
        GameObject grenade = null, player = null;
        ExplosionContenedor crate = null;
        BoxCollider piece = null;
        ExplosionFinalDelay blast = null;
        LastPlayerSighting sighting = null;
        GasController vent = null;
        BotonAccionParaGas button = null;
        StunBallRadius ball = null;
        HeldHero(() =>
        {
            // A grenade whose growing sphere reaches a piece of a resettable crate.
            grenade = new GameObject("Granada");
            grenade.transform.position = new Vector3(0, 0, 30);
            SphereCollider sphere = Add<SphereCollider>("Explosion", grenade.transform.position, grenade);
            sphere.isTrigger = true;
            sphere.gameObject.AddComponent<Explosion>().explosion_delay = 0.1f;
            crate = Add<ExplosionContenedor>("Caja", grenade.transform.position);
            crate.ResetableObject = true;
            piece = Add<BoxCollider>("Pieza", new Vector3(5, 1, 30), crate.gameObject);
            piece.gameObject.AddComponent<Rigidbody>().useGravity = false;
            piece.gameObject.AddComponent<BajadaExplosion>().delayToAlpha = 3f;
            Add<SpriteRenderer>("Sprite", piece.transform.position, piece.gameObject);
            // The endless final bang: one staggered explosion.
            blast = Add<ExplosionFinalDelay>("Blast", new Vector3(0, 0, 80));
            blast.AnimationToSetActive = Host.Child(blast.gameObject, "Anim");
            blast.AnimationToSetActive.SetActive(false);
            Add<ControlExplosionFinal>("Final", Vector3.zero).ListaExplosiones = new List<ExplosionFinalDelay> { blast };
            // A security camera whose view box holds the player.
            player = Add<BoxCollider>("Player", new Vector3(0, 0, 50)).gameObject;
            player.tag = "Player";
            sighting = new GameObject("GameController") { tag = "GameController" }.AddComponent<LastPlayerSighting>();
            BoxCollider view = Add<BoxCollider>("CCTV", new Vector3(0, 5, 50));
            view.isTrigger = true;
            view.size = new Vector3(4, 12, 1);
            view.gameObject.AddComponent<CCTVPlayerDetection>();
            // A gas vent worked from outside, and the pressure button the hero stands on.
            vent = Add<GasController>("Gas", new Vector3(20, 0, 0));
            vent.gameObject.AddComponent<ParticleSystem>();
            vent.activateFade = false;
            vent.danio = Host.Child(vent.gameObject, "Danio");
            BoxCollider plate = Add<BoxCollider>("BotonGas", new Vector3(0, 1, 0));
            plate.isTrigger = true;
            plate.size = new Vector3(2, 4, 2);
            button = plate.gameObject.AddComponent<BotonAccionParaGas>();
            button.SecondsCoolDown = 1f;
            button.luzOn = Host.Child(plate.gameObject, "LuzOn");
            button.luzOff = Host.Child(plate.gameObject, "LuzOff");
            button.inputSprite = Host.Child(plate.gameObject, "Input");
            button.GasCollection.Add(vent);
            // A stun ball, switched on later.
            GameObject stun = new GameObject("StunBall");
            stun.transform.position = new Vector3(8, 1, 0);
            stun.SetActive(false);
            stun.AddComponent<SphereCollider>().isTrigger = true;
            ball = stun.AddComponent<StunBallRadius>();
            ball.inflateTime = 1f;
        });
        vent.InitGas();
        Engine.Step(70);
        Assert.True(vent.Active);
        Host.Press(KeyCode.C);
        Engine.Step(20);
        Assert.False(vent.Active);
        Assert.True(button.luzOn.activeSelf);
        int flashes = 0;
        bool wasOn = false;
        for (int i = 0; i < 40; i++)
        {
            Engine.Step();
            if (blast.AnimationToSetActive.activeSelf && !wasOn) flashes++;
            wasOn = blast.AnimationToSetActive.activeSelf;
        }
        Assert.True(grenade == null);
        Assert.True(piece.transform.localPosition.x > 6 && piece.transform.localPosition.y > 2);
        Assert.Equal(new Vector3(0, 0, 50), sighting.position);
        for (int i = 0; i < 120; i++)
        {
            Engine.Step();
            if (blast.AnimationToSetActive.activeSelf && !wasOn) flashes++;
            wasOn = blast.AnimationToSetActive.activeSelf;
        }
        Assert.True(flashes >= 2);
        // The vent came back after the pause, and the button after its longer lock.
        Assert.True(vent.Active);
        Assert.True(button.luzOff.activeSelf);
        // The faded piece went back in place and the crate hid itself for reuse.
        Assert.False(crate.gameObject.activeSelf);
        Assert.Equal(new Vector3(5, 1, 0), piece.transform.localPosition);
        Assert.True(piece.GetComponent<BajadaExplosion>().AccionTerminada);

        // The stun ball swells until it touches the hero and holds him.
        ball.gameObject.SetActive(true);
        Engine.Step(60);
        Assert.True(ball.TouchRandall && ball.Finished);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }
}
