/*
 * Drives screen moves and close-ups through button presses and taps, then reads GameManager's
 * screen and up_screen state. now_screen with the screens' active flags tracks the main view,
 * while now_up, prev_up and the objects list track the close-up and the view under it. The blocker
 * and toolbars show whether the main view takes input. Several tests replace up_screen.objects
 * first, so the expected active-flag arrays follow that order.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ScreenTests : PlayTest
{
    [Fact]
    public void MovesBetweenScreensThroughButtonsAndDoors()
    {
        // Three location names are set while loading, so the top label reads S0, S1 or S2 for
        // screens 0 to 2.
        var gm = UITests.LoadWith("Stage03", m => m.ui.tool.location_names = new[] { "S0", "S1", "S2" });
        Run("wait 4.5", "press BtnManager.BtnBack");
        var screen = gm.screen;
        var tool = gm.ui.tool;
        Run("press BtnManager.BtnMoveRight");
        Assert.Equal(1, screen.now_screen);
        Assert.True(screen.screens[1].activeSelf);
        Assert.False(screen.screens[0].activeSelf);
        Assert.Contains("audio: Play btn_move_door_02", Output);

        // From stage 3 this door fades over to screen 2.
        Run("tap Sc01_Move", "wait 0.3");
        // At 0.3 s both toolbars are hidden and the fade is part way in, but the screen has not
        // switched; it switches by 0.7 s and the fade is clear by 1.8 s.
        Assert.False(tool.top.obj.activeSelf || tool.bottom.obj.activeSelf);
        Assert.InRange(gm.ui.top_fade.GetComponent<UIWidget>().alpha, 0.3f, 0.7f);
        Assert.Equal(1, screen.now_screen);
        Run("wait 0.4");
        Assert.Equal(2, screen.now_screen);
        Assert.True(screen.screens[2].activeSelf);
        Run("wait 1.1");
        Assert.Equal(0f, gm.ui.top_fade.GetComponent<UIWidget>().alpha);
        Assert.True(tool.top.obj.activeSelf && tool.bottom.obj.activeSelf);
        Assert.Equal("S2", tool.top.location_label.text);
        Assert.True(tool.move.btn_center.activeSelf);
        Assert.False(tool.move.btn_left.activeSelf || tool.move.btn_right.activeSelf);

        // Center, then left after the 1.8 s move, ends on screen 0 with its S0 label.
        Run("press BtnManager.BtnMoveCenter", "wait 1.8", "press BtnManager.BtnMoveLeft");
        Assert.Equal(0, screen.now_screen);
        Assert.Equal("S0", tool.top.location_label.text);
    }

    [Fact]
    public void DoorsStayLockedBeforeTheirStage()
    {
        var gm = Load("Stage01");
        Run("wait 4.5", "press BtnManager.BtnBack", "press BtnManager.BtnMoveRight");
        // In Stage01 the right move is refused and the Sc00_Door_01 close-up opens instead;
        // tapping Sc01_Move likewise shows Sc01_Door_02 without moving.
        Assert.Equal(0, gm.screen.now_screen);
        Assert.Equal("Sc00_Door_01", gm.up_screen.now_up);
        Run("press BtnManager.BtnBack", "tap Sc01_Move", "wait 1.8");
        Assert.Equal(0, gm.screen.now_screen);
        Assert.Equal("Sc01_Door_02", gm.up_screen.now_up);
    }

    [Fact]
    public void CloseUpsOpenOnTapAndStepBack()
    {
        var gm = Load("Stage00");
        // The flags below read in the order TextUp, Sc00_Cabinet, Sc00_Drawer.
        Run("wait 4.5", "set stage_text " + Data("ui_text.json"), "set up_screen.objects TextUp,Sc00_Cabinet,Sc00_Drawer");
        var up = gm.up_screen;
        Run("tap Sc00_Cabinet", "wait 0.06");
        Assert.Equal("Sc00_Cabinet", up.now_up);
        Assert.Equal(new[] { false, true, false }, up.objects.Select(o => o.activeSelf));
        Assert.True(gm.screen.blocker.activeSelf);
        Run("tap Sc00_Drawer", "wait 0.06");
        Assert.Equal("Sc00_Drawer", up.now_up);

        // Back steps to the view before; back again closes, and the close ends the text.
        Run("press BtnManager.BtnBack");
        Assert.Equal("Sc00_Cabinet", up.now_up);
        Assert.Equal(new[] { false, true, false }, up.objects.Select(o => o.activeSelf));
        // Starting a text while the cabinet is open lets the second Back show that closing also
        // ends the text event.
        gm.TextShow("Intro");
        Run("press BtnManager.BtnBack");
        Assert.Equal("", up.now_up);
        Assert.DoesNotContain(true, up.objects.Select(o => o.activeSelf));
        Assert.False(gm.screen.blocker.activeSelf || gm.ui.tool.bottom.text_frame.activeSelf);
        Assert.Null(gm.ui.text.now_event);
    }

    [Fact]
    public void AnItemCloseUpOverAViewGoesBackToIt()
    {
        var gm = Load("Stage00");
        Run("wait 4.5", "set item.item_setting.data @" + Path.Combine(System.AppContext.BaseDirectory, "items.json"),
            "set up_screen.objects Sc00_Cabinet,item_powder_01,item_cloth_01", "tap Sc00_Cabinet");
        gm.ItemGet("item_powder_01");
        gm.ItemGet("item_cloth_01");
        // A stage shows the item just found over the view.
        gm.UpscreenShow("item_powder_01", "item");
        // Selecting the other item swaps the item close-up in place, so Back skips the powder and
        // returns to the cabinet under both.
        Run("press BtnManager.BtnItemSelect Item1");
        Assert.Equal("item_cloth_01", gm.up_screen.now_up);
        Assert.Equal("やわらかいクロス。", gm.ui.text.text_labels.text);
        Run("press BtnManager.BtnBack");
        Assert.Equal("Sc00_Cabinet", gm.up_screen.now_up);
        Assert.Equal(new[] { true, false, false }, gm.up_screen.objects.Select(o => o.activeSelf));
    }

    [Fact]
    public void CommonGimmicksOpenAndCloseFurniture()
    {
        var gm = Load("Stage00");
        Run("wait 4.5", "set up_screen.objects TextUp,Sc00_Cabinet", "tap Sc00_Cabinet", "wait 0.06");
        var cabinet = gm.up_screen.sc00_cabinet_open;
        var water = gm.up_screen.sc00_water_open;
        // Tapping a _Close object shows element 0 of its pair and hides element 1; the _Open
        // object does the opposite.
        Run("tap Sc00_Cabinet_Close", "wait 0.06");
        Assert.True(cabinet[0].activeSelf);
        Assert.False(cabinet[1].activeSelf);
        Assert.Contains("audio: Play open_01", Output);
        Run("tap Sc00_Cabinet_Open", "wait 0.06");
        Assert.False(cabinet[0].activeSelf);
        Assert.True(cabinet[1].activeSelf);

        // Back shuts whatever is open, silently.
        Run("tap Sc00_Cabinet_Close", "wait 0.06", "tap Sc00_Water_Close", "wait 0.06");
        Assert.True(water[0].activeSelf);
        ClearOutput();
        Run("press BtnManager.BtnBack");
        Assert.False(cabinet[0].activeSelf || water[0].activeSelf);
        Assert.True(cabinet[1].activeSelf && water[1].activeSelf);
        Assert.Contains("audio: Stop water_01", Output);
        // Removing the btn_close lines leaves any other Play line to fail the check.
        Assert.DoesNotContain("audio: Play", Output.Replace("audio: Play btn_close", ""));

        // The fan without its step shows a line in the text close-up.
        gm.screen.sc04_step[1].SetActive(false);
        Run("tap Sc04_Fun");
        Assert.Equal("TextUp", gm.up_screen.now_up);
        Assert.True(gm.up_screen.objects[0].activeSelf);
    }

    [Fact]
    public void CloseUpHistoryRules()
    {
        var gm = Load("Stage00");
        Run("wait 4.5", "set up_screen.objects Sc00_Cabinet,Sc00_Drawer,TextUp");
        var up = gm.up_screen;
        // Writes now_up, prev_up after "<", then one 0 or 1 per object:
        // "Sc00_Drawer<Sc00_Cabinet:010" is the drawer open over the cabinet.
        string state() => up.now_up + "<" + up.prev_up + ":" + string.Concat(up.objects.Select(o => o.activeSelf ? "1" : "0"));
        // Change with nothing open is a full show.
        gm.UpscreenChange("Sc00_Cabinet");
        Assert.Equal("Sc00_Cabinet<:100", state());
        Assert.True(gm.screen.blocker.activeSelf && gm.ui.tool.action.obj.activeSelf);
        gm.UpscreenShow("Sc00_Drawer");
        Assert.Equal("Sc00_Drawer<Sc00_Cabinet:010", state());
        // Change replaces the open view but keeps prev_up, so the Back that follows returns to the
        // cabinet and clears prev_up; a second Back closes everything.
        gm.UpscreenChange("TextUp");
        Assert.Equal("TextUp<Sc00_Cabinet:001", state());
        gm.UpscreenBack();
        Assert.Equal("Sc00_Cabinet<:100", state());
        gm.UpscreenBack();
        Assert.Equal("<:000", state());
        Assert.False(gm.screen.blocker.activeSelf);
        gm.UpscreenShow("Sc00_Cabinet");
        gm.UpscreenShow("Sc00_Drawer");
        // Close shuts two stacked views at once, with no Back steps.
        gm.UpscreenClose();
        Assert.Equal("<:000", state());
    }
}
