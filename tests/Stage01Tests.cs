/*
 * Plays Stage00 and Stage01 with test text and item data through taps, presses and waits, checking
 * the item boxes, the text label and the stage's objects after each step. box_state lists held
 * items in order and item_state is the selected one.
 */
using UnityEngine;
using Xunit;

public class Stage01Tests : PlayTest
{
    GameManager gm;

    string Label { get { return gm.ui.text.text_labels.text; } }
    string[] Boxes { get { return gm.item.box_state; } }

    // Stage01 with the test data, the intro read and closed.
    Manager01 Stage1()
    {
        // The data files are set before the intro's wait; its line is then tapped through and
        // closed, leaving the stage ready for taps.
        gm = Load("Stage01");
        Run("set stage_text " + Data("s01_text.json"), "set item.item_setting.data " + Data("s01_items.json"));
        Run("wait 4.5", "press BtnManager.BtnTap", "wait 0.1", "press BtnManager.BtnBack");
        return (Manager01)gm;
    }

    // A tap, its line scrolled, then back.
    void TapAndBack(string name)
    {
        Run("tap " + name, "wait 0.2", "press BtnManager.BtnBack");
    }

    [Fact]
    public void Stage00GetTestAndUseTest()
    {
        gm = Load("Stage00");
        Run("set stage_text " + Data("s01_text.json"), "wait 4.5");
        // With nothing held the use gives the line fb; after GetTest the dummy fills box 0 and its
        // close-up opens, and the next use empties the box.
        Run("press Manager00.UseTest", "wait 0.1");
        Assert.Equal("fb", Label);
        Run("press Manager00.GetTest", "wait 0.1");
        Assert.False(((Manager00)gm).dummy.activeSelf);
        Assert.Equal("item_dummy_01", Boxes[0]);
        Assert.Equal("item_dummy_01", gm.up_screen.now_up);
        Assert.Equal("got", Label);
        Run("press Manager00.UseTest", "wait 0.1");
        Assert.Equal("", Boxes[0]);
        Assert.Equal("used", Label);
    }

    [Fact]
    public void Stage01ChainFromPowderToStageClear()
    {
        var m = Stage1();
        // Before the items are held, the dirt gives only a hint and clear_flg stays 0.
        Run("tap St01_Dirt", "wait 0.1");
        Assert.Equal("hint", Label);
        Assert.Equal(0, m.clear_flg);
        Run("press BtnManager.BtnBack");
        TapAndBack("St01_Powder");
        Assert.False(m.st01_powder[0].activeSelf || m.st01_powder[1].activeSelf || m.st01_powder[2].activeSelf);
        TapAndBack("St01_Cloth");
        Assert.False(m.st01_cloth.activeSelf);
        Assert.Equal(new[] { "item_powder_01", "item_cloth_01", "" }, Boxes[0..3]);
        // With both items held the dirt takes 4 s, uses up the cloth so only the powder remains,
        // and turns its collider off; the clear is saved only after the following Back.
        Run("tap St01_Dirt", "wait 4");
        Assert.Equal(new[] { "item_powder_01", "" }, Boxes[0..2]);
        Assert.False(m.st01_dirt.GetComponent<Collider>().enabled);
        Assert.Contains("audio: Play clean_01", Output);
        Assert.Equal("cl0", Label);
        Assert.Equal(0, PlayerPrefs.GetInt("ClearStage1"));
        Run("press BtnManager.BtnBack", "wait 1.5");
        Assert.True(gm.ui.clear.obj.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage1"));
    }

    [Fact]
    public void Stage01DialLockOpensTheCabinet()
    {
        var m = Stage1();
        // The lock expects 1200000000 with at most 10 digits.
        Run("set st01_input.clear InputClear01", "set st01_input.faild InputFaild01",
            "set st01_input.answer_text 1200000000", "set st01_input.input_max 10");
        // A wrong number fails and frees the buttons; the lock stays.
        Run("press Manager01.InputAction01 0");
        Assert.True(gm.btn.bottom_limiter);
        Run("wait 0.6");
        Assert.False(gm.btn.bottom_limiter || gm.btn.top_limiter);
        // One check only, 0.5 s after the last press.
        Run("press Manager01.InputAction01 1", "wait 0.3", "press Manager01.InputAction01 1", "wait 0.3");
        Assert.True(gm.btn.bottom_limiter);
        Assert.True(m.st01_input_obj.activeSelf);
        Run("wait 0.3");
        Assert.False(gm.btn.bottom_limiter);
        Assert.Contains("audio: Play unlock_01", Output);
        // 1.2 s after the unlock the cabinet close-up is open with its line, and the dial is
        // hidden.
        Run("wait 1.2");
        Assert.Equal("Sc00_Cabinet", gm.up_screen.now_up);
        Assert.Equal("open", Label);
        Assert.False(m.st01_input_obj.activeSelf);
        Assert.True(gm.up_screen.sc00_cabinet_open[1].GetComponent<Collider>().enabled);
    }

    [Fact]
    public void Stage01SweetsAndLetterTags()
    {
        var m = Stage1();
        // Each tap applies the next line's tags: the sweets hide and the letter shows, then the
        // letter hides, then with sweets[0] shown again the letter returns and sweets[0] hides.
        Run("tap Sc00_Table", "wait 0.1", "press BtnManager.BtnTap", "wait 0.1");
        Assert.False(m.st01_sweets[0].activeSelf || m.st01_sweets[1].activeSelf);
        Assert.True(m.st01_letter.activeSelf);
        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.False(m.st01_letter.activeSelf);
        m.st01_sweets[0].SetActive(true);
        Run("press BtnManager.BtnTap", "wait 0.1");
        Assert.True(m.st01_letter.activeSelf);
        Assert.False(m.st01_sweets[0].activeSelf);
        // Without the sweets the table shows nothing.
        Run("press BtnManager.BtnBack", "tap Sc00_Table", "wait 0.1");
        Assert.Null(gm.ui.text.now_event);
    }

    [Fact]
    public void Stage01ItemBoxes()
    {
        Stage1();
        TapAndBack("St01_Powder");
        Assert.Equal("item_powder_01", gm.item.item_state);
        Assert.Contains("audio: Play item_get", Output);
        TapAndBack("St01_Cloth");
        Assert.Equal("item_cloth_01", gm.item.item_state);
        ClearOutput();
        // Passing false puts the item in the next free box, box 2, without selecting it or playing
        // a sound.
        gm.ItemGet("item_x", false);
        Assert.Equal("item_x", Boxes[2]);
        Assert.Equal("item_cloth_01", gm.item.item_state);
        Assert.DoesNotContain("item_get", Output);
        // A tap selects, a second tap on the selected item opens its close-up with its text.
        Run("press BtnManager.BtnItemSelect Item0");
        Assert.Equal("item_powder_01", gm.item.item_state);
        Run("press BtnManager.BtnItemSelect Item0");
        Assert.Equal("item_powder_01", gm.up_screen.now_up);
        Assert.Equal("pd", Label);
        // An empty box clears the selection.
        Run("press BtnManager.BtnBack", "press BtnManager.BtnItemSelect Item5");
        Assert.Equal("", gm.item.item_state);
        // Locked on a line that is not the event's last.
        Run("tap Sc00_Up_Table", "wait 0.1", "press BtnManager.BtnItemSelect Item1");
        Assert.True(gm.btn.item_limiter);
        Assert.Equal("", gm.item.item_state);
        Run("press BtnManager.BtnTap", "wait 0.1", "press BtnManager.BtnItemSelect Item1");
        Assert.Equal("item_cloth_01", gm.item.item_state);
        // Taking an item out closes the gap; only the taken item's selection is cleared.
        gm.ItemUse("item_powder_01");
        Assert.Equal("item_cloth_01", gm.item.item_state);
        // The dirt tap uses the selected cloth, which leaves item_x alone in box 0 and clears the
        // selection.
        Run("press BtnManager.BtnBack", "tap St01_Dirt");
        Assert.Equal(new[] { "item_x", "" }, Boxes[0..2]);
        Assert.Equal("", gm.item.item_state);
        Assert.True(gm.item.ItemHaving("item_x"));
        Assert.False(gm.item.ItemHaving("item_cloth_01"));
    }
}
