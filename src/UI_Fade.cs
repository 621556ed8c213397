/*
 * Fades the alpha of the UIWidget on the same GameObject linearly, frame by frame, over a time in
 * seconds. FadeIn and FadeOut are not iterators themselves. They return Fade's iterator, which
 * does nothing until it is run, so the starting alpha is set only then.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 同じオブジェクトの UIWidget の alpha をフェードさせる
/// </summary>
public class UI_Fade : MonoBehaviour {

    //すぐに alpha を設定
    public void Init(float alpha) {
        GetComponent<UIWidget>().alpha = alpha;
    }

    //from から 1 へ（暗くなる・表示される）
    public IEnumerator FadeIn(float time, float from = 0f) {
        return Fade(time, from, 1f);
    }

    //from から 0 へ（明るくなる・消える）
    public IEnumerator FadeOut(float time, float from = 1f) {
        return Fade(time, from, 0f);
    }

    private IEnumerator Fade(float time, float from, float to) {
        UIWidget widget = GetComponent<UIWidget>();
        float elapsed = 0f;
        widget.alpha = from;
        // Example: time 1 from 0 to 1 with 0.25 s frames sets alpha to 0.25, 0.5 and 0.75, then
        // the fourth frame reaches 1 and breaks to the final set. A time of zero or less skips the
        // loop and sets the target at once.
        while (elapsed < time) {
            yield return null;
            elapsed += Time.deltaTime;
            //deltaTime の足し算の誤差で1フレーム遅れないように
            if (elapsed >= time - 0.0001f) {
                break;
            }
            widget.alpha = from + (to - from) * (elapsed / time);
        }
        widget.alpha = to;
    }
}
