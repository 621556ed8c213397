/*
 * Shows and hides the stage clear panel with fades through its UI_Fade, and records the cleared
 * stage both on the device and on a server. ClearShow activates obj before fading in, and
 * ClearHide_A deactivates it only after the fade out ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// ステージクリアの表示と記録
/// </summary>
public class UI_Clear : MonoBehaviour {
    public GameObject obj;
    public UI_Fade fade;
    public string url;

    //クリア表示をフェードイン
    public IEnumerator ClearShow() {
        obj.SetActive(true);
        yield return StartCoroutine(fade.FadeIn(1f));
    }

    //クリア表示をフェードアウトして隠す
    public IEnumerator ClearHide_A() {
        yield return StartCoroutine(fade.FadeOut(1f));
        obj.SetActive(false);
    }

    //端末に保存（SelectManager が読む）
    public void StageSave() {
        // The key carries the stage number: stage 3 writes 1 under "ClearStage3".
        PlayerPrefs.SetInt("ClearStage" + GameManager.Instance.stage_num, 1);
    }

    //サーバーに送信
    public IEnumerator ServerSend() {
        WWWForm form = new WWWForm();
        form.AddField("stage", GameManager.Instance.stage_num);
        // "clear" is appended to url directly, so url must end with its own separator. A failed
        // request is only logged.
        UnityWebRequest req = UnityWebRequest.Post(url + "clear", form);
        yield return req.SendWebRequest();
        if (!string.IsNullOrEmpty(req.error)) {
            Debug.Log(req.error);
        }
    }
}
