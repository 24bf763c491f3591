using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs E20-E22: the Lavaman, Mino and ChicaPunk bosses.
public class BossesTests
{
    /// <summary>
    /// The hero at heroX and a boss of the given class at x, built on Rig's enemy body by <paramref name="dress"/> the
    /// way its prefab holds it, waiting in the level's pool with others in <paramref name="pool"/>; an encounter is
    /// current and summons the boss active, as its wave does.
    /// </summary>
    static EnemyControllerBasico Boss(float heroX, float x, EnemyClass kind, float life, System.Action<EnemyControllerBasico, randallCharacterController> dress,
        List<EnemyStateControllerBase> pool = null, System.Action scene = null)
    {
        EnemyControllerBasico bot = null;
        Rig.Hero(heroX, () =>
        {
            bot = Rig.Enemy(x, kind.ToString(), life);
            bot.MyClass = kind;
            randallCharacterController body = bot.GetComponentInChildren<randallCharacterController>();
            body.isBoss = true;
            Host.Child(body._randall, "ProximitySensor");
            GameObject encounter = new GameObject("Encuentro");
            encounter.AddComponent<EncounterObject>().withMusic = false;
            Host.Child(encounter, "OtherObjects");
            GameObject spawns = Host.Child(encounter, "SpawnPoints");
            foreach (float px in new[] { x - 4f, x + 4f })
                Host.Child(spawns, "Spawn").AddComponent<SpawnPointObject>().transform.position = new Vector3(px, 0f, 0f);
            dress(bot, body);
            if (scene != null) scene();
        });
        EncounterController ec = EncounterController.Instance;
        ec.enemyCollection.Clear();
        ec.EnemyControllerCollection.Clear();
        ec.EnemyPoolCollection = pool ?? new List<EnemyStateControllerBase>();
        ec.EnemyPoolCollection.Insert(0, bot);
        foreach (EnemyStateControllerBase e in ec.EnemyPoolCollection) e.gameObject.SetActive(false);
        EncounterObject enc = Object.FindObjectOfType<EncounterObject>();
        enc.InitEncounterObject();
        ec._currentEncounterObject = enc;
        ec.currentEncounter = 0;
        enc.StartCoroutine("summonEnemy", new object[] { Wave(kind, x, life), false, 0 });
        for (int i = 0; i < 100 && !bot.EnemigoInicializado; i++) Engine.Step();
        return bot;
    }

    static EnemyInWaveObject Wave(EnemyClass kind, float x, float life)
    {
        EnemyInWaveObject wave = new EnemyInWaveObject { MyClass = kind, StartingState = AwarenessLevel.EnemyActive, StartingHeading = HeadingState.HeadingLeft, StartingHealth = life, ColeccionPerfiles = new List<ObjetoPerfilAtaque>() };
        wave.SpawnPoint = new GameObject("Spawn" + kind).transform;
        wave.SpawnPoint.position = new Vector3(x, 0f, 0f);
        return wave;
    }

    static GameObject Trigger(GameObject parent, string name, Vector3 localPos, Vector3 scale)
    {
        GameObject go = Host.Child(parent, name);
        go.transform.localPosition = localPos;
        go.transform.localScale = scale;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    [Fact]
    public void E20_LavamanTakesThreeMentalHitsBlastsThenCanBeHit()
    {
        LavamanBehaviour lava = null;
        LavamanSensorScript sensor = null;
        EncounterLavamanController arena = null;
        EnemyControllerBasico bot = Boss(-3f, 1.5f, EnemyClass.EnemigoLavaman, 20f, (b, body) =>
        {
            body.isLavaman = true;
            body.gameObject.AddComponent<audiosLista>();
            // Its hits land on the lava sensor, which deals the damage; the body's own hurt box is off.
            body.myHurtBox.SetActive(false);
            lava = b.gameObject.AddComponent<LavamanBehaviour>();
            lava.enemyControllerBasico = b;
            lava.ListaFuegos = new List<GameObject> { Host.Child(body._randall, "Fuego") };
            lava.CentroLavaman = Host.Child(body.gameObject, "Centro");
            lava.eventsAnimator = body.anim.gameObject.AddComponent<LavamanEventsAnimator>();
            lava.eventsAnimator.Skinned = body.anim.gameObject.AddComponent<SkinnedMeshRenderer>();
            GameObject box = Trigger(body._randall, "SensorLavaman", new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 1f));
            box.SetActive(false);
            sensor = box.AddComponent<LavamanSensorScript>();
            sensor.myRandallCC = body;
            sensor.myBehaviour = lava;
            sensor.stunSeconds = 0.5f;
            sensor.MareoSymbol = Host.Child(b.gameObject, "Mareo");
            lava.SensorScript = sensor;
        }, null, () =>
        {
            // The arena: the fire column it raises, and the trigger the hero walks out of to start the fight.
            arena = new GameObject("EncuentroLavaman").AddComponent<EncounterLavamanController>();
            arena.lanzallamasTecho = new List<Lanzallamas>();
            arena.PlatformCollection = new List<TriggerPlataformaLavaman>();
            arena.FuegoLavaman = Host.Child(arena.gameObject, "FuegoLavaman");
            arena.fuegoLavamanUpYPos = 6f;
            arena.FramesToMove = 10f;
            arena.SecondsPause = 0.2f;
            Trigger(new GameObject("Inicio"), "TriggerInitLavaman", new Vector3(-3f, 1f, 0f), new Vector3(1f, 4f, 1f)).AddComponent<TriggerInitLavaman>().theController = arena;
        });
        randallCharacterController boss = bot.bodyController;
        Rig.Cc.hasMentalPunch = true;
        Rig.Move(Rig.Cc, "especialGround", 3, 3, 6, new PeleaReacciones.reactionObject { reaccionAnima = Reacciones.reaccionName.Mental, Stun = 0.2f, HitStopTime = 0.05f, AudioHitEfectivo = "" });
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(2f));

        // He walks out of the start trigger, near enough that his hits reach the body's switched-off hurt box as well as the
        // lava sensor: the arena wakes the sensor.
        Rig.Hold(20, KeyCode.RightArrow);
        Engine.Step(20);
        Assert.True(sensor.gameObject.activeSelf);

        // Three mental hits: 3, 4 and 5 damage; the first two daze it, each until it stands active again.
        Host.Press(KeyCode.D);
        Engine.Step(5);
        Assert.Equal(17f, boss.LifeGauge.CurrentValue);
        Assert.True(sensor.MareoSymbol.activeSelf);
        Assert.Equal(AwarenessLevel.Communicating, bot.generalState);
        for (int i = 0; i < 200 && bot.generalState != AwarenessLevel.EnemyActive; i++) Engine.Step();
        Assert.False(sensor.Activated);
        Host.Press(KeyCode.D);
        Engine.Step(5);
        Assert.Equal(13f, boss.LifeGauge.CurrentValue);
        for (int i = 0; i < 200 && bot.generalState != AwarenessLevel.EnemyActive; i++) Engine.Step();
        Host.Press(KeyCode.D);
        Engine.Step(5);
        Assert.Equal(8f, boss.LifeGauge.CurrentValue);
        Assert.False(sensor.MareoSymbol.activeSelf);
        Assert.True(lava.flagAccion);

        // The blast: the arena raises the fire column, then lowers it, and the boss can be hit.
        float top = 0f;
        for (int i = 0; i < 200 && !sensor.CanBeHitted; i++)
        {
            Engine.Step();
            top = Mathf.Max(top, arena.FuegoLavaman.transform.localPosition.y);
        }
        Assert.Equal(6f, top, 3);
        Assert.Equal(0f, arena.FuegoLavaman.transform.localPosition.y, 3);
        Assert.True(sensor.CanBeHitted);

        // A jab now deals its damage and stuns the sensor for a while.
        Host.Press(KeyCode.C);
        Engine.Step(5);
        Assert.Equal(6f, boss.LifeGauge.CurrentValue);
        Assert.True(sensor.Activated);
        Engine.Step(30);
        Assert.False(sensor.Activated);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A minion of the given class waiting in the level's pool (inactive until summoned).</summary>
    static EnemyControllerBasico Minion(EnemyClass kind)
    {
        EnemyControllerBasico bot = Rig.Enemy(0f, kind.ToString(), 6f);
        bot.MyClass = kind;
        Host.Child(bot.GetComponentInChildren<randallCharacterController>()._randall, "ProximitySensor");
        return bot;
    }

    [Fact]
    public void E21_MinoShieldsItselfFiresAHomingRocketAndSummonsWaves()
    {
        MinoSummoningBehaviour mino = null;
        GameObject rocket = null;
        List<EnemyStateControllerBase> pool = new List<EnemyStateControllerBase>();
        EnemyControllerBasico bot = Boss(-6f, 4f, EnemyClass.EnemigoMinoBoss, 30f, (b, body) =>
        {
            body.isMino = true;
            // Its special's startup sends the rocket from the effects pool.
            Rig.Move(body, "especial", 150, 3, 6)._FaseStartup.FXFase = PoolFXManager.PROJECTILE_MINO_v2;
            mino = b.gameObject.AddComponent<MinoSummoningBehaviour>();
            mino.fxEscudoViejoRandall = Host.Child(b.gameObject, "Escudo");
            mino.fxEscudoViejoRandall.SetActive(false);
            mino.summoningCooldown = 1f;
            mino.enemigosAInvocar = new[] { Wave(EnemyClass.EnemigoChango, 0f, 6f), Wave(EnemyClass.EnemigoChango, 0f, 6f), Wave(EnemyClass.EnemigoChango, 0f, 6f) };
            for (int i = 0; i < 3; i++) pool.Add(Minion(EnemyClass.EnemigoChango));

            // The rocket asset: pointing up, it climbs, then homes in on the hero's hurt box; its trigger hits him.
            rocket = Engine.MakePrefab(new GameObject(PoolFXManager.PROJECTILE_MINO_v2));
            rocket.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            Rigidbody rb = rocket.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            rocket.AddComponent<efectoPelea>().usePosAsigned = true;
            GameObject hit = Trigger(rocket, "Trigger", Vector3.zero, new Vector3(0.6f, 0.6f, 1f));
            hit.AddComponent<TriggerProjectileMinoScript>();
            ReactionAlone reaction = hit.AddComponent<ReactionAlone>();
            reaction.TagToReact = "hurtBoxRandall";
            reaction.ReaccionObj.Add(Rig.Reaction(2f));
            reaction.ReaccionObj[0].TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Ground;
            ProjectileMino p = rocket.AddComponent<ProjectileMino>();
            p.triggerTransform = hit.transform;
            p.speed = 10f;
            p.lifetime = 4f;
            p.launchTime = 0.3f;
            p.homingSensivity = 0.15f;
            Resources.Add(PoolFXManager.RUTA + PoolFXManager.PROJECTILE_MINO_v2, rocket);
        }, pool);
        randallCharacterController boss = bot.bodyController;
        float heroLife = Rig.Cc.LifeGauge.CurrentValue;

        // Once active it raises its shield, stops its AI and launches the rocket.
        Engine.Step(20);
        Assert.True(mino.fxEscudoViejoRandall.activeSelf && !boss.myHurtBox.activeSelf);
        Assert.Equal(AwarenessLevel.Communicating, bot.generalState);
        ProjectileMino shot = null;
        foreach (ProjectileMino p in Object.FindObjectsOfType<ProjectileMino>()) shot = p;
        Assert.NotNull(shot);

        // The rocket finds the hero, blows up and is free in the pool again; one minion comes out at the first spawn point.
        for (int i = 0; i < 150 && shot.gameObject.activeSelf; i++) Engine.Step();
        Assert.True(Rig.Cc.LifeGauge.CurrentValue < heroLife);
        Assert.Same(shot.gameObject, PoolFXManager.Instance.GetPooledObject(PoolFXManager.PROJECTILE_MINO_v2));
        for (int i = 0; i < 150 && bot.generalState != AwarenessLevel.EnemyActive; i++) Engine.Step();
        Assert.Equal(2, EncounterController.Instance.enemyCollection.Count);
        Assert.Equal(0f, EncounterController.Instance.enemyCollection[1].transform.position.x, 1);
        Assert.False(mino.fxEscudoViejoRandall.activeSelf || boss.IsInvencible);
        Assert.True(boss.myHurtBox.activeSelf);

        // With its minion gone and the cooldown over, the next wave is two.
        EncounterController.Instance.enemyCollection[1].GetComponent<EnemyStateControllerBase>().DieSpecial();
        for (int i = 0; i < 300 && EncounterController.Instance.enemyCollection.Count < 3; i++) Engine.Step();
        Assert.Equal(3, EncounterController.Instance.enemyCollection.Count);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E22_ChicaPunkChangesPhaseWallJumpsAtHalfLifeAndEndsWithTheDialog()
    {
        ChicaPunkSegundaFase second = null;
        ManejoDeFasesEnemigos phases = null;
        GameObject ending = null, dialog = null;
        EnemyControllerBasico bot = Boss(1f, 3f, EnemyClass.EnemigoChicaPunk, 100f, (b, body) =>
        {
            body.isChicaPunk = true;
            // It runs up walls: the wall sensor the hero has too.
            body.hitterWall = Trigger(body._randall, "HitterWall", Vector3.zero, Vector3.one);
            body.hitterWall.AddComponent<hitterWallScript>();
            body.hasWallCollision = true;
            body.MaxSpeed = 12f;
            b.CanPerformParkour = true;
            foreach (string n in new[] { "jab", "jabFollowup", "jabEnder", "Airjab", "AirjabFollowUp", "AirjabEnder" }) Rig.Move(body, n, 3, 3, 6, Rig.Reaction(1f));
            // Its second phase: below 80 its attack profile becomes a jab sensor in front of it.
            phases = b.gameObject.AddComponent<ManejoDeFasesEnemigos>();
            phases.behaviourSystem = b.GetComponent<BehaviourSystem>();
            PerfilPrefab_SearchAndAttack first = new GameObject("Fase1").AddComponent<PerfilPrefab_SearchAndAttack>();
            PerfilPrefab_SearchAndAttack two = new GameObject("Fase2").AddComponent<PerfilPrefab_SearchAndAttack>();
            PerfilPrefab_SensorAtaque sensor = new GameObject("PerfilAtaque").AddComponent<PerfilPrefab_SensorAtaque>();
            sensor.SensorType = sensorTypeEnumeration.FirstRange;
            sensor.AccionesAtaque = new List<PerfilAccionAtaque>();
            two.ColeccionPerfiles = new List<ObjetoPerfilAtaque> { new ObjetoPerfilAtaque { PerfilAtaque = sensor, TriggerPosition = new Vector3(1f, 1.5f, 0f), TriggerScale = new Vector3(2f, 3f, 1f) } };
            phases.listaDeFases.Add(new ManejoDeFasesEnemigos.FasesDelEnemigo { numeroDeFase = 1, VidaParaIniciarFase = 100f, ComportamientoParaFase = first });
            phases.listaDeFases.Add(new ManejoDeFasesEnemigos.FasesDelEnemigo { numeroDeFase = 2, VidaParaIniciarFase = 80f, ComportamientoParaFase = two });
            second = b.gameObject.AddComponent<ChicaPunkSegundaFase>();
            second.areaEmpty = Host.Child(body.gameObject, "Area");
            second.areaEmpty.AddComponent<BoxCollider>().isTrigger = true;
            // Its animated death: the closing scene with the dialog.
            ending = Host.Child(body._randall, "MuerteChicaPunk");
            ending.SetActive(false);
            ending.AddComponent<EndingChicaPunkEncounter>();
            b.ObjetoMuerteAnimada = ending;
        }, null, () =>
        {
            Rig.Box("Pared", new Vector3(14f, 20f, 0f), new Vector3(1f, 40f, 4f));
            dialog = new GameObject("DialogoFinal");
            Host.Child(dialog, "vozRandall");
            Host.Child(dialog, "vozChica");
            Object.FindObjectOfType<EncounterObject>().GainedRewardObject.Add(dialog);
        });
        randallCharacterController boss = bot.bodyController;
        // Each of his jabs takes 25 (his bought strength multiplies the move's damage).
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(25f / Rig.Cc.BuyedPhysicalStrengthBoost));
        Engine.Step(60);
        Assert.Equal(AwarenessLevel.EnemyActive, bot.generalState);

        // A hit takes it under 80: the second phase's sensor replaces the first.
        Host.Press(KeyCode.C);
        Engine.Step(5);
        Assert.Equal(75f, boss.LifeGauge.CurrentValue);
        Assert.Equal(2, phases.faseActual);
        Assert.Single(bot.ProximitySensorCollection);
        Assert.Equal("FirstRange", bot.ProximitySensorCollection[0].name);
        Engine.Step(60);
        Assert.Equal(AwarenessLevel.EnemyActive, bot.generalState);

        // At half life it runs to the wall, jumps off it untouchable, lands and fights on.
        Host.Press(KeyCode.C);
        Engine.Step(5);
        Assert.Equal(50f, boss.LifeGauge.CurrentValue);
        float far = 0f;
        bool untouchable = false;
        for (int i = 0; i < 100 && bot.generalState != AwarenessLevel.Communicating; i++) Engine.Step();
        for (int i = 0; i < 400 && bot.generalState == AwarenessLevel.Communicating; i++)
        {
            Engine.Step();
            far = Mathf.Max(far, boss.transform.position.x);
            untouchable |= boss.IsInvencible;
        }
        Assert.True(far > 6f && untouchable);
        Assert.Equal(0.4f, second.percentaje, 3);
        Assert.True(boss.isGrounded && !boss.IsInvencible);

        // At 30 or less it dies: the closing scene places the voices over both and, once the dialog is done, leaves.
        boss.LifeGauge.RemoveFromCurrentValue(25f);
        for (int i = 0; i < 200 && !ending.activeSelf; i++) Engine.Step();
        Assert.True(ending.activeSelf);
        Assert.DoesNotContain(bot.gameObject, EncounterController.Instance.enemyCollection);
        Assert.Equal(Rig.Cc.transform.position.x, dialog.transform.Find("vozRandall").position.x, 2);
        Assert.Equal(ending.transform.position.x, dialog.transform.Find("vozChica").position.x, 2);
        dialog.SetActive(false);
        Engine.Step(40);
        Assert.False(ending.activeSelf);
        Assert.Null(Engine.LastException);
    }
}
