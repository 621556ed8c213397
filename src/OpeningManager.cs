/*
 * Runs the opening scene. Start does its own setup of the UI, items, screen and up-screen instead
 * of calling the base start, moves to the start location, waits a second, starts the opening music
 * and fades the top overlay. It then starts Opening_01, which shows the first opening text with a
 * character face and body. A "chara_show" text gimmick brings both characters on. The first back
 * press fades into the "Stage01" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningManager : GameManager
{
    UI_Fade top_fade, bottom_fade;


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
        ui.InitUI();
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();

        // The empty-string concatenation turns start_location into the string form that
        // LocationMove takes.
        LocationMove("" + start_location);

        yield return new WaitForSeconds(1.0f);

        AudioController.PlayMusic("opening");

        // The music starts before the top overlay fades out over 2.0 s, so the sound begins while
        // the screen is still covered.
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

        bottom_fade.gameObject.SetActive(true);
        ads_limiter = true;
        StartCoroutine(Opening_01());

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

        for (int i = 0; i < text_gimmic.Count; i++)
        {
            switch (text_gimmic[i])
            {
                // Both characters are placed left and right before the up-screen is swapped to
                // "TextUp", so they appear together with the new panel.
                case "chara_show":
                    ui.chara.CharacterShow(SelectCharacter.Man_01, "Left");
                    ui.chara.CharacterShow(SelectCharacter.Man_02, "Right");
                    UpscreenChange("TextUp", "upscreen");
                    break;
                default:
                    break;
            }
        }

        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        // intro_flg guards the move: only the first back press starts it, and later presses
        // neither restart the 2 s music fade nor start a second scene load. The base back action
        // is not called here.
        if (intro_flg == 0)
        {
            intro_flg = 1;
            
            AudioController.StopMusic(2.0f);
            StartCoroutine(SceneMove("Stage01", ui.top_fade.FadeIn(2.0f, 0.0f)));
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


    IEnumerator Opening_01()
    {
        // A fade of 0.01 s makes the bottom bar appear almost at once, before the opening text and
        // the character pose are set.
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0.0f));
        UpscreenShow("Opening", "upscreen");
        TextShow("Opening", 0);
        FaceControll("f_takuramu");
        BodyControll("b_1");
    }

}
