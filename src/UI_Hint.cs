/*
 * Holds the three hint texts and shows one tab at a time: hint, second hint or answer. SetHintText
 * only stores the texts, and HintLabelMolding writes them into the labels. The answer tab is
 * locked behind a rewarded video. Asking for it first opens ads_frame, HintAds plays the video,
 * and a Finished result unlocks the answer and switches to it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// ヒントのポップアップ（ヒント・ヒント2・答え）
/// </summary>
public class UI_Hint : MonoBehaviour {
    public GameObject obj;
    public bool[] OnceMolding = new bool[1];

    public UILabel hint_label;
    public UILabel hint2_label;
    public UILabel answer_label;
    public GameObject hint_tab;
    public GameObject hint2_tab;
    public GameObject answer_tab;
    //「動画を見ますか？」の枠
    public GameObject ads_frame;

    private string hint_text = "";
    private string answer_text = "";
    private string hint2_text = "";
    //動画を見終わったら答えはずっと見られる
    private bool answer_open;

    public void SetHintText(string hint, string answer, string hint2) {
        hint_text = hint;
        answer_text = answer;
        hint2_text = hint2;
    }

    //1フレームに1つずつラベルに書き込む（サーバーの "\n" を改行に）
    public IEnumerator HintLabelMolding() {
        // Turns each two-character sequence backslash-n into a real line break.
        hint_label.text = hint_text.Replace("\\n", "\n");
        // Each label is written on its own frame.
        yield return null;
        hint2_label.text = hint2_text.Replace("\\n", "\n");
        yield return null;
        answer_label.text = answer_text.Replace("\\n", "\n");
    }

    //#0:ヒント #1:ヒント2 #2:答え
    public void TabChange(int tab_num) {
        // While locked, a request for the answer shows the ad prompt and leaves the current tabs
        // as they are.
        if (tab_num == 2 && !answer_open) {
            ads_frame.SetActive(true);
            return;
        }
        hint_tab.SetActive(tab_num == 0);
        hint2_tab.SetActive(tab_num == 1);
        answer_tab.SetActive(tab_num == 2);
    }

    //動画を見る
    public void HintAds() {
        ads_frame.SetActive(false);
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HintAdsResult });
    }

    //見ない
    public void HintAdsCansel() {
        ads_frame.SetActive(false);
    }

    private void HintAdsResult(ShowResult result) {
        // Skipped or Failed results leave the answer locked.
        if (result == ShowResult.Finished) {
            answer_open = true;
            TabChange(2);
        }
    }
}
