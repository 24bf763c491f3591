using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs E1-E12: enemies spawn, patrol, search, attack, shoot, take damage, are possessed and switch profiles.
public class Enemies1Tests
{
    static GameObject Child(GameObject parent, string name, Vector3 localPos)
    {
        GameObject go = Host.Child(parent, name);
        go.transform.localPosition = localPos;
        return go;
    }

    static GameObject TriggerBox(GameObject parent, string name, Vector3 localPos, Vector3 scale)
    {
        GameObject go = Child(parent, name, localPos);
        go.transform.localScale = scale;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }


    /// <summary>
    /// The hero at heroX and an enemy of the level's pool (the way the encounter controller keeps a scene's
    /// enemies: inactive, waiting), with an encounter current. <paramref name="dress"/> adds to the enemy what
    /// its prefab holds. The enemy is then summoned by the encounter as a wave does it.
    /// </summary>
    static EnemyControllerBasico Spawn(float heroX, float x, AwarenessLevel state, System.Action<EnemyControllerBasico, EnemyInWaveObject> dress = null, System.Action scene = null)
    {
        EnemyControllerBasico bot = null;
        EncounterObject enc = null;
        EnemyInWaveObject wave = new EnemyInWaveObject { MyClass = EnemyClass.EnemigoChango, StartingState = state, StartingHeading = HeadingState.HeadingLeft, StartingHealth = 10f, ColeccionPerfiles = new List<ObjetoPerfilAtaque>() };
        Rig.Hero(heroX, () =>
        {
            bot = Rig.Enemy(x);
            bot.MyClass = EnemyClass.EnemigoChango;
            // Its visual, which the encounter names after the class, holds the sensor anchor.
            Host.Child(bot.GetComponentInChildren<randallCharacterController>()._randall, "ProximitySensor");
            enc = new GameObject("Encuentro").AddComponent<EncounterObject>();
            enc.withMusic = false;
            wave.SpawnPoint = new GameObject("Spawn").transform;
            wave.SpawnPoint.position = new Vector3(x, 0f, 0f);
            if (dress != null) dress(bot, wave);
            if (scene != null) scene();
        });
        EncounterController ec = EncounterController.Instance;
        ec.enemyCollection.Clear();
        ec.EnemyControllerCollection.Clear();
        ec.EnemyPoolCollection = new List<EnemyStateControllerBase>();
        ec._currentEncounterObject = enc;
        ec.currentEncounter = 0;
        Summon(bot, wave);
        return bot;
    }

    /// <summary>Puts a scene enemy in the encounter's pool and has the current encounter summon it as a wave does.</summary>
    static void Summon(EnemyControllerBasico bot, EnemyInWaveObject wave)
    {
        EncounterController.Instance.enemyCollection.Remove(bot.gameObject);
        EncounterController.Instance.EnemyControllerCollection.Remove(bot.GetComponentInChildren<randallCharacterController>());
        EncounterController.Instance.EnemyPoolCollection.Add(bot);
        bot.gameObject.SetActive(false);
        EncounterController.Instance.currentEncounterObject.StartCoroutine("summonEnemy", new object[] { wave, false, 0 });
        for (int i = 0; i < 100 && !bot.EnemigoInicializado; i++) Engine.Step();
    }

    [Fact]
    public void E1_SummonedEnemyWaitsIdleAndTheHostileTriggerWakesIt()
    {
        EnemyControllerBasico bot = Spawn(-6f, 4f, AwarenessLevel.Idle, null, () =>
        {
            // The encounter's entry: the hero leaves the "HostilizarIn" box toward the right.
            GameObject doors = new GameObject("InOutTriggerLeft");
            doors.AddComponent<InOutTriggerController>();
            TriggerBox(doors, "HostilizarIn", new Vector3(-2f, 1f, 0f), new Vector3(1f, 4f, 1f)).AddComponent<HostilizadorTrigger>();
        });
        Assert.True(bot.gameObject.activeSelf);
        Assert.Contains(bot.gameObject, EncounterController.Instance.enemyCollection);
        Assert.Equal(4f, bot.bodyController.transform.position.x, 1);
        Assert.Equal(AwarenessLevel.Idle, bot.generalState);
        Assert.Equal(10f, bot.LifeGauge.CurrentValue);
        Assert.Equal(-1f, bot.bodyController.direction);

        Rig.Hold(60, KeyCode.RightArrow);
        Assert.Equal(AwarenessLevel.EnemyActive, bot.generalState);
        Assert.True(bot.BehaviourComponent.enabled);
        Assert.False(GameObject.Find("HostilizarIn") != null);
        Assert.Null(Engine.LastException);
    }

    internal static PerfilAccionMovimiento Perfil(InputAction action, float seconds, ActionHeading heading = ActionHeading.HaciaRandall)
    {
        return new PerfilAccionMovimiento
        {
            PorcentajeSeleccion = 100,
            AccionesEnPerfil = new List<AccionMovimiento> { new AccionMovimiento { ActionType = action, SecondsForAction = seconds, DireccionParaAccion = heading } }
        };
    }

    [Fact]
    public void E2_ActiveEnemyPatrolsItsAreaBackAndForth()
    {
        EnemyControllerBasico bot = Spawn(-30f, 4f, AwarenessLevel.EnemyActive, (b, wave) => AreaPatrol(wave));
        // The span is 6 wide and centred on the spawn point (the floor is narrower than it, as its scale says).
        float min = 4f, max = 4f;
        for (int i = 0; i < 400 && max < 6.5f; i++)
        {
            Engine.Step();
            float x = bot.bodyController.transform.position.x;
            min = Mathf.Min(min, x);
            max = Mathf.Max(max, x);
        }
        Assert.True(bot.BehaviourComponent.HaciendoPatrullaje);
        Assert.InRange(min, -0.5f, 1.5f);
        Assert.InRange(max, 6.5f, 8.5f);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The wave's search profile: the hero is looked for up to 10 units out and 3 above or below.</summary>
    static PerfilPrefab_Busqueda SearchProfile()
    {
        PerfilPrefab_Busqueda search = new GameObject("PerfilBusqueda").AddComponent<PerfilPrefab_Busqueda>();
        search.UsarSistemaDeBusqueda = true;
        search.LimiteAreaBusquedaExterna = 10f;
        search.LimiteSuperiorAreaBusqueda = 3f;
        search.LimiteInferiorAreaBusqueda = 3f;
        return search;
    }

    [Fact]
    public void E3_EnemySpotsTheHeroInItsSearchAreaAndWalksUpToHim()
    {
        PerfilPrefab_Busqueda afterContact = null;
        EnemyControllerBasico bot = Spawn(-4f, 4f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            PerfilPrefab_Busqueda search = SearchProfile();
            wave.PerfilPrefabBusqueda = search;
            // Once he is seen, the encounter's contact profile takes over: walk up to 2 units from him.
            afterContact = new GameObject("PerfilContacto").AddComponent<PerfilPrefab_Busqueda>();
            afterContact.CambiarValoresBusqueda = true;
            afterContact.UsarSistemaDeBusqueda = true;
            afterContact.LimiteAreaBusquedaExterna = 10f;
            afterContact.LimiteAreaBusquedaInterna = 2f;
            afterContact.LimiteSuperiorAreaBusqueda = 3f;
            afterContact.LimiteInferiorAreaBusqueda = 3f;
            afterContact.AccionesParaBusqueda = new List<PerfilAccionMovimiento> { Perfil(InputAction.AxisMovement, 0.2f) };
            afterContact.AccionesLimiteBusquedaInterna = new List<PerfilAccionMovimiento> { Perfil(InputAction.BothAxisStop, 0.2f) };
            wave._searchProfileAfterFirstContact = afterContact;
        });
        for (int i = 0; i < 200 && bot.bodyController.transform.position.x > -1.5f; i++) Engine.Step();
        Engine.Step(30);
        BehaviourSystemBase ai = bot.BehaviourComponent;
        Assert.True(ai.HaciendoBusqueda && ai.RandallDetected);
        Assert.Same(afterContact, ai.PerfilPrefabBusqueda);
        Assert.True(EncounterController.Instance.currentEncounterObject.RandallVisto);
        Assert.InRange(bot.bodyController.transform.position.x, -2.8f, -0.5f);
        Assert.Equal(-1f, bot.bodyController.direction);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The encounter's attack profile for the enemy: one sensor box in front of it running a jab.</summary>
    static ObjetoPerfilAtaque JabSensor(EnemyControllerBasico bot, float reach = 3f)
    {
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(bot.GetComponentInChildren<randallCharacterController>(), n, 3, 3, 6, Rig.Reaction(2f));
        PerfilPrefab_SensorAtaque sensor = new GameObject("PerfilAtaque").AddComponent<PerfilPrefab_SensorAtaque>();
        sensor.SensorType = sensorTypeEnumeration.FirstRange;
        sensor.ActivarAlFinalizarComportamiento = true;
        PerfilAccionAtaque jab = new PerfilAccionAtaque { PorcentajeSeleccion = 100, SegundosParaComenzar = 0.1f };
        jab.AccionesEnPerfil = Perfil(InputAction.JabButton, 0.3f).AccionesEnPerfil;
        sensor.AccionesAtaque = new List<PerfilAccionAtaque> { jab };
        return new ObjetoPerfilAtaque { PerfilAtaque = sensor, TriggerPosition = new Vector3(reach / 2f, 1.5f, 0f), TriggerScale = new Vector3(reach, 3f, 1f) };
    }

    /// <summary>The wave's patrol profile: an area patrol 6 wide, walking on in half-second steps.</summary>
    static void AreaPatrol(EnemyInWaveObject wave)
    {
        PerfilPrefab_Patrullaje patrol = new GameObject("PerfilPatrulla").AddComponent<PerfilPrefab_Patrullaje>();
        patrol.UsarSistemaDePatrullaje = true;
        patrol.PatrullajePorArea = true;
        patrol.AreaDePatrullaje = 6f;
        patrol.AccionesMovimientoPatrullaje = new List<PerfilAccionMovimiento> { Perfil(InputAction.AxisMovement, 0.5f, ActionHeading.DireccionActual) };
        wave.PerfilPrefabPatrullaje = patrol;
    }

    /// <summary>The wave's search profile and an area patrol 6 wide, with a ledge over the search window for the hero.</summary>
    internal static void SearchAndPatrol(EnemyInWaveObject wave)
    {
        wave.PerfilPrefabBusqueda = SearchProfile();
        AreaPatrol(wave);
        Rig.Box("Cornisa", new Vector3(0f, 5.5f, 0f), new Vector3(4f, 1f, 4f));
    }

    /// <summary>With the hero on the ledge (in the search window of an enemy at x 4 facing left, above its band) the
    /// enemy neither searches nor patrols but idles; with him on the floor beyond the window it patrols.</summary>
    internal static void IdlesUnderTheLedgeAndPatrolsBeyondTheWindow(BehaviourSystemBase ai)
    {
        Rig.Cc.transform.position = new Vector3(0f, 6f, 0f);
        Engine.Step(30);
        Assert.True(Rig.Cc.transform.position.y > 5f);
        Assert.False(ai.HaciendoBusqueda || ai.HaciendoPatrullaje);
        Assert.True(ai.HaciendoIdle);
        Rig.Cc.transform.position = new Vector3(-10f, 0f, 0f);
        Engine.Step(30);
        Assert.True(ai.HaciendoPatrullaje);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E3_EnemyIdlesWhileTheHeroIsInItsSearchWindowButAboveItsBand()
    {
        EnemyControllerBasico bot = Spawn(0f, 4f, AwarenessLevel.EnemyActive, (b, wave) => SearchAndPatrol(wave));
        IdlesUnderTheLedgeAndPatrolsBeyondTheWindow(bot.BehaviourComponent);
    }

    [Fact]
    public void E4_HeroInRangeTriggersTheMeleeComboAndGetsHit()
    {
        EnemyControllerBasico bot = Spawn(2.6f, 4f, AwarenessLevel.EnemyActive, (b, wave) => wave.ColeccionPerfiles.Add(JabSensor(b)));
        Assert.Single(bot.ProximitySensorCollection);
        Barra heroLife = Rig.Cc.LifeGauge;
        float life = heroLife.CurrentValue;
        bool attacking = false;
        for (int i = 0; i < 60 && heroLife.CurrentValue == life; i++)
        {
            Engine.Step();
            attacking |= bot.BehaviourComponent.IsAttacking;
        }
        Assert.True(attacking);
        Assert.True(EncounterController.Instance.currentEncounterObject.RandallAtacado);
        Assert.True(heroLife.CurrentValue < life);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E7_HeroEnteringTheActionTriggerMakesTheEnemyRunTowardHimThenIdle()
    {
        TriggerEnemyActions trigger = null;
        EnemyControllerBasico bot = Spawn(-4f, 4f, AwarenessLevel.Idle, null, () =>
        {
            trigger = TriggerBox(new GameObject("Acciones"), "Trigger", new Vector3(-2.5f, 1f, 0f), new Vector3(1f, 4f, 1f)).AddComponent<TriggerEnemyActions>();
            trigger.acciones = new[] { InputAction.AxisMovement, InputAction.AxisMovementStop };
            trigger.direccionAcciones = ActionHeading.HaciaRandall;
            trigger.TimeBetweenActions = 0.5f;
            trigger.ActiveReference = trigger.gameObject;
        });
        // The hero walks into the trigger.
        Rig.Hold(20, KeyCode.RightArrow);
        Engine.Step(20);
        Assert.True(bot.bodyController.transform.position.x < 2f);
        Assert.Equal(-1f, bot.bodyController.direction);
        Engine.Step(20);
        Assert.False(trigger.gameObject.activeSelf);
        Assert.Equal(AwarenessLevel.Idle, bot.generalState);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void ScriptedSeriesSendsTheCapturedEnemyTowardOrAwayFromTheHero()
    {
        // Fault: TriggerControlEnemigo had no case for HaciaRandall/OpuestoARandall and sent the enemy right.
        foreach (ActionHeading heading in new[] { ActionHeading.HaciaRandall, ActionHeading.OpuestoARandall })
        {
            TriggerControlEnemigo control = null;
            EnemyControllerBasico bot = Spawn(-4f, 4f, AwarenessLevel.Idle, null, () =>
            {
                control = TriggerBox(new GameObject("Cinematica"), "ControlEnemigo", new Vector3(4f, 1f, 0f), new Vector3(2f, 4f, 1f)).AddComponent<TriggerControlEnemigo>();
                AccionMovimientoRandy2 run = new AccionMovimientoRandy2 { ActionType = InputAction.AxisMovement, DireccionParaAccion = heading, SecondsForAction = 0.5f };
                control.Acciones = new List<SerieAcciones2> { new SerieAcciones2 { acciones = new List<AccionMovimientoRandy2> { run }, segundosAccion = 0.6f } };
                // The hero's trigger that runs it, with no series of its own.
                TriggerControlRandall hero = PlayerTests.ControlTrigger(new Vector3(-2f, 2f, 0f));
                hero.listaTriggerEnemigo.Add(control);
            });
            Rig.Hold(15, KeyCode.RightArrow); // into the hero's trigger; a second later the series starts
            for (int i = 0; i < 100 && bot.bodyController.transform.position.x == 4f; i++) Engine.Step();
            Engine.Step(25);
            float x = bot.bodyController.transform.position.x;
            Assert.True(heading == ActionHeading.HaciaRandall ? x < 3f : x > 5f, "x=" + x);
            Engine.Step(20);
            Assert.True(control.AccionesCompletadas);
            Assert.True(Rig.Cc.PLAYERCONTROLLED);
        }
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E8_TheHerosJabTakesTheEnemysLastLifeAndItDies()
    {
        // P7 runs a jab and the enemy's reaction; here the enemy starts on its last 4 points of life.
        EnemyControllerBasico bot = Spawn(0f, 2f, AwarenessLevel.EnemyActive, (b, wave) => wave.StartingHealth = 4f);
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(4f));
        Assert.Equal(4f, bot.LifeGauge.CurrentValue);
        Host.Press(KeyCode.C);
        Engine.Step(4);
        Assert.Equal(0f, bot.LifeGauge.CurrentValue);
        for (int i = 0; i < 200 && bot.generalState != AwarenessLevel.Dying; i++) Engine.Step();
        Assert.Equal(AwarenessLevel.Dying, bot.generalState);
        Assert.True(bot.IsEnemeyDead && bot.bodyController.IsInvencible);
        Assert.False(bot.BehaviourComponent.enabled);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E8_TheHitClearsEveryHitEffectLeftOnTheEnemy()
    {
        GameObject first = null, second = null;
        EnemyControllerBasico bot = Spawn(0f, 2f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            randallCharacterController body = b.GetComponentInChildren<randallCharacterController>();
            body.FXGolpes = Host.Child(body._randall, "FXGolpes");
            first = Host.Child(body.FXGolpes, "Golpe1");
            second = Host.Child(body.FXGolpes, "Golpe2");
        });
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(4f));
        Host.Press(KeyCode.C);
        for (int i = 0; i < 10 && bot.generalState != AwarenessLevel.Reacting; i++) Engine.Step();
        Engine.Step();
        Assert.True(first == null && second == null);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A shield bar of the enemy's prefab, under its signs; with a wait it grows back whole that long after it empties.</summary>
    static Barra Shield(EnemyControllerBasico bot, string name, float max, float wait = 0f)
    {
        Barra bar = Host.Child(bot.transform.Find("SetLuz/Senialetica").gameObject, name).AddComponent<Barra>();
        bar.MaxValue = max;
        bar.ShowGraphicRepresentation = false;
        bar.CanAutoReplenish = wait > 0f;
        bar.ReplenishOnlyWhenIndicated = true;
        bar.Full_AR_Pause = wait;
        return bar;
    }

    static void Hit(KeyCode key)
    {
        Host.Press(key);
        Engine.Step(20);
    }

    [Fact]
    public void E8_ShieldTakesTheHitsUntilItBreaksGrowsBackAndTheMentalShieldYieldsOnlyToASpecial()
    {
        // A shield that grows back: the jabs (6 each) go to its bar, not to life, down to 0; a second
        // later it is whole and takes the hits again.
        Barra shield = null;
        EnemyControllerBasico bot = Spawn(0f, 2f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            shield = Shield(b, "ShieldBar", 10f, 1f);
            b.RepresentacionEscudo = Host.Child(b.gameObject, "Escudo");
        });
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(6f));
        Hit(KeyCode.C);
        Assert.Equal(4f, shield.CurrentValue);
        Hit(KeyCode.C);
        Assert.Equal(0f, shield.CurrentValue);
        Assert.False(bot.EnemigoConEscudo);
        Engine.Step(40);
        Assert.Equal(10f, shield.CurrentValue);
        Hit(KeyCode.C);
        Assert.Equal(4f, shield.CurrentValue);
        Assert.Equal(10f, bot.LifeGauge.CurrentValue);
        Assert.Null(Engine.LastException);

        // One that does not grow back breaks: it is thrown off behind the enemy and its look goes.
        // The mental shield under it stops the jabs; only the mental special (D) gets through it,
        // and then the jabs reach life until it has grown back.
        Barra mental = null;
        bot = Spawn(0f, 2f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            ProjectileAsset(ProjectileClass.ProyectilConGravedad, 8f, 3f);
            Shield(b, "ShieldBar", 6f);
            mental = Shield(b, "MentalShieldBar", 3f, 1f);
            b.RepresentacionEscudo = Child(b.gameObject, "Escudo", new Vector3(0f, 1.5f, 0f));
            b.ProyectilEscudo = b.RepresentacionEscudo;
            b.ClaseProyectilEscudo = ProjectileClass.ProyectilConGravedad;
        });
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, Rig.Reaction(6f));
        PeleaReacciones.reactionObject special = Rig.Reaction(6f);
        special.IsMentalSpecialAttack = true;
        Rig.Move(Rig.Cc, "especialGround", 4, 4, 8, special);
        Rig.Cc.hasMentalPunch = true;
        Hit(KeyCode.C);
        Assert.Null(bot.BarraEscudo);
        Assert.False(bot.RepresentacionEscudo.activeSelf);
        ProjectileController thrown = Assert.Single(Flying());
        Assert.True(thrown.GetComponent<Rigidbody>().velocity.x > 0f);
        Hit(KeyCode.C);
        Assert.Equal(3f, mental.CurrentValue);
        Assert.Equal(10f, bot.LifeGauge.CurrentValue);
        Hit(KeyCode.D);
        Assert.Equal(0f, mental.CurrentValue);
        Assert.False(bot.EnemigoConEscudoMental);
        Hit(KeyCode.C);
        Assert.Equal(4f, bot.LifeGauge.CurrentValue);
        // The mental shield grows back too, and stops the jabs again.
        Engine.Step(60);
        Assert.Equal(3f, mental.CurrentValue);
        Hit(KeyCode.C);
        Assert.Equal(3f, mental.CurrentValue);
        Assert.Equal(4f, bot.LifeGauge.CurrentValue);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E9_MentalHitDazesTheEnemyForTheHeroToTakeThenItComesBack()
    {
        EnemyControllerBasico bot = Spawn(0f, 2f, AwarenessLevel.EnemyActive, (b, wave) => wave.ColeccionPerfiles.Add(JabSensor(b, 1f)));
        // The hero's mental hit on an enemy without a shield.
        PeleaReacciones.reactionObject mental = Rig.Reaction(1f);
        mental.reaccionAnima = Reacciones.reaccionName.Mental;
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(Rig.Cc, n, 3, 3, 6, mental);
        Hit(KeyCode.C);
        Assert.True(bot.CanBeControlled && bot.BehaviourComponent.EnemigoMareado);
        Assert.Contains(bot.gameObject, EncounterController.Instance.ControlledEnemyCollection);
        Assert.True(bot.SenialeticaMareo.activeSelf);
        float bar = bot.BarraControlMental.CurrentValue;
        Engine.Step(10);
        Assert.Equal(bar - 10f, bot.BarraControlMental.CurrentValue);

        // Nobody took it: once the bar is empty it shakes the daze off and fights again.
        for (int i = 0; i < 1000 && bot.BehaviourComponent.EnemigoMareado; i++) Engine.Step();
        Assert.False(bot.CanBeControlled || bot.SenialeticaMareo.activeSelf);
        Assert.Contains(bot.gameObject, EncounterController.Instance.enemyCollection);
        for (int i = 0; i < 300 && !bot.ProximitySensorCollection[0].gameObject.activeSelf; i++) Engine.Step();
        Assert.Equal(AwarenessLevel.EnemyActive, bot.generalState);
        Assert.True(bot.ProximitySensorCollection[0].gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The level's projectile asset of the given class: a body, and the hit box it carries.</summary>
    static void ProjectileAsset(ProjectileClass kind, float speed, float life)
    {
        GameObject shot = new GameObject(kind.ToString());
        shot.AddComponent<Rigidbody>().useGravity = false;
        ProjectileController p = shot.AddComponent<ProjectileController>();
        p.MyClass = kind;
        p.ProjectileSpeed = speed;
        p.MaxFallSpeed = speed;
        p.MaxLiveSeconds = life;
        GameObject hit = TriggerBox(shot, "HitBox", Vector3.zero, new Vector3(0.5f, 0.5f, 1f));
        p.myHitBox = hit.AddComponent<ReactionAlone>();
        p.myHitBox.TagToReact = "hurtBoxRandall";
        Resources.Add(kind.ToString(), Engine.MakePrefab(shot));
    }

    static List<ProjectileController> Flying()
    {
        List<ProjectileController> list = new List<ProjectileController>();
        foreach (ProjectileController p in Object.FindObjectsOfType<ProjectileController>()) list.Add(p);
        return list;
    }

    [Fact]
    public void E5_IdleGunnerStopsFacesTheHeroAndFiresABurst()
    {
        EnemyControllerBasico bot = Spawn(-6f, 4f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            ProjectileAsset(ProjectileClass.ProyectilEnemigoVolador, 8f, 3f);
            foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(b.GetComponentInChildren<randallCharacterController>(), n, 3, 3, 6, Rig.Reaction(1f));
            BehaviourSystem ai = b.GetComponent<BehaviourSystem>();
            ai.PuedeDispararIdle = true;
            ai.accionParaDisparar = InputAction.JabButton;
            GunCannon gun = b.gameObject.AddComponent<GunCannon>();
            gun.cProjectile = ProjectileClass.ProyectilEnemigoVolador;
            EnemigoMelee_Cannon cannon = b.gameObject.AddComponent<EnemigoMelee_Cannon>();
            cannon.ProjectilesInBurst = 3;
            cannon.TimeBetweenShot = 0.2f;
            cannon.GunPositionOnMesh = Child(b.gameObject, "Boca", new Vector3(-0.5f, 1.5f, 0f));
        });
        // The gun waits 3 to 5 s of standing, then the burst: three shots 0.2 s apart.
        for (int i = 0; i < 300 && Flying().Count == 0; i++) Engine.Step();
        Assert.True(bot.BehaviourComponent.ShootingGun);
        Engine.Step(30);
        List<ProjectileController> shots = Flying();
        Assert.Equal(3, shots.Count);
        foreach (ProjectileController p in shots)
        {
            Assert.True(p.GetComponent<Rigidbody>().velocity.x < -5f);
            Assert.True(p.transform.position.x < 4f);
        }
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E6_ShotFliesTimesOutReturnsToThePoolAndIsReused()
    {
        GunCannon gun = null;
        Spawn(-20f, 4f, AwarenessLevel.Idle, (b, wave) =>
        {
            ProjectileAsset(ProjectileClass.ProyectilEnemigoVolador, 10f, 0.5f);
            gun = b.gameObject.AddComponent<GunCannon>();
            gun.cProjectile = ProjectileClass.ProyectilEnemigoVolador;
        });
        gun.ShootWeapon(-90f);
        Engine.Step(10);
        ProjectileController shot = Flying()[0];
        // Angle -90 is straight left; the hit box keeps the size its asset gives it.
        Assert.True(shot.GetComponent<Rigidbody>().velocity.x < -9f);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1f), shot.myHitBox.transform.localScale);
        float x = shot.transform.position.x;
        Engine.Step(5);
        Assert.True(shot.transform.position.x < x - 0.5f);

        Engine.Step(25);
        Assert.False(shot.gameObject.activeSelf);
        Assert.Contains(shot, EncounterController.Instance.ProjectilePoolCollection);
        gun.ShootWeapon(90f);
        Engine.Step(5);
        Assert.True(shot.gameObject.activeSelf);
        Assert.True(shot.GetComponent<Rigidbody>().velocity.x > 9f);
        Assert.Empty(EncounterController.Instance.ProjectilePoolCollection);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E11_OnceTheHeroIsSeenTheExternalSensorSwitchesTheEnemysProfileAndSensors()
    {
        BotSensorExterno externo = null;
        PerfilPrefab_Busqueda hunt = null;
        EnemyControllerBasico bot = Spawn(-2f, 4f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            PerfilPrefab_Busqueda search = SearchProfile();
            wave.PerfilPrefabBusqueda = search;
            hunt = Object.Instantiate(search);
            hunt.CambiarValoresBusqueda = true;
            hunt.LimiteAreaBusquedaInterna = 1.5f;
            PerfilPrefab_SearchAndAttack profile = new GameObject("PerfilExterno").AddComponent<PerfilPrefab_SearchAndAttack>();
            profile.TipoDeEnemigosAfectados = new List<EnemyClass> { EnemyClass.EnemigoChango };
            profile.BUSQUEDA = hunt;
            ObjetoPerfilAtaque jab = JabSensor(b, 2f);
            jab.CrearYSobreescribirTrigger = true;
            profile.ColeccionPerfiles = new List<ObjetoPerfilAtaque> { jab };
            externo = new GameObject("SensorExterno").AddComponent<BotSensorExterno>();
            externo.ActivarRandallVisto = true;
            externo.Perfiles_Prefab = new List<PerfilPrefab_SearchAndAttack> { profile };
        });
        Assert.Empty(bot.ProximitySensorCollection);
        for (int i = 0; i < 50 && externo.gameObject.activeSelf; i++) Engine.Step();
        Assert.True(EncounterController.Instance.currentEncounterObject.RandallVisto);
        Assert.False(externo.gameObject.activeSelf);
        Assert.Equal(1.5f, bot.BehaviourComponent.LimiteAreaBusquedaInterna);
        BotSensorProximity sensor = Assert.Single(bot.ProximitySensorCollection);
        Assert.Equal(sensorTypeEnumeration.FirstRange, sensor.SensorType);
        Assert.Same(bot.SensorAnchor, sensor.transform.parent);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E10_EnemyBumpingIntoAnotherOfAListedClassRunsItsHostileProfile()
    {
        EnemyControllerBasico other = null;
        BotSensorHostileDetector detector = null;
        EnemyControllerBasico bot = Spawn(-30f, 4f, AwarenessLevel.EnemyActive, (b, wave) =>
        {
            other = Rig.Enemy(2.8f, "Otro");
            other.MyClass = EnemyClass.EnemigoChango;
            Host.Child(other.GetComponentInChildren<randallCharacterController>()._randall, "ProximitySensor");
            detector = TriggerBox(b.gameObject, "DetectorHostil", new Vector3(-1f, 1.5f, 0f), new Vector3(2f, 2f, 1f)).AddComponent<BotSensorHostileDetector>();
            detector.botController = b;
            detector.DetectarEnemigosDeTipo = new List<EnemyClass> { EnemyClass.EnemigoChango };
            // Its hostile profile: back off to the right.
            b.GetComponent<BehaviourSystem>().AccionesPerfilEmergenteHostil = new List<PerfilAccionMovimiento> { Perfil(InputAction.AxisMovementRight, 0.3f) };
        });
        Summon(other, new EnemyInWaveObject { MyClass = EnemyClass.EnemigoChango, StartingState = AwarenessLevel.EnemyActive, StartingHealth = 10f,
            ColeccionPerfiles = new List<ObjetoPerfilAtaque>(), SpawnPoint = other.transform });
        bool paired = false, immune = false, backedOff = false;
        for (int i = 0; i < 60; i++)
        {
            paired |= bot.BehaviourComponent.HostileInRange;
            backedOff |= bot.bodyController.direction == 1f;
            immune |= other.BehaviourComponent.HostileInRangeInmune && !other.BehaviourComponent.HostileInRange;
            Engine.Step();
        }
        // The pair is made (the partner immune), and the hostile profile turns it away to the right,
        // though the hero is on its left.
        Assert.True(paired && immune && backedOff);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void E12_LaserDronePatrolsSpotsTheHeroKillsHimAndGoesBack()
    {
        BehaviorControlLaserEnemy drone = null;
        Rig.Hero(-8f, () =>
        {
            // The drone's prefab: the moving body, the animation with its laser, and the laser's
            // hit and perception boxes three levels under the drone.
            Rig.Box("Cornisa", new Vector3(-8f, 2.5f, 0f), new Vector3(3f, 1f, 4f));
            Rig.Cc.gameObject.AddComponent<audiosLista>();
            GameObject death = Engine.MakePrefab(new GameObject("MuerteAnim"));
            Object.FindObjectOfType<GameController>().DeathRespawnCollection.Add(new RandallDeathRespawnAnimObject { DeathAnimation = death, RespawnAnimation = death });
            GameObject root = new GameObject("DronLaser");
            root.transform.position = new Vector3(-10f, 0f, 0f);
            GameObject cuerpo = Child(root, "Cuerpo", new Vector3(0f, 0.5f, 0f));
            cuerpo.AddComponent<Rigidbody>().useGravity = false;
            GameObject anim = Child(root, "Animacion", new Vector3(0f, 0.5f, 0f));
            Child(anim, "ModelAnimation", Vector3.zero).AddComponent<Animator>();
            GameObject laser = Child(anim, "LaserEmition", Vector3.zero);
            laser.AddComponent<Rayo>();
            GameObject hit = TriggerBox(laser, "Danio", new Vector3(0f, 2.5f, 0f), new Vector3(0.5f, 6f, 1f));
            hit.AddComponent<KillAndRespawn>();
            GameObject hit2 = TriggerBox(laser, "Cortina", new Vector3(0f, 2.5f, 0f), new Vector3(0.5f, 6f, 1f));
            hit2.AddComponent<KillAndRespawn>();
            GameObject seen = TriggerBox(laser, "Percepcion", Vector3.zero, Vector3.one);
            seen.AddComponent<PerceptionLaserEnemy>();
            MoveControlLaserEnemy move = root.AddComponent<MoveControlLaserEnemy>();
            move.PosicionCuerpo = AnchorPosition.OnTheGround;
            move.direccionHorizontalInicial = HeadingState.HeadingLeft;
            move.distanciaBuscarFinPiso = 1f;
            move.distanciaBuscarPared = 1f;
            move.factorRayoPared = 1f;
            drone = root.AddComponent<BehaviorControlLaserEnemy>();
            drone.myHitBox = hit;
            drone.myHitBox2 = hit2;
            drone.myPerceptionBox = seen;
            drone.SecondsIdleOnLimit = 0.2f;
            drone.MaxTurnFrames = 5;
            drone.SecondsAlerta = 0.3f;
            drone.TiempoTotalBusqueda = 2f;
            drone.PatrullajeLimite1 = 3f;
            drone.PatrullajeLimite2 = 3f;
            drone.MaxSpeedPatrullaje = 3f;
            drone.AccelerationPatrullaje = 10f;
            drone.DecelerationPatrullaje = 5f;
            drone.AccelerationFactorPatrullaje = 1f;
            drone.MaxSpeedSearch = 6f;
            drone.AccelerationSearch = 20f;
            drone.DecelerationSearch = 5f;
            drone.AccelerationFactorSearch = 1f;
        });
        // The hero waits on a ledge above the drone's floor, where only its upward beam reaches.
        Rig.Cc.transform.position = new Vector3(-8f, 3.1f, 0f);
        MoveControlLaserEnemy mover = drone.MovementController;
        Transform body = mover.MyBody.transform;

        // Patrol: left to its limit at -13, a wait and a turn, then right; the laser stays off.
        float minX = 0f;
        bool turned = false;
        for (int i = 0; i < 150 && !drone.RandallDetected; i++)
        {
            Engine.Step();
            minX = Mathf.Min(minX, body.position.x);
            turned |= mover.DireccionHorizontal == HeadingState.HeadingRight;
        }
        Assert.True(minX <= -13f && minX > -14.5f);
        Assert.True(turned);
        Assert.False(drone.myHitBox.activeSelf);

        // The beam's perception box sweeps over the hero on the ledge: he is spotted, the drone
        // brakes through the alert, then the laser comes on and kills him.
        for (int i = 0; i < 300 && !drone.RandallDetected; i++) Engine.Step();
        Assert.True(drone.RandallDetected);
        Assert.False(drone.myPerceptionBox.activeSelf);
        for (int i = 0; i < 50 && !GameController.Instance.RandallWasKilledByEnvironment; i++) Engine.Step();
        Assert.True(GameController.Instance.RandallWasKilledByEnvironment);

        // The kill ends the hunt: after the alert the laser goes off and the drone rolls back to
        // where it started, then patrols with its perception on again.
        Engine.Step(20);
        Assert.False(drone.myHitBox.activeSelf || drone.myHitBox2.activeSelf);
        Assert.False(drone.RandallDetected);
        Assert.True(mover.MovingToOriginalPosition);
        for (int i = 0; i < 200 && !drone.myPerceptionBox.activeSelf; i++) Engine.Step();
        Assert.True(drone.myPerceptionBox.activeSelf);
        Assert.Null(Engine.LastException);
    }
}
