/*
 * Loads scenes and lets them run, checking that nothing printed contains "error" and, for Title,
 * that the fade is clear by 3.1 s with the title music started.
 */
using Xunit;

public class SceneTests : PlayTest
{
    [Theory]
    [InlineData("Opening")]
    [InlineData("Select")]
    [InlineData("Stage00")]
    [InlineData("Stage01")]
    [InlineData("Stage02")]
    [InlineData("Stage03")]
    [InlineData("Stage05")]
    [InlineData("Stage06")]
    [InlineData("Stage07")]
    [InlineData("Result")]
    public void EverySceneRunsItsStart(string scene)
    {
        Load(scene);
        // After eight seconds the loaded scene must still be the active one.
        Run("wait 8");
        Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("error", Output);
    }

    [Fact]
    public void TitleFadesOutTheBlackScreenToItsMusic()
    {
        var gm = Load("Title");
        Run("wait 3.1");
        Assert.Equal(0f, gm.ui.top_fade.GetComponent<UIWidget>().alpha);
        Assert.Contains("audio: PlayMusic title", Output);
        Assert.DoesNotContain("error", Output);
    }
}
