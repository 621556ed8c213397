/*
 * Plays the ending scene, where the player picks one of two endings and then sees a result panel.
 * Start stores "ending_flg" in PlayerPrefs, sets up the scene, fades the top overlay out and
 * starts EndingShow. From there the story moves on through text-gimmick codes: TapBtnAction turns
 * each code into a coroutine that changes text, characters, music and fades. SelectEnding_01 and
 * SelectEnding_02 set the ending_flg field to 1 or 2. The next back press uses that value to start
 * the matching ResultShow, which stores "CheckEnding" and reveals the result, review, SNS and home
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResultManager : GameManager
{
    UI_Fade top_fade, bottom_fade;
    public GameObject select_end_obj;
    public GameObject select_btn_frame;
    /// <summary>
    /// Holds 0 until an ending is chosen, then 1 or 2 from the selection buttons, and -1 once a
    /// result has started; BackBtnAction acts only on 1 or 2. This field is separate from the
    /// PlayerPrefs key of the same name.
    /// </summary>
    int ending_flg;

    public GameObject result_obj;
    public GameObject result_thanks;
    public GameObject[] result_endings;
    public GameObject btn_home;

    public GameObject result_review;
    public GameObject result_sns;

    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

        top_fade.Init(0.0f);
        bottom_fade.Init(0.0f);
    }

    protected override IEnumerator Start()
    {
        // The "ending_flg" key is written as soon as the scene starts, before anything is shown.
        PlayerPrefs.SetString("ending_flg", "true");

        ui.InitUI();
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();

        LocationMove("" + start_location);

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

        bottom_fade.gameObject.SetActive(true);
        ads_limiter = true;
        // The ending intro runs as its own coroutine, so Start finishes as soon as it has launched
        // it.
        StartCoroutine(EndingShow());

    }

    protected override void StageUpdate()
    {
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string name3d = string.Empty,
            name2d = string.Empty;

        if (obj3d != null)
        {
            name3d = obj3d.name;
            switch (name3d)
            {
                default:
                    break;
            };
        }
        if (obj2d != null)
        {
            name2d = obj2d.name;
            switch (name2d)
            {
                default:
                    break;
            };

        }
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();

        // One tap may queue several codes; each matching coroutine is started without waiting, so
        // events from the same tap run at the same time.
        for (int i = 0; i < text_gimmic.Count; i++)
        {
            switch (text_gimmic[i])
            {
                case "chara_show":
                    // Every "chara_show" variant hides all characters first, so each one starts
                    // from an empty stage before placing the two characters and their faces.
                    ui.chara.CharacterHide("all");
                    ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
                    ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
                    break;
                case "chara_show2":
                    ui.chara.CharacterHide("all");
                    ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
                    ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
                    ui.man_01.ChangeFace("f_odoroku2");
                    break;
                case "chara_show3":
                    ui.chara.CharacterHide("all");
                    ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
                    ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
                    ui.man_01.ChangeFace("f_ikari");
                    ui.man_02.ChangeBody("b_2");
                    ui.man_02.ChangeFace("f_warau3");
                    break;
                case "select_ending":
                    StartCoroutine(SelectEnding());
                    break;
                case "event_0101":
                    StartCoroutine(Event_0101());
                    break;
                case "event_0102":
                    StartCoroutine(Event_0102());
                    break;
                case "event_0201":
                    StartCoroutine(Event_0201());
                    break;
                case "event_0202":
                    StartCoroutine(Event_0202());
                    break;
                case "event_0203":
                    StartCoroutine(Event_0203());
                    break;
                case "event_0204":
                    StartCoroutine(Event_0204());
                    break;
                case "event_0205":
                    StartCoroutine(Event_0205());
                    break;
                case "event_0206":
                    StartCoroutine(Event_0206());
                    break;
                // This code only switches the music to "title"; text and characters are left
                // unchanged.
                case "start_ending_01":
                    AudioController.PlayMusic("title");
                    break;
                default:
                    break;
            }
        }

        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        // The first check sets the flag to -1, so the second check fails on the same press; one
        // press therefore starts only one result, and later presses start none.
        if(ending_flg == 1)
        {
            ending_flg = -1;
            StartCoroutine(ResultShow_01());
        };
        if (ending_flg == 2)
        {
            ending_flg = -1;
            StartCoroutine(ResultShow_02());
        };
    }

    public override void LocationEvent(int screen_num)
    {
        switch (screen_num)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }
    }


    IEnumerator EndingShow()
    {
        // A 0.01 s fade brings the bottom bar in at once; then the first "Ending" text, both
        // characters and the selection music are shown.
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending", 0);
        ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
        ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
        AudioController.PlayMusic("ending_select");

    }
    IEnumerator SelectEnding()
    {
        // EventMode stays on after this coroutine ends; it is switched off only when
        // SelectEnding_01 or SelectEnding_02 is pressed. The panel appears after 0.5 s and its
        // button frame 2.0 s after that.
        EventMode(true);
        yield return new WaitForSeconds(0.5f);
        select_end_obj.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        select_btn_frame.SetActive(true);
    }
    IEnumerator Event_0101()
    {
        AudioController.Play("btn_move_01_long");
        // The location fade to screen 3 and the bottom bar's fade are both awaited before
        // bottom_limiter is cleared and Ending_01 text 10 is shown.
        yield return StartCoroutine(LocationFade(3,1.0f,true));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));
        btn.bottom_limiter = false;
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_01", 10);
        ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
        ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
        ui.man_01.ChangeFace("f_ikari3");
        ui.man_02.ChangeFace("f_konwaku");
        ui.man_01.ChangeBody("b_4");
        ui.man_02.ChangeBody("b_2");
    }
    IEnumerator Event_0102()
    {
        // Input is held for 2.0 s while the up-screen switches to "Ending_01" and the light sound
        // plays; then Ending_01 text 20 follows.
        EventMode(true);
        UpscreenChange("Ending_01", "upscreen");
        AudioController.Play("light_01");
        yield return new WaitForSeconds(2.0f);
        EventMode(false);
        TextShow("Ending_01", 20);
    }

    IEnumerator Event_0201()
    {
        AudioController.Play("btn_move_01_long");
        yield return StartCoroutine(LocationFade(3, 1.0f, true));
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));
        btn.bottom_limiter = false;
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02", 10);
        ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
        ui.man_01.ChangeFace("f_ikari3");
        ui.man_01.ChangeBody("b_4");

    }
    IEnumerator Event_0202()
    {
        // The coroutine waits one frame before changing text and faces.
        yield return null;
        UpscreenChange("TextUp", "upscreen");
        TextShow("Ending_02", 20);
        ui.man_01.ChangeFace("f_ikari");
        ui.man_01.ChangeBody("b_4");
        // The action tool is hidden for the 2.0 s that the tweens are given. ResetToBeginning
        // before PlayForward makes both TweenPositions play again from their start, even if they
        // have already run.
        ui.tool.action.obj.SetActive(false);
        AudioController.Play("snow_02");
        screen.GetComponent<TweenPosition>().ResetToBeginning();
        screen.GetComponent<TweenPosition>().PlayForward();
        up_screen.GetComponent<TweenPosition>().ResetToBeginning();
        up_screen.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(2.0f);
        ui.tool.action.obj.SetActive(true);

    }
    IEnumerator Event_0203()
    {
        EventMode(true);
        // This is a 6 s blackout with EventMode on: 2 s fade in, 2 s hold and 2 s fade out. After
        // it the up-screen is reopened on entry 0 of "Ending_02'".
        yield return StartCoroutine(ui.top_fade.FadeIn(2.0f, 0.0f));
        yield return new WaitForSeconds(2.0f);
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));
        EventMode(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02'", 0);
        ui.man_01.ChangeFace("f_mugon");
        ui.man_01.ChangeBody("b_1");
        AudioController.PlayMusic("ending");

    }
    IEnumerator Event_0204()
    {
        EventMode(true);
        // The music fades over 2 s while the top overlay covers the screen. The snow object is
        // switched on while the screen is covered, and the opening music starts before the overlay
        // fades back out.
        AudioController.StopMusic(2.0f);
        yield return StartCoroutine(ui.top_fade.FadeIn(2.0f, 0.0f));
        yield return new WaitForSeconds(1.0f);
        screen.sc03_snow_01.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        AudioController.PlayMusic("opening");
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));
        EventMode(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02'", 19);
        ui.man_02.ChangeFace("f_shinpai");
        ui.man_02.ChangeBody("b_1");

    }

    IEnumerator Event_0205()
    {
        EventMode(true);
        UpscreenChange("Ending_03", "upscreen");
        // The music stops, one frame passes, and then "title" starts; EventMode is held for
        // another 2.0 s before the text returns.
        AudioController.StopMusic();
        yield return null;
        AudioController.PlayMusic("title");
        yield return new WaitForSeconds(2.0f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02'", 26);
        ui.man_02.ChangeFace("f_warau3");
        ui.man_02.ChangeBody("b_0");

    }

    IEnumerator Event_0206()
    {
        // The up-screen is closed before the mid overlay fades in over 2 s. That overlay is not
        // faded back out here, so text 30 is shown with it still in place.
        UpscreenClose();
        EventMode(true);
        yield return StartCoroutine(ui.mid_fade.FadeIn(2.0f, 0.0f));
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02'", 30);

    }

    //リザルト非表示
    public void ResultClose()
    {
        // Only the result panel is hidden; the review, SNS and home objects keep their state.
        result_obj.SetActive(false);
    }
    //レビュー非表示
    public void ReviewClose()
    {
        // Hides review, thanks and SNS together; btn_home is left visible.
        result_review.SetActive(false);
        result_thanks.SetActive(false);
        result_sns.SetActive(false);
    }

    //エンディング１
    public void SelectEnding_01()
    {
        // Choosing ending 1 arms the flag so the next back press starts ResultShow_01. It also
        // closes the selection, ends the EventMode set in SelectEnding, stops the music and shows
        // result_endings[0].
        ending_flg = 1;
        select_end_obj.SetActive(false);
        EventMode(false);
        AudioController.StopMusic();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_01", 0);
        ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
        ui.man_01.ChangeFace("f_ikari3");
        ui.man_01.ChangeBody("b_4");
        result_endings[0].SetActive(true);

    }
    //エンディング２
    public void SelectEnding_02()
    {
        // Choosing ending 2 arms the flag for ResultShow_02 and shows result_endings[1]; it
        // mirrors SelectEnding_01 with the "Ending_02" text.
        ending_flg = 2;
        select_end_obj.SetActive(false);
        EventMode(false);
        AudioController.StopMusic();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Ending_02", 0);
        ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
        ui.man_02.ChangeFace("f_shinpai");
        ui.man_02.ChangeBody("b_2");
        result_endings[1].SetActive(true);

    }


    IEnumerator ResultShow_01()
    {
        // The "CheckEnding" key is stored before any waiting. EventMode is switched on and not
        // switched off again, so input stays blocked while the result and buttons appear.
        PlayerPrefs.SetString("CheckEnding", "true");
        EventMode(true);
        // The mid overlay fades in over 2 s and 1 s passes before the result appears; the review,
        // SNS and home objects follow 4 s later.
        yield return StartCoroutine(ui.mid_fade.FadeIn(2.0f, 0.0f));
        yield return new WaitForSeconds(1.0f);
        result_obj.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        result_review.SetActive(true);
        result_sns.SetActive(true);
        btn_home.SetActive(true);

    }

    IEnumerator ResultShow_02()
    {
        // Unlike ResultShow_01, this shows the result at once with no mid fade; the review, SNS
        // and home objects still follow after 4 s.
        PlayerPrefs.SetString("CheckEnding", "true");
        EventMode(true);
        result_obj.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        result_review.SetActive(true);
        result_sns.SetActive(true);
        btn_home.SetActive(true);

    }
}
