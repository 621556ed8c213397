/*
 * Collects the scene's UI components in one place and sets their starting state. SetBlackScreen
 * makes top_fade fully opaque at once. InitUI initialises the menu and joint, then hides the
 * popups, both bars, and the text and character frames. Player reaches text_dl and clear through
 * here to replace their server URLs.
 */
using UnityEngine;

/// <summary>
/// UI の参照をまとめて持つ
/// </summary>
public class UIManager : MonoBehaviour {
    public UI_Tool tool;
    public UI_Text text;
    public UI_Chara chara;
    public UI_Menu menu;
    public UI_Hint hint;
    public UI_Clear clear;
    public UI_Joint joint;
    public UI_Fade top_fade;
    public UI_Fade mid_fade;
    public TextDownloader text_dl;
    public CharaSet_Man_01 man_01;
    public CharaSet_Man_02 man_02;
    public CharaSet_Boy boy;

    //開始時は真っ黒
    public void SetBlackScreen() {
        top_fade.Init(1);
    }

    //ポップアップ、上下のバー、テキスト枠を隠す
    public void InitUI() {
        menu.Init();
        joint.Init();

        menu.obj.SetActive(false);
        joint.obj.SetActive(false);
        hint.obj.SetActive(false);
        clear.obj.SetActive(false);
        tool.top.obj.SetActive(false);
        tool.bottom.obj.SetActive(false);
        tool.bottom.text_frame.SetActive(false);
        tool.bottom.chara_frame.SetActive(false);
    }
}
