/*
 * Drives the stage select screen. Awake unlocks stage buttons and clear marks from "ClearStage"
 * keys in PlayerPrefs. Start may show an interstitial ad, starts the title music and fades the top
 * overlay out. Tapping a stage loads the scene named after the button and disables further taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectManager : GameManager
{
    public GameObject btn_home;
    public GameObject select_frame;

    public GameObject[] btn_stages;
    public GameObject[] btn_clear;

    protected override void Awake()
    {
        base.Awake();
        SelectInit();
    }

    protected override IEnumerator Start()
    {
        RandomSelectInst();
        yield return null;

        AudioController.PlayMusic("title");

        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));
    }

    //ステージボタンタップ------------
    public void BtnStage(GameObject obj)
    {
        if(!btn.system_limiter)
        {
            AudioController.StopMusic(2.0f);
            AudioController.Play("btn_start");

            // The button name supplies the scene: "BtnStage3" becomes "3", so the scene "Stage3"
            // is loaded.
            string name = obj.name.Replace("BtnStage", string.Empty);
            StartCoroutine(SceneMove("Stage" + name, ui.top_fade.FadeIn(2.0f, 0.0f)));
            btn_home.GetComponent<Collider2D>().enabled = false;
            // The home button and seven stage buttons lose their colliders, so a second tap cannot
            // start another load during the fade; btn_stages needs at least seven entries.
            for (int i = 0; i < 7; i++)
            {
                btn_stages[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }
    //----------

    void SelectInit()
    {
        btn_stages[0].SetActive(true);
        // Stage 1 is always shown. Key "ClearStage(i+1)" shows clear mark i and unlocks button
        // i+1, so "ClearStage2" shows btn_clear[1] and btn_stages[2]. Stage 7 unlocks no further
        // button.
        for (int i =0; i < 7; i++)
        {
            if (PlayerPrefs.HasKey("ClearStage" + (i + 1)))
            {
                btn_clear[i].SetActive(true);
                if (i < 6)
                {
                    btn_stages[i + 1].SetActive(true);
                }
            }
        }
    }

    void RandomSelectInst()
    {
        int show_rate = PlayerPrefs.GetInt("stselect_showrate", 100);
        // Range(1, 100) on ints never returns 100, so values run 1 to 99. The default rate of 100
        // always shows the ad, a rate of 1 or less never does, and a rate of 50 shows it for
        // values 1 to 49.
        if (UnityEngine.Random.Range(1, 100) < show_rate)
        {
            AdExtension.Singleton<AdInterstitial>.Instance.StageSelectAdShow();
        }
    }
}
