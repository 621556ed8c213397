/*
 * Plays the Stage07 puzzles and the Result and Opening scenes. Stage07 loads the scene into the
 * shared gm field, so each test that uses Tap's results, Box or SolvePicture calls it first. Tests
 * set lock handlers and checking frames with set commands and hide or rename objects to match the
 * start state they need, then drive taps, presses and waits and check item boxes, the up screen,
 * clear_flg and logged audio or text. Result loads the Result scene, hides its panels and feeds
 * its dialogue, and the last tests follow the ending choice and the opening into Stage01.
 */
using UnityEngine;
using Xunit;

public class Stage07AndResultTests : PlayTest
{
    /// <summary>
    /// Set by Stage07 and read by Box and the asserts; it holds the manager of the scene last
    /// loaded by Stage07.
    /// </summary>
    Manager07 gm;

    // Stage07 with its dialogue, the intro closed by Back.
    void Stage07()
    {
        gm = (Manager07)Load("Stage07");
        Run("set stage_text " + Data("s07_text.json"), "wait 4.5", "press BtnManager.BtnBack");
    }

    // A tap after the 0.05 s tap limiter, then time for a short line to scroll.
    void Tap(string name) { Run("wait 0.1", "tap " + name, "wait 0.3"); }

    /// <summary>
    /// n matches split the log into n+1 pieces, so the count is the piece count minus one.
    /// </summary>
    int Count(string text) { return Output.Split(text).Length - 1; }

    /// <summary>
    /// Joins the box slots and trims trailing commas from empty slots, so one held item reads as
    /// its name and no items read "".
    /// </summary>
    string Box { get { return string.Join(",", gm.item.box_state).TrimEnd(','); } }

    // The picture solved through its lock's clear event (one checking frame of 0.5 s).
    void SolvePicture()
    {
        // The clear event is called directly instead of entering the answer; the 0.6 s covers its
        // single 0.5 s checking frame, and Back closes the picture it shows.
        Run("set st07_input_checking_03 1", "press Manager07.InputClear03", "wait 0.6", "press BtnManager.BtnBack");
    }

    [Fact]
    public void FlowerWireAndKeyOpenTheCloset()
    {
        Stage07();
        // The stage music starts as soon as the intro is over.
        Assert.Contains("audio: PlayMusic stage_02", Output);
        // As the scene holds them: the close-up flower and the closed closet untappable at first.
        var flower = gm.st07_flower[1].GetComponent<Collider>();
        // The close-up flower starts untappable; the boots dialogue must enable it.
        flower.enabled = false;
        var closet = gm.sc07_closet_open[1];
        // The name is set so that the tap command can find the closed closet under
        // Sc07_Closet_Close.
        closet.name = "Sc07_Closet_Close";
        closet.GetComponent<Collider>().enabled = false;

        Tap("Sc06_Boots");
        Run("press BtnManager.BtnTap", "wait 0.2");
        Assert.True(flower.enabled);
        Run("press BtnManager.BtnBack");
        // The flower tap stores item_flower_01 and hides both flower objects and the boots.
        Tap("St07_Flower");
        Assert.Equal("item_flower_01", Box);
        Assert.False(gm.st07_flower[0].activeSelf || gm.st07_flower[1].activeSelf || gm.st07_boots.activeSelf);
        Run("press BtnManager.BtnBack");
        Tap("St07_Wire");
        Assert.Equal("item_wire_01", Box);
        Run("press BtnManager.BtnBack");
        Tap("St07_Key");
        Assert.Equal("item_key_03", Box);
        Assert.False(gm.st07_key[0].activeSelf);
        Run("press BtnManager.BtnBack");
        // The lock with the key plays unlock_02 after 1 s, shows the closet, hides the lock and
        // uses up the key.
        Tap("St07_Lock");
        Run("wait 1");
        Assert.Contains("audio: Play unlock_02", Output);
        Assert.Equal("Sc07_Closet", gm.up_screen.now_up);
        Assert.False(gm.st07_lock.activeSelf);
        Assert.Equal("", Box);
        // The closet is now tappable, and the tap opens it on its first frame with open_01.
        Tap("Sc07_Closet_Close");
        Assert.True(gm.sc07_closet_open[0].activeSelf);
        Assert.Contains("audio: Play open_01", Output);
    }

    [Fact]
    public void PhotoCaseMouseAndThePcLocksShowThePicture()
    {
        Stage07();
        // As the scene holds them: no mouse on the PC, no hint yet; one checking frame per lock.
        gm.st07_set_mouse[0].SetActive(false);
        gm.st07_hint_01.SetActive(false);
        Run("set st07_input_checking_02 1", "set st07_input_checking_03 1", "set st07_input_02.faild InputFaild02",
            "set st07_input_03.faild InputFaild03", "set st07_input_03.clear InputClear03", "set st07_input_03.answer_text 1000000000");

        // The photo shows in close-up, and Back returns to the closet view it was taken from.
        Tap("St07_Photo");
        Assert.Equal("item_photo_01", gm.up_screen.now_up);
        Run("press BtnManager.BtnBack");
        Assert.Equal("Sc07_Closet", gm.up_screen.now_up);
        Tap("St07_Case");
        Run("press BtnManager.BtnBack");
        // Without the mouse the PC only shows s2 and leaves the PC mouse hidden.
        Tap("St07_PC_Screen");
        Assert.Contains("text: s2", Output);
        Assert.False(gm.st07_set_mouse[0].activeSelf);
        Run("press BtnManager.BtnBack");
        Tap("St07_Mouse");
        Run("press BtnManager.BtnBack");
        Assert.Equal("item_photo_01,item_case_02,item_mouse_01", Box);
        // With the mouse held, the PC takes it (the box drops to photo and case), shows it on the
        // PC, hides the PC sign and shows s4.
        Tap("St07_PC_Screen");
        Assert.Equal("item_photo_01,item_case_02", Box);
        Assert.True(gm.st07_set_mouse[0].activeSelf);
        Assert.False(gm.st07_pc_sign.activeSelf);
        Assert.Contains("text: s4", Output);
        Run("press BtnManager.BtnBack");

        // The first lock fails whatever is entered and shows the hint.
        Tap("St07_PC_Screen");
        Assert.Equal("St07_Input_02", gm.up_screen.now_up);
        // error_01 plays, the hint shows and s6 follows, whatever digits lock 2 holds.
        Run("press Manager07.InputAction02 0", "press Manager07.InputCheck02", "wait 0.6");
        Assert.Contains("audio: Play error_01", Output);
        Assert.True(gm.st07_hint_01.activeSelf);
        Assert.Contains("text: s6", Output);
        // The hint brings up lock 3, and from then on the PC screen opens lock 3 instead of lock
        // 2.
        Tap("St07_Hint_01");
        Assert.Equal("St07_Input_03", gm.up_screen.now_up);
        Run("press BtnManager.BtnBack");
        Tap("St07_PC_Screen");
        Assert.Equal("St07_Input_03", gm.up_screen.now_up);
        // Checking the untouched entry fails, shows c2 and keeps lock 3 up.
        Run("press Manager07.InputCheck03", "wait 0.6");
        Assert.Contains("text: c2", Output);
        Assert.Equal("St07_Input_03", gm.up_screen.now_up);
        // One press on dial 0 gives 1000000000: success_01 plays and the picture shows with s8;
        // later PC taps show the picture again.
        Run("press Manager07.InputAction03 0", "press Manager07.InputCheck03", "wait 0.6");
        Assert.Contains("audio: Play success_01", Output);
        Assert.Equal("St07_Picture", gm.up_screen.now_up);
        Assert.Contains("text: s8", Output);
        Run("press BtnManager.BtnBack");
        Tap("St07_PC_Screen");
        Assert.Equal("St07_Picture", gm.up_screen.now_up);
    }

    [Fact]
    public void CabinetLockChecksAfterTheLastTapAndOpens()
    {
        Stage07();
        // Answer 1200000000 needs dial 1 pressed twice and dial 0 pressed once.
        Run("set st07_input_01.faild InputFaild01", "set st07_input_01.clear InputClear01", "set st07_input_01.answer_text 1200000000");
        // Taps at 0 s and 0.3 s give one check at 0.8 s; the buttons stay locked till then.
        Run("press Manager07.InputAction01 1", "wait 0.28", "press Manager07.InputAction01 1", "wait 0.3");
        // 0.3 s after the second press the check is still pending, so the bottom buttons stay
        // locked.
        Assert.True(gm.btn.bottom_limiter);
        Run("wait 0.3");
        Assert.False(gm.btn.bottom_limiter);
        // Dial 0 completes 1200000000; 0.6 s lets the check run and 1 s covers the unlock, after
        // which the cabinet shows and the dial hides.
        Run("press Manager07.InputAction01 0", "wait 0.6", "wait 1");
        Assert.Contains("audio: Play unlock_01", Output);
        Assert.Equal("Sc06_Cabinet", gm.up_screen.now_up);
        Assert.False(gm.st07_input_obj_01.activeSelf);
    }

    [Fact]
    public void ThePictureArmsTheFallEventsThatGiveTheScoop()
    {
        Stage07();
        // Before the picture is solved, going to screen 3 plays no fall event.
        Tap("Sc02_Move_01");
        Run("wait 1.8");
        Assert.Equal(3, gm.screen.now_screen);
        Assert.DoesNotContain("fall_01", Output);
        Tap("Sc03_Move_01");
        Run("wait 1.8");
        // Solving the picture arms the fall event for the next visit to screen 3.
        SolvePicture();
        Tap("Sc02_Move_01");
        Run("wait 1.8");
        Assert.Contains("audio: Play fall_01", Output);
        Assert.Equal("St07_Event", gm.up_screen.now_up);
        // After fall_01 and its event view, a tap plays fall_02 and the next tap shows the scoop
        // in close-up and stores it.
        Run("wait 2.1", "press BtnManager.BtnTap", "wait 0.2");
        Assert.Contains("audio: Play fall_02", Output);
        Assert.Equal("Template", gm.up_screen.now_up);
        Run("wait 2", "press BtnManager.BtnTap", "wait 0.2");
        Assert.Equal("item_scoop_01", Box);
        Assert.Equal("item_scoop_01", gm.up_screen.now_up);
        // Only the first visit after the picture plays it.
        Run("press BtnManager.BtnBack");
        // Clearing the log lets the DoesNotContain below see only the second visit.
        ClearOutput();
        Tap("Sc03_Move_01");
        Run("wait 1.8");
        Tap("Sc02_Move_01");
        Run("wait 3");
        Assert.Equal(3, gm.screen.now_screen);
        Assert.DoesNotContain("fall_01", Output);
    }

    [Fact]
    public void TheScoopOnTheSnowClearsAndMovesToTheEnding()
    {
        Stage07();
        SolvePicture();
        Tap("Sc02_Move_01");
        // The same timings as the fall test play both fall events and take the scoop before Back.
        Run("wait 3.9", "press BtnManager.BtnTap", "wait 2.2", "press BtnManager.BtnTap", "wait 0.2", "press BtnManager.BtnBack");
        // The scoop on the snow sets clear_flg to 1 at once, before its event has run.
        Tap("Sc03_Snow_0201");
        Assert.Equal(1, gm.clear_flg);
        // The 6.2 s event plays scoop_01 three times, uses up the scoop and shows the clear text.
        Run("wait 6.2");
        Assert.Equal(3, Count("audio: Play scoop_01"));
        Assert.Contains("text: clear", Output);
        Assert.Equal("", Box);
        // Back saves ClearStage7 while the scene is still Stage07; 2.1 s later the Ending scene is
        // loaded with a ResultManager.
        Run("press BtnManager.BtnBack");
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage7", 0));
        Assert.Equal("Stage07", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run("wait 2.1");
        Assert.Contains("scene: Ending", Output);
        Assert.IsType<ResultManager>(GameManager.Instance);
    }

    [Fact]
    public void ItemsNotHeldOnlyTellAndOnceTextsShowOnce()
    {
        Stage07();
        // Key, lock and snow are tapped with nothing held: they only show d10 and c4, leave the
        // box empty, keep the lock and do not clear.
        Tap("St07_Key");
        Tap("St07_Lock");
        Tap("Sc03_Snow_0201");
        Assert.Contains("text: d10", Output);
        Assert.Contains("text: c4", Output);
        Assert.Equal("", Box);
        Assert.True(gm.st07_lock.activeSelf);
        Assert.Equal(0, gm.clear_flg);
        // Tapping the boots twice shows the boots line once.
        Tap("Sc06_Boots");
        Run("press BtnManager.BtnBack");
        Tap("Sc06_Boots");
        Assert.Equal(1, Count("text: boots"));
        // The clearance tells of the key only until it is taken.
        Tap("Sc04_Clearance");
        Assert.Contains("text: d14", Output);
        Tap("St07_Wire");
        Tap("St07_Key");
        // Clearing the log lets the last check see that the clearance now shows no text at all.
        ClearOutput();
        Tap("Sc04_Clearance");
        Assert.DoesNotContain("text:", Output);
    }

    ResultManager Result()
    {
        // The listed panels start hidden so the tests can see which of them each step shows; 3.5 s
        // covers the opening text.
        var res = (ResultManager)Load("Result");
        foreach (var obj in new[] { res.select_end_obj, res.select_btn_frame, res.result_obj, res.result_review, res.result_sns, res.btn_home, res.result_endings[0], res.result_endings[1] }) obj.SetActive(false);
        Run("set stage_text " + Data("res_text.json"), "wait 3.5");
        return res;
    }

    [Fact]
    public void EndingChoiceOneLeadsBackToTheResults()
    {
        var res = Result();
        Assert.Contains("text: end", Output);
        // Reaching the Result scene sets ending_flg to "true".
        Assert.Equal("true", PlayerPrefs.GetString("ending_flg", ""));
        // A tap shows the ending choice at once, and its button frame only after 2 s more.
        Run("press BtnManager.BtnTap", "wait 0.55");
        Assert.True(res.select_end_obj.activeSelf);
        Assert.False(res.select_btn_frame.activeSelf);
        Run("wait 2");
        Assert.True(res.select_btn_frame.activeSelf);
        // Choice one hides the choice, shows the first ending and its text.
        Run("press ResultManager.SelectEnding_01", "wait 0.1");
        Assert.False(res.select_end_obj.activeSelf);
        Assert.True(res.result_endings[0].activeSelf);
        Assert.Contains("text: one", Output);
        // After Back the results are still hidden at 2.9 s and shown by 3.1 s, with CheckEnding
        // saved as "true".
        Run("press BtnManager.BtnBack", "wait 2.9");
        Assert.False(res.result_obj.activeSelf);
        Run("wait 0.2");
        Assert.True(res.result_obj.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("CheckEnding", ""));
        Assert.False(res.result_review.activeSelf);
        // Review, share and home appear 4 s later, and the two close presses hide the results,
        // review, share and thanks.
        Run("wait 4");
        Assert.True(res.result_review.activeSelf && res.result_sns.activeSelf && res.btn_home.activeSelf);
        Run("press ResultManager.ResultClose", "press ResultManager.ReviewClose");
        Assert.False(res.result_obj.activeSelf || res.result_review.activeSelf || res.result_sns.activeSelf || res.result_thanks.activeSelf);
    }

    [Fact]
    public void EndingTwoShowsTheResultsAtOnce()
    {
        var res = Result();
        // Choice two shows only the second ending, and Back shows the results at once, with the
        // review 4 s later.
        Run("press ResultManager.SelectEnding_02", "wait 0.1");
        Assert.True(res.result_endings[1].activeSelf);
        Assert.False(res.result_endings[0].activeSelf);
        Assert.Contains("text: two", Output);
        Run("press BtnManager.BtnBack");
        Assert.True(res.result_obj.activeSelf);
        Run("wait 4");
        Assert.True(res.result_review.activeSelf);
    }

    [Fact]
    public void OpeningTextThenBackStartsStage01()
    {
        // Load returns the manager; the Opening scene shows its op text while the up screen is on
        // Opening.
        var op = Load("Opening");
        Run("set stage_text " + Data("res_text.json"), "wait 3.5");
        Assert.Contains("text: op", Output);
        Assert.Equal("Opening", op.up_screen.now_up);
        // A tap turns the up screen to TextUp.
        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.Equal("TextUp", op.up_screen.now_up);
        // After Back the scene is still Opening at 1.9 s and becomes Stage01 by 2.1 s.
        Run("press BtnManager.BtnBack", "wait 1.9");
        Assert.Equal("Opening", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("Stage01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
