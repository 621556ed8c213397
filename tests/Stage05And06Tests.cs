/*
 * Plays Stage05 and Stage06 one puzzle per test. Begin loads the scene, feeds the dialogue JSON,
 * waits out the intro, presses Back and clears Output, so each Output check sees only what the
 * test itself caused. Tests turn off colliders or hide objects first, so later assertions show
 * which step turned them back on, then drive taps, presses and waits and read item boxes, active
 * flags, the up-screen name and logged audio or text. Keypad and Enter set up Stage06's code lock
 * and type digits into it with the waits its check needs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage05And06Tests : PlayTest
{
    // The stage with its dialogue, past the intro.
    T Begin<T>(string scene, string data) where T : GameManager
    {
        // The cast fails at once if the scene's manager is not a T; 5 s covers the intro before
        // Back closes it.
        var m = (T)Load(scene);
        Run("set stage_text " + Data(data), "wait 5", "press BtnManager.BtnBack");
        // Clearing here keeps the intro's audio and text out of every later Contains or Count.
        ClearOutput();
        return m;
    }
    Manager05 S5() { return Begin<Manager05>("Stage05", "s05.json"); }
    Manager06 S6() { return Begin<Manager06>("Stage06", "s06.json"); }

    static Collider Col(GameObject o) { return o.GetComponent<Collider>(); }
    /// <summary>
    /// Drops empty slots before joining, so empties anywhere vanish: slots item_rc_01, empty,
    /// item_poster_01 read "item_rc_01,item_poster_01", and no items read "".
    /// </summary>
    static string Boxes(GameManager m) { return string.Join(",", m.item.box_state.Where(b => b != "")); }
    /// <summary>
    /// n matches split the log into n+1 pieces, so the count is the piece count minus one.
    /// </summary>
    int Count(string s) { return Output.Split(s).Length - 1; }

    /* *** Stage05 *** */
    [Fact]
    public void Cola()
    {
        var m = S5();
        // The stain starts hidden and the second match collider starts off, so the cola splash can
        // be seen turning both on.
        m.st05_shimi.SetActive(false);
        Col(m.st05_match[1]).enabled = false;
        // The cola tap and a dialogue tap hide the cola and bring up the first splash view; 3.3 s
        // later the second splash is up and the stain shows.
        Run("tap St05_Cola", "wait 0.3", "press BtnManager.BtnTap");
        Assert.False(m.st05_cola[0].activeSelf);
        Assert.Equal("St05_Cola_Splash_01", m.up_screen.now_up);
        Run("wait 3.3");
        Assert.Equal("St05_Cola_Splash_02", m.up_screen.now_up);
        Assert.True(m.st05_shimi.activeSelf);
        // Tapping on from the splash gives item_cola_01 and makes the second match tappable.
        Run("press BtnManager.BtnTap");
        Assert.Equal("item_cola_01", Boxes(m));
        Assert.True(Col(m.st05_match[1]).enabled);
    }

    [Fact]
    public void Match()
    {
        var m = S5();
        Run("tap St05_Match", "wait 0.3");
        // Taking the match hides both match objects and shows the item in close-up.
        Assert.False(m.st05_match[0].activeSelf || m.st05_match[1].activeSelf);
        Assert.Equal("item_match_01", Boxes(m));
        Assert.Equal("item_match_01", m.up_screen.now_up);
    }

    [Fact]
    public void WoodAndFire()
    {
        var m = S5();
        // The fire and smoke start hidden so lighting the wood can be seen showing them.
        m.st05_fire_wood.SetActive(false);
        m.st05_smoke.SetActive(false);
        // Setting the wood with the match held but not selected only places the wood and keeps the
        // match.
        Run("tap St05_Match", "wait 0.3", "tap St05_Wood", "wait 0.3", "tap St05_Set_Wood", "wait 0.1");
        Assert.True(m.up_screen.sc01_wood.activeSelf);
        Assert.Equal("item_match_01", Boxes(m));
        // With slot 0 (the match) selected, the set wood lights: the match is used up, fire and
        // smoke show and the set-wood spot hides.
        Run("press BtnManager.BtnItemSelect Item0", "tap St05_Set_Wood", "wait 2.3");
        Assert.Equal("", Boxes(m));
        Assert.True(m.st05_fire_wood.activeSelf && m.st05_smoke.activeSelf);
        Assert.False(m.st05_set_wood.activeSelf);
    }

    [Fact]
    public void PenAndMemo()
    {
        var m = S5();
        // The pen tap and a dialogue tap give item_pen_03 and hide the pen.
        Run("tap St05_Pen", "wait 0.3", "press BtnManager.BtnTap");
        Assert.False(m.st05_pen.activeSelf);
        Assert.Equal("item_pen_03", Boxes(m));
        // The pen on the first memo turns into item_paper_04 after 2.3 s, and the memo object
        // hides.
        Run("tap Sc01_Memo_01", "wait 2.3");
        Assert.Equal("item_paper_04", Boxes(m));
        Assert.False(m.screen.sc01_memo[0].activeSelf);
    }

    [Fact]
    public void SlippersOnTheStair()
    {
        var m = S5();
        Run("tap St05_Slippers", "wait 0.3");
        Assert.False(m.st05_slippers.activeSelf);
        Assert.Equal("item_slippers_01", Boxes(m));
        Run("tap Sc02_Up_Stair", "wait 2");
        Assert.Equal("", Boxes(m));
        Assert.Contains("text: Clear.00", Output);
    }

    [Fact]
    public void Clear05()
    {
        var m = S5();
        // The slippers and Move_02 lead through the clear to screen 5 and line Clear.10.
        Run("tap St05_Slippers", "wait 0.3", "tap St05_Move_02", "wait 2", "press BtnManager.BtnTap", "wait 3.3");
        Assert.Equal(5, m.screen.now_screen);
        Assert.Contains("text: Clear.10", Output);
        // Tapping on and pressing Back shows the ghost, saves ClearStage5 as 1 and shows the clear
        // display.
        Run("press BtnManager.BtnTap", "wait 2.5", "press BtnManager.BtnBack", "wait 1.2");
        Assert.True(m.st05_ghost.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage5"));
        Assert.True(m.ui.clear.obj.activeSelf);
    }

    // The dial answers once the player pauses for 0.5 s, each digit restarting the wait.
    [Fact]
    public void DialOpensAfterAPause()
    {
        var m = S5();
        // The inner box collider starts off so the unlock can be seen enabling it.
        Col(m.up_screen.sc04_box_open_02[1]).enabled = false;
        Run("set st05_input_01.clear InputClear01");
        // Two presses on dial 0 0.3 s apart give 2000000000, the answer, yet nothing may open
        // until 0.5 s pass without a press.
        Run("set st05_input_01.input_max 10", "set st05_input_01.answer_text 2000000000",
            "press Manager05.InputAction01 0", "wait 0.3", "press Manager05.InputAction01 0", "wait 0.4");
        // At 0.4 s after the second press the check has not run, although the entry already
        // matches, and the buttons stay locked.
        Assert.DoesNotContain("unlock_01", Output);
        Assert.True(m.btn.top_limiter && m.btn.bottom_limiter);
        // At 0.6 s the check has run: unlock_01 plays and the top buttons are free.
        Run("wait 0.2");
        Assert.Contains("audio: Play unlock_01", Output);
        Assert.False(m.btn.top_limiter);
        // The further 1.3 s covers the unlock event, which shows the box, hides the dial, enables
        // the inner collider and shows Common_01.00.
        Run("wait 1.3");
        Assert.Equal("Sc04_Box", m.up_screen.now_up);
        Assert.False(m.st05_input_obj_01.activeSelf);
        Assert.True(Col(m.up_screen.sc04_box_open_02[1]).enabled);
        Assert.Contains("text: Common_01.00", Output);
    }

    // The second lock answers its check button only.
    [Fact]
    public void CheckButtonLockOpens()
    {
        var m = S5();
        // The first box-open collider starts off so the second lock's clear can be seen turning it
        // on.
        Col(m.up_screen.sc04_box_open_01[1]).enabled = false;
        Run("set st05_input_02.clear InputClear02");
        // One press on dial 0 gives the answer 1000000000, but a full second later nothing has
        // unlocked, since this lock waits for its check button.
        Run("set st05_input_02.input_max 10", "set st05_input_02.answer_text 1000000000",
            "press Manager05.InputAction02 0", "wait 1");
        Assert.DoesNotContain("unlock_01", Output);
        Run("press Manager05.InputCheck02", "wait 1.6");
        Assert.Equal("Sc04_Box", m.up_screen.now_up);
        Assert.False(m.st05_input_obj_02.activeSelf);
        Assert.True(Col(m.up_screen.sc04_box_open_01[1]).enabled);
    }

    // Wrong entries: the dial frees the buttons, the check-button lock shows the failure line.
    [Fact]
    public void WrongLockEntries05()
    {
        // Both locks get failure handlers and the answer "2", which the ten-digit entries here
        // cannot match.
        var m = S5();
        Run("set st05_input_01.faild InputFaild01");
        Run("set st05_input_02.faild InputFaild02");
        // After 0.6 s the dial's check has run on a wrong entry, so it leaves both button rows
        // free.
        Run("set st05_input_01.answer_text 2", "set st05_input_02.answer_text 2", "press Manager05.InputAction01 0", "wait 0.6");
        Assert.False(m.btn.top_limiter || m.btn.bottom_limiter);
        // The check-button lock compares its entry at once and shows the failure line
        // Common_01.02.
        Run("press Manager05.InputCheck02", "wait 1.3");
        Assert.Contains("text: Common_01.02", Output);
    }

    /* *** Stage06 *** */
    // The dialogue's planet_on makes the battery tappable; set, it lights the lamp.
    [Fact]
    public void Battery()
    {
        var m = S6();
        // The battery collider starts off and the lamp hidden, so a tap on the battery first logs
        // no hit.
        Col(m.st06_battery).enabled = false;
        m.st06_set_lamp.SetActive(false);
        Run("tap St06_Battery");
        Assert.Contains("tap: St06_Battery: no hit", Output);
        // The planet tap and a dialogue tap run planet_on, after which the battery can be taken.
        Run("tap Sc05_Planet", "wait 0.3", "press BtnManager.BtnTap", "tap St06_Battery", "wait 0.3");
        Assert.Equal("item_battery_01", Boxes(m));
        // Setting the battery uses it up, lights the lamp and turns off the second side-open
        // collider.
        Run("tap St06_Set_Battery", "wait 2.7");
        Assert.Equal("", Boxes(m));
        Assert.True(m.st06_set_lamp.activeSelf);
        Assert.False(Col(m.st06_side_open[1]).enabled);
    }

    // With the lamp on the car runs once and gives two items; a second pull fails.
    [Fact]
    public void LeverAndRcCar()
    {
        var m = S6();
        // The car starts hidden so the lever can be seen showing it.
        m.st06_rc_01.SetActive(false);
        // Pulling the lever runs the car in 3.8 s; a tap on gives item_rc_01 and item_poster_01
        // after 2 s.
        Run("tap St06_Lever_Off", "wait 3.8");
        Assert.True(m.st06_rc_01.activeSelf);
        Run("press BtnManager.BtnTap", "wait 2");
        Assert.Equal("item_rc_01,item_poster_01", Boxes(m));
        // A second pull only shows Stage.04, and car_02 stays at one play.
        Run("tap St06_Lever_Off", "wait 1.3");
        Assert.Contains("text: Stage.04", Output);
        Assert.Equal(1, Count("audio: Play car_02"));
    }

    [Fact]
    public void Poster()
    {
        var m = S6();
        // The poster front tap shows item_poster_02 in close-up at once; 1.2 s later the item is
        // stored and Item_01.00 is shown.
        Run("tap St06_Poster_Front", "wait 0.1");
        Assert.Equal("item_poster_02", m.up_screen.now_up);
        Run("wait 1.2");
        Assert.Equal("item_poster_02", Boxes(m));
        Assert.Contains("text: Item_01.00", Output);
    }

    [Fact]
    public void CutterAndController()
    {
        var m = S6();
        // The first poster collider starts off so taking the cutter can be seen enabling it.
        Col(m.st06_poster[0]).enabled = false;
        Run("tap St06_Cutter", "wait 0.3");
        Assert.False(m.st06_cutter.activeSelf);
        Assert.True(Col(m.st06_poster[0]).enabled);
        // The controller tap hides the controller and stores item_controller_01.
        Run("tap St06_Up_Controller", "wait 0.3");
        Assert.False(m.st06_controller.activeSelf);
        Assert.Equal("item_controller_01", Boxes(m));
    }

    // The tape on the wall, then the poster on it, with the light on.
    [Fact]
    public void Tape()
    {
        var m = S6();
        // The set tape's renderer starts off so placing the tape can be seen showing it.
        m.st06_set_tape.GetComponent<SpriteRenderer>().enabled = false;
        // Light on, poster taken, tape taken and set: the tape is used up, the poster stays and
        // the tape's sprite shows.
        Run("tap Sc05_Button_Off", "wait 0.1", "tap St06_Poster_Front", "wait 1.3", "press BtnManager.BtnBack",
            "tap St06_Tape", "wait 0.3", "tap St06_Set_Tape", "wait 0.1");
        Assert.Equal("item_poster_02", Boxes(m));
        Assert.True(m.st06_set_tape.GetComponent<SpriteRenderer>().enabled);
        // With slot 0 (the poster) selected, the set poster uses it up, shows it on the wall and
        // hides the set-poster spot.
        Run("press BtnManager.BtnItemSelect Item0", "tap St06_Set_Poster", "wait 0.1");
        Assert.Equal("", Boxes(m));
        Assert.True(m.screen.sc05_poster.activeSelf);
        Assert.False(m.st06_set_poster.activeSelf);
    }

    [Fact]
    public void Sword()
    {
        var m = S6();
        Run("tap St06_Sword", "wait 0.3");
        // The sword tap hides both sword objects and stores item_toy_01.
        Assert.False(m.st06_sword[0].activeSelf || m.st06_sword[1].activeSelf);
        Assert.Equal("item_toy_01", Boxes(m));
    }

    // The dialogue's gum_on makes the gum tappable; the toy sword takes it off, showing the keyhole.
    [Fact]
    public void Gum()
    {
        var m = S6();
        // The gum collider starts off and the keyhole hidden, so gum_on and the sword's use can
        // each be seen.
        Col(m.st06_gum).enabled = false;
        m.st06_use_key.SetActive(false);
        // Sc05_Move and a dialogue tap run gum_on; the sword taken and used on the gum is spent,
        // the gum hides and the keyhole shows.
        Run("tap Sc05_Move", "wait 0.3", "press BtnManager.BtnTap", "press BtnManager.BtnBack",
            "tap St06_Sword", "wait 0.3", "tap St06_Gum", "wait 2.3");
        Assert.Equal("", Boxes(m));
        Assert.False(m.st06_gum.activeSelf);
        Assert.True(m.st06_use_key.activeSelf);
    }

    [Fact]
    public void Key()
    {
        var m = S6();
        // The key tap hides the key and stores item_key_02.
        Run("tap St06_Key", "wait 0.3");
        Assert.False(m.st06_key.activeSelf);
        Assert.Equal("item_key_02", Boxes(m));
    }

    // Without the key the keyhole only talks; with it the stage clears.
    [Fact]
    public void Clear06()
    {
        var m = S6();
        // Without the key the keyhole only shows Stage.28; with it, the stage clears and Back
        // saves ClearStage6 and shows the clear display.
        Run("tap St06_Use_Key", "wait 0.3");
        Assert.Contains("text: Stage.28", Output);
        Run("tap St06_Key", "wait 0.3", "tap St06_Use_Key", "wait 2.9");
        Assert.Contains("text: Clear.00", Output);
        Run("press BtnManager.BtnBack", "wait 1.2");
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage6"));
        Assert.True(m.ui.clear.obj.activeSelf);
    }

    Manager06 Keypad()
    {
        var m = S6();
        // Handlers and a three-digit answer for the Stage06 keypad: the digits 3, 5 and 7 in order
        // open it.
        Run("set st06_input.clear InputClear01", "set st06_input.faild InputFaild01", "set st06_input.answer_text 357");
        return m;
    }
    void Enter(params int[] digits)
    {
        // Each digit gets 0.1 s, and the closing 1.2 s covers the check and any event it starts.
        foreach (int d in digits) Run("press Manager06.InputAction01 " + d, "wait 0.1");
        Run("wait 1.2");
    }

    // The right code opens the trunk, once even after a reset.
    [Fact]
    public void KeypadOpensTrunk()
    {
        var m = Keypad();
        // The second trunk-open collider starts off so the right code can be seen enabling it.
        Col(m.up_screen.sc05_trunk_open[1]).enabled = false;
        Enter(3, 5, 7);
        Assert.Equal("Sc05_Trunk", m.up_screen.now_up);
        Assert.False(m.st06_input_obj.activeSelf);
        Assert.True(Col(m.up_screen.sc05_trunk_open[1]).enabled);
        Assert.Contains("text: Common_01.00", Output);
        // Resetting the keypad and entering the code again must not open the trunk twice, so
        // unlock_01 stays at one play.
        Run("press St06_Input.TenkeyReset");
        Enter(3, 5, 7);
        Assert.Equal(1, Count("audio: Play unlock_01"));
        // The closed trunk, now tappable, opens on its first frame and shows Event_01.20.
        Run("tap Sc05_Trunk_Close", "wait 0.3");
        Assert.True(m.up_screen.sc05_trunk_open[0].activeSelf);
        Assert.Contains("text: Event_01.20", Output);
    }

    // A wrong code fires once full, shows the failure line and clears the keypad.
    [Fact]
    public void KeypadWrongCode()
    {
        var m = Keypad();
        // Two digits do not fill the three-digit code, so no check runs and no failure line shows.
        Enter(3, 5);
        Assert.DoesNotContain("Common_01.02", Output);
        // The third digit makes 358, which is wrong, and the failure line shows.
        Enter(8);
        Assert.Contains("text: Common_01.02", Output);
        // The get command logs the entry sprites; none of them is listed as active, so the wrong
        // entry was cleared.
        Run("get st06_input.input_sprt");
        Assert.DoesNotContain("Input_Sprt (active)", Output);
        // The emptied keypad takes the right code at once and opens the trunk.
        Enter(3, 5, 7);
        Assert.Equal("Sc05_Trunk", m.up_screen.now_up);
    }
}
