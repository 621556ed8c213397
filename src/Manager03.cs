/*
 * Runs one stage's puzzle flow, from tapped scene objects through items, timed events and the
 * clear sequence. Gimmic sends taps on named 3D objects to pickup and use handlers, and
 * TapBtnAction starts event coroutines for tokens left in text_gimmic when a text is advanced.
 * Progress lives in small int counters plus the inherited intro_flg and clear_flg, and item checks
 * read item.item_state. The chain runs box, then candle, then a second candle from the fire, then
 * FireLock, then the St03_Input code, then the cabinet. Pliers on the door start ClearEvent, and a
 * later back press starts StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class Manager03 : GameManager
{
	/// <summary>
	/// Fade components of the top and bottom tool bars, cached in Awake so Start and ClearEvent can
	/// fade the bars without looking them up again.
	/// </summary>
	private UI_Fade top_fade;
	private UI_Fade bottom_fade;

	#region 時間別動作用オブジェクト
	public GameObject[] st03_box_open;
	public GameObject[] st03_box_memo;
	public GameObject st03_fire;
	public GameObject sc02_lock;
	public GameObject sc02_door;
	public GameObject st03_ato;
	public GameObject[] st03_event_snow;
	public GameObject st03_coin_top;
	#endregion

	/// <summary>
	/// 0 before any candle, 1 after GetCandle, 2 after GetCandle2. A value of exactly 1 gates
	/// MoveEvent, and any value above 0 allows the cabinet hint.
	/// </summary>
	private int get_candle = 0;
	/// <summary>
	/// One-shot flag, so MoveEvent plays only on the first entry to screen 0 after the first
	/// candle.
	/// </summary>
	private int move_sc00 = 0;
	/// <summary>
	/// Set to 1 on the first cabinet tap after a candle is held; UseCandle2 shows its hint only
	/// once this is set.
	/// </summary>
	private int check_cabinet = 0;
	/// <summary>
	/// Box choice: 0 for none yet, 1 if the left side was picked first, 2 if the right side was.
	/// </summary>
	private int open_box = 0;

	#region オブジェクト参照
	public GameObject[] st03_box;
	public GameObject[] st03_case;
	public GameObject st03_coin;
	public GameObject st03_penchi;
	public GameObject[] st03_case_open;
	public GameObject st03_input_obj;
	public St03_Input st03_input;
	#endregion

	/// <summary>
	/// The pending delayed check, kept so a new input press can stop it and restart the delay.
	/// </summary>
	private IEnumerator invoke_check;

	protected override void Awake()
	{
		base.Awake();

		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

		// Both bars are initialised here in Awake, before Start makes them active and fades them
		// in.
		top_fade.Init(0);
		bottom_fade.Init(0);
	}

	protected override IEnumerator Start()
	{
		// The base start-up finishes before the stage music and screen fades begin.
		yield return StartCoroutine(base.Start());

		AudioController.PlayMusic("stage");
		yield return StartCoroutine(ui.top_fade.FadeOut(2, 1));

		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);

		// The top fade runs unawaited while the bottom one is awaited; both take the same
		// duration, so they end together.
		StartCoroutine(top_fade.FadeIn(1, 0));
		yield return StartCoroutine(bottom_fade.FadeIn(1, 0));

		AdsBanner(true);
		ScreenActive(true);
		UpscreenShow("TextUp", "upscreen");

		TextShow("Intro", 0);
		FaceControll("f_iraira2");
		BodyControll("b_0");
	}

	#region ゲームアクション

	protected override void StageUpdate()
	{
		base.StageUpdate();
	}

	/// <summary>
	/// Dispatches on the tapped object's name. Names not matched fall through with no effect here,
	/// and "Move" and "Up_Coin_02" are matched on purpose to do nothing.
	/// </summary>
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);

		string obj_name3d = string.Empty;
		string obj_name2d = string.Empty;

		if (obj3d != null)
		{
			obj_name3d = obj3d.name;
			switch (obj_name3d)
			{
				case "Move":
					break;
				case "St03_Case_Open":
					St03_Case_Open(false);
					break;
				case "St03_Case_Close":
					TextClose();
					St03_Case_Open(true);
					break;
				case "St03_Box":
					GetBox();
					break;
				case "St03_Box_Left":
					St03_Box_Left();
					break;
				case "St03_Box_Right":
					St03_Box_Right();
					break;
				case "St03_Case":
					GetCase();
					break;
				case "St03_Coin":
					GetCoin();
					break;
				case "St03_Coin_Top":
					StartCoroutine(GetCoin2());
					break;
				case "Up_Coin_02":
					break;
				case "Sc01_Cabinet":
					// The hint shows once, and only after a candle has been picked up (get_candle
					// 1 or 2).
					if (get_candle > 0 && check_cabinet == 0)
					{
						check_cabinet = 1;
						TextShow("Stage", 4);
					}
					break;
				case "Sc00_Fire":
					UseCandle();
					break;
				case "St03_Fire":
					UseCandle2();
					break;
				case "St03_Input":
					TextClose();
					break;
				case "St03_Penchi":
					GetPenchi();
					break;
				case "Door_Up_03":
					UsePenchi();
					break;
				case "St03_Hint":
					TextClose();
					break;
			}
		}

		if (obj2d != null)
		{
			obj_name2d = obj2d.name;
			// The 2D switch has no cases, so a 2D object only gets what the base Gimmic does with
			// it.
			switch (obj_name2d)
			{

			}
		}
	}
	public override void TapBtnAction()
	{
		base.TapBtnAction();

		// Every token queued by the text just advanced is handled in order, so two tokens can
		// start two coroutines together.
		for (int i = 0; i < text_gimmic.Count; i++)
		{
			if (text_gimmic[i] == "box_punch")
			{
				StartCoroutine(St03_Punch());
			}
			else if (text_gimmic[i] == "box_candle")
			{
				StartCoroutine(St03_Candle());
			}
			else if (text_gimmic[i] == "get_candle")
			{
				GetCandle();
			}
			else if (text_gimmic[i] == "show_boy")
			{
				ui.chara.CharacterHide("all");
				ui.chara.CharacterShow(SelectCharacter.Boy, "Center");
			}
			else if(text_gimmic[i] == "event_01")
			{
				StartCoroutine(ClearEvent2());
			}
			else if (text_gimmic[i] == "event_02")
			{
				StartCoroutine(ClearEvent3());
			}
			else if (text_gimmic[i] == "event_03")
			{
				StartCoroutine(ClearEvent4());
			}
			else if (text_gimmic[i] == "event_032")
			{
				StartCoroutine(ClearEvent32());
			}
			else if (text_gimmic[i] == "event_04")
			{
				StartCoroutine(ClearEvent5());
			}
		}

		// Clearing the list makes each token fire once.
		text_gimmic.Clear();
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction();

		// The first back press only ends the intro. After ClearEvent has set clear_flg to 1, a
		// back press moves it to 2 and starts StageClear, which can then happen only once.
		if (intro_flg == 0)
		{
			intro_flg = 1;
		}
		else if (clear_flg == 1)
		{
			clear_flg = 2;
			StartCoroutine(StageClear());
		}

		if (st03_case_open[0].activeSelf)
		{
			// Closes the case view without the open sound.
			St03_Case_Open(false, false);
		}

		if(st03_ato.activeSelf)
		{
			st03_ato.SetActive(false);
		}
	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);

		switch (screen_num)
		{
			case 0:
				#region 画面別ギミック

				// Entering screen 0 while holding only the first candle triggers MoveEvent once.
				if (get_candle == 1 && move_sc00 == 0)
				{
					move_sc00 = 1;
					StartCoroutine(MoveEvent());
				}

				#endregion
				break;
		}
	}

	#endregion


	#region 小物アクション

	public void GetBox()
	{
		st03_box[0].SetActive(false);
		st03_box[1].SetActive(false);
		// Enables the doormat collider so that item can be tapped once the box is taken.
		up_screen.sc02_doormat_open[1].GetComponent<Collider>().enabled = true;
		ItemGet("item_box_01");
		UpscreenClose();
		UpscreenShow("Sc02_Doormat", "soundoff");
		UpscreenShow("item_box_01", "item");
		TextShow("Item", 12);
	}

	/// <summary>
	/// Runs from the "get_candle" text token, turning the box into the first candle.
	/// </summary>
	public void GetCandle()
	{
		get_candle = 1;
		ItemUse("item_box_01");
		ItemGet("item_candle_01");
		UpscreenChange("item_candle_01", "upscreen");
	}

	public void GetCase()
	{
		st03_case[0].SetActive(false);
		st03_case[1].SetActive(false);
		ItemGet("item_case_01");
		UpscreenClose();
		UpscreenShow("item_case_01", "item");
		TextShow("Item", 2);
	}

	public void GetCoin()
	{
		st03_coin.SetActive(false);
		ItemUse("item_case_01");
		ItemGet("item_coin_01");
		UpscreenClose();
		UpscreenShow("item_coin_01", "item");
		TextShow("Item", 4);
	}

	/// <summary>
	/// The collider is turned off first so a second tap cannot start this again during the 1 s
	/// wait.
	/// </summary>
	public IEnumerator GetCoin2()
	{
		st03_coin_top.GetComponent<Collider>().enabled = false;
		st03_coin_top.GetComponent<SpriteRenderer>().enabled = true;
		EventMode(true);
		yield return new WaitForSeconds(1);
		EventMode(false);

		ItemUse("item_coin_01");
		ItemGet("item_coin_02");
		UpscreenClose();
		UpscreenShow("item_coin_02", "item");
		TextShow("Item", 6);
	}

	public void GetCandle2()
	{
		get_candle = 2;
		ItemGet("item_candle_02");
		UpscreenClose();
		UpscreenShow("item_candle_02", "item");
		TextShow("Item", 8);
	}

	public void GetPenchi()
	{
		st03_penchi.SetActive(false);
		ItemGet("item_penchi_01");
		UpscreenClose();
		UpscreenShow("item_penchi_01", "item");
		TextShow("Item", 10);
	}

	/// <summary>
	/// Does nothing when item_candle_01 is not held.
	/// </summary>
	public void UseCandle()
	{
		if (item.item_state.Contains("item_candle_01"))
		{
			ItemUse("item_candle_01");
			GetCandle2();
		}
	}

	/// <summary>
	/// With the second candle the lock burns. Without it, a hint shows only after the cabinet has
	/// been checked.
	/// </summary>
	public void UseCandle2()
	{
		if (item.item_state.Contains("item_candle_02"))
		{
			StartCoroutine(FireLock());
		}
		else if(check_cabinet == 1)
		{
			TextShow("Stage", 5);
		}
	}

	public void UsePenchi()
	{
		if (item.item_state.Contains("item_penchi_01"))
		{
			ItemUse("item_penchi_01");
			StartCoroutine(ClearEvent());
		}
		else
		{
			TextShow("Stage", 8);
		}
	}

	/// <summary>
	/// Each press stops any pending check and schedules a new one, so the answer is checked 0.5 s
	/// after the last press. For example, presses at 0.0 s and 0.3 s give one check at 0.8 s. Both
	/// button limiters stay on until InputClear01 or InputFaild01 turns them off.
	/// </summary>
	public void InputAction01(int num)
	{
		AudioController.Play("input_01");

		if(invoke_check != null)
		{
			StopCoroutine(invoke_check);
		}

		invoke_check = null;

		invoke_check = CheckInvoke();
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		st03_input.ToggleInput(num);
		StartCoroutine(invoke_check);
	}

	public void InputClear01()
	{
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine(OpenLockCabinet());
	}

	public void InputFaild01()
	{
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}
	IEnumerator CheckInvoke()
	{
		yield return new WaitForSeconds(0.5f);
		st03_input.ToggleCheck();
	}

	/// <summary>
	/// Elements 0 and 1 are kept in opposite states; element 0 active means the case is open.
	/// </summary>
	public void St03_Case_Open(bool open, bool sound = true)
	{
		if(sound)
		{
			AudioController.Play("open_05");
		}
		st03_case_open[0].SetActive(open);
		st03_case_open[1].SetActive(!open);
	}

	/// <summary>
	/// The first side picked fixes open_box. Picking left again shows text 20. If right was picked
	/// first, the memo is shown and text 10 plays.
	/// </summary>
	public void St03_Box_Left()
	{
		if (open_box == 0)
		{
			open_box = 1;
			st03_box_memo[0].SetActive(true);
			st03_box_memo[1].SetActive(true);
			UpscreenClose();
			UpscreenShow("TextUp", "upscreen");
			TextShow("Event_01a", 0);
			FaceControll("f_doya");
		}
		else if (open_box == 1)
		{
			TextShow("Event_01a", 20);
		}
		else
		{
			st03_box_memo[0].SetActive(true);
			st03_box_memo[1].SetActive(true);
			TextShow("Event_01a", 10);
		}
	}
	public void St03_Box_Right()
	{
		// Mirrors St03_Box_Left, but this side hides the memo.
		if (open_box == 0)
		{
			open_box = 2;
			st03_box_memo[0].SetActive(false);
			st03_box_memo[1].SetActive(false);
			UpscreenClose();
			UpscreenShow("TextUp", "upscreen");
			TextShow("Event_01b", 0);
			FaceControll("f_doya");
		}
		else if (open_box == 2)
		{
			TextShow("Event_01b", 20);
		}
		else 
		{
			st03_box_memo[0].SetActive(false);
			st03_box_memo[1].SetActive(false);
			TextShow("Event_01b", 10);
		}
	}

	IEnumerator St03_Punch()
	{
		UpscreenClose();
		UpscreenShow("St03_Box_01", "soundoff");

		EventMode(true);
		yield return new WaitForSeconds(1);

		st03_box_open[0].SetActive(true);
		st03_box_open[1].SetActive(false);
		AudioController.StopMusic();
		AudioController.Play("punch_01");

		// Restarting the TweenPosition on both screens gives the shake effect.
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(2);

		EventMode(false);

		TextShow("Event_01", 0);
		FaceControll("f_odoroku");


		st03_ato.SetActive(true);

	}

	IEnumerator St03_Candle()
	{
		UpscreenClose();
		UpscreenShow("St03_Box_02", "soundoff");

		EventMode(true);
		yield return new WaitForSeconds(1);

		st03_box_open[2].SetActive(true);
		st03_box_open[3].SetActive(false);
		AudioController.Play("open_02");

		EventMode(false);

		TextShow("Event_01", 10);
	}

	/// <summary>
	/// Fades the fire in for 1.5 s, then reverses it while the lock fades for 1.5 s, then swaps the
	/// lock for the input object.
	/// </summary>
	IEnumerator FireLock()
	{
		EventMode(true);
		AudioController.Play("fire_02");
		st03_fire.GetComponent<Collider>().enabled = false;
		st03_fire.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(1.5f);

		st03_fire.GetComponent<TweenAlpha>().PlayReverse();
		up_screen.sc01_lock.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(1.5f);

		EventMode(false);

		screen.sc01_lock.SetActive(false);
		st03_input_obj.SetActive(true);

		TextShow("Stage", 10);
	}

	IEnumerator OpenLockCabinet()
	{
		EventMode(true);
		AudioController.Play("unlock_01");
		yield return new WaitForSeconds(1);
		EventMode(false);

		UpscreenClose();
		UpscreenShow("Sc01_Cabinet", "upscreen");
		TextShow("Common_01", 0);
		st03_input_obj.SetActive(false);
		// Enables the cabinet door collider so it can be opened after the unlock.
		up_screen.sc01_cabinet_open_01[1].GetComponent<Collider>().enabled = true;
	}

	IEnumerator MoveEvent()
	{
		EventMode(true);
		yield return new WaitForSeconds(1);
		EventMode(false);
		UpscreenShow("TextUp", "soundoff");
		TextShow("Stage", 0);
		FaceControll("f_sinken");
		BodyControll("b_1");
	}

	IEnumerator ClearEvent()
	{
		// clear_flg 1 arms BackBtnAction to start StageClear.
		clear_flg = 1;

		sc02_door.GetComponent<Collider>().enabled = false;
		// Both limiters go on here; only the bottom one is released at the end.
		btn.top_limiter = true;
		btn.bottom_limiter = true;

		ScreenActive(false);
		StartCoroutine(top_fade.FadeOut(1.5f, 1));
		yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1));

		sc02_lock.GetComponent<TweenAlpha>().PlayForward();
		AudioController.Play("cut_01");
		yield return new WaitForSeconds(0.5f);
		AudioController.Play("cut_01");
		yield return new WaitForSeconds(1.5f);

		UpscreenClose();

		yield return new WaitForSeconds(0.5f);
		AudioController.Play("btn_move_door_01");
		// The location fade runs unawaited while the music fades out over 1.5 s.
		StartCoroutine(LocationFade(3, 1, true));

		AudioController.StopMusic(1.5f);
		yield return new WaitForSeconds(2);

		AudioController.PlayMusic("opening");
		yield return new WaitForSeconds(1);
		// A 0.01 s fade-in brings the bottom bar back almost at once.
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));

		btn.bottom_limiter = false;
		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 0);
		FaceControll("f_odoroku2");
		AudioController.Play("bell_01");
	}

	IEnumerator ClearEvent2()
	{
		UpscreenChange("St03_Event_01", "upscreen");
		EventMode(true);
		AudioController.Play("slip_01");

		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(2);

		EventMode(false);
		TextShow("Clear", 20);
	}

	IEnumerator ClearEvent3()
	{
		UpscreenChange("St03_Event_02", "upscreen");
		EventMode(true);
		AudioController.Play("snow_01");

		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(2);

		EventMode(false);
		TextShow("Clear", 24);
	}


	IEnumerator ClearEvent32()
	{
		UpscreenChange("St03_Event_02", "upscreen");
		EventMode(true);
		AudioController.Play("snow_03");
		st03_event_snow[0].SetActive(false);
		st03_event_snow[1].SetActive(true);
		yield return new WaitForSeconds(2);

		EventMode(false);
		TextShow("Clear", 27);
	}

	/// <summary>
	/// The yield of null delays everything below by one frame. The action tool is hidden for the 2
	/// s shake.
	/// </summary>
	IEnumerator ClearEvent4()
	{

		yield return null;

		screen.sc03_snow_01.SetActive(false);
		UpscreenChange("St03_Event_03", "upscreen");
		TextShow("Clear", 30);


		ui.tool.action.obj.SetActive(false);

		AudioController.Play("quake_01");
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(2);

		st03_event_snow[0].SetActive(false);
		st03_event_snow[1].SetActive(true);

		ui.tool.action.obj.SetActive(true);
	}

	IEnumerator ClearEvent5()
	{
		yield return null;

		UpscreenClose();
		UpscreenShow("TextUp", "soundoff");
		TextShow("Clear_02", 0);
		FaceControll("f_warau3");
	}

	#endregion
}
