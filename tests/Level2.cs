/*
 * Exercises level mechanics by building small scenes, driving them with simulated keys and
 * checking what the game loop leaves behind. Most facts pass a setup callback to Rig.Hero, which
 * runs the local builders to place colliders, platforms, rooms, doors and lights. They then press
 * or hold keys through Host, Input or Rig, advance the loop with Engine.Step, and assert on
 * positions, component flags and camera state. The edit-mode fact does not use Rig.Hero: it resets
 * the engine, turns playing off, loads its objects directly and turns playing back on in a finally
 * block. Most facts end by asserting that Engine.LastException is null, so an exception thrown
 * inside a component's update fails the test even when every other assert passes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs L12-L22: switches and platforms, doors, teleporters, the camera and rooms, lights, zones and edit-mode builders.
public class Level2Tests
{
    /// <summary>
    /// Creates a named object carrying a BoxCollider of the given size, as a trigger or as a solid
    /// collider. The parent is attached with worldPositionStays false before the position is
    /// assigned, so pos is always the world position whatever the parent's transform.
    /// </summary>
    static GameObject Box(string name, Vector3 pos, Vector3 size, bool trigger, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.position = pos;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Adds a Station on a new child of parent, placed at world pos.
    /// </summary>
    static Station NewStation(GameObject parent, string name, Vector3 pos)
    {
        GameObject go = Host.Child(parent, name);
        go.transform.position = pos;
        return go.AddComponent<Station>();
    }

    /// <summary>
    /// Makes from lead to to with a single active config using a linear ease and the given travel
    /// time; backToStart is stored as ReiniciaSecuencia.
    /// </summary>
    static void Link(Station from, Station to, float travel, bool backToStart)
    {
        from.NextPoint = to.transform;
        from.ActiveConnection = new PlatformConnectionObject(to.transform);
        from.ActiveConnection.ConfigList.Add(new PlatformConnectionConfigData
        { Active = true, Traveltime = travel, easeType = MovementPlatformEaseOptionsEnum.linearTween, ReiniciaSecuencia = backToStart });
    }

    /// <summary>A platform that rises from y 0 to y 10 in one second and then glides back to its start, as a scene's platform system holds it.</summary>
    static MovingPlatform NewElevator(float x)
    {
        // Both stations and the platform are siblings under this root object.
        GameObject system = new GameObject("Platform System");
        Station bottom = NewStation(system, "Abajo", new Vector3(x, 0, 0));
        Station top = NewStation(system, "Arriba", new Vector3(x, 10, 0));
        // The two links form a loop, bottom to top and top to bottom, each taking 1; only the
        // return link sets the flag.
        Link(bottom, top, 1, false);
        Link(top, bottom, 1, true);
        GameObject go = Host.Child(system, "Plataforma");
        go.transform.position = bottom.transform.position;
        // A solid 4 by 1 by 1 floor rides on the platform as its child.
        Box("piso", go.transform.position, new Vector3(4, 1, 1), false, go);
        MovingPlatform platform = go.AddComponent<MovingPlatform>();
        platform.CurrentStation = bottom;
        platform.StartPoint = bottom.transform;
        // The platform starts switched off, and L12 asserts it still sits at y 0 until the switch
        // is hit.
        platform.encendido = false;
        return platform;
    }

    /// <summary>A switch the hero's jab hits (a "HurtBoxAlone" box in reach of it), and jabs whose reaction table holds the entry for world objects.</summary>
    static PlatformSwitchGolpe NewHitSwitch(randallCharacterController hero, float x)
    {
        // One reaction object is shared by all three jab moves, and its type is set after they are
        // registered.
        PeleaReacciones.reactionObject hits = Rig.Reaction();
        foreach (string n in new[] { "jab", "jabFollowup", "jabEnder" }) Rig.Move(hero, n, 3, 3, 6, hits);
        hits.TypeGolpe = PeleaReacciones.reactionObject.GolpeType.Nulo;
        // The trigger spans x - 0.5 to x + 0.5 and y 0 to 3, so at x 1.8 it lies just in front of
        // a hero at x 0.
        return Box("HurtBoxAlone", new Vector3(x, 1.5f, 0), new Vector3(1, 3, 4), true).AddComponent<PlatformSwitchGolpe>();
    }

    /// <summary>
    /// Each ride presses C, checks after 30 steps that the switch is inactive and the platform is
    /// part way up (y 4 to 7), then checks after 100 more that it is back at y 0 with the switch
    /// active again; a second pass shows the switch re-arms after a round trip.
    /// </summary>
    [Fact]
    public void L12_AJabOnTheSwitchRunsTheElevatorUpAndBackTwice()
    {
        MovingPlatform platform = null;
        PlatformSwitchGolpe button = null;
        Rig.Hero(0, () =>
        {
            platform = NewElevator(10);
            button = NewHitSwitch(Rig.Cc, 1.8f);
            // The switch lists the platform and the platform points back at the switch, so each
            // side can reach the other.
            button.pltaformas = new[] { platform.transform };
            platform.psgolpe = button;
        });
        // A few steps let the scene settle before the first position check.
        Engine.Step(5);
        for (int ride = 0; ride < 2; ride++)
        {
            Assert.Equal(0f, platform.transform.position.y);
            Host.Press(KeyCode.C);
            Engine.Step(30);
            Assert.False(button.plataformaActiva);
            Assert.InRange(platform.transform.position.y, 4f, 7f);
            Engine.Step(100);                   // up, then back to the bottom station
            Assert.Equal(0f, platform.transform.position.y);
            Assert.True(button.plataformaActiva);
        }
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Three kinds of switch each get two elevators: a hit switch and a stepped switch, both with
    /// resetPlataform, and a release switch at x 9. The asserts expect every pair numbered 0 and 1
    /// in array order.
    /// </summary>
    [Fact]
    public void L12_SwitchResetLoopsNumberTheirPlatforms()
    {
        MovingPlatform[] stepped = null, hit = null, held = null;
        Rig.Hero(0, () =>
        {
            stepped = new[] { NewElevator(20), NewElevator(25) };
            hit = new[] { NewElevator(30), NewElevator(35) };
            held = new[] { NewElevator(40), NewElevator(45) };
            PlatformSwitchGolpe golpe = NewHitSwitch(Rig.Cc, 1.8f);
            PlatformSwitch button = Box("Switch", new Vector3(5, 0.5f, 0), new Vector3(2, 1, 1), true).AddComponent<PlatformSwitch>();
            PlatformSwitchDown_Release release = Box("SwitchRelease", new Vector3(9, 0.5f, 0), new Vector3(2, 1, 1), true).AddComponent<PlatformSwitchDown_Release>();
            button.resetPlataform = golpe.resetPlataform = true;
            button.pltaformas = new[] { stepped[0].transform, stepped[1].transform };
            golpe.pltaformas = new[] { hit[0].transform, hit[1].transform };
            release.pltaformas = new[] { held[0].transform, held[1].transform };
        });
        Engine.Step(5);
        Host.Press(KeyCode.C);                  // hits the switch in reach
        Engine.Step(20);
        // The walk stops at x 9 or after 200 steps, whichever comes first, so the test cannot
        // hang. On the way the hero crosses the stepped switch, which spans x 4 to 6, and reaches
        // the release switch, which spans x 8 to 10.
        for (int i = 0; i < 200 && Rig.Cc.transform.position.x < 9f; i++) { Input.SetKey(KeyCode.RightArrow, true); Engine.Step(); }
        Input.SetKey(KeyCode.RightArrow, false);
        Engine.Step(2);
        Assert.Equal(new[] { 0, 1 }, new[] { stepped[0].indicePlataforma, stepped[1].indicePlataforma });
        Assert.Equal(new[] { 0, 1 }, new[] { hit[0].indicePlataforma, hit[1].indicePlataforma });
        Assert.Equal(new[] { 0, 1 }, new[] { held[0].indicePlataforma, held[1].indicePlataforma });
    }

    /// <summary>A platform past the floor's end (x 40 to 44, top at y 0): its floor "ParedPlataforma" two levels down and a thin trigger on it.</summary>
    static GameObject NewPlatform(string name, out GameObject floor, out GameObject sensor)
    {
        // The root holds two containers, so the floor sits two levels below it.
        GameObject platform = new GameObject(name);
        // Centred at y -0.25 and 0.5 high, the floor spans y -0.5 to 0, so its top is the ground
        // level y 0, from x 40 to 44.
        floor = Box("ParedPlataforma", new Vector3(42, -0.25f, 0), new Vector3(4, 0.5f, 1), false, Host.Child(platform, "Container"));
        // The sensor spans x 40.5 to 43.5 and y 0 to 0.3, a thin layer resting on the floor's top.
        sensor = Box("Sensor", new Vector3(42, 0.15f, 0), new Vector3(3, 0.3f, 1), true, Host.Child(platform, "Sensores"));
        return platform;
    }

    /// <summary>
    /// Starting at x 34, the hero walking right crosses the rotation trigger (x 36.5 to 37.5) and
    /// then lands on the crumbling platform. After the first step the wheel is part way through its
    /// turn (z 20 to 70); after a jump and a second landing the platform is gone, the hero falls
    /// below y -1, and the wheel rests at 90 degrees with DoRotation cleared.
    /// </summary>
    [Fact]
    public void L13_PlatformsCrumbleAfterTheirStepsAndRotateOnTheirTrigger()
    {
        GameObject crumbling = null, floor, sensor;
        RotatingPlatform wheel = null;
        Rig.Hero(34, () =>
        {
            crumbling = NewPlatform("PlataformaFragil", out floor, out sensor);
            floor.AddComponent<PlatformSensor>();
            // Passing true keeps the sensor's world position while moving it straight under the
            // platform root, out of its Sensores container.
            sensor.transform.SetParent(crumbling.transform, true);
            // Two touches are counted before the platform is removed.
            sensor.AddComponent<PlatformStepCounter>().TouchTodestroy = 2;
            wheel = new GameObject("PlataformaGiratoria").AddComponent<RotatingPlatform>();
            PlatformRotationTrigger turn = Box("TriggerGiro", new Vector3(37, 2, 0), new Vector3(1, 4, 1), true).AddComponent<PlatformRotationTrigger>();
            turn.RotationsEnterList = new List<PlatformRotation> { new PlatformRotation { Platform = wheel, GrandsToAdd = 90, RotatingTime = 1 } };
            turn.RotationsExitList = new List<PlatformRotation>();
        });
        Rig.Hold(40, KeyCode.RightArrow);       // through the rotation trigger and onto the platform: one step
        Engine.Step(20);
        Assert.InRange(wheel.transform.rotation.eulerAngles.z, 20f, 70f);
        // This relies on UnityEngine.Object's bool conversion, which is true while the object is
        // alive and false once it is destroyed.
        Assert.True(crumbling);
        Host.Press(KeyCode.Space);              // up and down again: the second step
        Engine.Step(110);
        Assert.False(crumbling);
        // The hero's parent is the container that the sensors reparent (the next fact reads it the
        // same way); a null grandparent means the platform no longer carries him.
        Assert.Null(Rig.Cc.transform.parent.parent);
        Assert.True(Rig.Cc.transform.position.y < -1f, "y=" + Rig.Cc.transform.position.y);
        Assert.InRange(wheel.transform.rotation.eulerAngles.z, 89.8f, 90.2f);
        Assert.False(wheel.DoRotation);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The hero starts at x 42, on the sensor. His container is already parented to the platform
    /// after setup, comes loose when he jumps, and is parented to it again when he lands.
    /// </summary>
    [Fact]
    public void L13_PlatformSensorCarriesTheHeroByItsPlatCollider()
    {
        GameObject platform = null, floor, sensor;
        Rig.Hero(42, () =>
        {
            platform = NewPlatform("PlataformaActivable", out floor, out sensor);
            sensor.AddComponent<PlatformSensor>();
        });
        // This is the hero's own parent, which the sensor moves under the platform root.
        Transform container = Rig.Cc.transform.parent;
        Assert.Equal(platform.transform, container.parent);
        Host.Press(KeyCode.Space);
        Engine.Step(8);                         // in the air, off the sensor
        Assert.True(Rig.Cc.transform.position.y > 0.5f, "y=" + Rig.Cc.transform.position.y);
        Assert.Null(container.parent);
        Engine.Step(100);                       // landed on it again
        // Precision 1 rounds both values to one decimal place, so small settling offsets on
        // landing still pass.
        Assert.Equal(0f, Rig.Cc.transform.position.y, 1);
        Assert.Equal(platform.transform, container.parent);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Builds a 1 by 4 trigger at x holding six light settings: only entries 0 and 5 are switched
    /// on, entry 0 carries the given light colour, the others carry the ambient colour, and all
    /// have intensity 2.
    /// </summary>
    static LightsTrigger NewLightsTrigger(LightsActivateSystem system, float x, Color light, Color ambient)
    {
        LightsPropiedades[] props = new LightsPropiedades[6];
        for (int i = 0; i < 6; i++) props[i] = new LightsPropiedades { on_off = i == 0 || i == 5, color = i == 0 ? light : ambient, intensidad = 2 };
        LightsTrigger trigger = Box("LightsTrigger", new Vector3(x, 2, 0), new Vector3(1, 4, 1), true).AddComponent<LightsTrigger>();
        trigger.LAS = system;
        trigger.lightProps = props;
        // One flag per light setting, all false to begin with.
        trigger.cambiando = new bool[6];
        return trigger;
    }

    /// <summary>
    /// All six lights start white. Green has red 0.2 and amber has red 1, so a red channel strictly
    /// between 0.21 and 0.99 after the first trigger shows a fade still in progress from white
    /// towards green. After the second trigger the room light must be exactly amber at intensity 2,
    /// light 1 must still be white, and the ambient light must be dusk.
    /// </summary>
    [Fact]
    public void L19_TwoLightsTriggersFadeTheRoomLightGreenThenAmberAndTheAmbience()
    {
        LightsActivateSystem system = null;
        Color green = new Color(0.2f, 0.8f, 0.3f), amber = new Color(1f, 0.75f, 0.25f), dusk = new Color(0.1f, 0.2f, 0.4f);
        Rig.Hero(0, () =>
        {
            system = new GameObject("Lights Activate System").AddComponent<LightsActivateSystem>();
            system.LucesList = new GameObject[6];
            // The parenthesised assignment stores the new object in the list and adds its Light in
            // a single expression.
            for (int i = 0; i < 6; i++) (system.LucesList[i] = new GameObject("Luz" + i)).AddComponent<Light>().color = Color.white;
            NewLightsTrigger(system, 2, green, dusk);
            NewLightsTrigger(system, 12, amber, dusk);
        });
        Light room = system.LucesList[0].GetComponent<Light>();
        Rig.Hold(20, KeyCode.RightArrow);       // through the first trigger: fading to green
        Assert.InRange(room.color.r, 0.21f, 0.99f);
        Rig.Hold(60, KeyCode.RightArrow);       // through the second
        Engine.Step(40);
        Assert.True(Rig.Cc.transform.position.x > 13f, "x=" + Rig.Cc.transform.position.x);
        Assert.Equal(amber, room.color);
        Assert.Equal(2f, room.intensity);
        Assert.Equal(Color.white, system.LucesList[1].GetComponent<Light>().color);
        Assert.Equal(dusk, RenderSettings.ambientLight);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Adds one side of a zone: an activating "Entrada" trigger at pos and a plain "Salida" trigger
    /// 2 units to its left.
    /// </summary>
    static GameObject NewZoneSide(GameObject zone, string name, Vector3 pos)
    {
        GameObject side = Host.Child(zone, name);
        Box("Entrada", pos, new Vector3(1, 4, 1), true, side).AddComponent<TriggerObjects>().activate = true;
        Box("Salida", pos + new Vector3(-2, 0, 0), new Vector3(1, 4, 1), true, side).AddComponent<TriggerObjects>();
        return side;
    }

    /// <summary>
    /// Only the Left side is in reach: its triggers sit at x 2 and x 0, while the other three sides
    /// are placed at x 100.
    /// </summary>
    [Fact]
    public void L20_ActivationZoneWakesItsObjectsAndTheEventBarsSlideIn()
    {
        GameObject laser = null;
        Rig.Hero(-4, () =>
        {
            laser = new GameObject("Trampa");
            GameObject go = new GameObject("ObjectStateController");
            foreach (string side in new[] { "Left", "Right", "Up", "Down" }) NewZoneSide(go, side, new Vector3(side == "Left" ? 2 : 100, 2, 0));
            ObjectStateController zone = go.AddComponent<ObjectStateController>();
            zone.objects = new[] { laser };
            zone.activeLeft = true;
        });
        Assert.False(laser.activeSelf);
        // GameObject.Find returns only active objects, so a false result here means the Right side
        // is inactive, since only activeLeft is set.
        Assert.False(GameObject.Find("Right"));
        Rig.Hold(50, KeyCode.RightArrow);       // into the zone, through its outer and then its inner trigger
        Engine.Step(10);
        Assert.True(Rig.Cc.transform.position.x > 3f, "x=" + Rig.Cc.transform.position.x);
        Assert.True(laser.activeSelf);
        Rig.Hold(50, KeyCode.LeftArrow);        // out again
        Engine.Step(10);
        Assert.True(Rig.Cc.transform.position.x < -1f, "x=" + Rig.Cc.transform.position.x);
        Assert.False(laser.activeSelf);

        // The bars are built after the zone part, without a setup callback, and are started
        // through the static ActivateBars.
        RealTimeEventBars bars = new GameObject("Bars").AddComponent<RealTimeEventBars>();
        TranslateInLine[] bar = new TranslateInLine[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = Host.Child(bars.gameObject, i == 0 ? "Top" : "Bottom");
            bar[i] = go.AddComponent<TranslateInLine>();
            bar[i].objectToMove = Host.Child(go, "Barra").transform;
            bar[i].startPosition = Host.Child(go, "Fuera").transform;
            bar[i].endPosition = Host.Child(go, "Dentro").transform;
            // The top bar's outside point is at local y 2 and the bottom bar's at -2, and each bar
            // starts there. The inside point is never moved, so it stays at local zero, which is
            // the value the final asserts expect both bars to reach.
            bar[i].startPosition.localPosition = new Vector3(0, i == 0 ? 2 : -2, 0);
            bar[i].objectToMove.localPosition = bar[i].startPosition.localPosition;
            bar[i].moveSpeed = 10;
        }
        bars.topBar = bar[0];
        bars.bottomBar = bar[1];
        RealTimeEventBars.ActivateBars();
        Engine.Step(2);
        Assert.True(bars.IsRunning);
        Engine.Step(100);
        Assert.False(bars.IsRunning);
        Assert.Equal(Vector3.zero, bar[0].objectToMove.localPosition);
        Assert.Equal(Vector3.zero, bar[1].objectToMove.localPosition);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The scene is built with playing switched off so that the builders lay objects out as in the
    /// editor. The finally block switches playing back on so later facts are not affected.
    /// </summary>
    [Fact]
    public void L22_EditModeBuildersLayOutRoomWallsZonesAndNames()
    {
        Engine.Reset();
        Application.SetPlaying(false);
        try
        {
            Room room = null;
            ObjectStateController zone = null;
            ChangeNamesEditorMode names = null;
            Engine.LoadObjects(() =>
            {
                // Tagged so that Camera.main can find it, since this scene is built without
                // Rig.Hero.
                new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                GameObject go = new GameObject("Room");
                room = go.AddComponent<Room>();
                room.paredIzquierda = Host.Child(go, "RoomI").transform;
                room.paredDerecha = Host.Child(go, "RoomD").transform;
                room.Techo = Host.Child(go, "RoomT").transform;
                room.Piso = Host.Child(go, "RoomP").transform;
                // Iterating a transform yields its children, here the four walls just added.
                foreach (Transform wall in go.transform) wall.gameObject.AddComponent<RoomPared>();
                room.W_Room = 40;
                room.H_Room = 20;
                GameObject zoneObject = new GameObject("ObjectStateController");
                foreach (string side in new[] { "Left", "Right", "Up", "Down" }) NewZoneSide(zoneObject, side, Vector3.zero);
                zone = zoneObject.AddComponent<ObjectStateController>();
                zone.width = 10;
                zone.height = 6;
                names = new GameObject("Picos").AddComponent<ChangeNamesEditorMode>();
                Host.Child(names.gameObject, "Cube");
                Host.Child(names.gameObject, "Cube (1)");
                names.nombre = "Pico";
            });
            Engine.Step();

            // With W_Room 40 and H_Room 20 the expected layout is: left wall at x -20, right wall
            // scaled 20 high, ceiling at y 10, floor scaled 40 wide and placed at y -10.
            Assert.Equal(new Vector3(-20, 0, 0), room.paredIzquierda.localPosition);
            Assert.Equal(20f, room.paredDerecha.localScale.y);
            Assert.Equal(new Vector3(0, 10, 0), room.Techo.localPosition);
            Assert.Equal(40f, room.Piso.localScale.x);
            Assert.Equal(-10f, room.Piso.localPosition.y);
            // Children follow the foreach order, so GetChild 0 is Left, 1 is Right and 3 is Down.
            // With width 10 and height 6 the test expects Left at x -6, Right scaled 6 high and
            // Down at y -4.
            Assert.Equal(new Vector3(-6, 0, 0), zone.transform.GetChild(0).localPosition);
            Assert.Equal(6f, zone.transform.GetChild(1).localScale.y);
            Assert.Equal(-4f, zone.transform.GetChild(3).localPosition.y);
            // Unlike the play-mode zone in L20, the Right side stays active here.
            Assert.True(zone.transform.GetChild(1).gameObject.activeSelf);
            // Both cubes, whatever their previous names, are renamed to the given nombre.
            foreach (Transform child in names.transform) Assert.Equal("Pico", child.name);
            Assert.Null(Engine.LastException);
        }
        finally { Application.SetPlaying(true); }
    }

    /// <summary>
    /// After a walk the camera trails the hero: it lies between x 3 and the hero's x. Once MAX_X is
    /// set to 8, the hero passes x 12 while the camera stays at 8, compared to three decimal
    /// places.
    /// </summary>
    [Fact]
    public void L16_CameraFollowsTheHeroWithinItsLimits()
    {
        randallCharacterController hero = Rig.Hero(0);
        CameraSmoothFollow2D cam = Camera.main.GetComponent<CameraSmoothFollow2D>();
        Rig.Hold(40, KeyCode.RightArrow);
        Engine.Step(20);
        Assert.InRange(cam.transform.position.x, 3f, hero.transform.position.x);
        cam.MAX_X = 8;
        Rig.Hold(80, KeyCode.RightArrow);
        Engine.Step(20);
        Assert.True(hero.transform.position.x > 12f);
        Assert.Equal(8f, cam.transform.position.x, 3);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Covers three ways of moving the camera in turn: a zoom area, a scripted target, and a shake.
    /// </summary>
    [Fact]
    public void L18_ZoomTriggerScriptedFocusAndShakeMoveTheCamera()
    {
        GameObject zoomArea = null;
        Rig.Hero(0, () =>
        {
            GameObject main = GameObject.Find("Main Camera");
            Host.Child(main, "CamaraFondo").AddComponent<Camera>();
            // This tall box under the main camera is the volume that overlaps zoom areas.
            Box("HitterCamera_Zooms", new Vector3(0, 0, 0), new Vector3(1, 1, 30), true, main);
            zoomArea = Box("Zoom", new Vector3(50, 0, 0), new Vector3(4, 4, 40), true);
            zooms zoom = zoomArea.AddComponent<zooms>();
            zoom.ZoomState = ZoomTypes.zoomIn;
            zoom.zoomCamara = 6;
            zoom.tiempoZoom = 0.2f;
            new GameObject("CameraEvents").AddComponent<CameraEvents>();
            new GameObject("TargetComodin");
        });
        CameraSmoothFollow2D cam = Camera.main.GetComponent<CameraSmoothFollow2D>();
        Camera fondo = cam.transform.Find("CamaraFondo").GetComponent<Camera>();
        // limD is given a known position first, so the test can show that the zoom rewrites its x
        // and keeps its y of 3.
        cam.limD.transform.localPosition = new Vector3(31, 3, 0);

        // The zoom area starts out of reach at x 50 and is moved onto the camera only once the
        // scene runs, so the overlap begins at this point.
        zoomArea.transform.position = cam.transform.position;
        Engine.Step(20);
        Assert.InRange(fondo.fieldOfView, 6f, 6.1f);
        // Each side limit is the background camera's field of view times 22/7. For example, a
        // field of view of 6 gives limD at x ≈ 18.857 and limI at x ≈ -18.857.
        Assert.Equal(fondo.fieldOfView * 22f / 7, cam.limD.transform.localPosition.x, 3);
        Assert.Equal(-fondo.fieldOfView * 22f / 7, cam.limI.transform.localPosition.x, 3);
        Assert.Equal(3f, cam.limD.transform.localPosition.y);

        float heroX = cam.cameraTarget.transform.position.x;
        // The asserts expect the camera to settle 10 units to the right of the target's x, with
        // camera size 5 and vertical limits widened to ±3000.
        CameraEvents.Instance.NewTargetCameraIda(10, 0, 1, true, 5, 0.5f, false);
        Engine.Step(40);
        Assert.Equal(heroX + 10, cam.transform.position.x, 1);
        Assert.Equal(5f, Resolutions.currentCameraSize, 1);
        Assert.Equal(3000f, cam.MAX_Y);
        Assert.Equal(-3000f, cam.MIN_Y);

        // The shake must move the camera by less than 0.3 and then return it exactly to this rest
        // position.
        Vector3 rest = cam.transform.position;
        EncounterController.Instance.DoTheShake(ShakeIntensity.Medium);
        Engine.Step(2);
        Assert.NotEqual(rest, cam.transform.position);     // still shaking on its second frame
        Assert.InRange((cam.transform.position - rest).magnitude, 0f, 0.3f);
        Engine.Step(20);
        Assert.Equal(rest, cam.transform.position);
        Assert.Null(Engine.LastException);
    }

    /// <summary>The hero walked up to a door switch at x 6 beside its sliding door at x 9; returns the door.</summary>
    static GameObject DoorAtSwitch()
    {
    // The frame sits at x 9 with the solid door 4 high as its child; the Puerta switch is a
    // trigger at x 6. The hero then walks right for 40 steps and settles for 10.
    GameObject door = null;
    Rig.Hero(0, () =>
    {
        GameObject frame = new GameObject("PuertaSistema");
        frame.transform.position = new Vector3(9, 0, 0);
        door = Box("puerta", new Vector3(9, 2, 0), new Vector3(1, 4, 1), false, frame);
        Box("Switch", new Vector3(6, 1, 0), new Vector3(1, 2, 1), true, frame).AddComponent<Puerta>();
    });
    Rig.Hold(40, KeyCode.RightArrow);
    Engine.Step(10);
        return door;
    }

    /// <summary>
    /// Up held for 20 steps: after 110 more steps the door sits about 0.65 to 0.7 along its frame's
    /// local x with its collider off, and after 200 more it is back at local x 0 with its collider
    /// on.
    /// </summary>
    [Fact]
    public void L14_PushingUpAtTheDoorSwitchSlidesTheDoorOpenAndShut()
    {
        GameObject door = DoorAtSwitch();
        Assert.True(door.GetComponent<Collider>().enabled);
        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Step(20);
        Input.SetKey(KeyCode.UpArrow, false);
        Engine.Step(110);
        // The position is local because the door is a child of the frame at x 9.
        Assert.InRange(door.transform.localPosition.x, 0.65f, 0.7f);
        Assert.False(door.GetComponent<Collider>().enabled);
        Engine.Step(200);
        Assert.InRange(door.transform.localPosition.x, 0f, 0.01f);
        Assert.True(door.GetComponent<Collider>().enabled);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The long hold produces only one open-and-shut cycle, yet a fresh short press while standing
    /// at the switch opens the shut door again.
    /// </summary>
    [Fact]
    public void L14_HoldingUpAtTheDoorSwitchOpensTheDoorOncePerClosedSpell()
    {
        GameObject door = DoorAtSwitch();
        Rig.Hold(150, KeyCode.UpArrow);         // 3 s held: one open-and-shut cycle of 5.9 s
        Engine.Step(160);
        Assert.InRange(door.transform.localPosition.x, 0f, 0.01f);
        Assert.True(door.GetComponent<Collider>().enabled);
        Rig.Hold(5, KeyCode.UpArrow);           // still at the switch: the shut door opens again
        Engine.Step(110);
        Assert.InRange(door.transform.localPosition.x, 0.65f, 0.7f);
        Assert.False(door.GetComponent<Collider>().enabled);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A room from x left to right and y bottom to top, its walls as the room's children (named as RoomPared reads them).</summary>
    static Room NewRoom(string name, float left, float right, float bottom, float top)
    {
        // The root sits at the centre of the bounds, and the walls are thin 0.2 triggers on its
        // edges. For example, x 4 to 84 and y -10 to 30 give a centre of (44, 10), W_Room 80 and
        // H_Room 40.
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3((left + right) / 2, (bottom + top) / 2, 0);
        Room room = go.AddComponent<Room>();
        room.W_Room = right - left;
        room.H_Room = top - bottom;
        room.zoomLibre = true;
        room.paredIzquierda = Box("RoomI", new Vector3(left, go.transform.position.y, 0), new Vector3(0.2f, top - bottom, 4), true, go).transform;
        room.paredDerecha = Box("RoomD", new Vector3(right, go.transform.position.y, 0), new Vector3(0.2f, top - bottom, 4), true, go).transform;
        room.Piso = Box("RoomP", new Vector3(go.transform.position.x, bottom, 0), new Vector3(right - left, 0.2f, 4), true, go).transform;
        room.Techo = Box("RoomT", new Vector3(go.transform.position.x, top, 0), new Vector3(right - left, 0.2f, 4), true, go).transform;
        return room;
    }

    /// <summary>
    /// The two rooms meet at x 4. After the hero crosses that wall, the camera's room becomes the
    /// second one and its bounds come from that room's edges, inset by the limit objects' local
    /// offsets.
    /// </summary>
    [Fact]
    public void L17_WalkingThroughARoomWallSwitchesTheCameraBounds()
    {
        Room first = null, second = null;
        Rig.Hero(0, () =>
        {
            first = NewRoom("Cuarto1", -36, 4, -10, 30);
            second = NewRoom("Cuarto2", 4, 84, -10, 30);
            first.RoomRight = second.transform;
            second.RoomLeft = first.transform;
            // Only the shared right wall of the first room gets a RoomPared, which makes it the
            // wall that switches rooms.
            first.paredDerecha.gameObject.AddComponent<RoomPared>();
        });
        CameraSmoothFollow2D cam = Camera.main.GetComponent<CameraSmoothFollow2D>();
        Rig.Hold(40, KeyCode.RightArrow);
        Engine.Step(20);
        Assert.True(Rig.Cc.transform.position.x > 5f);
        Assert.Equal(second, cam.RoomActual);
        // For example, with limD at local x 18, MIN_X would be 22 and MAX_X 66.
        Assert.Equal(4 + cam.limD.transform.localPosition.x, cam.MIN_X, 3);
        Assert.Equal(84 - cam.limD.transform.localPosition.x, cam.MAX_X, 3);
        Assert.Equal(-10 + cam.limUp.transform.localPosition.y, cam.MIN_Y, 3);
        Assert.InRange(cam.transform.position.x, cam.MIN_X, cam.MAX_X);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The low room's ceiling and the high room's floor are both at y 1.5. After a jump, the
    /// camera's room is expected to be the upper one.
    /// </summary>
    [Fact]
    public void L17_RoomCeilingCountsTheHerosFighterArea()
    {
        Room low = null, high = null;
        Rig.Hero(0, () =>
        {
            low = NewRoom("Abajo", -36, 36, -10, 1.5f);
            high = NewRoom("Arriba", -36, 36, 1.5f, 40);
            low.RoomUp = high.transform;
            low.Techo.gameObject.AddComponent<RoomPared>();
            // An "Area" trigger from y 0 to 2 is added under the hero's object; the room walls
            // react to it.
            Box("Area", new Vector3(0, 1, 0), new Vector3(1, 2, 1), true, GameObject.Find("RandallCC"));
        });
        CameraSmoothFollow2D cam = Camera.main.GetComponent<CameraSmoothFollow2D>();
        Host.Press(KeyCode.Space);
        Engine.Step(10);
        Assert.Equal(high, cam.RoomActual);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The pad first squashes (scale y 0.1 to 0.5) while the hero is still at y 0, then launches
    /// him above y 5. The launch values equal the pad's fail values, and the pad's scale returns to
    /// 1.
    /// </summary>
    [Fact]
    public void L13_TrampolineLaunchesWithItsFailValues()
    {
        GameObject pad = null;
        Rig.Hero(0, () =>
        {
            Box("Area", new Vector3(0, 1, 0), new Vector3(1, 2, 1), true, GameObject.Find("RandallCC"));
            pad = Box("Trampolin", new Vector3(20, 0.1f, 0), new Vector3(3, 0.2f, 1), true);
            pad.AddComponent<Trampoline>();
        });
        // The pad is created away at x 20 and moved under the hero only after setup, so contact
        // begins while the scene is running.
        pad.transform.position = new Vector3(0, 0.1f, 0);
        Engine.Step(8);
        Assert.InRange(pad.transform.localScale.y, 0.1f, 0.5f);
        Assert.Equal(0f, Rig.Cc.transform.position.y, 2);
        Engine.Step(30);
        Assert.True(Rig.Cc.transform.position.y > 5f);
        Trampoline trampoline = pad.GetComponent<Trampoline>();
        // The two arrays are compared element by element: velMaxJump against _velMaxJumpFail and
        // timeMaxJump against _timeMaxJumpFail.
        Assert.Equal(new[] { trampoline._velMaxJumpFail, trampoline._timeMaxJumpFail }, new[] { trampoline.velMaxJump, trampoline.timeMaxJump });
        Engine.Step(60);
        Assert.Equal(1f, pad.transform.localScale.y, 3);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The elevator is placed at y 7 with its start point at y 3. The asserts expect it below its
    /// start before the fight, at y -12 after the fight starts, and back at y 3 once the encounter
    /// is cleared.
    /// </summary>
    [Fact]
    public void L21_ElevatorOfTheDamnedSinksDuringTheFightAndRisesAfter()
    {
        GameObject go = null;
        Level1Tests.Encounter(EncounterPersistance.OnceInLevel, () =>
        {
            // The elevator of the fight's room (its encounter hostile, as the inspector leaves it): it sinks once enabled.
            go = new GameObject("Elevador");
            go.transform.position = new Vector3(30, 7, 0);
            SpecialRoomElevatorOfTheDamned elevator = go.AddComponent<SpecialRoomElevatorOfTheDamned>();
            elevator.encounter = Object.FindObjectOfType<EncounterObject>();
            elevator.start = new GameObject("Inicio").transform;
            elevator.start.position = new Vector3(30, 3, 0);
            elevator.fightTime = 2;
        });
        // Already moved off y 7 before the fight, to somewhere between -11.9 and 2.9.
        Assert.InRange(go.transform.position.y, -11.9f, 2.9f);
        Level1Tests.WalkRightTo(8f);            // the fight starts
        Engine.Step(150);
        Assert.Equal(-12f, go.transform.position.y, 2);
        Level1Tests.ClearEncounter();           // its waves die: it rises again
        Engine.Step(300);
        Assert.Equal(3f, go.transform.position.y, 2);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The room is on from Start. The hero walks through its entry into the acid, respawns, and
    /// walks in again; the test then waits for the first laser's damage object and checks that the
    /// second laser's is still off.
    /// </summary>
    [Fact]
    public void L21_OctagonRoomOnFromStartRunsOneSpinCycleAfterARespawn()
    {
        SpecialRoomOctagonController room = null;
        List<Transform> damage = new List<Transform>();
        Rig.Hero(0f, () =>
        {
            // The octagon, on from the start, with its seven lasers (off until their spin) that slide in in place.
            GameObject go = new GameObject("Octagono");
            room = go.AddComponent<SpecialRoomOctagonController>();
            room.EncendidoEnStart = true;
            room.timeBetweenRotations = 1f;
            room.rotationTime = room.laserPrepTime = room.laserTime = 0.5f;
            room.autoRotate = Host.Child(go, "Giro").AddComponent<AutoRotate>();
            room.autoRotate.rotateFromStart = false;
            room.lasers = new List<Rayo>();
            for (int i = 0; i < 7; i++)
            {
                GameObject laser = Host.Child(room.autoRotate.gameObject, "Laser" + i);
                // The lasers sit at y 20, away from the hero's path, so only their damage objects
                // are checked.
                laser.transform.position = new Vector3(20f + i, 20f, 0f);
                Rayo rayo = laser.AddComponent<Rayo>();
                rayo.enabledOnStart = false;
                rayo.rayoGrafico = Host.Child(laser, "Grafico").transform;
                rayo.rayoGraficoFin = Host.Child(laser, "Fin").transform;
                rayo.rayoGraficoSalida = Host.Child(laser, "Salida").transform;
                rayo.danio = Host.Child(laser, "danio").transform;
                damage.Add(rayo.danio);
                EnterExitScreen slide = laser.AddComponent<EnterExitScreen>();
                slide.speed1 = 10f;
                slide.positionsToCover = new[] { laser.transform };
                room.lasers.Add(rayo);
            }
            // Its entry trigger at x 2; acid at x 6.
            Box("EntradaOctagono", new Vector3(2f, 1f, 0f), new Vector3(1f, 4f, 1f), true).AddComponent<HazzardTrigger>().hazzardToCall = room;
            Box("danio", new Vector3(6f, 0.5f, 0f), Vector3.one, true).AddComponent<KillAndRespawn>();
        });
        // Through the entry (the room already runs) into the acid; he respawns at x 0 and walks in again.
        for (int i = 0; i < 200 && !GameController.Instance.RandallWasKilledByEnvironment; i++) { Input.SetKey(KeyCode.RightArrow, true); Engine.Step(); }
        Input.SetKey(KeyCode.RightArrow, false);
        randallCharacterController hero = GameController.Instance.randallController;
        // Ending the respawn animation lets the respawn go ahead.
        Object.FindObjectOfType<RespawnAnimatorControl>().EndAnimation();
        // The wait ends once the controller has been replaced by another instance and respawning
        // is over, or after 300 steps; the new controller is then read again.
        for (int i = 0; i < 300 && (GameController.Instance.randallController == hero || GameController.Instance.RandallIsRespawning); i++) Engine.Step();
        hero = GameController.Instance.randallController;
        // The entry trigger spans x 1.5 to 2.5, and the acid begins at x 5.5, which is why the
        // position is checked between 2.5 and 5.
        for (int i = 0; i < 100 && hero.transform.position.x < 2.5f; i++) { Input.SetKey(KeyCode.RightArrow, true); Engine.Step(); }
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.InRange(hero.transform.position.x, 2.5f, 5f);

        // One cycle runs: after the first spin only the first laser fires.
        for (int i = 0; i < 300 && !damage[0].gameObject.activeSelf; i++) Engine.Step();
        Assert.True(damage[0].gameObject.activeSelf);
        Assert.False(damage[1].gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Builds an active 2 by 2 teleporter trigger at x, centred at y 1. Its TeleportPoint is a
    /// child at (x, 0, 5); fadeTime is 0.4 and themeId is 7.
    /// </summary>
    internal static TeletransportadorLocal NewDoor(string name, float x)
    {
        TeletransportadorLocal door = Box(name, new Vector3(x, 1, 0), new Vector3(2, 2, 1), true).AddComponent<TeletransportadorLocal>();
        Host.Wire(door);
        door.TeleportPoint = Host.Child(door.gameObject, "TeleportPoint").transform;
        door.TeleportPoint.position = new Vector3(x, 0, 5);
        door.activo = true;
        door.fadeTime = 0.4f;
        door.themeId = 7;
        return door;
    }

    /// <summary>
    /// The near room spans x -36 to 20 and the far room x 20 to 80, with doors at x 3 and 36 paired
    /// with each other. A jab at door A hands control over while teleporting; afterwards the hero
    /// is at (36, 0, 0), the camera is in the far room, theme 7 plays through the psai core, and he
    /// can walk again.
    /// </summary>
    [Fact]
    public void L15_JabAtALocalTeleporterMovesTheHeroToItsPairedDoor()
    {
        TeletransportadorLocal door = null, target = null;
        Room far = null;
        Rig.Hero(0, () =>
        {
            Room near = NewRoom("Cuarto1", -36, 20, -10, 30);
            far = NewRoom("Cuarto2", 20, 80, -10, 30);
            near.RoomRight = far.transform;
            door = NewDoor("PuertaA", 3);
            target = NewDoor("PuertaB", 36);
            door.target = target;
            target.target = door;
            // The target door records the near room as lying on its Derecha side.
            target.cuartoAdyacente = new CuartoAdyacenteAlTeleporter { cuartoAdyacente = near, ladoAdyacenteAlTeletrasportador = CuartoAdyacenteAlTeleporter.LadoAdyacenteAlTeletransportador.Derecha };
        });
        Rig.Hold(20, KeyCode.RightArrow);
        Engine.Step(10);
        // inputSprite is expected to be active once the hero stands at the door.
        Assert.True(door.inputSprite.activeSelf);

        Host.Press(KeyCode.C);
        Engine.Step(5);
        Assert.True(door.Teleporting);
        Assert.False(Rig.Cc.PLAYERCONTROLLED);
        Engine.Step(200);
        // z is 0 here even though TeleportPoint has z 5.
        Assert.Equal(new Vector3(36, 0, 0), Rig.Cc.transform.position);
        Assert.Equal(far, Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual);
        Assert.Equal(7, psai.net.PsaiCore.Instance.GetCurrentThemeId());
        Assert.False(door.Teleporting);
        Assert.True(Rig.Cc.PLAYERCONTROLLED);
        Rig.Hold(20, KeyCode.LeftArrow);        // he walks again
        Assert.True(Rig.Cc.transform.position.x < 35f, "x=" + Rig.Cc.transform.position.x);
        Assert.Null(Engine.LastException);
    }
}
