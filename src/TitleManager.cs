/*
 * Title scene start: plays the "title" music, then fades top_fade from 1 to 0 over two seconds.
 */
using System.Collections;

public class TitleManager : GameManager
{
    protected override IEnumerator Start()
    {
        AudioController.PlayMusic("title");

        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));
    }
}
