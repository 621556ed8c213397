/*
 * Runs a dial-style input puzzle. Each press cycles one element's value from 0 to input_max-1 and
 * shows it by sprite, color, position or rotation, depending on mode. ToggleCheck joins the values
 * into a digit string and compares it with answer_text. On a match it disables the elements'
 * colliders and raises clear once; otherwise it raises faild. Manager07 runs this check 0.5 s
 * after the last press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class St07_Input_01 : MonoBehaviour {

	public int[] input_num { get; set; }
	[SerializeField]
	private Mode mode;
	[SerializeField]
	private GameObject[] input_objs;
	[SerializeField]
	private SpriteController[] change_sprt;
	[SerializeField]
	private Vector3[] change_transform;
	[SerializeField]
	private Color[] change_color;
	public string answer_text;
	public int input_max;
	public bool autocheck;
	private bool clear_flg;
	[SerializeField]
	private UnityEvent clear;
	[SerializeField]
	private UnityEvent faild;

	public enum Mode {
		Sprite,
		Color,
		Position,
		Rotation
	}

	void Start()
	{
		// input_num only exists after Start; a ToggleInput call before it would index null.
		input_num = new int[input_objs.Length];
	}

	public void ToggleInput(int num)
	{
		// Codes 100 and 101 are reserved. Any other num indexes input_num, so it must be below
		// input_objs.Length.
		if(num == 100) {
			//チェック
			ToggleCheck();
		} else if( num == 101) {
			//リセット
			TenkeyReset();
		} else {
			// Wraps the value. With input_max 4, presses go 0, 1, 2, 3, then back to 0.
			if(input_num[num] == input_max - 1) {
				input_num[num] = 0;
			} else {
				input_num[num]++;
			}
			ToggleElement(num);
			if(autocheck) {
				ToggleCheck();
			}
		}
	}

	private void ToggleElement(int num)
	{
		if(mode == Mode.Sprite) {
			SpriteController sprite = input_objs[num].GetComponent<SpriteController>();
			sprite.ChangeNum(input_num[num]);
		} else if(mode == Mode.Color) {
			SpriteRenderer sprite = input_objs[num].GetComponent<SpriteRenderer>();
			// change_color and change_transform need at least input_max entries for the current
			// value to index them.
			sprite.color = change_color[input_num[num]];
		} else if(mode == Mode.Position) {
			Transform trans = input_objs[num].transform;
			trans.localPosition = change_transform[input_num[num]];
		} else if(mode == Mode.Rotation) {
			Transform trans = input_objs[num].transform;
			trans.localEulerAngles = change_transform[input_num[num]];
		}
	}

	public void TenkeyReset()
	{
		for(int i = 0; i < input_num.Length; i++) {
			input_num[i] = 0;
		}
		for(int i = 0; i < input_objs.Length; i++) {
			if(mode == Mode.Sprite) {
				input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
			} else if(mode == Mode.Color) {
				input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
			} else if(mode == Mode.Position) {
				input_objs[i].transform.localPosition = change_transform[0];
			} else if(mode == Mode.Rotation) {
				input_objs[i].transform.localEulerAngles = change_transform[0];
			}
		}
	}

	public void ToggleCheck()
	{
		if(clear_flg) {
			return;
		}
		var input_text = string.Empty;
		for(int i = 0; i < input_num.Length; i++) {
			// Values {1,0,3} give "103". A value of 10 or more adds two characters.
			input_text += input_num[i];
		}
		if(input_text == answer_text) {
			for(int i = 0; i < input_objs.Length; i++) {
				if(input_objs[i].GetComponent<Collider>() != null) {
					input_objs[i].GetComponent<Collider>().enabled = false;
				}
			}
			clear.Invoke();
			// Set after clear runs; every later check then returns at once, even after a reset.
			clear_flg = true;
		} else {
			faild.Invoke();
		}
	}
}
