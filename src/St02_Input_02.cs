/*
 * Dial-style combination input: each object in input_objs holds a state from 0 to input_max - 1.
 * ToggleInput advances one state with wrap-around and redraws that object for the chosen mode.
 * ToggleCheck joins the states into a string and fires clear or faild. After a clear it disables
 * the objects' colliders and ignores later checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class St02_Input_02 : MonoBehaviour {

	#region フィールド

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

	[SerializeField]
	public string answer_text;

	public int input_max;

	public bool autocheck;

	private bool clear_flg;

	#endregion

	#region UnityEvent

	[SerializeField]
	private UnityEvent clear;

	[SerializeField]
	private UnityEvent faild;

	#endregion

	#region プロパティ

	public int[] input_num
	{
		get;
		set;
	}

	#endregion

	#region モード

	public enum Mode
	{
		Sprite,
		Color,
		Position,
		Rotation,
	}

	#endregion

	private void Start()
	{
		// Sized to input_objs, so state i belongs to object i, starting at 0.
		input_num = new int[input_objs.Length];
	}

	#region ボタンアクション

	public void ToggleInput(int num)
	{
		// 100 and 101 are reserved codes for checking and resetting; any other value is an object
		// index.
		if (num == 100)
		{
			ToggleCheck();
		}
		else if (num == 101)
		{
			TenkeyReset();
		}
		else
		{
			// With input_max 4, state 3 wraps to 0; otherwise the state goes up by one.
			if (input_num[num] == input_max - 1)
			{
				input_num[num] = 0;
			}
			else
			{
				input_num[num]++;
			}

			ToggleElement(num);

			if (autocheck)
			{
				ToggleCheck();
			}
		}
	}

	#endregion

	#region モード別動作

	/// <summary>
	/// The state indexes change_color or change_transform, so those arrays need input_max entries.
	/// </summary>
	private void ToggleElement(int num)
	{
		if (mode == Mode.Sprite)
		{
			SpriteController sp = input_objs[num].GetComponent<SpriteController>();
			sp.ChangeNum(input_num[num]);
		}
		else if (mode == Mode.Color)
		{
			SpriteRenderer renderer = input_objs[num].GetComponent<SpriteRenderer>();
			renderer.color = change_color[input_num[num]];
		}
		else if (mode == Mode.Position)
		{
			Transform transform = input_objs[num].transform;
			transform.localPosition = change_transform[input_num[num]];
		}
		else if (mode == Mode.Rotation)
		{
			Transform transform = input_objs[num].transform;
			transform.localEulerAngles = change_transform[input_num[num]];
		}
	}

	public void TenkeyReset()
	{
		for (int i = 0; i < input_num.Length; i++)
		{
			input_num[i] = 0;
		}

		for (int i = 0; i < input_objs.Length; i++)
		{
			if (mode == Mode.Sprite)
			{
				input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
			}
			else if (mode == Mode.Color)
			{
				input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
			}
			else if (mode == Mode.Position)
			{
				input_objs[i].transform.localPosition = change_transform[0];
			}
			else if (mode == Mode.Rotation)
			{
				input_objs[i].transform.localEulerAngles = change_transform[0];
			}
		}
	}

	public void ToggleCheck()
	{
		string check_text = string.Empty;

		if (clear_flg)
		{
			return;
		}

		// States are appended as decimal digits, so states {1,0,3} give "103", and answer_text
		// must be written the same way.
		for (int i = 0; i < input_num.Length; i++)
		{
			check_text += input_num[i];
		}

		if (check_text == answer_text)
		{

			for (int i = 0; i < input_objs.Length; i++)
			{
				if (input_objs[i].GetComponent<Collider>() != null)
				{
					input_objs[i].GetComponent<Collider>().enabled = false;
				}
			}
			clear.Invoke();

			// Set after the event runs, so later checks return early.
			clear_flg = true;
		}
		else
		{
			faild.Invoke();
		}
	}

	#endregion

}
