/*
 * Runs a second stage on top of GameManager with the same start-up fades, tap dispatch by object
 * name in Gimmic and dialogue-tag handling in TapBtnAction. Progress is held in item.item_state
 * and in the one-shot counters check_door, check_fire and check_drawer. A chain of items leads to
 * the clear: at the water, sponge_01 is swapped for sponge_02, which cleans the dirt and reveals a
 * hint. Sweeping the ash gives pen_01 for the table, and the soap is first placed, then pumped.
 * Two dial locks keep separate delayed-check handles but share the button limiters. Dial 2's
 * success runs ClearEvent, after which a back press starts StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager02 : GameManager {

	/// <summary>
	/// Fade controllers for the two tool bars, fetched in Awake and used by Start and ClearEvent.
	/// </summary>
	UI_Fade top_fade;
	UI_Fade bottom_fade;

	public GameObject[] sc00_dirt;
	public GameObject sc00_hint;
	public GameObject sc01_ash;
	public GameObject sc01_ash_dummy;
	public GameObject st02_ash;
	public GameObject st02_hand;
	public GameObject st02_paint;
	public GameObject st02_hand_02;
	public GameObject st02_snake;
	public GameObject st02_set_soap;
	public TweenAlpha st02_soapliquid;
	/// <summary>
	/// check_door is 0 until the door event text first shows, 1 while waiting for a back press, and
	/// 2 once that press has activated dial 2. check_fire and check_drawer go from 0 to 1 once, so
	/// their events run only on the first tap.
	/// </summary>
	int check_door;
	int check_fire;
	int check_drawer;

	/// <summary>
	/// GetSponge hides indices 0 and 1.
	/// </summary>
	public GameObject[] st02_sponge;
	public GameObject st02_pen;
	public GameObject st02_pen_02;
	public GameObject st02_soap;

	public GameObject st02_input_obj_01;
	public St02_Input_01 st02_input_01;
	/// <summary>
	/// Separate pending-check handles let each dial restart its own 0.5-second delay without
	/// stopping the other dial's check.
	/// </summary>
	IEnumerator invoke_check;

	public GameObject st02_input_obj_02;
	public St02_Input_02 st02_input_02;
	IEnumerator invoke_check2;

	// ステージ開始処理
	protected override void Awake () {
		base.Awake ();

		// Both bars are initialised with 0 and are faded in only after Start's screen fade.
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade> ();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade> ();

		top_fade.Init (0);
		bottom_fade.Init (0);
	}

	protected override IEnumerator Start () {
		yield return StartCoroutine (base.Start ());

		AudioController.PlayMusic("stage");

		yield return StartCoroutine (ui.top_fade.FadeOut (2f));

		ui.tool.top.obj.SetActive (true);
		ui.tool.bottom.obj.SetActive (true);

		// The top fade runs unawaited alongside the awaited 1-second bottom fade.
		StartCoroutine (top_fade.FadeIn (1f));
		yield return StartCoroutine (bottom_fade.FadeIn (1f));

		AdsBanner (true);
		ScreenActive (true);

		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro");
		FaceControll ("f_ikari3");
		BodyControll ("b_0");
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

		if (obj3d != null) {
			gimmic_3d = obj3d.name;

			// The tapped object's name picks the action; "Move" and "Open" add nothing beyond the
			// base call.
			switch (gimmic_3d) {
			case "Move":
				break;

			case "Open":
				break;

			// Only the first tap shows the door event; DoorEvent can also set check_door to 1.
			case "Sc01_Move":
				if (check_door == 0) {
					check_door = 1;
					TextShow ("Event_01");
				}
				break;

			case "St02_Sponge":
				GetSponge ();
				break;

			// Both the water object and the opened tap run the same sponge swap.
			case "St02_Water":
				UseSponge ();
				break;

			case "Sc00_Water_Open":
				UseSponge ();
				break;

			case "Sc00_Dirt":
				UseSponge2 ();
				break;

			// Tapping the revealed hint only closes the current text.
			case "Sc00_Hint":
				TextClose ();
				break;

			case "Sc01_FirePlace":
				if (check_fire == 0) {
					check_fire = 1;
					TextShow ("Stage", 4);
				}
				break;

			case "Sc01_Ash":
				StartCoroutine (RemoveAsh ());
				break;

			case "St02_Pen":
				GetPen ();
				break;

			case "St02_Pen_02":
				GetPen2 ();
				break;

			case "St02_Hint":
				TextShow ("Stage", 8);
				break;

			case "Sc01_Up_Table":
				UsePen ();
				break;

			case "St02_Input_01":
				TextClose ();
				break;

			// The falling-cabinet event runs only once; later taps do nothing here.
			case "Sc01_Cabinet_Close_02":
				if (check_drawer == 0) {
					check_drawer = 1;
					StartCoroutine (St02_OpenCabinet ());
				}
				break;
                
			case "St02_Soap":
				GetSoap ();
				break;

			case "St02_SetSoap":
				UseSoap ();
				break;

			case "St02_Input_02":
				TextClose ();
				break;

			default:
				break;
			}
		}

		// No 2D object name has a stage action here.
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

		// Queued tags run in list order, and the list is cleared afterwards so each tag acts once
		// per call.
		for (int i = 0; i < text_gimmic.Count; i++) {
			switch (text_gimmic [i]) {
			case "up_door":
				AudioController.Play ("lock_01");
				UpscreenChange ("Sc01_Door", "upscreen");
				break;

			case "up_photo":
				UpscreenChange ("St02_Photo", "upscreen");
				break;

			case "shock":
				StartCoroutine (ShockPen ());
				break;

			// The second pen is switched on before the table view opens, so it can be picked up
			// there.
			case "up_table":
				st02_pen_02.SetActive (true);
				UpscreenChange ("Sc01_Table", "upscreen");
				break;

			case "up_cabinet":
				UpscreenChange ("Sc01_Cabinet", "upscreen");
				break;

			case "use_soap":
				StartCoroutine (SoapEvent ());
				break;
                
			case "door_event":
				StartCoroutine (DoorEvent ());
				break;

            case "stop_wataer":
                Sc00_Water_Open(false, false);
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

		// The first back press only marks the intro as seen; after that, a press with clear_flg at
		// 1 moves it to 2 and starts StageClear.
		if (intro_flg == 0) {
			intro_flg = 1;
		} else if (clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine (StageClear ());
		}

		// After the door event, the next back press activates dial 2 once and moves check_door to
		// 2. This check runs whatever the intro and clear branches above did.
		if (check_door == 1) {
			check_door = 2;
			st02_input_obj_02.SetActive (true);
		}
            
		// The hand objects shown by RemoveAsh and SoapEvent last only until the next back press.
		if (st02_hand.activeSelf) {
			st02_hand.SetActive (false);
		}

		if (st02_hand_02.activeSelf) {
			st02_hand_02.SetActive (false);
		}
	}

	// 会話文に関係するイベント
	public override void LocationEvent (int screen_num) {
		base.LocationEvent (screen_num);

                                                                                                switch (screen_num) { 
                                                                                                    default:
                                                                                                        break; 
                                                                                                } 
	}

	// スポンジ取得処理
	public void GetSponge () {
		st02_sponge [0].SetActive (false);
		st02_sponge [1].SetActive (false);

		ItemGet ("item_sponge_01");

		UpscreenClose ();
		UpscreenShow ("item_sponge_01", "item");
		TextShow ("Item");
	}

	// スポンジ取得処理
	public void GetSponge2 () {
		ItemGet ("item_sponge_02");

		UpscreenClose ();
		UpscreenShow ("item_sponge_02", "item");
		TextShow ("Item", 2);
	}

	// ペン取得処理
	public void GetPen () {
		st02_pen.SetActive (false);

		ItemGet ("item_pen_01");
		TextShow ("Item", 4);
	}

	// ペン取得処理
	public void GetPen2 () {
		st02_pen_02.SetActive (false);

		ItemGet ("item_pen_02");

		UpscreenClose ();
		UpscreenShow ("item_pen_02", "item");
		TextShow ("Item", 6);
	}

	// 石鹸取得処理
	public void GetSoap () {
		// Picking up the soap also hides the snake object.
		st02_soap.SetActive (false);
		st02_snake.SetActive (false);

		ItemGet ("item_soap_01");

		UpscreenClose ();
		UpscreenShow ("item_soap_01", "item");
		TextShow ("Item_01");
	}

	// スポンジ使用処理（ギミック：水道から水を抜いてから）
	public void UseSponge () {
		// Holding sponge_01 consumes it, closes the water and gives sponge_02 in one step; without
		// sponge_01 nothing happens.
		if (item.item_state.Contains ("item_sponge_01")) {
			ItemUse ("item_sponge_01");
			Sc00_Water_Open (false, false);
			GetSponge2 ();
		} else {
            
		}
	}

	// スポンジ使用処理（ギミック：しみ前）
	public void UseSponge2 () {
		// The two checks are independent: sponge_01 only shows a hint, while sponge_02 is consumed
		// and starts the cleaning.
		if (item.item_state.Contains ("item_sponge_01")) {
			TextShow ("Stage", 2);
		}
        
		if (item.item_state.Contains ("item_sponge_02")) {
			ItemUse ("item_sponge_02");
			StartCoroutine (CleanDirt ());
		}
	}
    
	// ペン使用処理（ギミック：テーブル）
	public void UsePen () {
		// pen_01, which comes from the ash, is consumed here and the dialogue view opens; without
		// it a hint is shown instead.
		if (item.item_state.Contains ("item_pen_01")) {
			ItemUse ("item_pen_01");
			UpscreenClose ();
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Event_02");
			FaceControll ("f_normal");
			BodyControll ("b_1");
		} else {
			TextShow ("Stage", 6);
		}
	}

	// 石鹸使用処理（ギミック：手洗いの下地）
	public void UseSoap () {
        // The placed state is checked first, so once the soap is set a tap pumps it even without
        // the soap item. Otherwise a held soap is placed by showing the three soap objects.
        if (up_screen.sc00_soap[1].activeSelf)
        {
            StartCoroutine(CleanHand());
        }
        else if (item.item_state.Contains ("item_soap_01"))
		{
			AudioController.Play ("unlock_02");
			ItemUse ("item_soap_01");
			screen.sc00_soap.SetActive (true);
			up_screen.sc00_soap [0].SetActive (true);
			up_screen.sc00_soap [1].SetActive (true);
			TextShow ("Stage", 10);
		}
	}

	// ダイヤル1入力処理
	public void InputAction01 (int num) {
		AudioController.Play ("input_01");

		// Any pending dial-1 check is stopped and restarted, so rapid presses lead to a single
		// check 0.5 seconds after the last one.
		if (invoke_check != null) {
			StopCoroutine (invoke_check);
		}
        
		invoke_check = null;
		invoke_check = CheckInvoke ();

		// Both button rows stay locked until InputClear01 or InputFaild01 runs.
		btn.top_limiter = true;
		btn.bottom_limiter = true;

		st02_input_01.ToggleInput (num);
		StartCoroutine (invoke_check);
	}

	// ダイヤル1正解処理
	public void InputClear01 () {
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine (OpenLockCabinet ());
	}

	// ダイヤル1不正解処理
	public void InputFaild01 () {
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}

	// ダイヤル1コルーチン
	IEnumerator CheckInvoke () {
		yield return new WaitForSeconds (0.5f);
		st02_input_01.ToggleCheck ();
	}
    
	// ダイヤル2入力処理
	public void InputAction02 (int num) {
		AudioController.Play ("input_01");

		// Same restart pattern as dial 1, using its own handle invoke_check2.
		if (invoke_check2 != null) {
			StopCoroutine (invoke_check2);
		}
        
		invoke_check2 = null;
		invoke_check2 = CheckInvoke2 ();

		btn.top_limiter = true;
		btn.bottom_limiter = true;

		st02_input_02.ToggleInput (num);
		StartCoroutine (invoke_check2);
	}

	// ダイヤル2正解処理
	public void InputClear02 () {
		// Dial 2's correct answer releases the buttons and starts the stage clear.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine (ClearEvent ());
	}

	// ダイヤル2不正解処理
	public void InputFaild02 () {
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}
	
	// ダイヤル2コルーチン
	IEnumerator CheckInvoke2 () {
		yield return new WaitForSeconds (0.5f);
		st02_input_02.ToggleCheck ();
	}
    
	// 汚れ除去コルーチン
	IEnumerator CleanDirt ()
	{
		EventMode (true);

		AudioController.Play ("clean_01");
		// The collider is disabled before the 2-second fade so the dirt cannot be tapped again;
		// afterwards both dirt objects are hidden and the hint is shown.
		sc00_dirt [1].GetComponent<Collider> ().enabled = false;
		sc00_dirt [1].GetComponent<TweenAlpha> ().PlayForward ();

		yield return new WaitForSeconds (2f);
		EventMode (false);

		sc00_dirt [0].SetActive (false);
		sc00_dirt [1].SetActive (false);
		sc00_hint.SetActive (true);

		TextShow ("Stage");
	}

	// 灰除去コルーチン
	IEnumerator RemoveAsh ()
	{
		EventMode (true);

		AudioController.Play ("broom_01");
		// The ash, its dummy and the pen fade together during the 2-second event; after that the
		// hand and st02_ash appear and the pen is given through GetPen.
		sc01_ash.GetComponent<Collider> ().enabled = false;
		sc01_ash.GetComponent<TweenAlpha> ().PlayForward ();
        sc01_ash_dummy.GetComponent<TweenAlpha>().PlayForward();
        st02_pen.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds (2f);
		EventMode (false);

		st02_hand.SetActive (true);
		st02_ash.SetActive (true);

		GetPen ();
	}

	// シェイクイベントコルーチン
	IEnumerator ShockPen ()
	{
		EventMode (true);
		AudioController.StopMusic ();
		AudioController.Play ("shock_01");

		// Both tweens are rewound and played, so the shake starts from the beginning each time.
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds (1f);
		EventMode (false);

		UpscreenClose ();
		UpscreenShow ("TextUp", "upscreen");

		TextShow ("Event_02", 10);
		FaceControll ("f_odoroku");
	}

	// キャビネット解錠演出コルーチン
	IEnumerator OpenLockCabinet ()
	{
		EventMode (true);
		AudioController.Play ("unlock_01");

		yield return new WaitForSeconds (1f);
		EventMode (false);

		UpscreenClose ();
		UpscreenShow ("Sc01_Cabinet", "upscreen");
		TextShow ("Common_01", 0);

		// Dial 1 is hidden, and the second part of the opened cabinet becomes tappable.
		st02_input_obj_01.SetActive (false);
		up_screen.sc01_cabinet_open_02 [1].GetComponent<Collider> ().enabled = true;
	}

	// キャビネット開演出コルーチン
	IEnumerator St02_OpenCabinet ()
	{
		// Waits one frame before the music stops and the falling event starts.
		yield return null;

		AudioController.StopMusic ();
		AudioController.Play ("fall_01");

		TextShow ("Event_03");
		// The action button stays hidden for the 2-second shake.
		ui.tool.action.obj.SetActive (false);

		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds (2f);
		ui.tool.action.obj.SetActive (true);
	}

	// 手垢除去コルーチン
	IEnumerator CleanHand () {
		EventMode (true);
		AudioController.Play("pump_01");

		// The placed soap is hidden and the liquid tween plays, followed by three pump sounds
		// spaced 0.5, 0.5 and 1 second apart.
		st02_set_soap.SetActive (false);
		st02_soapliquid.GetComponent<TweenAlpha> ().PlayForward ();
        
		AudioController.Play ("unlock_02");
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("unlock_02");
		yield return new WaitForSeconds (0.5f);
		AudioController.Play ("unlock_02");
		yield return new WaitForSeconds (1f);

		// Both soap sprites switch to frame 1 before the sink view opens; the water opens 0.5
		// seconds later, and the text appears 1 second after that.
		screen.sc00_soap.GetComponent<SpriteController> ().ChangeNum (1);
		up_screen.sc00_soap [0].GetComponent<SpriteController> ().ChangeNum (1);

		UpscreenClose ();
		UpscreenShow ("Sc00_Sink", "upscreen");

		yield return new WaitForSeconds (0.5f);

		Sc00_Water_Open (true, true);
		yield return new WaitForSeconds (1f);

		EventMode (false);
		TextShow ("Event_04");
	}
    
	// 石鹸イベント処理
	IEnumerator SoapEvent () {
		yield return null;

        TextShow ("Event_04", 10);
		FaceControll ("f_ikari");
		// The paint and the second hand appear with the angry-face text and stay until the next
		// back press hides the hand.
		st02_paint.SetActive (true);
		st02_hand_02.SetActive (true);
	}

	// クリア処理コルーチン
	IEnumerator ClearEvent ()
	{
		// Set first, so the next back press can start StageClear.
		clear_flg = 1;

		AudioController.Play ("unlock_02");
		// Dial 2 is hidden here, so it does not remain on the clear screen.
		st02_input_obj_02.SetActive (false);

		btn.top_limiter = true;
		btn.bottom_limiter = true;

		ScreenActive (false);

		StartCoroutine (top_fade.FadeOut (1.5f));
		yield return StartCoroutine(bottom_fade.FadeOut (1.5f));

		// The bottom bar returns almost at once and its buttons are released; the top bar stays
		// faded and its buttons locked.
		yield return StartCoroutine(bottom_fade.FadeIn (0.01f));
		btn.bottom_limiter = false;

		UpscreenClose ();
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear");
		FaceControll ("f_iraira2");
	}

	// イベント処理コルーチン（ドア）
	IEnumerator DoorEvent ()
	{
		yield return null;
		// Sets the door state as the first Sc01_Move tap does, so the next back press activates
		// dial 2.
		check_door = 1;
		UpscreenChange ("Sc01_Door_02", "upscreen");
		TextShow ("Event_01");
	}
}
