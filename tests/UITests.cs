/*
 * Play-mode tests that load a stage or the select scene, drive it with scripted Run commands, then
 * check which UI objects are active, what labels and sprites show, and which audio and ad lines
 * appear in Output. Run takes waits, button presses, pause and resume, and a "set stage_text"
 * command fed from a data file. LoadWith swaps the host's scene loader for a wrapper, so a test
 * can change the new GameManager before the scene uses it. Most tests first wait about 4.5 seconds
 * so the stage's opening has finished before they press anything.
 */
using System;
using StandIn;
using UnityEngine;
using Xunit;

public class UITests : PlayTest
{
    /// <summary>Loads a scene with inspector values its Awake or Start reads, as the scene would carry them.</summary>
    internal static GameManager LoadWith(string scene, Action<GameManager> setup)
    {
        // Kept so the finally block can put it back; otherwise every later load in the same test
        // would run this setup again.
        var load = Host.SceneLoader;
        // The saved loader runs first, so GameManager.Instance is the new scene's manager when
        // setup receives it.
        Host.SceneLoader = name => { load(name); setup(GameManager.Instance); };
        try {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        } finally {
            // Restored even when loading throws, so a failed load leaves the host unchanged.
            Host.SceneLoader = load;
        }
        return GameManager.Instance;
    }

    [Fact]
    public void BarsAndButtonsFollowTheTextAndTheCloseUp()
    {
        // Screen 0's name is the first entry, "玄関", which the label must show once the close-up
        // closes.
        var gm = LoadWith("Stage01", m => m.ui.tool.location_names = new[] { "玄関", "居間" });
        // At 4.2 seconds the intro line is still scrolling, so only skip is shown; 0.4 seconds
        // later tap replaces it.
        Run("set stage_text " + Data("ui_text.json"), "wait 4.2");
        var tool = gm.ui.tool;
        Assert.True(tool.top.obj.activeSelf && tool.bottom.obj.activeSelf);
        // The intro in its close-up: action buttons, skip while the line scrolls, no location.
        Assert.True(tool.action.obj.activeSelf);
        Assert.False(tool.move.obj.activeSelf);
        Assert.False(tool.top.location_frame.activeSelf);
        Assert.True(tool.action.btn_skip.activeSelf);
        Assert.False(tool.action.btn_tap.activeSelf || tool.action.btn_back.activeSelf);
        Run("wait 0.4");
        Assert.True(tool.action.btn_tap.activeSelf);
        Assert.False(tool.action.btn_back.activeSelf || tool.action.btn_skip.activeSelf);
        // After the second tap and a short wait, back replaces tap, which ends the close-up's
        // lines.
        Run("press BtnManager.BtnTap", "wait 0.4", "press BtnManager.BtnTap", "wait 0.2");
        Assert.True(tool.action.btn_back.activeSelf);
        Assert.False(tool.action.btn_tap.activeSelf);

        // Back closes it: move buttons of screen 0 and its location name.
        Run("press BtnManager.BtnBack");
        Assert.False(tool.action.obj.activeSelf || tool.bottom.text_frame.activeSelf);
        Assert.True(tool.move.obj.activeSelf && tool.top.location_frame.activeSelf);
        Assert.Equal("玄関", tool.top.location_label.text);
        Assert.True(tool.move.btn_right.activeSelf);
        Assert.False(tool.move.btn_left.activeSelf || tool.move.btn_center.activeSelf);

        // A line on the main screen, with no close-up, shows the action buttons in place of the move buttons.
        gm.TextShow("Cast");
        Run("wait 0.1");
        Assert.True(tool.action.obj.activeSelf);
        Assert.False(tool.move.obj.activeSelf);
        Run("press BtnManager.BtnBack");
        Assert.True(tool.move.obj.activeSelf);
        Assert.False(tool.action.obj.activeSelf);
    }

    [Fact]
    public void MoveButtonsAreThoseOfTheScreen()
    {
        var gm = Load("Stage00");
        var move = gm.ui.tool.move;
        string shown = "";
        // Screens 0 to 7 are visited by number, and each adds its visible letters and a comma, so
        // screen 3 adds only "," and screen 6 adds "RC,".
        for (int n = 0; n < 8; n++) {
            gm.LocationMove(n.ToString());
            shown += (move.btn_left.activeSelf ? "L" : "") + (move.btn_right.activeSelf ? "R" : "") + (move.btn_center.activeSelf ? "C" : "") + ",";
        }
        Assert.Equal("R,L,C,,C,C,RC,L,", shown);
    }

    [Fact]
    public void SpeakersNamePlateColourAndPlaces()
    {
        var gm = LoadWith("Stage00", m => {
            // Names each of the first seven sprites after its SelectCharacter value, so
            // GetNowSprite returns a character's name.
            for (int i = 0; i < 7; i++) m.ui.chara.name_text.sprites[i].name = ((SelectCharacter)i).ToString();
        });
        Run("wait 4.5", "set stage_text " + Data("ui_text.json"));
        var chara = gm.ui.chara;
        var label = gm.ui.text.text_labels;
        var red = new Color(1, 0, 0);
        // Set after loading so Man_02's line picks up red; Man_01's line stays at the blue of the
        // line itself.
        chara.chara_color[(int)SelectCharacter.Man_02] = red;
        gm.TextShow("Cast");
        Run("wait 0.1");
        Assert.Equal("Man_01", chara.name_text.GetNowSprite());
        Assert.Equal(new Color(0, 0, 1), label.color);
        Assert.True(chara.man_01.left.activeSelf);
        Assert.False(chara.man_02.right.activeSelf || chara.boy.center.activeSelf);

        // Multi keeps the others; a non-white character colour wins over the line's.
        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.Equal("Man_02", chara.name_text.GetNowSprite());
        Assert.Equal(red, label.color);
        Assert.True(chara.man_01.left.activeSelf && chara.man_02.right.activeSelf);

        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.Equal("Boy", chara.name_text.GetNowSprite());
        Assert.True(chara.boy.center.activeSelf);
        Assert.False(chara.man_01.left.activeSelf || chara.man_02.right.activeSelf);

        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.Equal("System", chara.name_text.GetNowSprite());
        Assert.False(chara.boy.center.activeSelf);
    }

    [Fact]
    public void SoundsPauseWithTheAppAndComeBackAnywhereWithAnAdInAStage()
    {
        Load("Stage01");
        // Pause and resume happen inside a stage, where resuming is followed straight away by an
        // interstitial.
        Run("wait 4.5", "pause", "resume");
        Assert.Contains("audio: PauseAll", Output);
        // Carriage returns are removed so the two-line match also holds where output uses CRLF
        // line endings.
        Assert.Contains("audio: UnpauseAll\nad: InterstitialShow", Output.Replace("\r", ""));
        Load("Select");
        // Cleared so the checks below see only the Select scene's output.
        ClearOutput();
        Run("wait 3", "pause", "resume");
        Assert.Contains("audio: UnpauseAll", Output);
        Assert.DoesNotContain("InterstitialShow", Output);
    }

    [Fact]
    public void MenuOpensAndCloses()
    {
        var gm = Load("Stage00");
        Run("wait 4.5", "press BtnManager.BtnMenuShow");
        Assert.True(gm.ui.menu.obj.activeSelf);
        // Opening the menu blocks both the main screen and the close-up screen.
        Assert.True(gm.screen.blocker.activeSelf && gm.up_screen.blocker.activeSelf);
        Run("press BtnManager.BtnMenuClose");
        Assert.False(gm.ui.menu.obj.activeSelf);
        Assert.False(gm.screen.blocker.activeSelf || gm.up_screen.blocker.activeSelf);

        // Over a close-up the screen stays blocked.
        gm.UpscreenShow("TextUp");
        Run("press BtnManager.BtnMenuShow", "press BtnManager.BtnMenuClose");
        Assert.False(gm.ui.menu.obj.activeSelf);
        Assert.True(gm.screen.blocker.activeSelf);
    }

    [Fact]
    public void HintMenuShowsHintsAndAfterTheVideoTheAnswer()
    {
        var gm = Load("Stage00");
        Run("wait 4.5");
        var hint = gm.ui.hint;
        // The first text holds a backslash and an n, which the label turns into a real line break.
        // The second goes to the answer and the third to hint two.
        hint.SetHintText("一\\n二", "答え", "ヒント二");
        // A short wait lets the menu finish opening before the tabs are checked.
        Run("press BtnManager.BtnHintMenuShow", "wait 0.06");
        Assert.True(hint.obj.activeSelf);
        Assert.Equal("一\n二", hint.hint_label.text);
        Assert.Equal("ヒント二", hint.hint2_label.text);
        Assert.Equal("答え", hint.answer_label.text);

        Run("press BtnManager.BtnHint2");
        Assert.True(hint.hint2_tab.activeSelf);
        Assert.False(hint.hint_tab.activeSelf || hint.answer_tab.activeSelf);
        // The answer is held back behind the ad frame until a video has been watched.
        Run("press BtnManager.BtnAnswer");
        Assert.True(hint.ads_frame.activeSelf);
        Assert.False(hint.answer_tab.activeSelf);
        // Yes asks for a rewarded video, closes the frame and opens the answer tab.
        Run("press BtnManager.BtnHintYes");
        Assert.Contains("ad: Show rewardedVideo", Output);
        Assert.False(hint.ads_frame.activeSelf || hint.hint2_tab.activeSelf);
        Assert.True(hint.answer_tab.activeSelf);

        Run("press BtnManager.BtnHintMenuClose");
        Assert.False(hint.obj.activeSelf);
    }

    [Fact]
    public void HintRules()
    {
        var gm = Load("Stage00");
        var hint = gm.ui.hint;
        // Without a server the downloads fail: the texts are empty.
        Run("wait 4.5", "press BtnManager.BtnHintMenuShow", "wait 0.06");
        // Joining the three strings checks in one step that every download came back empty.
        Assert.Equal("", gm.hint_dl + gm.answer_dl + gm.hint2_dl);
        Assert.Equal("", hint.hint_label.text + hint.hint2_label.text + hint.answer_label.text);

        // The answer stays closed until the video is watched, then stays open.
        Run("press BtnManager.BtnHint", "press BtnManager.BtnAnswer", "press BtnManager.BtnHintNo");
        Assert.False(hint.ads_frame.activeSelf || hint.answer_tab.activeSelf);
        Assert.True(hint.hint_tab.activeSelf);
        Run("press BtnManager.BtnAnswer");
        Assert.True(hint.ads_frame.activeSelf);
        Assert.False(hint.answer_tab.activeSelf);
        // After one watched video, the answer opens directly and the frame no longer appears.
        Run("press BtnManager.BtnHintYes", "press BtnManager.BtnHint", "press BtnManager.BtnAnswer");
        Assert.True(hint.answer_tab.activeSelf);
        Assert.False(hint.ads_frame.activeSelf);
    }

    [Fact]
    public void ClearedStageUnlocksTheNextOnTheSelectScreen()
    {
        var gm = Load("Stage01");
        Run("wait 4.5");
        // Unity runs a coroutine up to its first yield at once, so the saved value can be checked
        // on the next line.
        gm.StartCoroutine(gm.StageClear());
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage1"));
        // Every button is switched off first, so the checks see only what the select screen turns
        // on from the saved progress. Clearing stage 1 shows stage button 1 and clear mark 0,
        // while the next ones stay off.
        var select = (SelectManager)LoadWith("Select", m => {
            foreach (var b in ((SelectManager)m).btn_stages) b.SetActive(false);
            foreach (var b in ((SelectManager)m).btn_clear) b.SetActive(false);
        });
        Assert.True(select.btn_stages[1].activeSelf && select.btn_clear[0].activeSelf);
        Assert.False(select.btn_stages[2].activeSelf || select.btn_clear[1].activeSelf);
    }

    [Fact]
    public void ClearDisplayShowsAndItsButtonLeadsToTheJoint()
    {
        var gm = Load("Stage01");
        Run("wait 4.5");
        gm.StartCoroutine(gm.StageClear());
        var clear = gm.ui.clear;
        Assert.True(clear.obj.activeSelf);
        Assert.False(gm.ui.tool.bottom.obj.activeSelf);
        Run("wait 1");
        // After one second the clear display's fade is fully opaque.
        Assert.Equal(1f, clear.fade.GetComponent<UIWidget>().alpha);

        Run("press BtnManager.BtnClear", "wait 1");
        Assert.Contains("audio: Play btn_clear", Output);
        Assert.False(clear.obj.activeSelf);
        Assert.True(gm.ui.joint.obj.activeSelf);
        // The joint screen shows the sprite for the stage that was cleared.
        Assert.Equal("stage_num_01", gm.ui.joint.st_num_01.spriteName);
    }
}
