using System;
using System.Threading.Tasks;
using Xunit;

public class DialogueTests : PlayTest
{
    // Stage00 shows no intro, so the event is shown as a stage's gimmick would show it.
    [Fact]
    public void AnEventRunsToItsLastLineWithItsTags()
    {
        var gm = Load("Stage00");
        Run("wait 4.5", "set stage_text " + Data("ui_text.json"));
        var label = gm.ui.text.text_labels;
        gm.UpscreenShow("TextUp");
        gm.TextShow("Intro");
        Assert.True(gm.ui.tool.bottom.text_frame.activeSelf);
        Run("wait 0.5");
        Assert.Equal("あいうえおかきくけこさしすせそたちつてと", label.text);

        // The next line's tags reach TapBtnAction: music, face and body of its speaker.
        Run("press BtnManager.BtnTap", "wait 0.06");
        Assert.Contains("audio: PlayMusic stage", Output);
        Assert.True(gm.ui.man_01.emo_parts[4].activeSelf);
        Assert.False(gm.ui.man_01.emo_parts[0].activeSelf);
        Assert.Equal("sprite_3", gm.ui.man_01.body_parts.GetNowSprite());
        // The wait tag holds "…" for 0.1 s; the colour tag wraps its word.
        Assert.Equal("ま…", label.text);
        Run("wait 0.2");
        Assert.Equal("ま…だ[c][ff0000]赤[-][/c]い", label.text);

        // The last line: skip finishes it at once, back ends the dialogue.
        Run("press BtnManager.BtnTap", "press BtnManager.BtnSkip");
        Assert.Equal("おわりです", label.text);
        Run("press BtnManager.BtnBack");
        Assert.False(gm.ui.tool.bottom.text_frame.activeSelf);
        Assert.Null(gm.ui.text.now_event);

        // A "[" with no "]" after it is a letter; the scroll goes on past it.
        var scroll = Task.Run(() => { gm.TextShow("Bracket"); Run("wait 0.1"); });
        Assert.True(scroll.Wait(TimeSpan.FromSeconds(10)), "the scroll hangs at the lone [");
        Assert.Equal("1[2", label.text);
    }

    [Fact]
    public void FadesReachTheirEndInTheTimeGiven()
    {
        var gm = Load("Stage00");
        var fade = gm.ui.mid_fade;
        var widget = fade.GetComponent<UIWidget>();
        gm.StartCoroutine(fade.FadeIn(1f));
        Run("wait 0.98");
        Assert.InRange(widget.alpha, 0.9f, 0.99f);
        Run("wait 0.02");
        Assert.Equal(1f, widget.alpha);

        gm.StartCoroutine(fade.FadeOut(0.4f, 0.8f));
        Run("wait 0.2");
        Assert.Equal(0.4f, widget.alpha, 2);
        Run("wait 0.2");
        Assert.Equal(0f, widget.alpha);
    }
}
