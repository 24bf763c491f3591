using UnityEngine;

/// <summary>
/// Makes the hero's object tree the way its prefab and the level scene hold it (scenes and prefabs are not in the
/// project), and plain enemy bodies the way an enemy prefab holds them. The game's own classes do the rest.
/// </summary>
public static class Rig
{
    /// <summary>The hero (named "RandallCC"), made by the last <see cref="Hero"/>.</summary>
    public static randallCharacterController Cc;

    /// <summary>Where the hero's level saves: one folder for this test run, shared by its tests.</summary>
    public static readonly string SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rig-save-" + System.Environment.ProcessId);

    /// <summary>
    /// A fresh world with the hero standing at (x, y) (the level's spawn point) and a floor box (top at y 0) from -40 to 40, the camera, the
    /// controllers around the hero, and startup finished. Extra scene objects can be made in <paramref name="scene"/>;
    /// they exist before the first Awake, as in a scene file.
    /// </summary>
    public static randallCharacterController Hero(float x = 0f, System.Action scene = null, float y = 0f)
    {
        Engine.Reset();
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        PlayerPrefs.Reload();
        MainSceneController.RestartObject();
        // The project's physics settings: the pass-through layer ignores one-way platforms.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("subidaCC"), LayerMask.NameToLayer("Background"));
        Engine.LoadObjects(() =>
        {
            Box("Piso", new Vector3(0f, -0.5f, 0f), new Vector3(80f, 1f, 4f));
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.transform.position = new Vector3(x, 0f, -10f);
            cam.AddComponent<Camera>();
            CameraSmoothFollow2D follow = cam.AddComponent<CameraSmoothFollow2D>();
            Host.Wire(follow);
            foreach (string t in new[] { "trigerActiveRigth", "trigerActiveLeft", "trigerActiveUP", "trigerActiveDOWN" })
                Host.Set(follow, t, Host.Child(cam, t).transform);
            cam.AddComponent<AgitarCamara>();
            GameObject spawn = new GameObject("SpawnPoint");
            spawn.transform.position = new Vector3(x, y, 0f);
            spawn.AddComponent<RandallSpawnPoint>();
            new GameObject("bordesMuestraOculta");
            new GameObject("RandallLevelData").AddComponent<RandallLevelData>();
            new GameObject("PoolFX").AddComponent<PoolFXManager>();
            Map();
            Hud();
            new GameObject("Arte").AddComponent<SortingLayersEnum>();
            new GameObject("MainSceneController").AddComponent<MainSceneController>();
            new GameObject("RandallGame").AddComponent<RandallGame>().enabled = false; // kept from the start scene: no save load here
            new GameObject("Cinematics").AddComponent<CinematicFrame>(); // kept from the start scene: the save reads it
            new GameObject("Rooms").AddComponent<RoomsSystem>();
            GameController game = new GameObject("GameController").AddComponent<GameController>();
            foreach (DeathType death in System.Enum.GetValues(typeof(DeathType)))
                game.DeathRespawnCollection.Add(new RandallDeathRespawnAnimObject { TipoMuerte = death, DeathAnimation = Effect("Death" + death), RespawnAnimation = Effect("Respawn" + death) });
            GameObject encounters = new GameObject("EncounterController");
            encounters.transform.position = new Vector3(0f, -100f, 0f);
            encounters.AddComponent<EncounterController>().enabled = false; // its pool loading needs the level's HUD and data

            GameObject container = new GameObject("RandallContainer");
            randallObjectCollection objs = container.AddComponent<randallObjectCollection>();
            GameObject hero = Host.Child(container, "RandallCC");
            hero.transform.position = new Vector3(x, y, 0f);
            Cc = HeroBody(hero);
            objs._randall = Host.Child(container, "Randall");
            objs._randall.tag = "Randall";
            Host.Child(objs._randall, "followPoint");
            objs.anim = Host.Child(objs._randall, "anim").AddComponent<Animator>();
            GameObject boxes = Host.Child(objs._randall, "Boxes");
            boxes.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            objs.triggerHitBox = Trigger(boxes, "HitBox");
            objs.triggerHitBox.AddComponent<hitBox_a_randall>().TagToReact = "EnemyHurtBox";
            objs.myHurtBox = Trigger(boxes, "HurtBox");
            objs.myHurtBox.tag = "hurtBoxRandall";
            objs.myHurtBox.AddComponent<hurtBox_a_randall>().AnimasHurtBox = new RandallHurtBox[7];
            objs.hitterLedge = Trigger(objs._randall, "HitterLedge");
            objs.hitterLedge.AddComponent<hitterLedgeScript>();
            objs.hitterWall = Trigger(objs._randall, "HitterWall");
            objs.hitterWall.AddComponent<hitterWallScript>();
            objs.hitterInteraccionFisica = Trigger(objs._randall, "HitterInteraccionFisica");
            objs.hitterInteraccionFisica.AddComponent<hitBoxInteraccionFisica>();
            objs.triggerHitBoxPound = Trigger(objs._randall, "HitBoxPound");
            objs.triggerHitBoxPound.AddComponent<hitBox_Pound_randall>();
            objs.LifeGauge = Gauge(container, "LifeGauge", 10f);
            objs._mentalGauge = Gauge(container, "MentalGauge", 3f);

            GameObject control = new GameObject("RandallControl");
            Cc.IObj = control.AddComponent<InputControlObject>();
            Cc.IObj.randallCC = Cc;
            RandallController rc = control.AddComponent<RandallController>();
            rc.randallCC = Cc;
            rc.randallCCGO = Engine.MakePrefab(new GameObject("RandallCC"));
            HeroBody(rc.randallCCGO);
            GameObject fade = new GameObject("Fade");
            MeshCollection screen = fade.AddComponent<MeshCollection>();
            screen.renderers.Add(fade.AddComponent<MeshRenderer>());
            Host.Set(fade.AddComponent<Fade>(), "meshCollection", screen);
            if (scene != null) scene();
        });
        Host.Set(EncounterController.Instance, "_cameraShakeController", Object.FindObjectOfType<AgitarCamara>());
        RandallHUDFrame.Instance.ObjetoBarras.ShowCanvas(); // as the encounter controller does when the level starts
        Engine.Step();
        MainSceneController.SearchObjects(); // as the level loader does once the scene is in
        Engine.Step(10);
        return Cc;
    }

    // A death or respawn animation prefab; its animation events are RespawnAnimatorControl's methods.
    static GameObject Effect(string name)
    {
        GameObject effect = Engine.MakePrefab(new GameObject(name));
        effect.AddComponent<Animator>();
        effect.AddComponent<RespawnAnimatorControl>();
        return effect;
    }

    // The hero prefab "RandallCC": its body, fighting data and inspector values.
    static randallCharacterController HeroBody(GameObject hero)
    {
        hero.tag = "RandallCC";
        hero.transform.localScale = new Vector3(1f, 3.074f, 1f);
        CharacterController cc = hero.AddComponent<CharacterController>();
        cc.center = new Vector3(0f, 0.5f, 0f);
        cc.height = 1f;
        cc.radius = 0.4f;
        hero.AddComponent<PeleaReacciones>();
        Reacting(hero.AddComponent<Reacciones>());
        hero.AddComponent<audiosLista>();
        randallCharacterController body = hero.AddComponent<randallCharacterController>();
        body.MaxSpeed = 10f;
        body.Acceleration = body.AccelerationRun;
        body.Deceleration = body.DecelerationRun;
        body.ReactionDead = Reaction(0f);
        return body;
    }

    /// <summary>
    /// A plain enemy body at x, as an enemy prefab holds it: the root "name" (EnemyControllerBasico, BehaviourSystem and
    /// the InputControlObject its body reads) with the SetLuz/Senialetica signs, and under it the body (a
    /// randallCharacterController that LinkRandallEngine marks as an enemy) with its visual, life bar, hit box and hurt
    /// box (tagged "EnemyHurtBox", three levels under the root). The body joins the encounter's enemy lists. Works
    /// inside or outside the scene action of <see cref="Hero"/>.
    /// </summary>
    public static EnemyControllerBasico Enemy(float x, string name = "Enemigo", float life = 10f)
    {
        EnemyControllerBasico bot = null;
        Engine.LoadObjects(() =>
        {
            GameObject root = new GameObject(name);
            root.transform.position = new Vector3(x, 0f, 0f);
            GameObject signs = Host.Child(Host.Child(root, "SetLuz"), "Senialetica");
            Gauge(signs, "MindControlBar", 100f);
            bot = root.AddComponent<EnemyControllerBasico>();
            bot.SenialeticaMareo = Host.Child(signs, "Mareo");
            root.AddComponent<BehaviourSystem>();
            InputControlObject input = root.AddComponent<InputControlObject>();

            GameObject body = Host.Child(root, name + "CC");
            body.transform.localScale = new Vector3(1f, 3.074f, 1f);
            CharacterController cc = body.AddComponent<CharacterController>();
            cc.center = new Vector3(0f, 0.5f, 0f);
            cc.height = 1f;
            cc.radius = 0.4f;
            body.AddComponent<PeleaReacciones>();
            Reacting(body.AddComponent<Reacciones>());
            randallCharacterController enemy = body.AddComponent<randallCharacterController>();
            enemy.MaxSpeed = 6f;
            enemy.IObj = input;
            input.randallCC = enemy;
            enemy._randall = Host.Child(root, "Visual");
            Gauge(enemy._randall, "LifeBar", life);
            enemy.LifeGauge = enemy._randall.transform.Find("LifeBar").GetComponent<Barra>();
            enemy.MentalGauge = Gauge(enemy._randall, "MentalBar", 3f);
            enemy.anim = Host.Child(enemy._randall, "anim").AddComponent<Animator>();
            GameObject boxes = Host.Child(enemy._randall, "Boxes");
            enemy.triggerHitBox = Trigger(boxes, "HitBox");
            enemy.triggerHitBox.AddComponent<hitBox_a_randall>().TagToReact = "hurtBoxRandall";
            enemy.myHurtBox = Trigger(boxes, "HurtBox");
            enemy.myHurtBox.tag = "EnemyHurtBox";
            enemy.myHurtBox.transform.localScale = new Vector3(1.2f, 3f, 1f);
            enemy.myHurtBox.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            enemy.myHurtBox.AddComponent<hurtBox_a_randall>().AnimasHurtBox = new RandallHurtBox[0];
            enemy.hitterLedge = Trigger(boxes, "HitterLedge");
            enemy.hitterLedge.AddComponent<hitterLedgeScript>();

            EncounterController encounters = Object.FindObjectOfType<EncounterController>();
            if (encounters != null)
            {
                encounters._enemyCollection.Add(root);
                encounters._enemyControllerCollection.Add(enemy);
            }
        });
        return bot;
    }

    // The gameplay HUD (bars, hit counter, enemy bar) the hero's fight reports to.
    static void Hud()
    {
        GameObject hud = new GameObject("HUD");
        RandallCharBarMenu bars = Host.Canvas(hud, "CharBars").AddComponent<RandallCharBarMenu>();
        bars.hitCounter = Host.Child(hud, "HitCounter").AddComponent<RandallHitCounter>();
        Host.Wire(bars.hitCounter);
        bars.hitCounter.num0 = Host.Child(bars.hitCounter.gameObject, "num0").AddComponent<RandallHitCounterNumber>();
        bars.hitCounter.num1 = Host.Child(bars.hitCounter.gameObject, "num1").AddComponent<RandallHitCounterNumber>();
        foreach (string n in new[] { "lifeBar", "mentalBar", "posesionBar" })
            Host.Set(bars, n, Host.Child(bars.gameObject, n).AddComponent<RandallBaseBar>());
        bars.enemyBar = Host.Child(hud, "EnemyBar").AddComponent<RandallEnemyBar>();
        foreach (string n in new[] { "mainEnemyBar", "secondaryEnemyBar" })
        {
            GameObject bar = Host.Child(bars.enemyBar.gameObject, n);
            bar.AddComponent<RectTransform>();
            Host.Set(bars.enemyBar, n, bar.AddComponent<RandallContinuousBarIcon>());
        }
        hud.AddComponent<RandallHUDFrame>();
    }

    // The game map the start scene keeps (the hero asks it whether he stands on a teleporter).
    static void Map()
    {
        GameObject map = new GameObject("GameMap");
        GameObject mapCamera = Host.Child(map, "MapCamera");
        mapCamera.AddComponent<Camera>().orthographic = true;
        mapCamera.AddComponent<GameMapCamera>();
        Host.Child(map, "RandallIcon").AddComponent<GameMapRandallIcon>();
        GameMapController controller = map.AddComponent<GameMapController>();
        Host.Set(controller, "simpleMapCanvas", Host.Canvas(map, "SimpleMap").AddComponent<GameMapUISimple>());
        Host.Set(controller, "globalMapCanvas", Host.Canvas(map, "GlobalMap").AddComponent<GameMapUIGlobal>());
        GameMapUITeleportList teleports = Host.Canvas(map, "TeleportList").AddComponent<GameMapUITeleportList>();
        Host.Set(controller, "teleportListCanvas", teleports);
        Host.Set(teleports, "contentPanel", Host.Child(teleports.gameObject, "Content"));
        Host.Set(teleports, "scrollPanel", teleports.gameObject.AddComponent<UnityEngine.UI.ScrollRect>());
        GameObject teleportItem = Engine.MakePrefab(new GameObject("TeleportItem"));
        teleportItem.AddComponent<GameMapUITeleportItem>();
        Host.Set(teleports, "teleportItemPrefab", teleportItem);
    }

    /// <summary>
    /// Adds a move to the body's PeleaReacciones, as its prefab lists them: startup/active/recovery in frames (60 a
    /// second, the animation rate), a hit box of 2x2 one unit in front at chest height, and one reaction for targets
    /// on the ground and in the air (with reaction.bounceReaction set the target is knocked into the air).
    /// </summary>
    public static PeleaReacciones.ClassGolpe Move(randallCharacterController body, string name, int startup = 3, int active = 3, int recovery = 6,
        PeleaReacciones.reactionObject reaction = null)
    {
        PeleaReacciones.ClassGolpe move = new PeleaReacciones.ClassGolpe { NAME = name, WHIFF_CANCEL = true, CATEGORIA = 1 };
        move._FaseStartup = new PeleaReacciones.FaseStartup { frameS = startup, timeS = startup / 60f, FXFase = "", Audio = "" };
        move._FaseActive = new PeleaReacciones.FaseActive { frameA = active, timeA = active / 60f, FXFase = "", Audio = "" };
        move._FaseRecovery = new PeleaReacciones.FaseRecovery { frameR = recovery, timeR = recovery / 60f, FXFase = "", Audio = "" };
        move._FaseRecoveryOk = new PeleaReacciones.FaseRecoveryGrabOK();
        move._FaseRecoveryFail = new PeleaReacciones.FaseRecoveryGrabFail();
        move.frameRangeInvencible = new PeleaReacciones.objInvencible[0];
        move.frameRangeMoves = new PeleaReacciones.objDesplzamiento[0];
        move.frameRangeImpulse = new PeleaReacciones.objDesplzamientoVertical();
        move.HIT_BOX = new[] { new PeleaReacciones.HitBox { hitBoxPosition = new Vector2(1f, 1.5f), hitBoxScale = new Vector2(2f, 2f) } };
        reaction = reaction ?? Reaction();
        PeleaReacciones.reactionObject air = (PeleaReacciones.reactionObject)typeof(PeleaReacciones.reactionObject)
            .GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(reaction, null);
        reaction.TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Ground;
        air.TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Air;
        move.reacciones = new[] { reaction, air };
        move.fx = "";
        move.AudioGolpeEfectivo = "";
        body.GetComponent<PeleaReacciones>().GolpesObj.Add(move);
        return move;
    }

    // The reaction animations a body plays when hit (frames of its four phases).
    static void Reacting(Reacciones reactions)
    {
        foreach (Reacciones.reaccionName n in new[] { Reacciones.reaccionName.Face1, Reacciones.reaccionName.Mental })
            reactions.ReaccionObj.Add(new Reacciones.ClassReaccion { name = n, id = reactions.ReaccionObj.Count, Fase1 = 3, Fase2 = 3, Fase3 = 3, Fase4 = 3 });
    }

    /// <summary>A plain stun reaction (Face1) with the given damage; bounces (if any) throw the target up.</summary>
    public static PeleaReacciones.reactionObject Reaction(float damage = 1f, params PeleaReacciones.BounceReaction[] bounces)
    {
        return new PeleaReacciones.reactionObject
        {
            TypeReaccion = bounces.Length > 0 ? PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown : PeleaReacciones.reactionObject.ReaacionType.Stunt_Regular,
            reaccionAnima = Reacciones.reaccionName.Face1, Damage = damage, Stun = 0.2f, HitStopTime = 0.05f, MoveXVel = 5f, MoveXPercent = 1f,
            bounceReaction = bounces, AudioHitEfectivo = "", TimeReboteWait = 0.1f, LoopAnimaTime = 0.1f, RecoveryAnimaTime = 0.1f,
        };
    }

    /// <summary>A solid box (a floor, wall or ledge is told by its name), centred at pos.</summary>
    public static GameObject Box(string name, Vector3 pos, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static GameObject Trigger(GameObject parent, string name)
    {
        GameObject go = Host.Child(parent, name);
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static Barra Gauge(GameObject parent, string name, float max)
    {
        Barra bar = Host.Child(parent, name).AddComponent<Barra>();
        bar.MaxValue = max;
        bar.ShowGraphicRepresentation = false;
        return bar;
    }

    /// <summary>Holds the given keys for n frames, then lets them go.</summary>
    public static void Hold(int frames, params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Engine.Step(frames);
        foreach (KeyCode k in keys) Input.SetKey(k, false);
    }
}
