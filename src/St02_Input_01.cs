/*
 * Holds the state of a row of dials, one integer per input_objs entry, each cycling from 0 to
 * input_max - 1 and shown by sprite frame, colour, position or rotation according to Mode.
 * ToggleInput steps one dial or, for the reserved values 100 and 101, runs the check or the reset.
 * ToggleCheck compares the concatenated values with answer_text. On a match it disables every dial
 * collider, fires clear and sets clear_flg, after which it returns immediately; on a mismatch it
 * fires faild.
 */
using UnityEngine;
using UnityEngine.Events;

public class St02_Input_01 : MonoBehaviour {

	[SerializeField] Mode mode;

	[SerializeField] GameObject[] input_objs;
	[SerializeField] SpriteController[] change_sprt;
	/// <summary>
	/// The current value indexes change_transform or change_color in the non-sprite modes, so each
	/// array needs input_max entries; a reset always applies entry 0.
	/// </summary>
	[SerializeField] Vector3[] change_transform;
	[SerializeField] Color[] change_color;

	public int[] input_num { get; set; }

	public string answer_text;
	public int input_max;
	public bool autocheck;
	bool clear_flg;

	[SerializeField] UnityEvent clear;
	[SerializeField] UnityEvent faild;
    
	// 入力状態を初期化
	void Start () {
		// Sized to input_objs with all values at 0; must run before any input or check.
		input_num = new int[input_objs.Length];
	}
    
	// ダイヤル入力処理
	public void ToggleInput (int num) {

		// 100 triggers a check and 101 a reset; other values are used as dial indices.
		if (num == 100) {
			ToggleCheck ();
			return;
		} else if (num == 101) {
			TenkeyReset ();
			return;
		}

		// Example with input_max 4: 3 wraps to 0, while 0, 1 and 2 each increase by one.
		if (input_num [num] == input_max - 1) {
			input_num [num] = 0;
		} else {
			input_num [num]++;
		}

		ToggleElement (num);

		if (autocheck) {
			ToggleCheck ();
		}
	}
    
	// ダイヤル表示更新処理
	void ToggleElement (int num) {
		
		if (mode == Mode.Sprite) {
			SpriteController sprt = input_objs [num].GetComponent<SpriteController> ();
			sprt.ChangeNum (input_num [num]);
            
		} else if (mode == Mode.Color) {
			SpriteRenderer sprt = input_objs [num].GetComponent<SpriteRenderer> ();
			sprt.color = change_color[input_num [num]];
            
		} else if (mode == Mode.Position) {
			Transform trans = input_objs [num].transform;
			trans.localPosition = change_transform[input_num [num]];
            
		} else if (mode == Mode.Rotation) {
			Transform trans = input_objs [num].transform;
			trans.localEulerAngles = change_transform[input_num [num]];
		}
	}
    
	// ダイヤルの状態をリセット
	public void TenkeyReset ()
	{
		for (int i = 0; i < input_num.Length; i++) {
			input_num [i] = 0;
		}

		for (int i = 0; i < input_objs.Length; i++) {
			if (mode == Mode.Sprite) {
				input_objs [i].GetComponent<SpriteController> ().ChangeNum (0);
            
			} else if (mode == Mode.Color) {
				input_objs [i].GetComponent<SpriteRenderer> ().color = change_color[0];
            
			} else if (mode == Mode.Position) {
				input_objs [i].transform.localPosition = change_transform[0];
            
			} else if (mode == Mode.Rotation) {
				input_objs [i].transform.localEulerAngles = change_transform[0];
			}
		}
	}
    
	// ダイヤル正解チェック処理
	public void ToggleCheck ()
	{
		string num = string.Empty;

		if (clear_flg) {
			return;
		}

		for (int i = 0; i < input_num.Length; i++) {
			// Concatenated in index order, e.g. {1, 5, 2} gives "152"; this text must equal
			// answer_text exactly.
			num += input_num [i];
		}
        
		if (num == answer_text) {
			for (int i = 0; i < input_objs.Length; i++) {
				if (input_objs[i].GetComponent<Collider>() != null) {
					input_objs [i].GetComponent<Collider> ().enabled = false;
				}
			}
            
			clear.Invoke ();
			// Set after clear fires and never reset here, so later checks neither fire clear nor
			// faild.
			clear_flg = true;
		} else {
			faild.Invoke ();
		}
	}

	// ギミックの種類
	public enum Mode {
		Sprite,
		Color,
		Position,
		Rotation,
	}
}
