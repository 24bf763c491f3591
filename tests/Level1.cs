/*
 * Builds small level scenes out of plain GameObjects and checks, step by step, how encounters,
 * environmental hazards, a trap switch and moving platforms behave. Obj and Box assemble
 * hierarchies and colliders, World and Encounter set up the starting scene, and WalkRightTo,
 * Spawned and ClearEncounter advance Engine until a condition holds, each with a frame cap. Values
 * are read back through the same component fields the scene was built with, so positions, sizes
 * and timings set in the builders are the numbers the asserts expect. Every test ends by asserting
 * that Engine recorded no exception.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs L1-L11: encounters, hazards, traps and the moving platform.
public class Level1Tests
{
    static GameObject Obj(string name, Vector3 pos, GameObject parent = null)
    {
        // The name is what the tests later use to find objects, through GameObject.Find or through
        // the fields that hold them.
        GameObject go = new GameObject(name);
        // Passing false keeps the local transform values, and localPosition is set next, so pos is
        // always relative to the parent, or to the world when there is no parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = pos;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        // Only size and the trigger flag are set and the center stays at the object's origin.
        // Trigger boxes act as sensors and damage zones here, and solid ones as walls and floors.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A fresh world with the GameController the hazards poll for the respawn (its Start needs the hero, so it stays off).</summary>
    static GameController World()
    {
        // Everything else a test builds is added after this reset.
        Engine.Reset();
        GameController gc = new GameObject("GameController").AddComponent<GameController>();
        gc.enabled = false;
        return gc;
    }

    /// <summary>
    /// The level with one encounter, the way the level scene holds it: an "EnemigoChango" enemy prefab for the pool, and
    /// the encounter "Encuentro" (tag "EncounterObject") with its spawn points and, under "OtherObjects", the start
    /// trigger (x 2), the doors (x 4 and 20) and the trigger that shuts them (x 6). Waves: one enemy, then two.
    /// </summary>
    internal static EncounterObject Encounter(EncounterPersistance persistance, System.Action scene = null)
    {
        EncounterObject enc = null;
        // The whole encounter is built inside the hero rig's setup callback, so enc is assigned by
        // the closure before Rig.Hero returns.
        Rig.Hero(0f, () =>
        {
            // The prototype enemy gets a child named like its class, with a "ProximitySensor"
            // under it, and its body gets audiosLista and a 0.5 s SecondsToDie before it is turned
            // into a prefab.
            EnemyControllerBasico proto = Rig.Enemy(0f, "EnemigoChango");
            proto.MyClass = EnemyClass.EnemigoChango;
            Obj("ProximitySensor", Vector3.zero, Obj("EnemigoChango", Vector3.zero, proto.gameObject));
            randallCharacterController body = proto.GetComponentInChildren<randallCharacterController>();
            body.gameObject.AddComponent<audiosLista>();
            body.SecondsToDie = 0.5f;
            // The prefab is stored in Resources under the same text as EnemyClass.EnemigoChango.
            // The controller is set to load from resources on the next lines.
            Resources.Add("EnemigoChango", Engine.MakePrefab(proto.gameObject));
            EncounterController ec = Object.FindObjectOfType<EncounterController>();
            ec.usarCargaDesdeRecursos = true;
            // Quantity 2 matches the larger wave, and L1 expects exactly two enemies in the pool.
            // L2 sees one left in the pool while wave 1 runs, and both back after the fight.
            ec.EnemyRequestList.Add(new PreloadedEnemy { RequestedClass = EnemyClass.EnemigoChango, Quantity = 2 });

            GameObject root = Obj("Encuentro", Vector3.zero);
            root.tag = "EncounterObject";
            GameObject spawns = Obj("SpawnPoints", Vector3.zero, root);
            Transform[] points = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                // Spawn i sits at x 12 + 3·i, so spawn 0 is at x 12 and spawn 1 at x 15. These are
                // the positions L2 checks on the spawned enemies.
                points[i] = Obj("Spawn" + i, new Vector3(12 + 3 * i, 0, 0), spawns).transform;
                points[i].gameObject.AddComponent<SpawnPointObject>();
            }
            GameObject other = Obj("OtherObjects", Vector3.zero, root);
            GameObject inOut = Obj("InOutTriggerLeft", new Vector3(2, 0, 0), other);
            inOut.AddComponent<InOutTriggerController>();
            // The start trigger sits under InOutTriggerLeft at x 2, 1.5 up. Its 1×4×1 box covers x
            // 1.5 to 2.5 and y −0.5 to 3.5, so a hero walking along the floor passes through it.
            Box(Obj("StartEncounterTrigger", new Vector3(0, 1.5f, 0), inOut), new Vector3(1, 4, 1), true).gameObject.AddComponent<InitEncounter>();
            // L3 expects this wall to be registered in InvisibleWallCollection and moved to the
            // "Especial" layer.
            Obj("EncounterWall", Vector3.zero, inOut).AddComponent<WallEncounter>();
            // The door trigger is at x 6, between the first door (x 4) and the spawn points.
            // Walking past x 6 is what shuts both doors in L3.
            Box(Obj("triggerInitDoors", new Vector3(6, 1.5f, 0), other), new Vector3(1, 4, 1), true).gameObject.AddComponent<TriggerInitDoors>();
            // Under "OtherObjects" the children are, in order: the in/out trigger, the door
            // trigger, the door at x 4 and the door at x 20. L3 relies on this order when it takes
            // child 3.
            foreach (float x in new[] { 4f, 20f })
            {
                GameObject door = Obj("PuertaEncuentro", new Vector3(x, 0, 0), other);
                EncounterDoorController d = door.AddComponent<EncounterDoorController>();
                // The barrier is 0.5 wide, centered on the door's x, so the first door's barrier
                // spans x 3.75 to 4.25. The hero held left in L3 stops just right of it.
                d.barrera = Box(Obj("barrera", new Vector3(0, 2, 0), door), new Vector3(0.5f, 4, 4), false).gameObject;
                // The wall starts as a unit box. L3 expects it to take the barrier's 0.5×4×4 size
                // when the door is used as a wall.
                d.miPared = Box(Obj("pared", new Vector3(0, 2, 0), door), Vector3.one, false).gameObject;
                d.barreraPiso = Obj("barreraPiso", Vector3.zero, door);
                d.basePiso = Obj("basePiso", Vector3.zero, door);
                d.barreraTecho = Obj("barreraTecho", new Vector3(0, 4, 0), door);
                d.baseTecho = Obj("baseTecho", new Vector3(0, 4, 0), door);
            }
            // The EncounterObject is added only after its SpawnPoints and OtherObjects children
            // exist. L1 checks that it collects its spawn points, doors and triggers.
            enc = root.AddComponent<EncounterObject>();
            enc.Persistance = persistance;
            enc.withMusic = false;
            // Builds one wave from a list of spawn indices. Each enemy is an EnemigoChango that
            // starts Idle, with an empty attack-profile list.
            System.Func<int[], EncounterWaveObject> wave = at =>
            {
                EncounterWaveObject w = new EncounterWaveObject { EnemyList = new List<EnemyInWaveObject>() };
                foreach (int i in at)
                    w.EnemyList.Add(new EnemyInWaveObject { MyClass = EnemyClass.EnemigoChango, SpawnPoint = points[i], StartingState = AwarenessLevel.Idle, ColeccionPerfiles = new List<ObjetoPerfilAtaque>() });
                return w;
            };
            // The single tree holds wave [0] then wave [0, 1]. The second wave reuses spawn 0, so
            // its two enemies stand at x 12 and 15.
            enc.EncounterWaveTree = new List<EncounterWaveTree> { new EncounterWaveTree { EncounterWave = new List<EncounterWaveObject> { wave(new[] { 0 }), wave(new[] { 0, 1 }) } } };
            // The caller's extra scene pieces run last, still inside the rig setup, after the
            // encounter, its doors and its prefab are in place.
            if (scene != null) scene();
        });
        // Both enemy lists are emptied once the scene is built. Spawned and ClearEncounter then
        // count only enemies that appear while the test runs.
        EncounterController.Instance.enemyCollection.Clear();
        EncounterController.Instance.EnemyControllerCollection.Clear();
        return enc;
    }

    [Fact]
    public void L1_EncounterSystemBootsPoolsEnemiesAndNumbersEncounters()
    {
        EncounterObject enc = Encounter(EncounterPersistance.OnceInLevel, () =>
        {
            // A second encounter with empty SpawnPoints and OtherObjects and activeOnStart off. It
            // must still be counted in EncounterCollection.
            GameObject later = Obj("EncuentroLuego", Vector3.zero);
            later.tag = "EncounterObject";
            Obj("SpawnPoints", Vector3.zero, later);
            Obj("OtherObjects", Vector3.zero, later);
            later.AddComponent<EncounterObject>().activeOnStart = false;
        });
        EncounterController ec = EncounterController.Instance;
        // Two pooled enemies, matching the Quantity of 2 requested during setup.
        Assert.Equal(2, ec.EnemyPoolCollection.Count);
        foreach (EnemyStateControllerBase bot in ec.EnemyPoolCollection)
        {
            Assert.False(bot.gameObject.activeSelf);
            // Pooled enemies sit inactive under "anchorEnemigos" with their body named "DUMMY". L2
            // shows the name changes once one is spawned.
            Assert.Equal("DUMMY", bot.body.name);
            Assert.Equal("anchorEnemigos", bot.transform.parent.name);
        }
        Assert.Equal(2, ec.EncounterCollection.Count);
        Assert.Equal(2, enc.SpawnPointCollection.Count);
        Assert.Equal(2, enc.EncounterDoorCollection.Count);
        Assert.Single(enc.TriggerInitDoorCollection);
        Assert.Single(enc.EncounterTriggerCollection);
        Assert.Equal(enc.EncounterId, enc.EncounterTriggerCollection[0].EncounterId);
        // The wave tree ID is derived from the encounter's ID: ID 0 gives 10000, ID 1 gives 20000.
        Assert.Equal((enc.EncounterId + 1) * 10000, enc.EncounterWaveTree[0].WaveTreeID);
        Assert.False(GameObject.Find("EncuentroLuego") != null);     // switched off once numbered
        Assert.Equal(99f, Rig.Cc.LifeGauge.CurrentValue);             // the hero's stats come from the game instance:
        Assert.Equal(99f, Rig.Cc.LifeGauge.CurrentMaxValue);          // a new game's, where his prefab holds 10
        // −1 marks that no encounter is running. The loops in L2 and ClearEncounter wait for this
        // value.
        Assert.Equal(-1, ec.currentEncounter);
        Assert.Null(Engine.LastException);
    }

    /// <summary>Walks the hero right until he passes x (or 200 frames go by).</summary>
    internal static void WalkRightTo(float x)
    {
        // The key is released even when the 200-frame cap is hit first. This method asserts
        // nothing, so callers check the position or state themselves.
        Input.SetKey(KeyCode.RightArrow, true);
        for (int i = 0; i < 200 && Rig.Cc.transform.position.x < x; i++) Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
    }

    /// <summary>Runs frames until the encounter holds n enemies, set up; returns them.</summary>
    static List<EnemyStateControllerBase> Spawned(int n)
    {
        List<GameObject> list = EncounterController.Instance.enemyCollection;
        // Waits up to 300 steps until the list holds exactly n enemies and every one reports
        // EnemigoInicializado. Only the count is asserted afterwards.
        for (int i = 0; i < 300 && (list.Count != n || !list.TrueForAll(e => e.GetComponent<EnemyStateControllerBase>().EnemigoInicializado)); i++) Engine.Step();
        Assert.Equal(n, list.Count);
        // Returns the state controllers in enemyCollection order, which is the order L2 uses to
        // compare x positions.
        return list.ConvertAll(e => e.GetComponent<EnemyStateControllerBase>());
    }

    [Fact]
    public void L2_WavesSpawnInTurnAndTheClearedEncounterGivesItsRewardAndOpensTheDoors()
    {
        GameObject reward = null, pickup = null;
        EncounterObject enc = Encounter(EncounterPersistance.OnceInLevel, () =>
        {
            // The reward starts inactive at x 16 with a child pickup. The only EncounterObject in
            // the scene at this point is the one just built, so FindObjectOfType reaches it.
            reward = Obj("Recompensa", new Vector3(16, 1, 0));
            RemunerationTrigger gift = reward.AddComponent<RemunerationTrigger>();
            gift.objectToSetStatus = pickup = Obj("Pickup", Vector3.zero, reward);
            reward.SetActive(false);
            Object.FindObjectOfType<EncounterObject>().GainedRewardObject.Add(reward);
        });
        EncounterController ec = EncounterController.Instance;
        EncounterDoorController door = enc.EncounterDoorCollection[0];
        // Walking to x 8 crosses the start trigger (x 2) and the door trigger (x 6) but stays
        // short of the first spawn at x 12.
        WalkRightTo(8f);
        // Both the controller and the hero record the started encounter's ID.
        Assert.Equal(enc.EncounterId, ec.currentEncounter);
        Assert.Equal(enc.EncounterId, Rig.Cc.currentEncounterID);

        List<EnemyStateControllerBase> first = Spawned(1);          // wave 1: one enemy at its spawn point
        Assert.True(first[0].gameObject.activeSelf);
        // Checked to one decimal place: the enemy stands at spawn 0.
        Assert.Equal(12f, first[0].body.transform.position.x, 1);
        // The pooled "DUMMY" body is renamed on spawn, here with index 0.
        Assert.Equal("Enemigo_0", first[0].body.name);
        // The spawned enemy carries the wave tree ID derived from the encounter ID.
        Assert.Equal(enc.EncounterWaveTree[0].WaveTreeID, first[0].WaveTreeID);
        Assert.Single(ec.EnemyPoolCollection);

        first[0].Die();
        List<EnemyStateControllerBase> second = Spawned(2);         // the last one died: wave 2
        // Positions are rounded so small offsets after spawning don't matter. The expected 12 and
        // 15 are spawns 0 and 1.
        Assert.Equal(new[] { 12f, 15f }, second.ConvertAll(b => Mathf.Round(b.body.transform.position.x)).ToArray());
        // The doors stay shut and the reward hidden while enemies remain.
        Assert.True(door.barrera.activeSelf);
        Assert.False(reward.activeSelf);

        foreach (EnemyStateControllerBase bot in second) bot.Die();
        // Waits up to 300 steps for the controller to leave the encounter.
        for (int i = 0; i < 300 && ec.currentEncounter != -1; i++) Engine.Step();
        Assert.Equal(-1, ec.currentEncounter);
        Assert.True(reward.activeSelf && pickup.activeSelf);       // the reward comes
        Assert.False(door.barrera.activeSelf);                      // the doors open
        Assert.Equal(2, ec.EnemyPoolCollection.Count);              // the enemies are back in the pool
        Assert.Empty(ec.enemyCollection);
        // OnceInLevel switches off the encounter root itself, while the door checked next is still
        // active in the hierarchy.
        Assert.False(enc.gameObject.activeSelf);                    // once in the level: gone, its doors kept
        Assert.True(door.gameObject.activeInHierarchy);
        Assert.Null(Engine.LastException);
    }

    /// <summary>Kills every enemy the encounter spawns until it ends.</summary>
    internal static void ClearEncounter()
    {
        EncounterController ec = EncounterController.Instance;
        // Keeps killing for up to 600 steps, because a new wave appears only after the previous
        // one has died.
        for (int i = 0; i < 600 && ec.currentEncounter != -1; i++)
        {
            // Iterates over a copy, so the loop stays valid if Die changes enemyCollection.
            // Enemies not yet initialized are left for a later step.
            foreach (GameObject e in ec.enemyCollection.ToArray())
                if (e.GetComponent<EnemyStateControllerBase>().EnemigoInicializado) e.GetComponent<EnemyStateControllerBase>().Die();
            Engine.Step();
        }
        Assert.Equal(-1, ec.currentEncounter);
    }

    [Fact]
    public void L3_DoorsShutBehindTheHeroHoldHimInAndOpenWhenTheFightEnds()
    {
        GameObject shown = null;
        EncounterObject enc = Encounter(EncounterPersistance.AlwaysActive, () =>
        {
            // Child 3 of "OtherObjects" is the door at x 20. Turning it into a wall gives it the
            // "Luz" object, which must show only while the door is open.
            EncounterDoorController exit = GameObject.Find("OtherObjects").transform.GetChild(3).GetComponent<EncounterDoorController>();
            exit.usarComoPared = true;
            exit.ActivateWhenDoorOpens = shown = Obj("Luz", Vector3.zero, exit.gameObject);
        });
        EncounterController ec = EncounterController.Instance;
        EncounterDoorController left = enc.EncounterDoorCollection[0], right = enc.EncounterDoorCollection[1];
        GameObject wall = GameObject.Find("EncounterWall");
        // The wall under the in/out trigger is registered as invisible and put on the "Especial"
        // layer.
        Assert.Contains(wall, ec.InvisibleWallCollection);
        Assert.Equal(LayerMask.NameToLayer("Especial"), wall.layer);
        // Before the fight both doors are open: no barrier on the left door and no wall on the
        // right one.
        Assert.False(left.barrera.activeSelf || right.miPared.activeSelf);
        Assert.True(shown.activeSelf);

        WalkRightTo(7f);                        // past the doors' trigger: both shut
        // The normal door shuts with its barrier active, its collider enabled and its floor piece
        // shown.
        Assert.True(left.barrera.activeSelf && left.barrera.GetComponent<Collider>().enabled && left.barreraPiso.activeSelf);
        Assert.False(left.miPared.activeSelf);
        Assert.True(right.miPared.activeSelf);  // used as a wall: the wall blocks, sized as the barrier
        // A door used as a wall blocks with miPared and leaves its barrier collider off.
        Assert.False(right.barrera.GetComponent<Collider>().enabled);
        Assert.Equal(new Vector3(0.5f, 4, 4), right.miPared.GetComponent<BoxCollider>().size);
        // The light on the exit door goes off while the doors are shut.
        Assert.False(shown.activeSelf);
        Rig.Hold(80, KeyCode.LeftArrow);
        // Held left for 80 steps, the hero ends between x 4.6 and 5. The barrier's right face is
        // at x 4.25, so he stops at it.
        Assert.InRange(Rig.Cc.transform.position.x, 4.6f, 5f);   // stopped at the barrier

        ClearEncounter();
        // Clearing the fight opens both doors again and shows the light again.
        Assert.False(left.barrera.activeSelf || right.miPared.activeSelf);
        Assert.True(shown.activeSelf);
        Rig.Hold(60, KeyCode.LeftArrow);
        // Ending left of x 2 means he went through the first door and back past the start trigger.
        // Walking right afterwards can then start the encounter again.
        Assert.True(Rig.Cc.transform.position.x < 2f);           // out through the open door

        WalkRightTo(7f);                        // always active: it starts again and the doors shut again
        Assert.Equal(enc.EncounterId, ec.currentEncounter);
        Assert.True(left.barrera.activeSelf);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L4_DeathResetsTheEncounterToItsFirstWaveAndAWonBossFightIsKeptInTheGame()
    {
        EncounterObject enc = Encounter(EncounterPersistance.OnceInGame, () =>
        {
            // The hero needs audiosLista here because this test kills him.
            Rig.Cc.gameObject.AddComponent<audiosLista>();
            // The same empty prefab serves as both the death and the respawn animation.
            GameObject death = Engine.MakePrefab(new GameObject("MuerteAnim"));
            Object.FindObjectOfType<GameController>().DeathRespawnCollection.Add(new RandallDeathRespawnAnimObject { DeathAnimation = death, RespawnAnimation = death });
            // The killing box sits at x 10.5, spanning x 10 to 11 and y 0 to 1. WalkRightTo(12)
            // has to cross it, after the door trigger and short of the second door.
            Box(Obj("danio", new Vector3(10.5f, 0.5f, 0)), Vector3.one, true).gameObject.AddComponent<KillAndRespawn>();
            // The checkpoint at the entry remembers this encounter and restarts it after a death.
            RespawnObject checkpoint = Box(Obj("Trigger", Vector3.zero, Obj("Checkpoint", new Vector3(1, 0, 0))), new Vector3(1, 4, 1), true).gameObject.AddComponent<RespawnObject>();
            checkpoint.StartEncounterTrigger = GameObject.Find("StartEncounterTrigger").GetComponent<InitEncounter>();
            checkpoint.RestartEncounter = true;
            // The encounter is marked as a boss fight. L4 checks that the character data records
            // this item only after the encounter has been cleared.
            Object.FindObjectOfType<EncounterObject>().PeleaBoss = RandallCharItems.BossFight_Carcelero;
            new GameObject("AchievementManager").AddComponent<AchievementManager>();   // kept from the start scene
        });
        EncounterController ec = EncounterController.Instance;
        WalkRightTo(7f);
        Spawned(1)[0].Die();
        Spawned(2);                             // second wave on
        // Two more steps let the wave counter settle. Going by the asserts, NextWave is 2 once
        // both waves have started and 1 after only the first.
        Engine.Step(2);
        Assert.Equal(2, enc.EncounterWaveTree[0].NextWave);

        WalkRightTo(12f);                       // into the acid
        Assert.True(GameController.Instance.RandallWasKilledByEnvironment);
        // After the death the doors are open again, although the encounter stays current because
        // the checkpoint restarts it.
        Assert.False(enc.EncounterDoorCollection[0].barrera.activeSelf);
        Assert.Equal(enc.EncounterId, ec.currentEncounter);            // restarted from its first wave
        Spawned(1);
        Engine.Step(2);
        Assert.Equal(1, enc.EncounterWaveTree[0].NextWave);
        // Dying does not count as winning: the item is still missing.
        Assert.False(RandallGame.Instance.CharData.HasItem(RandallCharItems.BossFight_Carcelero));

        ClearEncounter();
        Assert.True(RandallGame.Instance.CharData.HasItem(RandallCharItems.BossFight_Carcelero));
        EncounterObject again = null;           // the level loaded again: the won fight is not there
        // A fresh EncounterObject with the same boss item stands for loading the level again. With
        // the item already held, L4 expects it to be switched off.
        Engine.LoadObjects(() =>
        {
            again = Obj("Encuentro", Vector3.zero).AddComponent<EncounterObject>();
            again.PeleaBoss = RandallCharItems.BossFight_Carcelero;
        });
        Assert.False(again.gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L6_LaserBeamStopsAtTheWallAndBlinks()
    {
        World();
        // The wall's 1-unit-thick box is centered at y 10.5, so its underside is at y 10. That is
        // the beam length, damage scale and end offset the asserts expect.
        Box(Obj("Pared", new Vector3(0, 10.5f, 0)), new Vector3(4, 1, 4), false);
        Rayo rayo = null;
        Transform beam = null, danio = null, end = null;
        Engine.LoadObjects(() =>
        {
            GameObject laser = Obj("Laser", Vector3.zero);
            GameObject graphic = Obj("Grafico", Vector3.zero, laser);
            beam = Obj("ObjetoEscalable", Vector3.zero, graphic).transform;
            danio = Obj("danio", Vector3.zero, laser).transform;
            end = Obj("Fin", Vector3.zero, laser).transform;
            rayo = laser.AddComponent<Rayo>();
            rayo.rayoGrafico = graphic.transform;
            rayo.rayoGraficoFin = end;
            rayo.rayoGraficoSalida = Obj("Salida", Vector3.zero, laser).transform;
            rayo.danio = danio;
            // The beam is set to stay on for 1 s and off for 1 s.
            rayo.tiempoPrendido = 1f;
            rayo.tiempoApagado = 1f;
        });

        // Ten steps are enough for the beam, its damage box and its end marker to reach the wall.
        Engine.Step(10);
        Assert.Equal(10f, danio.localScale.y, 3);
        Assert.Equal(10f, beam.localScale.y, 3);
        Assert.Equal(10f, end.localPosition.y, 3);
        Assert.True(danio.gameObject.activeSelf && rayo.isRunning);

        Engine.Step(65);                        // t = 1.5: off, the beam shrinks
        Assert.False(danio.gameObject.activeSelf);
        Assert.False(rayo.isRunning);
        // When off, the damage object is deactivated and the beam's scale falls below 1.
        Assert.True(beam.localScale.y < 1f);

        Engine.Step(50);                        // t = 2.5: on again, up to the wall
        Assert.True(danio.gameObject.activeSelf);
        Assert.Equal(10f, danio.localScale.y, 3);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L7_GasVentOpensPoisonsAndCloses()
    {
        World();
        GasController gas = null;
        GameObject danio = null;
        Animator lid = null;
        ParticleSystem particles = null;
        Engine.LoadObjects(() =>
        {
            GameObject vent = Obj("Vent", Vector3.zero);
            danio = Obj("Danio", Vector3.zero, vent);
            // The damage object starts inactive. The gas controller switches it on with the gas
            // and off again.
            danio.SetActive(false);
            lid = Obj("Tapa", Vector3.zero, vent).AddComponent<Animator>();
            GameObject cloud = Obj("Gas", Vector3.zero, vent);
            particles = cloud.AddComponent<ParticleSystem>();
            // Emission starts at 30. L7 expects the rate to be 30 while the gas is on and 0 while
            // it is off.
            particles.emissionRate = 30f;
            gas = cloud.AddComponent<GasController>();
            // The lid Animators are driven through their "active" bool, which opens ahead of the
            // gas.
            gas.tapas = new[] { lid };
            // One second on and one second off. The asserts trace this cycle: lids open at 0.6 s,
            // gas at 1.4 s, closed at 2.6 s and on again at 4.9 s.
            gas.timeOn = 1f;
            gas.timeOff = 1f;
        });

        Engine.Step(30);                        // t = 0.6: lids open, no gas yet
        Assert.True(lid.GetBool("active"));
        Assert.False(danio.activeSelf);
        Assert.False(gas.Active);

        Engine.Step(40);                        // t = 1.4: gas on
        Assert.True(danio.activeSelf);
        Assert.Equal(30f, particles.emissionRate);
        Assert.True(gas.Active);

        Engine.Step(60);                        // t = 2.6: closed again
        Assert.False(lid.GetBool("active"));
        Assert.False(danio.activeSelf);
        Assert.Equal(0f, particles.emissionRate);
        Assert.False(gas.Active);

        Engine.Step(115);                       // t = 4.9: the cycle repeats
        Assert.True(gas.Active && danio.activeSelf);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L7_AVentWithNoOffTimeOpensAndStaysOn()
    {
        World();
        GasController gas = null;
        GameObject danio = null;
        Engine.LoadObjects(() =>
        {
            GameObject vent = Obj("Vent", Vector3.zero);
            danio = Obj("Danio", Vector3.zero, vent);
            danio.SetActive(false);
            GameObject cloud = Obj("Gas", Vector3.zero, vent);
            cloud.AddComponent<ParticleSystem>().emissionRate = 30f;
            gas = cloud.AddComponent<GasController>();
            gas.tapas = new[] { Obj("Tapa", Vector3.zero, vent).AddComponent<Animator>() };
            // timeOff is left unset here. With it, the vent opens once and the next assert shows
            // it never closes.
            gas.timeOn = 1f;
        });

        Engine.Step(70);                        // t = 1.4: the lids opened 1.2 s ago
        Assert.True(gas.Active && danio.activeSelf);
        Engine.Step(200);                       // no off time: it never closes
        Assert.True(gas.Active && danio.activeSelf);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A crusher at pos, open at the start, whose blocks meet 3 above and below it; its damage box has the given size.</summary>
    static CrusherHazzard Crusher(Vector3 pos, Vector3 damageSize, out BoxCollider damage)
    {
        GameObject root = Obj("Crusher", pos);
        CrusherHazzard crusher = root.AddComponent<CrusherHazzard>();
        // The meeting points are 3 above and 3 below the root, 6 units apart. L8's gap is 6 minus
        // the two block scales.
        crusher.upperPosition = Obj("Arriba", new Vector3(0, 3, 0), root).transform;
        crusher.lowerPosition = Obj("Abajo", new Vector3(0, -3, 0), root).transform;
        crusher.upperCrusher = Obj("BloqueArriba", Vector3.zero, root).transform;
        crusher.lowerCrusher = Obj("BloqueAbajo", Vector3.zero, root).transform;
        GameObject damager = Obj("Danio", Vector3.zero, root);
        damage = Box(damager, damageSize, true);
        crusher.damager = damager.transform;
        // Blocks start at minSize 0.5 when open. L8 asserts exactly 0.5 after a reset or a
        // respawn.
        crusher.minSize = 0.5f;
        crusher.moveSpeed = 5f;
        // maxDamageSize 1: L8 asserts that whenever the damage box is enabled, the gap between the
        // blocks is below 1.
        crusher.maxDamageSize = 1f;
        crusher.startOpen = true;
        return crusher;
    }

    [Fact]
    public void L8_CrusherClosesHurtsAndShakesTheCamera()
    {
        CrusherHazzard crusher = null;
        BoxCollider damage = null;
        Rig.Hero(-20f, () =>
        {
            crusher = Crusher(Vector3.zero, Vector3.one, out damage);
            crusher.autoStart = true;
            crusher.DoShakeOnClose = true;
        });

        Transform cam = Camera.main.transform;   // on the hero, who stands still
        Vector3 rest = cam.position;
        bool hurt = false;
        int shakenFrames = 0;
        for (int i = 0; i < 40; i++)
        {
            Engine.Step();
            // Gap between the blocks. With both scales at 0.5 it is 5, and once both reach 3 it is
            // 0 and the blocks meet.
            float gap = 6f - crusher.upperCrusher.localScale.y - crusher.lowerCrusher.localScale.y;
            if (damage.enabled) { hurt = true; Assert.True(gap < 1f); }
            if (Vector3.Distance(cam.position, rest) > 0.001f)
            {
                shakenFrames++;
                // While shaking, the camera never strays more than 0.5 from its rest position on x
                // or y.
                Assert.True(Mathf.Abs(cam.position.x - rest.x) <= 0.5f && Mathf.Abs(cam.position.y - rest.y) <= 0.5f);
            }
        }
        Assert.True(hurt);
        // Once the blocks meet, the damage box is off again.
        Assert.False(damage.enabled);
        Assert.InRange(crusher.upperCrusher.localScale.y, 3f, 3.1f);    // the blocks meet
        Assert.Equal(crusher.upperCrusher.localScale.y, crusher.lowerCrusher.localScale.y);
        // Each block's center sits half its scale below its meeting point, so its far face stays
        // fixed. A scale of 3 gives y 1.5 and a block spanning 0 to 3.
        Assert.Equal(3f - crusher.upperCrusher.localScale.y / 2f, crusher.upperCrusher.localPosition.y, 3);
        Assert.True(shakenFrames > 1);        // a medium shake dies down over several frames
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L8_AResetZoneOpensTheCrusherForGoodAndItHurtsAgainWhenRestarted()
    {
        CrusherHazzard crusher = null;
        BoxCollider damage = null;
        Rig.Hero(-20f, () =>
        {
            crusher = Crusher(Vector3.zero, Vector3.one, out damage);
            crusher.autoStart = true;
            crusher.autoLoop = true;
            crusher.timeToWaitClosed = 1f;
            crusher.timeToWaitOpen = 1f;
        });
        // Zones around the hero, switched on when needed: a reset zone (its list gets Exited(true)) or the crusher's sensor.
        System.Func<bool, GameObject> zone = resets =>
        {
            // Each zone is a 2×6×4 trigger centered on the hero at x −20 and created inactive.
            // Activating it later is what makes the hero appear inside it.
            GameObject go = Obj(resets ? "Reset" : "Sensor", new Vector3(-20, 1.5f, 0));
            go.SetActive(false);
            Box(go, new Vector3(2, 6, 4), true);
            RandallDetection detection = go.AddComponent<RandallDetection>();
            detection.hazzardsList = new List<Hazzard>();
            // A reset zone lists the crusher to reset, while a sensor zone names it as the hazard
            // to start.
            if (resets) { detection.UseToReset = true; detection.hazzardsList.Add(crusher); }
            else detection.hazzard = crusher;
            return go;
        };
        // Four separate zones, switched on one at a time in this order: reset, start, reset,
        // start.
        GameObject reset1 = zone(true), sensor1 = zone(false), reset2 = zone(true), sensor2 = zone(false);

        // After 35 steps the looping crusher has closed and is in its 1 s closed wait, so it
        // reports not running.
        Engine.Step(35);                        // closed, waiting to open again
        Assert.False(crusher.IsRunning);
        Assert.InRange(crusher.upperCrusher.localScale.y, 3f, 3.1f);
        reset1.SetActive(true);
        Engine.Step(2);
        // Two steps after the reset the blocks are back at minSize 0.5.
        Assert.Equal(0.5f, crusher.upperCrusher.localScale.y);
        for (int i = 0; i < 150; i++)           // the pending wait is dropped: it stays open
        {
            Engine.Step();
            Assert.False(crusher.IsRunning);
            Assert.Equal(0.5f, crusher.upperCrusher.localScale.y);
        }

        sensor1.SetActive(true);                // started again, it loops; reset while its damage is on
        // Steps until the closing crusher turns its damage on, so the next reset hits mid-close.
        for (int i = 0; i < 150 && !damage.enabled; i++) Engine.Step();
        Assert.True(damage.enabled);
        reset2.SetActive(true);
        Engine.Step(2);
        // The reset turns the damage off at once and reopens the blocks.
        Assert.False(damage.enabled);
        Assert.Equal(0.5f, crusher.upperCrusher.localScale.y);

        sensor2.SetActive(true);                // the next close hurts again
        bool hurt = false;
        for (int i = 0; i < 150 && !hurt; i++) { Engine.Step(); hurt = damage.enabled; }
        Assert.True(hurt);
        Assert.Null(Engine.LastException);
    }

    static SpikeHazzard Spike(GameObject row, int i)
    {
        // Spike i sits at x i in the row.
        GameObject spike = Obj("Pico" + i, new Vector3(i, 0, 0), row);
        Transform[] points = new Transform[3];
        // Its three points are children of the row at heights 0, 0.5 and 1. L9 expects a raised
        // spike at y 1, the top point.
        for (int p = 0; p < 3; p++) points[p] = Obj("Punto" + p, new Vector3(i, p * 0.5f, 0), row).transform;
        EnterExitScreen move = spike.AddComponent<EnterExitScreen>();
        move.speed1 = 10f;
        move.positionsToCover = new Transform[2];
        // The inverse path holds only the lowest point.
        move.inversePositionsToCover = new[] { points[0] };
        SpikeHazzard hazard = spike.AddComponent<SpikeHazzard>();
        hazard.enterExitScreen = move;
        hazard.mainDamage = Box(Obj("Danio", Vector3.zero, spike), Vector3.one, true);
        // pointsToCover lists all three points from bottom to top.
        hazard.pointsToCover = new List<Transform>(points);
        return hazard;
    }

    /// <summary>An acid drop over x 10 (root "Acido", its falling body "Gota" with the splash, the trigger box and the damage) that waits 0.5 s, then 1 s between drops.</summary>
    static AcidDrop Acid(Vector3 at, bool auto)
    {
        AcidDrop acid = null;
        Engine.LoadObjects(() =>
        {
            GameObject root = Obj("Acido", at);
            GameObject body = Obj("Gota", Vector3.zero, root);
            Rigidbody rb = body.AddComponent<Rigidbody>();
            // Gravity off and every axis frozen, so the physics engine itself never moves the
            // drop. Any fall the tests see comes from the acid components.
            rb.useGravity = false;
            rb.constraints = RigidbodyConstraints.FreezeAll;
            AcidDropAnimation splash = body.AddComponent<AcidDropAnimation>();
            acid = root.AddComponent<AcidDrop>();
            acid.AutoAcidDrop = auto;
            splash.acidDrop = acid;
            acid.acidDropAnimation = splash;
            // The trigger box is on the falling body itself, and L9 reads the drop's height
            // through this collider's transform.
            acid.acidCollider = Box(body, new Vector3(0.5f, 0.5f, 0.5f), true);
            acid.acidDropRigidbody = rb;
            // The damage object is a child of the body, so it travels with the drop. L9 checks it
            // is inactive in the hierarchy after a landing.
            acid.myDamage = Obj("Danio", Vector3.zero, body);
            acid.initialDropTime = 0.5f;
            acid.timeBetweenDrops = 1f;
        });
        return acid;
    }

    [Fact]
    public void L9_SpikesTravelAlongTheRowAndAcidDrips()
    {
        World();
        MultipleMovingSpikes row = null;
        SpikeHazzard[] spikes = new SpikeHazzard[4];
        Engine.LoadObjects(() =>
        {
            GameObject line = Obj("Fila", Vector3.zero);
            for (int i = 0; i < 4; i++) spikes[i] = Spike(line, i);
            row = Obj("Picos", Vector3.zero).AddComponent<MultipleMovingSpikes>();
            row.spikes = new List<SpikeHazzard>(spikes);
            // Spikes 0 and 3 start active, with one spike going up and two going down each move,
            // once per second.
            row.activeSpikes = new List<bool> { true, false, false, true };
            row.totalUpSpikes = 1;
            row.totalDownSpikes = 2;
            row.timeBetweenMovement = 1f;
            row.autoStart = true;
        });
        System.Func<string> pattern = () =>
        {
            string s = "";
            // Each spike reads as '^' when its damage box is enabled and '_' when not. For
            // example, "^__^" means spikes 0 and 3 can hurt.
            foreach (SpikeHazzard sp in spikes) s += sp.mainDamage.enabled ? "^" : "_";
            return s;
        };
        Engine.Step(2);
        Assert.Equal("^__^", pattern());       // the last spike starts up too
        Engine.Step(55);                        // t = 1.1
        Assert.Equal("__^_", pattern());
        // A raised spike reaches the top point at y 1.
        Assert.Equal(1f, spikes[2].transform.position.y, 3);
        Engine.Step(50);                        // t = 2.1
        Assert.Equal("_^__", pattern());
        Engine.Step(50);                        // t = 3.1
        Assert.Equal("^__^", pattern());

        // Acid: waits, falls onto the floor, splashes and drips again.
        Box(Obj("Piso", new Vector3(10, -5.5f, 0)), new Vector3(4, 1, 4), false);
        AcidDrop acid = Acid(new Vector3(10, 0, 0), true);
        Transform drop = acid.acidCollider.transform;
        Engine.Step(20);
        // Twenty steps is still inside the 0.5 s initial wait, so the drop has not moved.
        Assert.Equal(0f, drop.localPosition.y, 3);
        Engine.Step(40);                        // falling
        Assert.True(drop.localPosition.y < -0.5f);
        Engine.Step(60);                        // landed, splashed, back up and waiting
        Assert.Equal(0f, drop.localPosition.y, 3);
        // While waiting at the top the drop's trigger is disabled.
        Assert.False(acid.acidCollider.enabled);

        // Switched off and on again, it starts dripping again.
        acid.gameObject.SetActive(false);
        Engine.Step(5);
        acid.gameObject.SetActive(true);
        Engine.Step(100);
        bool fell = false;
        for (int i = 0; i < 150 && !fell; i++) { Engine.Step(); fell = drop.localPosition.y < -0.5f; }
        Assert.True(fell);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L9_AnAcidDropThatDoesNotStartByItselfFallsOncePerStart()
    {
        World();
        Box(Obj("Piso", new Vector3(10, -5.5f, 0)), new Vector3(4, 1, 4), false);
        AcidDrop acid = Acid(new Vector3(10, 0, 0), false);
        Transform drop = acid.acidCollider.transform;
        // With AutoAcidDrop off, 60 steps pass and nothing moves.
        Engine.Step(60);                        // nothing started it
        Assert.Equal(0f, drop.localPosition.y, 3);
        for (int round = 0; round < 2; round++)
        {
            // Called twice in the loop: each call makes exactly one fall.
            acid.StartDrop();                   // as a group of drops starts each one
            Engine.Step(100);                   // fell, splashed and hidden where it landed
            // Landed on the floor: below −4.5, with the floor top at −5.
            Assert.True(drop.localPosition.y < -4.5f);
            Assert.False(acid.myDamage.activeInHierarchy);
            Engine.Step(150);                   // and it does not drip again by itself
            Assert.False(acid.myDamage.activeInHierarchy);
            Assert.True(drop.localPosition.y < -4.5f);
        }
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L9_AcidDripsAgainAfterTheHeroRespawns()
    {
        AcidDrop acid = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            // The automatic drop hangs at x 20, 6 up, far from the kill box at x 3 that the hero
            // walks into.
            acid = Acid(new Vector3(20, 6, 0), true);
            Box(Obj("danio", new Vector3(3, 1.5f, 0)), new Vector3(1, 3, 4), true).gameObject.AddComponent<KillAndRespawn>();
        });
        Transform drop = acid.acidCollider.transform;
        for (int i = 0; i < 100 && !GameController.Instance.RandallWasKilledByEnvironment; i++) { Input.SetKey(KeyCode.RightArrow, true); Engine.Step(); }
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(GameController.Instance.RandallWasKilledByEnvironment);
        // The death animation is ended by hand so the respawn can go ahead.
        Object.FindObjectOfType<RespawnAnimatorControl>().EndAnimation();
        // Waits up to 600 steps until the controller holds a different hero object and is no
        // longer respawning.
        for (int i = 0; i < 600 && (GameController.Instance.randallController == hero || GameController.Instance.RandallIsRespawning); i++) Engine.Step();
        Assert.False(GameController.Instance.RandallIsRespawning);
        Engine.Step(2);
        bool fell = false;
        // After the respawn, the drop must fall again within 150 steps.
        for (int i = 0; i < 150 && !fell; i++) { Engine.Step(); fell = drop.localPosition.y < -0.5f; }
        Assert.True(fell);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L11_MovingPlatformCarriesTheHero()
    {
        MovingPlatform platform = null;
        Rig.Hero(38f, () =>
        {
            // Past the floor's end: a platform (its floor "ParedPlataforma" with the sensor, two levels down) that waits
            // 1.5 s at A (x 42), then shuttles to B (x 52) and back, waiting 1 s at each.
            GameObject system = Obj("Sistema", Vector3.zero);
            Station a = Obj("A", new Vector3(42, 0, 0), system).AddComponent<Station>();
            Station b = Obj("B", new Vector3(52, 0, 0), system).AddComponent<Station>();
            a.NextPoint = b.transform;
            b.NextPoint = a.transform;
            foreach (Station s in new[] { a, b })
            {
                // Each station's connection points at its NextPoint and has one active setting: a
                // 1 s linear trip, then a 1 s wait.
                s.ActiveConnection = new PlatformConnectionObject(s.NextPoint);
                s.ActiveConnection.ConfigList.Add(new PlatformConnectionConfigData { Active = true, Traveltime = 1f, easeType = MovementPlatformEaseOptionsEnum.linearTween, WaitTime = 1f });
            }
            GameObject plat = Obj("Plataforma", a.transform.position, system);
            // The floor box is 4 wide and 0.5 thick, centered 0.25 below the platform. Its top is
            // at y 0, flush with the ground, and it spans x 40 to 44 around station A.
            Box(Obj("ParedPlataforma", new Vector3(0, -0.25f, 0), Obj("Container", Vector3.zero, plat)), new Vector3(4, 0.5f, 1), false).gameObject.AddComponent<PlatformSensor>();
            platform = plat.AddComponent<MovingPlatform>();
            platform.CurrentStation = a;
            // The 1.5 s delay keeps the platform at A long enough for the hero, starting at x 38,
            // to walk onto it.
            platform.DelayTime = 1.5f;
        });
        Rig.Hold(30, KeyCode.RightArrow);       // onto the platform
        Engine.Step(10);
        // The hero's offset from the platform, recorded once he is aboard. Later asserts check he
        // keeps this offset.
        float onBoard = Rig.Cc.transform.position.x - platform.transform.position.x;
        // Standing on the floor puts the hero under its "Container", so his grandparent is the
        // platform.
        Assert.Equal(platform.transform, Rig.Cc.transform.parent.parent);
        Engine.Step(40);                        // half way
        Assert.InRange(platform.transform.position.x, 45f, 49f);
        Assert.Equal(platform.transform.position.x + onBoard, Rig.Cc.transform.position.x, 1);
        Engine.Step(40);                        // at B, waiting
        Assert.Equal(52f + onBoard, Rig.Cc.transform.position.x, 1);
        // Arriving at B counts one station visited, and returning to A makes it two.
        Assert.Equal(1, platform.TotalEstacionesVisitadas);
        Engine.Step(90);                        // back at A: he walks off onto the floor and is let go
        Assert.Equal(42f + onBoard, Rig.Cc.transform.position.x, 1);
        Assert.Equal(2, platform.TotalEstacionesVisitadas);
        Rig.Hold(30, KeyCode.LeftArrow);
        Engine.Step(10);
        Assert.True(Rig.Cc.transform.position.x < 39f, "x=" + Rig.Cc.transform.position.x);
        // Walking off releases him: his parent is no longer under the platform.
        Assert.Null(Rig.Cc.transform.parent.parent);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L11_AZeroTimeLegJumpsAPlatformWhoseFloorIsItsOwnBox()
    {
        World();
        MovingPlatform platform = null;
        BoxCollider floor = null;
        Engine.LoadObjects(() =>
        {
            // A platform, its floor box on itself, that glides from A (x 0) to B (x 10) in 1 s and jumps straight back.
            GameObject system = Obj("Sistema", Vector3.zero);
            Station a = Obj("A", Vector3.zero, system).AddComponent<Station>();
            Station b = Obj("B", new Vector3(10, 0, 0), system).AddComponent<Station>();
            a.NextPoint = b.transform;
            b.NextPoint = a.transform;
            a.ActiveConnection = new PlatformConnectionObject(b.transform);
            // A to B takes 1 s with easing, then waits 0.5 s.
            a.ActiveConnection.ConfigList.Add(new PlatformConnectionConfigData { Active = true, Traveltime = 1f, easeType = MovementPlatformEaseOptionsEnum.easeInOutQuad, WaitTime = 0.5f });
            b.ActiveConnection = new PlatformConnectionObject(a.transform);
            // A zero travel time sends the platform straight from B back to A. Because its floor
            // box is on itself, L11 expects that box to be briefly disabled around the jump.
            b.ActiveConnection.ConfigList.Add(new PlatformConnectionConfigData { Active = true, Traveltime = 0f, WaitTime = 0.5f });
            GameObject plat = Obj("ParedPlataforma", Vector3.zero, system);
            floor = Box(plat, new Vector3(4, 0.5f, 1), false);
            platform = plat.AddComponent<MovingPlatform>();
            platform.CurrentStation = a;
        });
        // After 60 steps the platform has reached x 10 and counted one station.
        Engine.Step(60);                        // at B, waiting
        Assert.Equal(10f, platform.transform.position.x, 1);
        Assert.Equal(1, platform.TotalEstacionesVisitadas);
        Engine.Step(26);                        // jumped back, its floor off for a moment
        Assert.Equal(0f, platform.transform.position.x, 3);
        // Right after the jump the platform is back at x 0 and its floor is still off. Fifteen
        // steps later the floor is back on and the return counts as the second station.
        Assert.False(floor.enabled);
        Engine.Step(15);
        Assert.True(floor.enabled);
        Assert.Equal(2, platform.TotalEstacionesVisitadas);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L11_PlatformHeldAtAStopPositionMovesOnWhenToldTo()
    {
        MovingPlatform platform = null;
        StopPlatformOnPosition stops = null;
        Rig.Hero(0f, () =>
        {
            GameObject system = Obj("Sistema", Vector3.zero);
            Station a = Obj("A", new Vector3(42, 0, 0), system).AddComponent<Station>();
            Station b = Obj("B", new Vector3(52, 0, 0), system).AddComponent<Station>();
            a.NextPoint = b.transform;
            a.ActiveConnection = new PlatformConnectionObject(b.transform);
            // A to B is 10 units in 1 s, linear. This leg has no wait time and no delay, and B has
            // no onward link.
            a.ActiveConnection.ConfigList.Add(new PlatformConnectionConfigData { Active = true, Traveltime = 1f, easeType = MovementPlatformEaseOptionsEnum.linearTween });
            GameObject plat = Obj("Plataforma", a.transform.position, system);
            platform = plat.AddComponent<MovingPlatform>();
            platform.CurrentStation = a;
            stops = plat.AddComponent<StopPlatformOnPosition>();
            // One stop position at x 47, halfway along the leg, marked active on the next line.
            stops.stopPositions = new List<Transform> { Obj("Alto", new Vector3(47, 0, 0), system).transform };
            stops.positionActive = new List<bool> { true };
        });
        // Steps until the platform reports encendido as false, up to 200 steps.
        for (int i = 0; i < 200 && platform.encendido; i++) Engine.Step();
        Engine.Step(20);                        // held at the stop
        Assert.Equal(47f, platform.transform.position.x, 1);
        stops.continueMoving = true;
        Engine.Step(20);
        // Going by the 0.02 s per step of the timelines above, 20 steps at 10 units a second carry
        // it about 4 units from 47, to about 51, inside the allowed 50.5 to 52.
        Assert.InRange(platform.transform.position.x, 50.5f, 52f);
        Assert.Null(Engine.LastException);
    }

    // A gas vent at x 10 and, at the hero, the switch with its prompt and lights that fires it for 2 s.
    static SwitchTrampas GasSwitch(out GasController gas, out GameObject danio)
    {
        GameObject vent = Obj("Vent", new Vector3(10, 0, 0));
        danio = Obj("Danio", Vector3.zero, vent);
        danio.SetActive(false);
        GameObject cloud = Obj("Gas", Vector3.zero, vent);
        cloud.AddComponent<ParticleSystem>().emissionRate = 30f;
        gas = cloud.AddComponent<GasController>();
        gas.tapas = new[] { Obj("Tapa", Vector3.zero, vent).AddComponent<Animator>() };
        // Only the lids and the fade setting are set here. timeOn and timeOff are left as they
        // are, so the switch decides how long the gas runs.
        gas.activateFade = false;

        GameObject button = Obj("Switch", new Vector3(0, 1.5f, 0));
        // The switch's 2×3×1 trigger is centered on the hero's start at x 0, so a press there
        // happens inside it.
        Box(button, new Vector3(2, 3, 1), true);
        SwitchTrampas sw = button.AddComponent<SwitchTrampas>();
        sw.EncenderTrampas = true;
        sw.tipoTrampas = TipoTrampa.Gas;
        sw.trampas = new[] { vent };
        // The traps stay on for 2 s after the switch fires.
        sw.tiempoEncendidas = 2f;
        sw.InputSprite = Obj("Prompt", Vector3.zero, button);
        sw.luzOn = Obj("LuzOn", Vector3.zero, button);
        sw.luzOff = Obj("LuzOff", Vector3.zero, button);
        return sw;
    }

    [Fact]
    public void L10_SwitchFiresTheGasTrapsForAWhile()
    {
        GasController gas = null;
        GameObject danio = null, lightOn = null;
        // The helper's luzOn light is captured from inside the rig setup.
        Rig.Hero(0f, () => lightOn = GasSwitch(out gas, out danio).luzOn);
        // Before the press, the on-light is off.
        Assert.False(lightOn.activeSelf);

        Host.Press(KeyCode.C);                  // jab inside the switch
        // The on-light comes on at once with the press.
        Assert.True(lightOn.activeSelf);
        Engine.Step(70);                        // the lids opened 1.2 s ago: gas on
        Assert.True(danio.activeSelf && gas.Active);
        Engine.Step(80);                        // 2 s after the jab the traps revert
        Assert.False(danio.activeSelf || gas.Active);
        Engine.Step(50);
        // Fifty steps after the traps revert, the on-light is off again.
        Assert.False(lightOn.activeSelf);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L10_SwitchWithoutAPromptSpriteStillFiresItsTraps()
    {
        GasController gas = null;
        GameObject danio = null;
        // The prompt is removed after the helper has built the switch. Firing must not depend on
        // it.
        Rig.Hero(0f, () => GasSwitch(out gas, out danio).InputSprite = null);
        Host.Press(KeyCode.C);
        Engine.Step(70);
        Assert.True(gas.Active);
        Engine.Step(130);                       // reverted, and the switch is armed again
        Assert.False(gas.Active);
        // The second press works, so the switch is armed again after its traps revert.
        Host.Press(KeyCode.C);
        Engine.Step(70);
        Assert.True(gas.Active);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void L5_ACrusherKillsTheHeroAndIsOpenAgainWhenHeRespawns()
    {
        CrusherHazzard crusher = null;
        BoxCollider damage = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            // A crusher around x 6 that closes when the hero's hurt box reaches its sensor; its closing gap kills.
            crusher = Crusher(new Vector3(6, 1.5f, 0), new Vector3(4, 1, 4), out damage);
            damage.gameObject.AddComponent<KillAndRespawn>();
            // The sensor sits 1 left of the crusher, spanning x 4.5 to 5.5. It starts the crusher
            // as the hero walks in from x 0.
            Box(Obj("Sensor", new Vector3(-1, 0, 0), crusher.gameObject), new Vector3(1, 6, 4), true).gameObject.AddComponent<RandallDetection>().hazzard = crusher;
        });
        // Walks right until the crusher is running, for at most 200 steps, then waits up to 100
        // steps for the environmental kill.
        for (int i = 0; i < 200 && !crusher.IsRunning; i++) { Input.SetKey(KeyCode.RightArrow, true); Engine.Step(); }
        Input.SetKey(KeyCode.RightArrow, false);
        for (int i = 0; i < 100 && !GameController.Instance.RandallWasKilledByEnvironment; i++) Engine.Step();
        Assert.True(GameController.Instance.RandallWasKilledByEnvironment);
        Assert.False(hero.PLAYERCONTROLLED);
        // The hero loses control and his animator gets a TypeDeadRespawn of 1.
        Assert.Equal(1f, hero.anim.GetFloat("TypeDeadRespawn"));   // the death animation plays
        // Blocks between 2.5 and 3.1: the crusher has closed, or nearly.
        Assert.InRange(crusher.upperCrusher.localScale.y, 2.5f, 3.1f); // closed on him

        Object.FindObjectOfType<RespawnAnimatorControl>().EndAnimation(); // the death animation's last frame
        // Waits up to 300 steps until GameController holds a new hero object.
        for (int i = 0; i < 300 && GameController.Instance.randallController == hero; i++) Engine.Step();
        randallCharacterController fresh = GameController.Instance.randallController; // the hero made anew at the spawn point
        Engine.Step(100);                       // its respawn animation plays out and control comes back
        Assert.True(fresh.PLAYERCONTROLLED);
        Assert.Equal(0f, fresh.transform.position.x, 1);
        // After the respawn both blocks are back at minSize 0.5 and the damage box is off.
        Assert.Equal(0.5f, crusher.upperCrusher.localScale.y);      // open again, as at the start
        Assert.Equal(0.5f, crusher.lowerCrusher.localScale.y);
        Assert.False(damage.enabled);
        Rig.Hold(20, KeyCode.RightArrow);
        // Walking right for 20 steps takes the new hero past x 1.
        Assert.True(fresh.transform.position.x > 1f, "x=" + fresh.transform.position.x);
        Assert.Null(Engine.LastException);
    }
}
