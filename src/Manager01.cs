/*
 * Runs one stage's puzzle flow on top of GameManager. After the base setup it fades the tool bars
 * in and shows the intro text. It then reacts to taps through Gimmic, which dispatches on the
 * tapped object's name, and to dialogue tags through TapBtnAction. Items picked up with ItemGet
 * are looked up by name in item.item_state before a use branch runs. InputAction01 drives the dial
 * lock: it locks the top and bottom buttons and schedules a delayed answer check on st01_input,
 * and InputClear01 or InputFaild01 unlock them. Clearing the dirt sets clear_flg to 1, and the
 * next back press moves it to 2 and starts StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager01 : GameManager {

	/// <summary>
	/// Fade controllers for the top and bottom tool bars, fetched in Awake; ClearEvent fades both
	/// out but brings back only the bottom one.
	/// </summary>
	UI_Fade top_fade;
	UI_Fade bottom_fade;

	public GameObject st01_hand;        // 手洗いギミック
	/// <summary>
	/// Indices 0 and 1 are used; whether index 1 is active decides if tapping the table shows the
	/// sweets event text.
	/// </summary>
	public GameObject[] st01_sweets;    // 菓子ギミック
	public GameObject st01_letter;      // 手紙ギミック

	public GameObject st01_dirt;        // 汚れギミック

	public GameObject white_man_01;     // たくらむホワイトマン

	/// <summary>
	/// GetPowder hides indices 0 to 2, so the array needs at least three entries.
	/// </summary>
	public GameObject[] st01_powder;    // 粉末ギミック
	public GameObject st01_cloth;        // ハンカチギミック

	public GameObject st01_input_obj;
	public St01_Input st01_input;       // ダイヤルロックギミック
	/// <summary>
	/// Handle of the pending delayed answer check, kept so the next dial press can stop it and
	/// restart the delay.
	/// </summary>
	IEnumerator invoke_check;

	// ステージ開始処理
	protected override void Awake () {
		base.Awake ();

		top_fade = ui.tool.top.obj.GetComponent<UI_Fade> ();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade> ();

		// Both bars are initialised with 0 here and are faded in only by Start, after the screen
		// fade-out finishes.
		top_fade.Init (0);
		bottom_fade.Init (0);
	}

	protected override IEnumerator Start () {
		// The base start routine is awaited before any stage music or fades begin.
		yield return StartCoroutine (base.Start ());

		AudioController.PlayMusic("stage");

		yield return StartCoroutine (ui.top_fade.FadeOut (2f));

		// The bars are switched on only after the 2-second screen fade has been awaited.
		ui.tool.top.obj.SetActive (true);
		ui.tool.bottom.obj.SetActive (true);
    
		// The top fade is started without waiting while the bottom one is awaited; both last 1
		// second, so they finish together before the screen is enabled.
		StartCoroutine (top_fade.FadeIn (1f));
		yield return StartCoroutine (bottom_fade.FadeIn (1f));

		AdsBanner (true);
		ScreenActive (true);

		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro");
		FaceControll ("f_takuramu");
		BodyControll ("b_4");
	}

	/* 固有の処理はこの下に記述 */
   
	// 固有のupdate
	protected override void StageUpdate () {
		base.StageUpdate ();
	}

	// 固有のギミック処理
	protected override void Gimmic (Transform obj3d = null, Transform obj2d = null) {
		base.Gimmic (obj3d, obj2d);

		string gimmic_3d = string.Empty;
		string gimmic_2d = string.Empty;

		// Only the tapped object's name selects the action, so a renamed scene object falls into
		// the default branch; "Move" and "Open" add nothing beyond the base call.
		if (obj3d != null) {
			gimmic_3d = obj3d.name;

			switch (gimmic_3d) {
			case "Move":
				break;

			case "Open":
				break;

			case "Sc00_Table":
				// The event text appears only while the second sweets object is active; the
				// "disable_sweets" and "enable_letter" tags switch it off.
				if (st01_sweets [1].activeSelf) {
					TextShow ("Event_01", -1);
				}
				break;

			case "Sc00_Up_Table":
				TextShow ("Stage", 2);
				break;

            case "St01_Powder":
                GetPowder();
                break;

            case "St01_Cloth":
                GetCloth();
                break;

            case "St01_Dirt":
                UseCloth();
                break;

            case "Sc00_Dirt":
                UseCloth2();
                break;

			default:
				break;
			}
		}

		// No 2D object name has a stage action here, so every 2D tap reaches the default branch.
		if (obj2d != null) {
			gimmic_2d = obj2d.name;

			switch (gimmic_2d) {
			default:
				break;
			}
		}
	}

    // ステージの仕掛け
	public override void TapBtnAction () {
		base.TapBtnAction ();

		// Tags queued in text_gimmic are handled in list order, and the list is cleared afterwards
		// so each tag acts once per call.
		for (int i = 0; i < text_gimmic.Count; i++) {
			switch (text_gimmic [i]) {
			case "up_door":
				UpscreenChange ("Sc00_Door_01", "upscreen");
				break;

			case "disable_hand":
				BodyControll ("b_0");
				st01_hand.SetActive (false);
				// Removing the hand turns on the dirt's collider, so the dirt can only be tapped
				// after this tag has run.
				st01_dirt.GetComponent<Collider> ().enabled = true;
				break;

			case "disable_sweets":
				st01_sweets [0].SetActive (false);
				st01_sweets [1].SetActive (false);
				break;

			case "enable_letter":
				st01_sweets [0].SetActive (false);
				st01_sweets [1].SetActive (false);
				st01_letter.SetActive (true);
				break;

			case "disable_letter":
				st01_letter.SetActive (false);
				break;

			case "event_01":
				StartCoroutine (Event_01());
				break;

            // Starts the second clear sequence, which ends by showing white_man_01.
            case "clear_01":
                StartCoroutine (ClearEvent2());
                break;

			case "door_sound":
				AudioController.Play ("btn_move_door_02");
				break;

			case "bell_sound":
				AudioController.Play ("bell_01");
				break;

			default:
				break;
			}
		}

		text_gimmic.Clear ();
	}
    
    // ステージの仕掛け
	public override void BackBtnAction () {
		base.BackBtnAction ();

		// The first back press only records that the intro was dismissed; the clear branch is
		// checked only after that. With clear_flg at 1, set by ClearEvent, a back press moves it
		// to 2 and starts StageClear, so repeated presses do not restart it.
		if (intro_flg == 0) {
			intro_flg = 1;
		} else if (clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine (StageClear ());
		}
    }

    // 会話文に関係するイベント
    public override void LocationEvent (int screen_num) {
        base.LocationEvent(screen_num);

                                                                                                switch (screen_num) { 
                                                                                                    default:
                                                                                                        break; 
                                                                                                } 
    }
    
    // パウダー取得処理
    public void GetPowder()
    {
		st01_powder [0].SetActive (false);
		st01_powder [1].SetActive (false);
        st01_powder[2].SetActive(false);

		// The item is registered first, then the current upper screen is closed so the item view
		// replaces it.
		ItemGet ("item_powder_01");

        UpscreenClose ();
        UpscreenShow("item_powder_01", "item");
		TextShow ("Item", 0);
    }
    
    // クロス取得処理
    public void GetCloth()
    {
		st01_cloth.SetActive (false);

		ItemGet ("item_cloth_01");

		UpscreenClose ();
		UpscreenShow ("item_cloth_01", "item");
		TextShow ("Item", 2);
    }
    
	// クロス使用処理（ギミック：汚れ）
    public void UseCloth()
    {
		// The cloth must already be held; without it only a stage hint is shown and nothing
		// changes.
		if (item.item_state.Contains ("item_cloth_01")) {
			ItemUse ("item_cloth_01");
			StartCoroutine (ClearEvent ());
		} else {
			TextShow ("Stage", 0);
		}
    }
    
	// クロス使用処理
	public void UseCloth2()
	{
		// Tapping this dirt only shows text when the cloth is held; the clearing itself goes
		// through UseCloth on St01_Dirt.
		if (item.item_state.Contains ("item_cloth_01")) {
			TextShow ("Stage", 4);
		} 
	}
    
	// ダイヤル入力処理
    public void InputAction01 (int num)
    {
		AudioController.Play ("input_01");

		// Any pending check is stopped and a fresh one started, so rapid presses lead to a single
		// check 0.5 seconds after the last press.
		if (invoke_check != null) {
			StopCoroutine (invoke_check);
		}
		
		invoke_check = null;
		invoke_check = CheckInvoke ();

		// Both button rows stay locked until InputClear01 or InputFaild01 runs.
		btn.top_limiter = true;
		btn.bottom_limiter = true;

		// The dial value is advanced before the delayed check starts, so the check sees the new
		// value.
		st01_input.ToggleInput (num);
		StartCoroutine (invoke_check);
	}
    
    // ダイヤル正解処理
    public void InputClear01 ()
    {
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine (OpenLockCabinet());
	}
    
    // ダイヤル不正解処理
    public void InputFaild01 ()
    {
		btn.top_limiter = false;
		btn.bottom_limiter = false;
    }

	// ダイヤル入力コルーチン
	IEnumerator CheckInvoke ()
	{
		yield return new WaitForSeconds (0.5f);
		st01_input.ToggleCheck ();
	}

	// ロックキャビネット解錠演出コルーチン
	IEnumerator OpenLockCabinet ()
	{
		// EventMode stays on for the 1-second unlock sound, and the cabinet view opens after it.
		EventMode (true);
		AudioController.Play ("unlock_01");

		yield return new WaitForSeconds (1f);
		EventMode (false);

		UpscreenClose ();
		UpscreenShow ("Sc00_Cabinet", "upscreen");
		TextShow ("Common_01", 0);

		// The dial is hidden and the second part of the opened cabinet becomes tappable.
		st01_input_obj.SetActive (false);
		up_screen.sc00_cabinet_open [1].GetComponent<Collider> ().enabled = true;
	}

	// イベント処理コルーチン（壊れた菓子折り）
	IEnumerator Event_01 ()
	{
        AudioController.StopMusic();
		// One frame passes after the music stops before the action button is hidden.
		yield return null;
		ui.tool.action.obj.SetActive (false);

		AudioController.Play ("karai_01");

		// Each tween is rewound before playing, so the shake starts from the beginning every time.
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		// The action button stays hidden for the 2 seconds of the shake.
		yield return new WaitForSeconds (2f);
		ui.tool.action.obj.SetActive (true);
	}

	// クリア処理コルーチン（汚れ）
	IEnumerator ClearEvent ()
	{
		// Set first, so a back press during or after this sequence can start StageClear.
		clear_flg = 1;

		// The dirt collider is switched off so the dirt cannot be tapped again while the sequence
		// runs.
		st01_dirt.GetComponent<Collider> ().enabled = false;

		btn.top_limiter = true;
		btn.bottom_limiter = true;
        
		ScreenActive (false);

		// Both bars fade out over 1.5 seconds in parallel; only the bottom fade is awaited.
		StartCoroutine (top_fade.FadeOut (1.5f));
		yield return StartCoroutine(bottom_fade.FadeOut (1.5f));

		AudioController.Play ("clean_01");

		st01_dirt.GetComponent<TweenAlpha> ().PlayForward ();
        
        yield return new WaitForSeconds(2f);

		// After the 2-second cleaning tween, the bottom bar returns in 0.01 seconds and only its
		// buttons are released; the top bar stays faded and locked.
		yield return StartCoroutine(bottom_fade.FadeIn (0.01f));
		btn.bottom_limiter = false;

		TextShow ("Clear");
	}

	// クリア処理コルーチン
	IEnumerator ClearEvent2 ()
	{
		EventMode (true);
		UpscreenChange ("St01_Clear", "upscreen");

		AudioController.Play ("bucket_01");
		AudioController.StopMusic();

		// Rewinding both tweens before playing replays the shake from its start.
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds (2f);
		EventMode (false);

		UpscreenChange ("TextUp", "upscreen");
		TextShow ("Clear", 10);

		// The action button is hidden for 1 second after the clear text appears, and white_man_01
		// is shown once it comes back.
		ui.tool.action.obj.SetActive(false);

		yield return new WaitForSeconds (1f);
		ui.tool.action.obj.SetActive(true);

		white_man_01.SetActive (true);
	}
}
