using UnityEngine;

/// <summary>
/// Builds a world without the start through the start's level (Host.Level), and plain enemy bodies the way an enemy
/// prefab holds them (scenes and prefabs are not in the project). The game's own classes do the rest.
/// </summary>
public static class Rig
{
    /// <summary>The hero (named "RandallCC"), made by the last <see cref="Hero"/>.</summary>
    public static randallCharacterController Cc;

    /// <summary>Where the hero's level saves: one folder for this test run, shared by its tests.</summary>
    public static readonly string SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rig-save-" + System.Environment.ProcessId);

    /// <summary>
    /// A fresh world with the hero standing at (x, y) (the level's spawn point): Host's level (a floor box, top at y 0,
    /// from -40 to 40, the camera, the controllers around the hero) with what the start scene keeps across scenes, and
    /// its startup finished. Extra scene objects can be made in <paramref name="scene"/>; they exist before the first
    /// Awake, as in a scene file.
    /// </summary>
    public static randallCharacterController Hero(float x = 0f, System.Action scene = null, float y = 0f)
    {
        Host.Reset();
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        PlayerPrefs.Reload();
        MainSceneController.RestartObject();
        Engine.LoadObjects(() =>
        {
            // What the start scene keeps across scenes: the game instance with its play time (its save is not loaded
            // here), the level data, the cinematics frame, the map, the shop and the quests.
            GameObject game = new GameObject("RandallGame");
            game.AddComponent<RandallGame>().enabled = false;
            game.AddComponent<TimeMeasure>();
            Host.LevelData();
            new GameObject("Cinematics").AddComponent<CinematicFrame>();
            Host.GameMap();
            Host.ShopAndQuests();
            Cc = Host.Level(x, y);
            if (scene != null) scene();
        });
        // A new save, as the start makes when it finds none (not written here): the hero's data for the level's start.
        RandallGame.Instance.InitializeSaveObject(RandallGame.Instance.GetComponent<RandallSaveComponent>().CreateNewGameData());
        for (int i = 0; i < 300 && !MainSceneController.HasFinishedStartup; i++) Engine.Step();
        Engine.Step(10);
        return Cc;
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
            Host.Gauge(signs, "MindControlBar", 100f);
            bot = root.AddComponent<EnemyControllerBasico>();
            bot.SenialeticaMareo = Host.Child(signs, "Mareo");
            root.AddComponent<BehaviourSystem>();
            InputControlObject input = root.AddComponent<InputControlObject>();

            GameObject body = Host.Child(root, name + "CC");
            Host.Body(body);
            randallCharacterController enemy = body.AddComponent<randallCharacterController>();
            enemy.MaxSpeed = 6f;
            enemy.IObj = input;
            input.randallCC = enemy;
            enemy._randall = Host.Child(root, "Visual");
            Host.Gauge(enemy._randall, "LifeBar", life);
            enemy.LifeGauge = enemy._randall.transform.Find("LifeBar").GetComponent<Barra>();
            enemy.MentalGauge = Host.Gauge(enemy._randall, "MentalBar", 3f);
            enemy.anim = Host.Child(enemy._randall, "anim").AddComponent<Animator>();
            GameObject boxes = Host.Child(enemy._randall, "Boxes");
            enemy.triggerHitBox = Host.Trigger(boxes, "HitBox");
            enemy.triggerHitBox.AddComponent<hitBox_a_randall>().TagToReact = "hurtBoxRandall";
            enemy.myHurtBox = Host.Trigger(boxes, "HurtBox");
            enemy.myHurtBox.tag = "EnemyHurtBox";
            enemy.myHurtBox.transform.localScale = new Vector3(1.2f, 3f, 1f);
            enemy.myHurtBox.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            enemy.myHurtBox.AddComponent<hurtBox_a_randall>().AnimasHurtBox = new RandallHurtBox[0];
            enemy.hitterLedge = Host.Trigger(boxes, "HitterLedge");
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

    /// <summary>A plain stun reaction (Face1) with the given damage; bounces (if any) throw the target up.</summary>
    public static PeleaReacciones.reactionObject Reaction(float damage = 1f, params PeleaReacciones.BounceReaction[] bounces)
    {
        return Host.Reaction(damage, bounces);
    }

    /// <summary>A solid box (a floor, wall or ledge is told by its name), centred at pos.</summary>
    /// <summary>A speech bubble as its prefab holds it: a "Bubble" with its "Text", moved by its ConversationBubble.</summary>
    public static DialogController Bubble()
    {
        GameObject box = new GameObject("Bubble", typeof(RectTransform));
        Host.Child(box, "Text").AddComponent<UnityEngine.UI.Text>();
        box.AddComponent<ConversationBubble>().rectTransform = (RectTransform)box.transform;
        return box.AddComponent<DialogController>();
    }

    public static GameObject Box(string name, Vector3 pos, Vector3 size)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>Holds the given keys for n frames, then lets them go.</summary>
    public static void Hold(int frames, params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Engine.Step(frames);
        foreach (KeyCode k in keys) Input.SetKey(k, false);
    }
}
