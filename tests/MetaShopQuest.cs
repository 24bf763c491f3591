/*
 * Builds small scenes around the hero, presses keys and steps the engine, then checks what the
 * shop, pickups, quests, NPC talk, speech bubbles, hints and cutscenes did to the game's state.
 * Static helpers build the pieces each fact needs: UI bubbles, collider and trigger boxes, a
 * stocked shop, a registered quest, cutscene bars and triggers. Other helpers move the hero or the
 * whole game to a known point, such as walking to an x, booting to the main menu or travelling to
 * the first level. Tests share process-wide state: Dialoguer's event fields, the
 * PERSISTENT_DATA_PATH environment variable and PlayerPrefs. The constructor and the boot helpers
 * reset that state before it is used. Each fact also asserts that Engine.LastException is null, so
 * an error thrown in any stepped frame fails it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs M1-M8: shop, rewards, coins, NPC talk, quests, bubbles, hints and the in-engine cutscene.
public class MetaShopQuestTests
{
    /// <summary>Dialoguer's events outlive the scenes: each test starts with none of an earlier test's listeners.</summary>
    public MetaShopQuestTests()
    {
        // Reflection walks only the non-public instance fields of DialoguerEvents and nulls each
        // one on the shared Dialoguer.events object, dropping whatever handlers they hold. Public
        // and static fields are not touched.
        foreach (System.Reflection.FieldInfo f in typeof(DialoguerEvents).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
            f.SetValue(Dialoguer.events, null);
    }

    /// <summary>A UI object with a background holding a sized Text, as a bubble prefab holds it.</summary>
    static GameObject Bubble(string name)
    {
        // The RectTransform is passed at construction, so the root is a UI object before any child
        // is added.
        GameObject go = new GameObject(name, typeof(RectTransform));
        // The Text sits two levels down, under a child named Fondo, so
        // GetComponentInChildren<Text> on the root finds it; M6 adds a tail child after this
        // branch and still reads this Text.
        GameObject text = Host.Child(Host.Child(go, "Fondo"), "Text");
        text.AddComponent<Text>();
        text.AddComponent<ReescaleTextArea>();
        return go;
    }

    /// <summary>A collider box standing for the hero's body (named as the scene names it).</summary>
    static GameObject Body(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Makes a trigger collider at pos and returns it bare; callers add the behaviour under test.
    /// Most callers use y 1.5, the height of the hero's hurt box, so the hero overlaps it while
    /// walking.
    /// </summary>
    static GameObject TriggerBox(string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>
    /// A RemuneracionGUI panel, reached through a RemuneracionesEvent, and a Moneda worth 50 lie in
    /// the hero's path. The panel starts collapsed, pops to full scale reading "+50" after the
    /// pickup, and is collapsed again 150 steps later.
    /// </summary>
    [Fact]
    public void M3_CoinShowsItsPlusNPopUp()
    {
        RemuneracionGUI gui = null;
        Moneda coin = null;
        Rig.Hero(0f, () =>
        {
            GameObject panel = Bubble("Remuneracion");
            gui = panel.AddComponent<RemuneracionGUI>();
            gui.thisObj = (RectTransform)panel.transform;
            gui.puntosTxt = panel.GetComponentInChildren<Text>();
            // The Moneda is never given the panel; this RemuneracionesEvent is the only object in
            // the scene that references it.
            new GameObject("Remuneraciones").AddComponent<RemuneracionesEvent>().remuneracionGUI = gui;
            GameObject c = TriggerBox("Moneda", new Vector3(5f, 1.5f, 0f));   // at the height of the hero's hurt box
            coin = c.AddComponent<Moneda>();
            coin.animThis = c.AddComponent<Animator>();
            coin.valorRemuneracion = 50;
        });
        Assert.Equal(Vector3.zero, gui.thisObj.localScale);

        Input.SetKey(KeyCode.RightArrow, true);   // the hero runs into it
        // Stops as soon as the coin's collider is turned off by the pickup, or after 100 steps, so
        // a missed coin fails the asserts below rather than looping forever.
        for (int i = 0; i < 100 && coin.GetComponent<Collider>().enabled; i++) Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
        // Gives the pop-up time to grow before its text and scale are read.
        Engine.Step(30);
        Assert.Equal("+50", gui.puntosTxt.text);
        Assert.Equal(Vector3.one, gui.thisObj.localScale);
        // The coin's Animator gets its colision bool set on pickup, and its collider stays
        // disabled afterwards.
        Assert.True(coin.animThis.GetBool("colision"));
        Assert.False(coin.GetComponent<Collider>().enabled);

        Engine.Step(150);
        Assert.Equal(Vector3.zero, gui.thisObj.localScale);
        Assert.Null(Engine.LastException);
    }
    /// <summary>The screen canvas and the main camera (its follow script holds the current room, id 3).</summary>
    static void Screen2D()
    {
        // A bare Canvas with no other setup, for UI built later in the scene.
        new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        CameraSmoothFollow2D follow = cam.AddComponent<CameraSmoothFollow2D>();
        // With the follow script disabled, the camera stays at x 0, z -10; only its RoomActual
        // field is used.
        follow.enabled = false;
        follow.RoomActual = new GameObject("Room").AddComponent<Room>();
        follow.RoomActual.enabled = false;
        // ID 3 matches the room id that the dialog test passes to showDialog; that test sets the
        // ID to 4 to put the camera in another room.
        follow.RoomActual.ID = 3;
    }

    /// <summary>
    /// Wraps one bubble object as a ConveracionTrigger message; only GuiMsj is set and every other
    /// field keeps its default.
    /// </summary>
    static ConveracionTrigger.Mensajes Line(GameObject bubble)
    {
        ConveracionTrigger.Mensajes m = new ConveracionTrigger.Mensajes();
        m.GuiMsj = bubble;
        return m;
    }

    /// <summary>
    /// Three triggers are laid out along x and passed in turn: a mission banner at 4, a tutorial
    /// hint 4 wide at 10, and a two-line conversation 2 wide at 20.
    /// </summary>
    [Fact]
    public void M7_BannersHintsAndAConversationShowHideAndGiveControlBack()
    {
        GameObject banner = null, bubble1 = null, bubble2 = null;
        GUIText hint = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            // Bars adds the GUIS frame, which the conversation below uses to take control from the
            // hero and give it back.
            Bars();
            MisionsManager missions = new GameObject("Misiones").AddComponent<MisionsManager>();
            banner = missions.dialogueMision = Bubble("Mision");
            // The text the banner must show is held by the MisionsTrigger, not by the banner.
            TriggerBox("MisionTrigger", new Vector3(4f, 1.5f, 0f)).AddComponent<MisionsTrigger>().elMesneaje = "Find the key";
            GameObject over = new GameObject("Hint");
            // The GUIText is on a child named Label and GuiPuerta is on its parent; the tutorial
            // trigger gets only the parent's transform.
            hint = Host.Child(over, "Label").AddComponent<GUIText>();
            over.AddComponent<GuiPuerta>();
            GameObject tutorial = TriggerBox("TutorialTrigger", new Vector3(10f, 1.5f, 0f));
            // Width 4 makes the box span x 8 to 12, so the hero is inside at 10 and outside at 15.
            tutorial.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
            tutorial.AddComponent<TriggerTutorial>().gui_A_Mostrar_Over = over.transform;
            bubble1 = Bubble("Randy_Conversa_A1");
            bubble2 = Bubble("Randy_Conversa_A2");
            GameObject talk = TriggerBox("Platica", new Vector3(20f, 1.5f, 0f));
            // Width 2 makes the box span x 19 to 21, just ahead of where WalkTo(hero, 19f)
            // releases the key.
            talk.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
            ConveracionTrigger conversation = talk.AddComponent<ConveracionTrigger>();
            conversation.mensajes = new[] { Line(bubble1), Line(bubble2) };
            conversation.ponerDisplay = true;           // the hero stops while it lasts
        });
        // Before any walking, the hint has alpha zero and the first bubble is collapsed.
        Assert.Equal(0f, hint.color.a);
        Assert.Equal(Vector3.zero, bubble1.transform.localScale);

        // Banner: grows with its text, holds 1.5 s, shrinks.
        WalkTo(hero, 4f);
        Assert.Equal("Find the key", banner.GetComponentInChildren<Text>().text);
        // A range, not exact equality, because the scale reaches 1 through animation.
        Assert.InRange(banner.transform.localScale.x, 0.95f, 1.05f);
        Engine.Step(100);
        Assert.InRange(banner.transform.localScale.x, -0.05f, 0.05f);

        // Hint: fades in while the hero stands in the trigger, out when he leaves.
        WalkTo(hero, 10f);
        // While the hero stands in the box, alpha settles at 0.75; it is compared to three
        // decimals.
        Assert.Equal(0.75f, hint.color.a, 3);
        WalkTo(hero, 15f);
        Assert.Equal(0f, hint.color.a, 3);

        // Speech bubbles: Jump moves to the next one; after the last, none shows and control comes back.
        WalkTo(hero, 19f);
        // Extra steps let the conversation start; with ponerDisplay set, the hero's
        // PLAYERCONTROLLED flag is off.
        Engine.Step(40);
        Assert.False(hero.PLAYERCONTROLLED);
        Assert.InRange(bubble1.transform.localScale.x, 0.95f, 1.05f);
        Host.Press(KeyCode.Space);
        Engine.Step(20);
        // Each Jump collapses the current bubble exactly to zero and grows the next one.
        Assert.Equal(Vector3.zero, bubble1.transform.localScale);
        Assert.InRange(bubble2.transform.localScale.x, 0.95f, 1.05f);
        Host.Press(KeyCode.Space);
        // Only 5 steps after the last Jump, the second bubble must already be at zero.
        Engine.Step(5);
        Assert.Equal(Vector3.zero, bubble2.transform.localScale);
        Engine.Step(100);
        // The 100 steps give the bars time to run; AnswersRight then checks that the hero responds
        // to input again.
        StartTests.AnswersRight(hero);
        Assert.Null(Engine.LastException);
    }
    /// <summary>Notes whether the watched object was hidden (scale zero) at some frame's Update.</summary>
    class HiddenWatch : MonoBehaviour
    {
        /// <summary>
        /// Unity's Vector3 == compares within a small tolerance, so a scale within that tolerance
        /// of zero counts as hidden. The flag is only ever set here, and the test clears it by
        /// hand.
        /// </summary>
        public Transform target;
        public bool sawHidden;
        void Update() { if (target.localScale == Vector3.zero) sawHidden = true; }
    }

    /// <summary>
    /// Unlike the other facts, this one builds its own scene with Engine.LoadObjects and has no
    /// hero controller; the speaker is a Body box named RandallCC.
    /// </summary>
    [Fact]
    public void M7_DialogBubbleReShownPopsAgainAndHidesByTimeAndRoom()
    {
        Engine.Reset();
        DialogController bubble = null;
        GameObject hero = null;
        Engine.LoadObjects(() =>
        {
            Screen2D();
            hero = Body("RandallCC", Vector3.zero);
            bubble = Rig.Bubble();
        });
        // Created after loading, so it samples the bubble's scale on every Update from here on.
        HiddenWatch watch = new GameObject("Watch").AddComponent<HiddenWatch>();
        watch.target = bubble.transform;
        // Arguments are the line, the transform the bubble follows and a room id; 3 matches the
        // camera room that Screen2D set up.
        bubble.showDialog("One", hero.transform, 3);
        Engine.Step(5);
        Assert.True(bubble.IsDialogVisible());
        // Cleared after the first line is up, so a true value below can only come from the
        // re-show.
        watch.sawHidden = false;

        // Showing another line on a visible bubble hides it first (showDialog.hideDialog), then pops it in again.
        bubble.showDialog("Two", hero.transform, 3);
        Engine.Step(5);
        Assert.True(watch.sawHidden);
        Assert.True(bubble.IsDialogVisible());
        Assert.Equal("Two", bubble.DialogText);

        // The extra argument 1 times the bubble out: it is still up after 40 steps and gone by 60.
        bubble.showDialog("Three", hero.transform, 3, 1f);
        Engine.Step(40);
        Assert.True(bubble.IsDialogVisible());
        Engine.Step(20);
        Assert.False(bubble.IsDialogVisible());

        // A timed bubble hides early once the camera is in another room.
        bubble.showDialog("Four", hero.transform, 3, 10f);
        Engine.Step(5);
        Assert.True(bubble.IsDialogVisible());
        // With the camera's room ID now 4 and the bubble's room 3, the bubble must hide within 5
        // steps, even though its time of 10 is far from over.
        Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual.ID = 4;
        Engine.Step(5);
        Assert.False(bubble.IsDialogVisible());

        // With the camera in no room, a bubble for any room still follows its speaker, and one for a room stays up.
        bubble.showDialog("Five", hero.transform, -1);
        Engine.Step(5);
        // A null RemoteActual is not used here; with RoomActual null the camera is in no room, yet
        // moving the speaker to x 2 must still move the bubble.
        Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual = null;
        Vector3 at = bubble.transform.position;
        hero.transform.position = new Vector3(2f, 0f, 0f);
        Engine.Step(2);
        Assert.NotEqual(at, bubble.transform.position);
        // A bubble for room 3 still shows when the camera reports no room.
        bubble.showDialog("Six", hero.transform, 3);
        Engine.Step(5);
        Assert.True(bubble.IsDialogVisible());
        Assert.Null(Engine.LastException);
    }
    /// <summary>
    /// Two doors built by Level2Tests.NewDoor are linked through target, locked by LlavePrision1
    /// and inactive. An ItemReminder on the first door shows a one-second bubble whenever it is
    /// used without the key.
    /// </summary>
    [Fact]
    public void M7_JabAtALockedDoorRemindsOfItsKeyForAWhileAndNotOnceHeHasIt()
    {
        TeletransportadorLocal door = null;
        ItemReminder reminder = null;
        Rig.Hero(0, () =>
        {
            door = Level2Tests.NewDoor("PuertaA", 3);
            door.target = Level2Tests.NewDoor("PuertaB", 36);
            door.target.target = door;
            // Both start inactive, so activo turning true below comes only from unlocking.
            door.activo = door.target.activo = false;
            foreach (TeletransportadorLocal d in new[] { door, door.target })
            {
                // Each side gets its own LockController with the same key, so neither side opens
                // without it.
                LockController lockc = d.gameObject.AddComponent<LockController>();
                lockc.key = RandallCharItems.LlavePrision1;
                lockc.locked = true;
            }
            GameObject bubble = new GameObject("Reminder", typeof(RectTransform));
            Host.Child(bubble, "Text").AddComponent<Text>();
            bubble.AddComponent<ConversationBubble>().rectTransform = (RectTransform)bubble.transform;
            // The bubble starts inactive, and the test reads activeSelf to tell whether it is
            // showing.
            bubble.SetActive(false);
            reminder = door.gameObject.AddComponent<ItemReminder>();
            reminder.ItemToRemind = RandallCharItems.LlavePrision1;
            reminder.dialog = bubble.AddComponent<DialogController>();
            reminder.text = "The cell key opens this door.";
            // With duration 1, the bubble is still active after 40 steps and inactive by 60.
            reminder.duration = 1f;
        });
        // Walks right 20 steps and then settles until the door's input sprite shows the hero can
        // use it.
        Rig.Hold(20, KeyCode.RightArrow);
        Engine.Step(10);
        Assert.True(door.inputSprite.activeSelf);
        // C is pressed at the door without the key; the reminder must be visible with no step in
        // between.
        Host.Press(KeyCode.C);
        Assert.True(reminder.dialog.IsDialogVisible());
        Assert.Equal("The cell key opens this door.", reminder.dialog.DialogText);
        Engine.Step(40);
        Assert.True(reminder.dialog.gameObject.activeSelf);
        Engine.Step(20);
        Assert.False(reminder.dialog.gameObject.activeSelf);

        // With the key the door opens and nothing reminds.
        RandallGame.Instance.CharData.AddItem(RandallCharItems.LlavePrision1);
        Host.Press(KeyCode.C);
        Engine.Step(5);
        Assert.True(door.activo);
        Assert.False(reminder.dialog.gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }
    /// <summary>Holds Right (or Left) until the hero passes x, then lets him stop.</summary>
    static void WalkTo(randallCharacterController hero, float x)
    {
        // Chooses the direction from the hero's current x; when he is already exactly at x, Left
        // is chosen. For example, from 0 to 4 uses Right.
        KeyCode key = x > hero.transform.position.x ? KeyCode.RightArrow : KeyCode.LeftArrow;
        Input.SetKey(key, true);
        // Runs while the hero is still on the near side: for Right while x is below the target,
        // for Left while x is at or above it. The cap of 300 steps ends the walk if he is blocked.
        for (int i = 0; i < 300 && (key == KeyCode.RightArrow) == (hero.transform.position.x < x); i++) Engine.Step();
        Input.SetKey(key, false);
        // The 20 idle steps after release let him slow down, so he may end a little past x.
        Engine.Step(20);
    }

    static string NewSaveFolder()
    {
        // A GUID in "N" form has no hyphens, so each call gets its own folder under the temp path
        // and tests never read each other's saves.
        string dir = Path.Combine(Path.GetTempPath(), "m-save-" + Guid.NewGuid().ToString("N"));
        // Setting this process-wide variable is what points the game's saves at the folder; the
        // folder itself is not created here.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        return dir;
    }

    /// <summary>Boots the game on a fresh (or the given) save folder; <paramref name="scene"/> adds to the start scene.</summary>
    static string BootToMainMenu(string dir = null, Action scene = null)
    {
        // A null dir means a fresh save; passing the dir of an earlier run lets the second boot
        // read what the first one saved.
        if (dir == null) dir = NewSaveFolder();
        else Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        // The reload runs only after the variable is set, so it reads from the selected folder.
        PlayerPrefs.Reload();
        Host.Boot();
        // The callback runs right after Host.Boot and before any step, so the objects it adds (a
        // stocked shop, a quest) already exist when the saved data is applied.
        if (scene != null) scene();
        // Waits up to 1000 steps for the main menu scene to become active, then 20 more so it can
        // settle.
        for (int i = 0; i < 1000 && SceneManager.GetActiveScene().name != Host.MainMenuScene; i++) Engine.Step();
        Engine.Step(20);
        return dir;
    }

    /// <summary>
    /// Builds an entry named after its type, with one price tier per price given; for example,
    /// Item(EnduranceVial, 100) has a single tier at 100. Every item is marked as having
    /// requirements, with needControllerRequirement set.
    /// </summary>
    static ShopItemData Item(ShopItemType type, params float[] prices)
    {
        ShopItemData data = new ShopItemData { itemType = type, itemName = type.ToString(), itemPriceList = new System.Collections.Generic.List<ShopItemPriceData>() };
        foreach (float p in prices) data.itemPriceList.Add(new ShopItemPriceData { price = p });
        data.itemRequirement = new ShopItemRequirement { hasRequirements = true, needControllerRequirement = true };
        return data;
    }

    /// <summary>The shop's items, as the start scene's shop holds them.</summary>
    static void StockShop(params ShopItemData[] items)
    {
        // Needs a ShopFrame already in the scene. Items are appended in the order given, which is
        // the order the menu walks through with Down.
        UnityEngine.Object.FindObjectOfType<ShopFrame>().ShopDataList.AddRange(items);
    }

    /// <summary>
    /// The hero starts at the counter with 250 credits. The shop sells a vial at 100, GrabRange at
    /// 500 and SuperPound at 50.
    /// </summary>
    [Fact]
    public void M1_ShopBuysWithCreditsRefusesWhatCannotBeBoughtSavesOnCloseAndGivesControlBack()
    {
        ShopItemData[] items = { Item(ShopItemType.EnduranceVial, 100), Item(ShopItemType.GrabRange, 500), Item(ShopItemType.SuperPound, 50) };
        randallCharacterController hero = Shop(items, 250);
        // The save folder is chosen once the level is up and is reused for the reboot at the end.
        string dir = NewSaveFolder();
        ShopFrame shop = ShopFrame.Instance;
        ShopMenu menu = shop.GetComponentInChildren<ShopMenu>(true);
        ShopErrorDialog error = shop.GetComponentInChildren<ShopErrorDialog>(true);

        // Holding Up for 3 steps at the counter opens the shop and takes control away from the
        // hero.
        Rig.Hold(3, KeyCode.UpArrow);
        Assert.True(shop.IsShowingShop);
        Assert.False(hero.PLAYERCONTROLLED);
        Assert.Equal("EnduranceVial", menu.CurrentItem.ItemData.itemName);

        Host.Press(KeyCode.Return);   // confirm dialog
        Host.Press(KeyCode.Return);   // Continue: bought
        // 250 − 100 leaves 150 credits; the vial's upgrade count becomes 1, and the life gauge's
        // portion fraction reads 0.25.
        Assert.Equal(150f, EncounterController.Instance.remunerationManager.Credits);
        Assert.Equal(1, items[0].currentUpgrade);
        Assert.Equal(0.25f, hero.LifeGauge.CurrentPortionFractionValue);
        // The vial has only one price tier, so one purchase sells it out and its name label
        // changes.
        Assert.Equal("SOLD OUT!", menu.CurrentItem.transform.Find("itemName").GetComponent<Text>().text);
        Host.Press(KeyCode.Return);   // sold out: ignored
        Assert.True(menu.IsShowingCanvas);

        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);
        Host.Press(KeyCode.Return);   // 500 > 150: error dialog, nothing taken
        Assert.True(error.IsShowingCanvas);
        Assert.Equal(150f, EncounterController.Instance.remunerationManager.Credits);
        Assert.Equal(0, items[1].currentUpgrade);
        Host.Press(KeyCode.Return);   // closes the error
        Assert.True(menu.IsShowingCanvas);

        Host.Press(KeyCode.DownArrow);
        Host.Press(KeyCode.Return);   // SuperPound needs the specials: locked, ignored
        Assert.True(menu.IsShowingCanvas);
        Assert.Equal(0, items[2].currentUpgrade);

        // Backspace closes the shop with no SaveGame call; the reboot below still expects the
        // purchase to be on disk.
        Host.Press(KeyCode.Backspace);
        Assert.False(shop.IsShowingShop);
        StartTests.AnswersRight(hero);
        Assert.Null(Engine.LastException);

        // New item objects for the reboot, so an upgrade count of 1 can only come from the saved
        // data.
        items = new[] { Item(ShopItemType.EnduranceVial, 100), Item(ShopItemType.GrabRange, 500), Item(ShopItemType.SuperPound, 50) };
        BootToMainMenu(dir, () => StockShop(items));
        Assert.Equal(1, items[0].currentUpgrade);
        // After the reboot, CharData reads the saved 150 credits back.
        Assert.Equal(150f, RandallGame.Instance.CharData.Credits);
    }
    /// <summary>The hero's level with the given items in the shop, its counter where he stands and his credits.</summary>
    static randallCharacterController Shop(ShopItemData[] items, float credits)
    {
        // The counter trigger is at x 0, where the hero starts, so he is already standing at it.
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            StockShop(items);
            GameObject ui = new GameObject("UI");   // the frames kept from the start scene
            // Host.Set links the UIFrameManager to the UIInputManager on the same object through
            // its _InputManager field.
            Host.Set(ui.AddComponent<UIFrameManager>(), "_InputManager", ui.AddComponent<UIInputManager>());
            TriggerBox("Tienda", new Vector3(0f, 1.5f, 0f)).AddComponent<TriggerTienda>();
        });
        // Credits are set after the level is up, through the encounter's remuneration manager.
        EncounterController.Instance.remunerationManager.setCredits(credits);
        return hero;
    }

    /// <summary>
    /// Three items cost 10 each and the hero has 100 credits, so buying all three should leave 100
    /// − 30 = 70. Buying is attempted in reverse order first, to show the locks.
    /// </summary>
    [Fact]
    public void M1_GodModeOpensOnceDemiGodModeIsSoldOut()
    {
        ShopItemData[] items = { Item(ShopItemType.EnduranceVial, 10), Item(ShopItemType.DemiGodMode, 10), Item(ShopItemType.GodMode, 10) };
        Shop(items, 100);
        Rig.Hold(3, KeyCode.UpArrow);
        KeyCode[] keys = { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return,   // GodMode: locked
                           KeyCode.UpArrow, KeyCode.Return, KeyCode.Return,                        // DemiGodMode: locked
                           KeyCode.UpArrow, KeyCode.Return, KeyCode.Return,                        // vial: bought (the list starts over)
                           KeyCode.DownArrow, KeyCode.Return, KeyCode.Return,                      // DemiGodMode: bought
                           KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return }; // GodMode: bought
        // Index 3 is the second Return on GodMode and index 6 the second Return on DemiGodMode;
        // both items must still be at upgrade 0 at those points.
        for (int i = 0; i < keys.Length; i++)
        {
            Host.Press(keys[i]);
            if (i == 3) Assert.Equal(0, items[2].currentUpgrade);
            if (i == 6) Assert.Equal(0, items[1].currentUpgrade);
        }
        // In the end, each of the three items has exactly one upgrade.
        Assert.Equal(new[] { 1, 1, 1 }, Array.ConvertAll(items, d => d.currentUpgrade));
        Assert.Equal(70f, EncounterController.Instance.remunerationManager.Credits);
        Assert.Null(Engine.LastException);
    }
    /// <summary>
    /// Places a RemunerationTrigger of the given type at height 1.5; any type-specific component is
    /// added by the caller.
    /// </summary>
    static RemunerationTrigger Pickup(float x, RemunerationType type)
    {
        RemunerationTrigger pickup = TriggerBox("Pickup" + type, new Vector3(x, 1.5f, 0f)).AddComponent<RemunerationTrigger>();
        pickup.remunerationType = type;
        return pickup;
    }

    /// <summary>
    /// Seven pickups sit every 3 units from x 3 to 21. The hero walks to 24 and back to 0, so he
    /// crosses each pickup twice.
    /// </summary>
    [Fact]
    public void M2_EachRewardPickupChangesWhatItNamesOnce()
    {
        RandallCharContainers container = RandallCharContainers.ContenedorVida_Ciudad;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            new GameObject("Steam").AddComponent<AchievementManager>();   // collectibles unlock achievements
            Pickup(3f, RemunerationType.HeartContainer).remunerationContainerValue = container;
            Pickup(6f, RemunerationType.MentalPiece);
            Pickup(9f, RemunerationType.ForceBoost);
            Pickup(12f, RemunerationType.EnableWallCollision);
            Pickup(15f, RemunerationType.CollectableItem).gameObject.AddComponent<CollectiblesController>().tipo = RandallCharItems.Periodico;
            Pickup(18f, RemunerationType.Credits).gameObject.AddComponent<CreditsController>().cantidad = CantidadCreditos.Cincuenta;
            Pickup(21f, RemunerationType.Credits).gameObject.AddComponent<CreditsController>().cantidad = CantidadCreditos.Diez;
        });
        // Max life is set to 4 before the walk, so the heart container should bring both max and
        // current life to 5.
        hero.LifeGauge.CurrentMaxValue = 4f;
        // Strength is read before the walk, and ForceBoost should add exactly 0.3 to it.
        float strength = hero.BuyedPhysicalStrengthBoost;
        // The two credit pickups should add 60 to this 30, giving the 90 checked below.
        EncounterController.Instance.remunerationManager.setCredits(30);

        // The hero runs through the pickups and back: only the first visit counts.
        WalkTo(hero, 24f);
        // The return trip crosses every pickup a second time; any pickup that paid twice would
        // show a doubled value in the asserts.
        WalkTo(hero, 0f);
        Assert.Equal(5f, hero.LifeGauge.CurrentMaxValue);
        Assert.Equal(5f, hero.LifeGauge.CurrentValue);
        Assert.True(RandallGame.Instance.CharData.HasContainer(container));
        Assert.Equal(0.25f, hero.MentalGauge.CurrentPortionFractionValue);
        Assert.Equal(strength + 0.3f, hero.BuyedPhysicalStrengthBoost, 3);
        Assert.True(hero.hasWallCollision);
        Assert.True(RandallGame.Instance.CharData.HasItem(RandallCharItems.Periodico));
        Assert.Equal(90f, EncounterController.Instance.remunerationManager.Credits);
        Assert.Null(Engine.LastException);
    }

    [Fact]
    public void M2_EnergyRestorerGivesTheHeroItsAmount()
    {
        randallCharacterController hero = Rig.Hero(0f, () =>
            Pickup(3f, RemunerationType.EnergyRestorer).gameObject.AddComponent<EnergyRestorerController>().EneryToRestore = 2f);
        // The mental gauge is emptied first, so the expected 2 is exactly the restorer's amount.
        hero.MentalGauge.CurrentValue = 0f;

        WalkTo(hero, 6f);
        Assert.Equal(2f, hero.MentalGauge.CurrentValue);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// Quest 7 is finished on the spot. A finisher at x 4 and a giver at 8 are walked past in the
    /// wrong order, then the right one. The completed state and the credits must survive a save and
    /// a reboot.
    /// </summary>
    [Fact]
    public void M5_QuestMovesInOrderPaysAndSurvivesASave()
    {
        randallCharacterController hero = Rig.Hero();
        string dir = NewSaveFolder();
        RandallQuest quest = AddQuest(7, RandallQuestResolution.Instant);
        float life = hero.LifeGauge.CurrentMaxValue;
        // Each process object also gets a TestRandallQuestTrigger on the same trigger box.
        TriggerBox("Finisher", new Vector3(4f, 1.5f, 0f)).AddComponent<TestRandallQuestTrigger>().gameObject.AddComponent<RandallQuestFinisher>();
        TriggerBox("Giver", new Vector3(8f, 1.5f, 0f)).AddComponent<TestRandallQuestTrigger>().gameObject.AddComponent<RandallQuestGiver>();
        // Every RandallQuestProcess found in the scene (here, the giver and the finisher) is
        // pointed at quest 7.
        foreach (RandallQuestProcess p in UnityEngine.Object.FindObjectsOfType<RandallQuestProcess>()) Host.Set(p, "questID", 7);
        Engine.Step(2);
        Assert.Equal(RandallQuestState.Available, quest.QuestState);
        // The quest's state is mirrored into Dialoguer global string 3, the questDialogStateID set
        // in AddQuest.
        Assert.Equal("Available", Dialoguer.GetGlobalString(3));

        WalkTo(hero, 10f);                         // the finisher before the start: ignored
        Assert.Equal(RandallQuestState.Started, quest.QuestState);
        WalkTo(hero, 0f);                          // the giver again: once only; then the finisher
        Assert.Equal("Completed", Dialoguer.GetGlobalString(3));
        Assert.Equal(120f, EncounterController.Instance.remunerationManager.Credits);   // 20 on start, 100 on completion
        Assert.Equal(life + 1f, hero.LifeGauge.CurrentMaxValue);                          // reward: a full life container
        // Saves explicitly; the boot callback then adds a new quest 7, which must load as
        // Completed from this save.
        RandallGame.Instance.SaveGame();
        Engine.Step(20);
        Assert.Null(Engine.LastException);

        BootToMainMenu(dir, () => quest = AddQuest(7, RandallQuestResolution.Instant));
        Assert.Equal(RandallQuestState.Completed, quest.QuestState);
        Assert.Equal(120f, RandallGame.Instance.CharData.Credits);
    }

    /// <summary>A quest held by the quest manager of the start scene (dialog state in Dialoguer's global string 3).</summary>
    static RandallQuest AddQuest(int id, RandallQuestResolution resolution)
    {
        // Uses RandallQuestManager.Instance, so a manager must already be loaded; Host.Set writes
        // each private field by name.
        RandallQuestManager manager = RandallQuestManager.Instance;
        RandallQuest quest = manager.gameObject.AddComponent<RandallQuest>();
        Host.Set(quest, "questID", id);
        Host.Set(quest, "questResolution", resolution);
        // With 20 credits on start and 100 on completion, a full run pays 120.
        Host.Set(quest, "questOnStartedCredits", 20);
        Host.Set(quest, "questOnCompletedCredits", 100);
        Host.Set(quest, "questDialogStateID", 3);
        Host.Set(quest, "questDialogID", (int)DialoguerDialogues.quest_03);
        Host.Set(quest, "OnCompletedRewards", new System.Collections.Generic.List<RandallQuestReward> { RandallQuestReward.FullLife });
        // The quest is added to the list before InitializeQuests, so it is among those
        // initialised.
        manager.Quests.Add(quest);
        manager.InitializeQuests();   // as RandallGame.Awake does with the quests the start scene holds
        return quest;
    }
    /// <summary>Boots, then travels to level 0 as Continue does, waits for its start-up and returns the level's hero, moved to x.</summary>
    static randallCharacterController BootToLevel(float x, Action scene = null)
    {
        BootToMainMenu(null, scene);
        RandallGame.Instance.TravelToLevel(0, 0, 0);
        // Waits up to 2000 steps for the first level scene to be active and for
        // MainSceneController to report that its start-up has finished, then 60 more.
        for (int i = 0; i < 2000 && !(SceneManager.GetActiveScene().name == Host.LevelScenes[0] && MainSceneController.HasFinishedStartup); i++) Engine.Step();
        Engine.Step(60);
        // The hero is found by the scene's object name, RandallCC, and placed at x with y 0.
        GameObject body = GameObject.Find("RandallCC");
        body.transform.position = new Vector3(x, 0f, 0f);
        return body.GetComponent<randallCharacterController>();
    }

    /// <summary>
    /// Quest 7 resolves by returning to the giver. Talking to an NPC starts it; the objectives are
    /// then completed in code, and a second talk is needed to reach Completed.
    /// </summary>
    [Fact]
    public void M4_TalkingToAnNpcRunsItsDialogueAndItsQuestMessagesAndGivesControlBack()
    {
        RandallQuest quest = null;
        randallCharacterController hero = BootToLevel(-10f, () => quest = AddQuest(7, RandallQuestResolution.ReturnToGiver));
        GameObject frame = new GameObject("QuestDialog");
        Canvas info = Host.Child(frame, "Info").AddComponent<Canvas>();
        info.gameObject.AddComponent<RandallQuestDialogInfo>();
        GameObject menuObject = Host.Child(frame, "Dialog");
        menuObject.AddComponent<Canvas>();
        Host.Wire(menuObject.AddComponent<RandallQuestDialogMenu>());
        frame.AddComponent<RandallQuestDialogFrame>();
        GameObject npc = TriggerBox("Npc", new Vector3(0f, 1.5f, 0f));
        // The NPC box is 4 wide, spanning x −2 to 2, so WalkTo(hero, 0f) ends with the hero inside
        // it.
        npc.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
        NPCActor actor = npc.AddComponent<NPCActor>();
        // Host.Set fills the NPCActor's quest id, name and animator by field name.
        Host.Set(actor, "npcQuestID", 7);
        Host.Set(actor, "npcName", "Guard");
        Host.Set(actor, "animator", npc.AddComponent<NPCAnimation>());
        npc.AddComponent<Animator>();
        Engine.Step(2);
        // The line's Text is looked up by the name messageText under the menu object after two
        // steps.
        Text line = menuObject.transform.Find("messageText").GetComponent<Text>();

        WalkTo(hero, 0f);
        // Standing in the NPC's box shows the info canvas before any key is pressed.
        Assert.True(info.GetComponent<RandallQuestDialogInfo>().IsShowingCanvas);
        Host.Press(KeyCode.Space);                        // Jump: talk
        Assert.True(actor.IsInDialog);
        Assert.False(hero.PLAYERCONTROLLED);
        // Lines come back prefixed with the dialogue's name in brackets.
        Assert.Equal("[quest_03] There is a task for you.", line.text);
        Host.Press(KeyCode.Return);                       // Accept: the dialogue sends quest_start and ends
        Engine.Step(10);
        Assert.Equal(RandallQuestState.Started, quest.QuestState);
        Assert.False(actor.IsInDialog);

        quest.CompleteObjectives();
        for (int i = 0; i < 200 && !hero.isGrounded; i++) Engine.Step();   // the Jump that started the talk jumped too
        Host.Press(KeyCode.Space);
        Assert.Equal("[quest_03] The task is done. Thank you.", line.text);
        Host.Press(KeyCode.Return);                       // quest_complete
        Engine.Step(10);
        Assert.Equal(RandallQuestState.Completed, quest.QuestState);
        // 20 credits on start plus 100 on completion make 120.
        Assert.Equal(120f, EncounterController.Instance.remunerationManager.Credits);
        StartTests.AnswersRight(hero);
        Assert.Null(Engine.LastException);
    }
    /// <summary>
    /// A bubble prefab and a two-option question prefab are handed to an NPCDialogue. Its talk
    /// starts when the hero walks in, shows the first line, then a question whose second option is
    /// picked. The answer's line follows, and control returns once the talk ends.
    /// </summary>
    [Fact]
    public void M6_BubbleConversationAdvancesWithJumpTheChoiceReachesDialoguerAndControlComesBack()
    {
        randallCharacterController hero = BootToLevel(-10f);
        Bars();
        // An EventSystem is needed so the selected option can be set below.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        GameObject globo = Bubble("Globo");
        Host.Child(globo, "Pico");                // the tail: a later sibling of the branch holding the Text
        // The dialogue gets the prefab made from globo as its box; globo itself is not given to
        // it.
        GameObject box = Engine.MakePrefab(globo);
        GameObject choice = new GameObject("GloboPregunta", typeof(RectTransform));
        NPCDialogueSeleccionable options = choice.AddComponent<NPCDialogueSeleccionable>();
        Host.Child(Host.Child(choice, "Fondo"), "Text").AddComponent<Text>().gameObject.AddComponent<ReescaleTextArea>();   // the question: the first Text
        GameObject buttons = Host.Child(choice, "Opciones");   // the options sit one level down, before the tail
        foreach (string name in new[] { "opt1", "opt2" })
        {
            GameObject opt = Host.Child(buttons, name);
            opt.AddComponent<NPCButtons>().npcDS = options;
            Text label = Host.Child(opt, "Text").AddComponent<Text>();
            if (name == "opt1") { options.option1Obj = opt.transform; options.option1Txt = label; }
            else { options.option2Obj = opt.transform; options.option2Txt = label; }
        }
        Host.Child(choice, "Pico");
        Engine.MakePrefab(choice);
        // Content is where the bubbles appear; the asserts read the first Text and the
        // NPCDialogueSeleccionable found under it.
        GameObject content = new GameObject("Content", typeof(RectTransform));
        NPCDialogue talk = TriggerBox("Platica", new Vector3(0f, 1.5f, 0f)).AddComponent<NPCDialogue>();
        talk.idPlatica = (int)DialoguerDialogues.chica1_sc1;
        // With requireButtonPress false, entering the box starts the talk with no key.
        talk.requireButtonPress = false;
        talk.diologueBox = box;
        talk.diologueSelectable = choice;
        talk.contentDialogue = content.transform;
        Engine.Step(2);

        WalkTo(hero, 0f);                         // walks in: the first bubble shows over the NPC
        Assert.False(hero.PLAYERCONTROLLED);
        // GetComponentInChildren returns the first Text found under Content, which must be the
        // current bubble's line.
        Assert.Equal("[chica1_sc1] Hello.", content.GetComponentInChildren<Text>().text);
        Host.Press(KeyCode.Space);
        Engine.Step(20);
        NPCDialogueSeleccionable shown = content.GetComponentInChildren<NPCDialogueSeleccionable>();
        Assert.Equal("[chica1_sc1] Hello. Can you help?", content.GetComponentInChildren<Text>().text);
        Assert.Equal("Yes", shown.option1Txt.text);
        Assert.Equal("No", shown.option2Txt.text);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(shown.option2Obj.gameObject);   // the player moves to "No"
        Host.Press(KeyCode.Space);
        Engine.Step(20);
        Assert.Equal("[chica1_sc1] Another time, then.", content.GetComponentInChildren<Text>().text);
        Host.Press(KeyCode.Space);                // the end: the bars run, then control comes back
        Engine.Step(60);
        StartTests.AnswersRight(hero);
        Assert.Null(Engine.LastException);
    }

    /// <summary>A cutscene bar that slides between two marks, as the level's cutscene bars do.</summary>
    static TranslateInLine Bar(GameObject parent, string name, float endY)
    {
        // Creates the bar plus Start and End marker children under the same parent; only End is
        // moved, to y endY in local space.
        GameObject bar = Host.Child(parent, name);
        TranslateInLine slide = bar.AddComponent<TranslateInLine>();
        slide.objectToMove = bar.transform;
        slide.startPosition = Host.Child(parent, name + "Start").transform;
        slide.endPosition = Host.Child(parent, name + "End").transform;
        slide.endPosition.localPosition = new Vector3(0f, endY, 0f);
        slide.moveSpeed = 10f;
        return slide;
    }

    /// <summary>The level's cutscene bars and the GUIS frame that runs them (it takes control and gives it back). Returns the top bar.</summary>
    static TranslateInLine Bars()
    {
        // The top bar moves to −1 and the bottom bar to +1. M8 reads the top bar at −1 while the
        // cutscene runs and at 0 after it.
        GameObject bars = new GameObject("CinematicBars");
        RealTimeEventBars rte = bars.AddComponent<RealTimeEventBars>();
        TranslateInLine top = Bar(bars, "Top", -1f);
        rte.topBar = top;
        rte.bottomBar = Bar(bars, "Bottom", 1f);
        new GameObject("GUIS").AddComponent<GUISCollection>();
        return top;
    }

    /// <summary>A cutscene trigger at x (recorded in the save as Dialogo2_Academia).</summary>
    static TriggerCinematic Cutscene(float x, params SerieAcciones2[] series)
    {
        // Rig.Box supplies the zone's collider, which is made a trigger here.
        GameObject zone = Rig.Box("Cinematica", new Vector3(x, 2f, 0f), new Vector3(1f, 4f, 4f));
        zone.GetComponent<BoxCollider>().isTrigger = true;
        TriggerCinematic cut = zone.AddComponent<TriggerCinematic>();
        // While this value is in CharData the trigger stays off; M8 checks it is recorded as soon
        // as the cutscene starts.
        cut.SaveValue = RandallCharDialogs.Dialogo2_Academia;
        cut.activateOnTrigger = true;
        cut.DireccionInicial = HeadingState.HeadingRight;
        cut.Acciones = new System.Collections.Generic.List<SerieAcciones2>(series);
        // An empty enemy list, not null.
        cut.listaTriggerEnemigo = new System.Collections.Generic.List<TriggerControlEnemigo>();
        cut.withZoom = true;
        // offsetX 4 puts the camera's target 4 ahead of the hero; zoom transitions take 0.5.
        cut.zoomProperties = new ZoomProperties { offsetX = 4f, TimeTransitionZoom = 0.5f };
        return cut;
    }

    static SerieAcciones2 Steps(params AccionMovimientoRandy2[] steps)
    {
        return new SerieAcciones2 { acciones = new System.Collections.Generic.List<AccionMovimientoRandy2>(steps) };
    }

    /// <summary>
    /// A cutscene at x 3 runs two groups of steps: walk right for 0.5 and speak a line, then walk
    /// left for 0.5. Bars, camera target, music and control are checked during and after. A second
    /// trigger with the same save value then stays off.
    /// </summary>
    [Fact]
    public void M8_CutscenePlaysItsStepsOncePerSaveAndGivesControlBack()
    {
        DialogController bubble = null;
        TriggerCinematic cut = null;
        TranslateInLine top = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            top = Bars();
            new GameObject("TargetComodin");
            new GameObject("CameraEvents").AddComponent<CameraEvents>();
            Room room = new GameObject("Room").AddComponent<Room>();
            room.W_Room = 80f; room.H_Room = 40f;   // the level's room, framed at its zoom
            // The current camera size is taken from the room's zoom, so the zoomed cutscene starts
            // from the room's own framing.
            Resolutions.currentCameraSize = room.zoomRoom;
            GameObject.Find("Main Camera").GetComponent<CameraSmoothFollow2D>().RoomActual = room;
            new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            bubble = Rig.Bubble();
            cut = Cutscene(3f,
                Steps(new AccionMovimientoRandy2 { ActionType = InputAction.WalkRight, SecondsForAction = 0.5f },
                      new AccionMovimientoRandy2 { UseDialog = true, dialogBox = new DialogProperties { text = "Who goes there?", dialog = bubble } }),
                Steps(new AccionMovimientoRandy2 { ActionType = InputAction.WalkLeft, SecondsForAction = 0.5f }));
            // Set after Cutscene returns, because only then does the trigger's transform exist.
            cut.Acciones[0].acciones[1].dialogBox.dialogPosition = cut.transform;
        });
        Camera cam = Camera.main;
        // Theme 2 plays before the cutscene, theme 5 while it runs, and theme 2 again after it.
        psai.net.PsaiCore.Instance.TriggerMusicTheme(2, 0.5f);   // the level's music
        Input.SetKey(KeyCode.RightArrow, true);
        // Steps until the cutscene takes control, or for 60 steps at most.
        for (int i = 0; i < 60 && hero.PLAYERCONTROLLED; i++) Engine.Step();
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.False(hero.PLAYERCONTROLLED);
        Assert.True(RandallGame.Instance.CharData.HasDialog(RandallCharDialogs.Dialogo2_Academia));
        Engine.Step(50);   // bars in, the hero set on the trigger, the camera on its new target
        Assert.True(GUISCollection.Instance.IsShowingDisplay);
        Assert.Equal(-1f, top.transform.localPosition.y, 1);
        Assert.Equal(3f, hero.transform.position.x, 1);
        Transform focus = GameObject.Find("TargetComodin").transform;   // 4 ahead of where the hero came in
        Assert.Equal(focus.position.x, cam.transform.position.x, 1);
        Assert.True(focus.position.x > 5f, "focus x=" + focus.position.x);
        Assert.Equal(5, psai.net.PsaiCore.Instance.GetCurrentThemeId());

        // Up to 100 steps for the 0.5 walk right to end and the line to appear.
        for (int i = 0; i < 100 && !bubble.IsDialogVisible(); i++) Engine.Step();   // walks right, then speaks
        Engine.Step(20);   // and waits for Jump
        float walked = hero.transform.position.x;
        Assert.True(walked > 4.5f, "x=" + walked);
        Assert.Equal("Who goes there?", bubble.DialogText);
        Assert.True(bubble.IsDialogVisible());
        Assert.False(hero.PLAYERCONTROLLED);
        // Jump ends the line; the second group walks left, and the hero must end more than 1 unit
        // left of where he spoke.
        Host.Press(KeyCode.Space);
        Engine.Step(60);   // the bubble hides, the next group walks left
        Assert.False(bubble.IsDialogVisible());
        Assert.True(hero.transform.position.x < walked - 1f, "x=" + hero.transform.position.x);
        // Up to 200 steps for control to come back, then 30 more so the bars and the camera can
        // settle.
        for (int i = 0; i < 200 && !hero.PLAYERCONTROLLED; i++) Engine.Step();
        Engine.Step(30);
        Assert.True(hero.PLAYERCONTROLLED);
        Assert.False(GUISCollection.Instance.IsShowingDisplay);
        Assert.Equal(0f, top.transform.localPosition.y, 1);
        Assert.False(cut.gameObject.activeSelf);
        Assert.Equal(2, psai.net.PsaiCore.Instance.GetCurrentThemeId());
        Assert.InRange(cam.transform.position.x - hero.transform.position.x, -1f, 1f);   // the camera is back on the hero

        // Back in the level with the same save: the cutscene stays off and the hero walks through.
        TriggerCinematic again = Cutscene(10f, Steps(new AccionMovimientoRandy2 { ActionType = InputAction.WalkLeft, SecondsForAction = 0.5f }));
        Engine.Step();
        Assert.False(again.gameObject.activeSelf);
        Rig.Hold(100, KeyCode.RightArrow);
        // With the trigger off, the hero walks right past x 10.5 and keeps control.
        Assert.True(hero.transform.position.x > 10.5f, "x=" + hero.transform.position.x);
        Assert.True(hero.PLAYERCONTROLLED);
        Assert.Null(Engine.LastException);
    }

    /// <summary>
    /// The cutscene records nothing in the save, leaves the hero in control and has no zoom. Each
    /// of two entries must speak both lines again, and the trigger stays active.
    /// </summary>
    [Fact]
    public void M8_CutsceneThatLeavesTheHeroInControlSpeaksItsLinesAgainOnEachEntry()
    {
        DialogController bubble = null;
        TriggerCinematic cut = null;
        randallCharacterController hero = Rig.Hero(0f, () =>
        {
            Bars();
            GameObject.Find("Main Camera").GetComponent<CameraSmoothFollow2D>().RoomActual = new GameObject("Room").AddComponent<Room>();
            new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            bubble = Rig.Bubble();
            cut = Cutscene(3f,
                Steps(new AccionMovimientoRandy2 { UseDialog = true, dialogBox = new DialogProperties { text = "Hello.", dialog = bubble } }),
                Steps(new AccionMovimientoRandy2 { UseDialog = true, dialogBox = new DialogProperties { text = "Again?", dialog = bubble } }));
            // NONE means nothing is recorded in CharData, so the trigger does not turn itself off
            // after a run.
            cut.SaveValue = RandallCharDialogs.NONE;
            cut.DeactivateRandallOnEnter = false;
            cut.withZoom = false;
            foreach (SerieAcciones2 serie in cut.Acciones) serie.acciones[0].dialogBox.dialogPosition = cut.transform;
        });
        // Both runs must behave the same, showing that the first run left nothing behind that
        // blocks the second.
        for (int run = 1; run <= 2; run++)
        {
            // He walks in on his own: the first line shows and waits for Jump while he keeps control, then the second.
            Input.SetKey(KeyCode.RightArrow, true);
            for (int i = 0; i < 100 && !bubble.IsDialogVisible(); i++) Engine.Step();
            Input.SetKey(KeyCode.RightArrow, false);
            Engine.Step(20);
            Assert.True(hero.PLAYERCONTROLLED);
            Assert.True(bubble.IsDialogVisible(), "run " + run);
            Assert.Equal("Hello.", bubble.DialogText);
            Host.Press(KeyCode.Space);
            // Steps until the second line's text appears, or for 100 steps at most.
            for (int i = 0; i < 100 && bubble.DialogText != "Again?"; i++) Engine.Step();
            Assert.Equal("Again?", bubble.DialogText);
            Engine.Step(60);
            Assert.True(bubble.IsDialogVisible(), "run " + run);
            Host.Press(KeyCode.Space);
            Engine.Step(60);
            Assert.False(bubble.IsDialogVisible());

            // Walking left for 60 steps takes the hero out of the trigger, so the next run enters
            // it again.
            Rig.Hold(60, KeyCode.LeftArrow);   // out of the trigger, to come back in
            Engine.Step(20);
            Assert.True(hero.transform.position.x < 1f, "x=" + hero.transform.position.x);
        }
        // After two runs the trigger object is still active.
        Assert.True(cut.gameObject.activeSelf);
        Assert.Null(Engine.LastException);
    }
}
