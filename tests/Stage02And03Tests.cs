/*
 * Drives Stage02 and Stage03 through scripted taps, presses and waits, then checks the scene state
 * and the logged output. Each test loads a scene through Stage, which feeds the dialogue data,
 * lists the views the up screen may show, waits out the intro and presses Back. The test then
 * hides objects or disables colliders so it can see which later step switches them back on, and
 * sets lock answers and handlers through set commands. Assertions read the manager's fields (item
 * boxes, active flags, colliders, button limiters), and Box and Count turn box state and the
 * Output log into comparable values.
 */
using UnityEngine;
using Xunit;

/// <summary>Stage02 and Stage03 played through their managers, from the intro to the clear.</summary>
public class Stage02And03Tests : PlayTest
{
    /// <summary>
    /// Loads the scene and casts its manager to the stage type, so a mismatched scene fails at
    /// once. It sets the dialogue data and the up-screen object list (TextUp first, then the given
    /// views), waits 4.5 s for the intro and presses Back to leave it before the test begins.
    /// </summary>
    T Stage<T>(string scene, string data, string views) where T : GameManager
    {
        var gm = (T)Load(scene);
        Run("set stage_text " + Data(data), "set up_screen.objects TextUp," + views, "wait 4.5", "press BtnManager.BtnBack");
        return gm;
    }

    /// <summary>
    /// Joins the box slots with commas and trims the trailing commas left by empty slots. One
    /// sponge followed by empty slots reads "item_sponge_01", and all empty slots read "". Only
    /// trailing commas go, so an empty slot before a filled one would still show as a leading
    /// comma.
    /// </summary>
    static string Box(GameManager gm) { return string.Join(",", gm.item.box_state).TrimEnd(','); }

    /// <summary>
    /// Counts occurrences by splitting: n matches give n+1 pieces, so a log holding fall_01 twice
    /// gives 2, and a log without it gives 0.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    // The clear text's Back shows the clear display and saves the stage, with no error on the way.
    void BackShowsTheClear(GameManager gm, int stage)
    {
        // The clear display must start hidden, so the True check after Back proves that this Back
        // press showed it.
        Assert.False(gm.ui.clear.obj.activeSelf);
        Run("press BtnManager.BtnBack", "wait 2");
        Assert.True(gm.ui.clear.obj.activeSelf);
        // The stage number is appended to the key, giving ClearStage2 or ClearStage3, and 1 is the
        // saved clear flag.
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage" + stage));
        Assert.DoesNotContain("error:", Output);
    }

    [Fact]
    public void Stage02_SpongeStainAshPenTableFirstDialAndDrawer()
    {
        var gm = Stage<Manager02>("Stage02", "s02.json", "item_sponge_01,item_sponge_02,Sc01_Table,Sc01_Cabinet");
        // The hint, hand and second pen start hidden and the drawer collider starts disabled, so
        // each later step can be seen switching one of them on.
        gm.sc00_hint.SetActive(false);
        gm.st02_hand.SetActive(false);
        gm.st02_pen_02.SetActive(false);
        var drawer = gm.up_screen.sc01_cabinet_open_02[1].GetComponent<Collider>();
        drawer.enabled = false;
        // Going by its answer, dial 1 is solved by a single press on dial index 1; InputClear01 is
        // the handler that runs when the answer matches.
        Run("set st02_input_01.answer_text 0100000000", "set st02_input_01.clear InputClear01");

        // Tapping the sponge puts item_sponge_01 in the box and hides the sponge; wetting it at
        // the water turns the same slot into item_sponge_02.
        Run("tap St02_Sponge", "wait 0.1");
        Assert.Equal("item_sponge_01", Box(gm));
        Assert.False(gm.st02_sponge[0].activeSelf);
        Run("press BtnManager.BtnBack", "tap St02_Water", "wait 0.1");
        Assert.Equal("item_sponge_02", Box(gm));
        // Back closes the item close-up before the next tap, and 2.5 s covers the cleaning event.
        // The wet sponge is used up, both dirt objects go and the hint shows.
        Run("press BtnManager.BtnBack", "tap Sc00_Dirt", "wait 2.5");
        Assert.Equal("", Box(gm));
        Assert.False(gm.sc00_dirt[0].activeSelf || gm.sc00_dirt[1].activeSelf);
        Assert.True(gm.sc00_hint.activeSelf);

        // The ash gives the first pen and shows the hand, which the table event below needs.
        Run("tap Sc01_Ash", "wait 2.5");
        Assert.Equal("item_pen_01", Box(gm));
        Assert.True(gm.st02_hand.activeSelf);
        // The pen on the table: Event_02, the shock, then the table with the second pen.
        Run("tap Sc01_Up_Table", "wait 0.2", "press BtnManager.BtnTap", "wait 1.5", "press BtnManager.BtnTap", "wait 0.2");
        Assert.Contains("audio: Play shock_01", Output);
        Assert.Equal("Sc01_Table", gm.up_screen.now_up);
        Assert.True(gm.st02_pen_02.activeSelf);
        Run("press BtnManager.BtnBack", "tap St02_Pen_02", "wait 0.1");
        Assert.Equal("item_pen_02", Box(gm));

        // One press on dial 1 matches the answer. The 1.7 s covers the check and the unlock, after
        // which the cabinet view is up, the dial is hidden, the drawer collider is on and the
        // bottom buttons are free.
        Run("press Manager02.InputAction01 1", "wait 1.7");
        Assert.Equal("Sc01_Cabinet", gm.up_screen.now_up);
        Assert.False(gm.st02_input_obj_01.activeSelf);
        Assert.True(drawer.enabled);
        Assert.False(gm.btn.bottom_limiter);
        // The drawer tap plays fall_01 and hides the action tool during its event; the tool
        // returns after 2 s.
        Run("tap Sc01_Cabinet_Close_02", "wait 0.1");
        Assert.Contains("audio: Play fall_01", Output);
        Assert.False(gm.ui.tool.action.obj.activeSelf);
        Run("wait 2");
        Assert.True(gm.ui.tool.action.obj.activeSelf);
        // The drawer event runs once.
        Run("press BtnManager.BtnBack", "tap Sc01_Cabinet_Close_02", "wait 0.1");
        // A second tap on the drawer must not replay the event, so fall_01 appears in the log only
        // once.
        Assert.Equal(1, Count(Output, "fall_01"));
        Assert.DoesNotContain("error:", Output);
    }

    [Fact]
    public void Stage02_SoapHandWashingDoorSecondDialAndClear()
    {
        // The paint and the second dial start hidden so the washing event can be seen showing
        // them; dial 2's answer needs two presses on dial index 2.
        var gm = Stage<Manager02>("Stage02", "s02.json", "item_soap_01,Sc00_Sink,Sc01_Door_02");
        gm.st02_paint.SetActive(false);
        gm.st02_input_obj_02.SetActive(false);
        Run("set st02_input_02.answer_text 0020000000", "set st02_input_02.clear InputClear02");

        // Picking up the soap and setting it uses it up, hides the loose soap and shows the soap
        // on both the screen and the up screen.
        Run("tap St02_Soap", "wait 0.1", "press BtnManager.BtnBack", "tap St02_SetSoap", "wait 0.1");
        Assert.Equal("", Box(gm));
        Assert.False(gm.st02_soap.activeSelf);
        Assert.True(gm.screen.sc00_soap.activeSelf && gm.up_screen.sc00_soap[1].activeSelf);
        // The second tap pumps the soap: the sink opens with running water, then Event_04.
        Run("press BtnManager.BtnBack", "tap St02_SetSoap", "wait 4");
        Assert.False(gm.st02_set_soap.activeSelf);
        Assert.Equal("Sc00_Sink", gm.up_screen.now_up);
        Assert.Contains("audio: Play water_01", Output);
        // Each dialogue tap moves Event_04 on: first the paint and washing hand show, then the
        // view moves to the door, where the dial appears only after Back and the hand goes.
        Run("press BtnManager.BtnTap", "wait 0.2");
        Assert.True(gm.st02_paint.activeSelf && gm.st02_hand_02.activeSelf);
        Run("press BtnManager.BtnTap", "wait 0.2");
        Assert.Equal("Sc01_Door_02", gm.up_screen.now_up);
        Assert.False(gm.st02_input_obj_02.activeSelf);
        Run("press BtnManager.BtnBack");
        Assert.True(gm.st02_input_obj_02.activeSelf);
        Assert.False(gm.st02_hand_02.activeSelf);

        // Two presses on dial 2 give the answer. The 3.6 s covers the check and the clear event,
        // whose dialogue begins at C0 and whose end leaves the dial hidden.
        Run("press Manager02.InputAction02 2", "press Manager02.InputAction02 2", "wait 3.6");
        Assert.Contains("text: C0", Output);
        Assert.False(gm.st02_input_obj_02.activeSelf);
        BackShowsTheClear(gm, 2);
    }

    [Fact]
    public void Stage02_ItemsWorkOnlyWhenHeldAndSelected()
    {
        // With nothing held, the water and table taps must change no box and show the S6 line
        // without any A-line.
        var gm = Stage<Manager02>("Stage02", "s02.json", "item_sponge_01");
        Run("tap St02_Water", "wait 0.1", "tap Sc01_Up_Table", "wait 0.2");
        Assert.Equal("", Box(gm));
        Assert.Contains("text: S6", Output);
        Assert.DoesNotContain("text: A", Output);
        // The soap dispenser without soap leaves the sink soap hidden.
        Run("press BtnManager.BtnBack", "tap St02_SetSoap", "wait 0.1");
        Assert.False(gm.up_screen.sc00_soap[1].activeSelf);

        // Sponge 1 on the stain only gives the hint; deselected it does nothing at the water.
        Run("tap St02_Sponge", "wait 0.1", "press BtnManager.BtnBack", "tap Sc00_Dirt", "wait 0.2");
        Assert.Contains("text: S2", Output);
        Assert.True(gm.sc00_dirt[1].activeSelf);
        // After the item-select press on Item1, the water tap leaves item_sponge_01 as it was
        // instead of wetting it.
        Run("press BtnManager.BtnBack", "press BtnManager.BtnItemSelect Item1", "tap St02_Water", "wait 0.1");
        Assert.Equal("item_sponge_01", Box(gm));
    }

    [Fact]
    public void Stage02_DialChecksOnlyAfterTheLastPressAndClearsOnce()
    {
        var gm = Stage<Manager02>("Stage02", "s02.json", "Sc01_Cabinet");
        // A two-step dial with answer 1000000000 and a failure handler lets the test separate a
        // wrong check from a right one.
        Run("set st02_input_01.answer_text 1000000000", "set st02_input_01.input_max 2",
            "set st02_input_01.clear InputClear01", "set st02_input_01.faild InputFaild01");
        // 10.. would be right after the first press, but the second one comes within 0.5 s.
        Run("press Manager02.InputAction01 0", "wait 0.3", "press Manager02.InputAction01 1", "wait 0.3");
        // 0.6 s after the first press and 0.3 s after the second, the check has not run yet, so
        // both button rows stay locked.
        Assert.True(gm.btn.top_limiter && gm.btn.bottom_limiter);
        Run("wait 0.3");
        // By 0.6 s after the second press the check has run on the wrong entry: the buttons are
        // free and nothing unlocked.
        Assert.False(gm.btn.top_limiter || gm.btn.bottom_limiter);
        Assert.DoesNotContain("unlock_01", Output);
        // Dial 1 wraps at input_max back to 10..: solved; solving it again opens nothing more.
        Run("press Manager02.InputAction01 1", "wait 1.7");
        Assert.Equal("Sc01_Cabinet", gm.up_screen.now_up);
        // Two more presses wrap the dial and come back to the answer, but the lock opened earlier,
        // so unlock_01 still appears only once.
        Run("press Manager02.InputAction01 1", "press Manager02.InputAction01 1", "wait 1.7");
        Assert.Equal(1, Count(Output, "unlock_01"));
    }

    [Fact]
    public void Stage03_BoxCandleFireLockAndDial()
    {
        // The box-open frames and the dial start hidden and the inner cabinet collider starts off,
        // so the box, candle and lock steps can be seen turning each one on.
        var gm = Stage<Manager03>("Stage03", "s03.json", "item_box_01,Sc02_Doormat,St03_Box_01,St03_Box_02,item_candle_01,item_candle_02,Sc01_Cabinet");
        gm.st03_box_open[0].SetActive(false);
        gm.st03_box_open[2].SetActive(false);
        gm.st03_input_obj.SetActive(false);
        var inner = gm.up_screen.sc01_cabinet_open_01[1].GetComponent<Collider>();
        inner.enabled = false;
        Run("set st03_input.answer_text 1000000000", "set st03_input.clear InputClear01");

        // Tapping the box stores item_box_01 and hides the box on the stage.
        Run("tap St03_Box", "wait 0.1");
        Assert.Equal("item_box_01", Box(gm));
        Assert.False(gm.st03_box[0].activeSelf);
        // Choosing the left side and tapping through plays the box opening: the first open frame
        // shows, the second stays hidden and the ato object appears.
        Run("tap St03_Box_Left", "wait 0.2", "press BtnManager.BtnTap", "wait 3.2");
        Assert.True(gm.st03_box_open[0].activeSelf && !gm.st03_box_open[1].activeSelf);
        Assert.True(gm.st03_ato.activeSelf);
        // The next taps show the third open frame and then give the candle, shown in close-up
        // until Back hides ato.
        Run("press BtnManager.BtnTap", "wait 1.2");
        Assert.True(gm.st03_box_open[2].activeSelf && !gm.st03_box_open[3].activeSelf);
        Run("press BtnManager.BtnTap", "wait 0.2");
        Assert.Equal("item_candle_01", Box(gm));
        Assert.Equal("item_candle_01", gm.up_screen.now_up);
        Run("press BtnManager.BtnBack");
        Assert.False(gm.st03_ato.activeSelf);

        // Back on screen 0 with the candle, then the cabinet hint, the fire and the lock.
        Run("press BtnManager.BtnMoveRight", "wait 0.1", "press BtnManager.BtnMoveLeft", "wait 1.2");
        Assert.Contains("text: S0", Output);
        // The cabinet gives its S4 hint only with the candle held;
        // Stage03_ToolsWithoutTheItemDoNothing checks that it stays silent without it.
        Run("tap Sc01_Cabinet", "wait 0.2");
        Assert.Contains("text: S4", Output);
        // The fire lights the candle, turning item_candle_01 into item_candle_02.
        Run("tap Sc00_Fire", "wait 0.1");
        Assert.Equal("item_candle_02", Box(gm));
        // The lit candle on the lock hides the lock, shows the dial and the S10 line after its 3.2
        // s event.
        Run("press BtnManager.BtnBack", "tap St03_Fire", "wait 3.2");
        Assert.False(gm.screen.sc01_lock.activeSelf);
        Assert.True(gm.st03_input_obj.activeSelf);
        Assert.Contains("text: S10", Output);

        // One press on dial 0 gives 1000000000, which opens the cabinet and enables the inner
        // collider.
        Run("press Manager03.InputAction01 0", "wait 1.7");
        Assert.Equal("Sc01_Cabinet", gm.up_screen.now_up);
        Assert.False(gm.st03_input_obj.activeSelf);
        Assert.True(inner.enabled);
        Assert.DoesNotContain("error:", Output);
    }

    [Fact]
    public void Stage03_CaseCoinsPliersAndClearEvents()
    {
        // The first case-open frame and the second snow object start hidden so the case and clear
        // events can be seen showing them.
        var gm = Stage<Manager03>("Stage03", "s03.json", "item_case_01,item_coin_01,item_coin_02,item_penchi_01,St03_Event_01,St03_Event_02,St03_Event_03");
        gm.st03_case_open[0].SetActive(false);
        gm.st03_event_snow[1].SetActive(false);

        // Tapping the case and then its closed lid gives item_case_01 and opens the case on its
        // first frame only.
        Run("tap St03_Case", "wait 0.1", "tap St03_Case_Close", "wait 0.1");
        Assert.Equal("item_case_01", Box(gm));
        Assert.True(gm.st03_case_open[0].activeSelf && !gm.st03_case_open[1].activeSelf);
        Run("tap St03_Coin", "wait 0.1");
        Assert.Equal("item_coin_01", Box(gm));
        // The coin on the case's top turns item_coin_01 into item_coin_02 after its event.
        Run("tap St03_Coin_Top", "wait 1.2");
        Assert.Equal("item_coin_02", Box(gm));
        Run("press BtnManager.BtnBack");
        Assert.False(gm.st03_case_open[0].activeSelf);

        // The pliers on the door take 7.5 s: the pliers are used up and the coin kept, the door
        // stops taking taps, cut_01 plays and screen 3 opens on the clear dialogue at C0.
        Run("tap St03_Penchi", "wait 0.1", "press BtnManager.BtnBack", "tap Door_Up_03", "wait 7.5");
        Assert.Equal("item_coin_02", Box(gm));
        Assert.False(gm.sc02_door.GetComponent<Collider>().enabled);
        Assert.Contains("audio: Play cut_01", Output);
        Assert.Equal(3, gm.screen.now_screen);
        Assert.Contains("text: C0", Output);
        // Each tag in the clear dialogue runs its event, which goes on at its own line.
        Run("press BtnManager.BtnTap", "wait 2.2", "press BtnManager.BtnTap", "wait 2.2",
            "press BtnManager.BtnTap", "wait 2.2", "press BtnManager.BtnTap", "wait 2.2");
        // Four taps 2.2 s apart reach C20, C24, C27 and C30 in turn, and the events they trigger
        // show the second snow and hide sc03_snow_01.
        foreach (var line in new[] { "C20", "C24", "C27", "C30" }) Assert.Contains("text: " + line, Output);
        Assert.True(gm.st03_event_snow[1].activeSelf);
        Assert.False(gm.screen.sc03_snow_01.activeSelf);
        // The last tap reaches F0 and returns the up screen to TextUp, where Back shows the clear.
        Run("press BtnManager.BtnTap", "wait 0.2");
        Assert.Contains("text: F0", Output);
        Assert.Equal("TextUp", gm.up_screen.now_up);
        BackShowsTheClear(gm, 3);
    }

    [Fact]
    public void Stage03_ToolsWithoutTheItemDoNothing()
    {
        var gm = Stage<Manager03>("Stage03", "s03.json", "Sc01_Cabinet");
        // Cabinet, fire, lock and door are each tapped with nothing held, to show that none of
        // them acts.
        Run("tap Sc01_Cabinet", "wait 0.2", "press BtnManager.BtnBack", "tap Sc00_Fire", "wait 0.1",
            "tap St03_Fire", "wait 0.2", "tap Door_Up_03", "wait 2");
        Assert.Equal("", Box(gm));
        Assert.DoesNotContain("text: S4", Output);
        Assert.DoesNotContain("fire_02", Output);
        Assert.True(gm.st03_fire.GetComponent<Collider>().enabled);
        // None of these taps changes a box, lights the fire or cuts the door; the fire keeps its
        // collider, S8 is shown and clear_flg stays 0.
        Assert.Contains("text: S8", Output);
        Assert.Equal(0, gm.clear_flg);
        Assert.DoesNotContain("cut_01", Output);
    }

    [Fact]
    public void Stage03_OnlyTheFirstBoxChoiceOpensItsDialogue()
    {
        var gm = Stage<Manager03>("Stage03", "s03.json", "Sc02_Doormat");
        // The first right choice opens R0 and leaves the memo hidden.
        Run("tap St03_Box_Right", "wait 0.2");
        Assert.Contains("text: R0", Output);
        Assert.False(gm.st03_box_memo[0].activeSelf);
        // Left after right goes on at L10, not L0, and shows both memo objects.
        Run("tap St03_Box_Left", "wait 0.2");
        Assert.Contains("text: L10", Output);
        Assert.True(gm.st03_box_memo[0].activeSelf && gm.st03_box_memo[1].activeSelf);
        // Right again goes on at R20, and L0 never appears, because only the first choice starts
        // its dialogue from the top.
        Run("tap St03_Box_Right", "wait 0.2");
        Assert.Contains("text: R20", Output);
        Assert.DoesNotContain("text: L0", Output);
    }
}
