/*
 * Collects digits from a ten-key pad and shows each one in the next digit sprite. When as many
 * digits as answer_text has are entered, it invokes clear on a match and faild otherwise. After a
 * wrong code it accepts nothing until TenkeyReset; after a correct one, clear_flg locks it.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// テンキー入力。answer_text と同じ桁数が入ったら判定する
/// </summary>
public class St06_Input : MonoBehaviour {
    public string answer_text;
    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;
    //表示する数字（桁ごと）
    [SerializeField]
    private SpriteController[] input_sprt;
    private string input_text = "";
    private bool clear_flg;

    public void TenkeyInput(int num) {
        // クリア後と桁がいっぱいの時は受け付けない
        if (clear_flg || input_text.Length >= answer_text.Length) {
            return;
        }
        input_sprt[input_text.Length].ChangeNum(num);
        input_sprt[input_text.Length].gameObject.SetActive(true);
        input_text += num;

        if (input_text.Length == answer_text.Length) {
            if (input_text == answer_text) {
                clear_flg = true;
                clear.Invoke();
            } else {
                faild.Invoke();
            }
        }
    }

    //表示と入力を消す
    public void TenkeyReset() {
        for (int i = 0; i < input_sprt.Length; i++) {
            input_sprt[i].gameObject.SetActive(false);
        }
        input_text = "";
    }
}
