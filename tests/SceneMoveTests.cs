/*
 * Checks which scene each navigation button ends in, by the active scene's name and the printed
 * "scene:" lines, and that a fade keeps a second move from starting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneMoveTests : PlayTest
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>
    /// The joint panel's buttons leave Stage01 still active at 0.9 s and reach their scene by 2.1
    /// s; ClearStage1 is saved as 1 once the clear panel shows.
    /// </summary>
    [Theory]
    [InlineData("BtnNext", "Stage02")]
    [InlineData("BtnRetry", "Stage01")]
    [InlineData("BtnSelect", "Select")]
    [InlineData("BtnTitle", "Title")]
    public void StageClearShowsTheJointWhoseButtonsMove(string button, string scene)
    {
        var gm = Load("Stage01");
        // The intro closed, then the Back that follows the stage's clear text.
        Run("wait 4.5", "press BtnManager.BtnBack", "set clear_flg 1", "press BtnManager.BtnBack", "wait 1.1");
        Assert.True(gm.ui.clear.obj.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("ClearStage1", 0));
        Run("press BtnManager.BtnClear", "wait 1.1");
        Assert.False(gm.ui.clear.obj.activeSelf);
        Assert.True(gm.ui.joint.obj.activeSelf);
        Run("press BtnManager." + button, "wait 0.9");
        Assert.Equal("Stage01", Scene);
        Run("wait 1.2");
        Assert.Equal(scene, Scene);
    }

    [Theory]
    [InlineData("BtnClear")]
    [InlineData("BtnNext")]
    public void Stage08GoesToTheResult(string button)
    {
        Load("Stage08");
        // Both buttons on the last stage end in Result, and no Stage09 load is printed.
        Run("wait 5", "press BtnManager." + button, "wait 2.1");
        Assert.Equal("Result", Scene);
        Assert.DoesNotContain("scene: Stage09", Output);
    }

    [Theory]
    [InlineData("BtnStart", "Opening")]
    [InlineData("BtnStageSelect", "Select")]
    [InlineData("BtnOmake", "Omake")]
    public void TitleButtonsMove(string button, string scene)
    {
        Load("Title");
        Run("wait 1", "press BtnManager." + button, "wait 2.1");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void SelectStartsTheStageAndRefusesASecond()
    {
        // GameManager.Instance in this scene is cast to SelectManager to reach its stage buttons;
        // pressing BtnStage03 turns off another stage button's collider during the fade.
        var sm = (SelectManager)Load("Select");
        Run("wait 2.1", "press SelectManager.BtnStage BtnStage03", "wait 0.5");
        // A second stage during the fade is refused.
        Assert.False(sm.btn_stages[4].GetComponent<Collider2D>().enabled);
        Run("press SelectManager.BtnStage BtnStage05", "wait 1.6");
        Assert.Equal("Stage03", Scene);
        Assert.DoesNotContain("scene: Stage05", Output);
    }
}
