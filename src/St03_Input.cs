/*
 * Combination input that Manager03 drives. Each press advances one object's state with
 * wrap-around, and Manager03 calls ToggleCheck after a short delay. The states of all objects form
 * a digit string that is compared with answer_text. On a match, clear fires, the colliders are
 * disabled, and clear_flg stops later checks; otherwise faild fires.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class St03_Input : MonoBehaviour {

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
		// One state per input object, each starting at 0.
		input_num = new int[input_objs.Length];
	}

	#region ボタンアクション

	public void ToggleInput(int num)
	{
		// 100 checks and 101 resets; any other number selects an object index.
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
			// For example, with input_max 3 the states cycle 0, 1, 2, 0.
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
	/// The new state selects the sprite number, colour, position or rotation for the chosen mode.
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

	/// <summary>
	/// Sets every state and every object's look back to entry 0.
	/// </summary>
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

		for (int i = 0; i < input_num.Length; i++)
		{
			// Each state adds its decimal digits in object order; {2,2,1} gives "221".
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
			// The clear event runs before clear_flg is set.
			clear.Invoke();

			clear_flg = true;
		}
		else
		{
			faild.Invoke();
		}
	}

	#endregion

}
