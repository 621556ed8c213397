/*
 * Models a row of dials, one value per object in input_objs, each cycling from 0 to input_max - 1
 * and drawn in the way the chosen Mode selects. ToggleInput advances one dial; the reserved values
 * 100 and 101 instead check or reset the row. ToggleCheck joins the values in order into text and
 * compares it with answer_text. A match disables the dials' colliders, invokes clear and latches
 * clear_flg so later checks return at once; a mismatch invokes faild.
 */
using UnityEngine;
using UnityEngine.Events;

public class St01_Input : MonoBehaviour {

	[SerializeField] Mode mode;

	[SerializeField] GameObject[] input_objs;
	[SerializeField] SpriteController[] change_sprt;
	/// <summary>
	/// In Color, Position and Rotation modes the current value indexes change_color or
	/// change_transform, so those arrays need at least input_max entries; a reset uses entry 0.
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
		// One zeroed value per dial object; ToggleInput and ToggleCheck depend on this having run.
		input_num = new int[input_objs.Length];
	}
    
	// ダイヤル入力処理
	public void ToggleInput (int num) {

		// 100 and 101 are reserved commands; any other num must be a valid dial index.
		if (num == 100) {
			ToggleCheck ();
			return;
		} else if (num == 101) {
			TenkeyReset ();
			return;
		}

		// Wraps at input_max: with input_max 10, a value of 9 becomes 0 and a lower value goes up
		// by one.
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
			// Values are joined in dial order without separators: {4, 0, 7} gives "407", and a
			// value of 12 adds two characters.
			num += input_num [i];
		}
        
		if (num == answer_text) {
			for (int i = 0; i < input_objs.Length; i++) {
				if (input_objs[i].GetComponent<Collider>() != null) {
					input_objs [i].GetComponent<Collider> ().enabled = false;
				}
			}
            
			clear.Invoke ();
			// Latched after the clear callback; TenkeyReset leaves it set, so a solved row never
			// checks again.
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
