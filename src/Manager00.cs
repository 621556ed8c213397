/*
 * Manages one playable stage on top of GameManager. Awake caches the fade components of the top
 * and bottom tool bars and initialises both with 0. Start runs the base start, fades the top
 * overlay, and then brings in the tool bars before enabling the screen and the move tool. The tap,
 * back and location overrides call the base first and add only empty branches, apart from the
 * back-press flag stepping. GetTest and UseTest take a dummy item through pick-up and use with the
 * shared item and up-screen helpers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Manager00 : GameManager
{
    UI_Fade top_fade,bottom_fade;
    public GameObject dummy;

    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

        // This is done in Awake, so both fade components already have their starting value when
        // Start activates the bars and fades them in.
        top_fade.Init(0.0f);
        bottom_fade.Init(0.0f);
    }

    protected override IEnumerator Start()
    {

        // The base start is waited on in full before the top overlay fades, so the base setup is
        // finished before anything appears.
        yield return StartCoroutine(base.Start());
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

        //準備しておく
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);

        // The top bar's fade is started without waiting and only the bottom one is awaited; both
        // take 1.0 s, so they run side by side and the screen is enabled when both are done.
        StartCoroutine(top_fade.FadeIn(1.0f, 0.0f));
        yield return StartCoroutine(bottom_fade.FadeIn(1.0f, 0.0f));
        ScreenActive(true);
        ui.tool.move.obj.SetActive(true);


    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    /// <summary>
    /// The base handles the tapped objects first; the named cases here are empty, so objects called
    /// "Move", "Open" or "Text" add no extra behaviour on this stage.
    /// </summary>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string name3d = string.Empty,
            name2d = string.Empty;

        if (obj3d != null)
        {
            name3d = obj3d.name;
            switch (name3d)
            {
                case "Move":
                    break;
                case "Open":
                    break;
                case "Text":
                    break;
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
                default:
                    break;
            }
        }

        // Clearing after the loop means each queued text gimmick is handled on one tap only and is
        // not seen again on the next.
        text_gimmic.Clear();
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Each back press advances one flag: the first press sets intro_flg to 1, the second sets
        // clear_flg to 1, and later presses change nothing here.
        if (intro_flg == 0)
        {
            intro_flg = 1;

        }
        else if (clear_flg == 0)
        {
            clear_flg = 1;
        };
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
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

    public void GetTest()
    {
        // The up-screen is closed before it is shown again so the item image replaces whatever was
        // open; the text shown is Common entry 4.
        dummy.SetActive(false);
        ItemGet("item_dummy_01", true);
        UpscreenClose();
        UpscreenShow("item_dummy_01", "item");
        TextShow("Common", 4);
    }

    public void UseTest()
    {
        // The dummy item can be used only while its id is in item_state; otherwise Common text 0
        // is shown and nothing is consumed.
        if(item.item_state.Contains("item_dummy_01"))
        {
            ItemUse("item_dummy_01");
            UpscreenShow("item_dummy_01", "upscreen");
            TextShow("Common", 6);
        }else
        {
            TextShow("Common", 0);
        }
    }


    //入力
    public void InputAction01(int num)
    {
    }
    public void InputClear01()
    {
    }
    public void InputFaild01()
    {
    }

}
