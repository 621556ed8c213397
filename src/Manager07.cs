/*
 * Runs one puzzle stage. Start fades the tool panels in and shows the intro text. Gimmic routes
 * taps on named 3D objects to item and container handlers, and TapBtnAction and BackBtnAction
 * react to text tags and back presses. Integer fields act as progress flags. Pressing the PC
 * screen picks a view from pc_input. ShowPicture sets move_sc03 so that reaching screen 3 plays
 * the fall event, and ClearEvent sets clear_flg so that the next back press runs MoveEnding. The
 * three St07_Input components call back into the Input*01/02/03 methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Manager07 : GameManager {

	//オブジェクトの初期化
	UI_Fade top_fade;
	UI_Fade bottom_fade;
	public GameObject st07_lock;

	public GameObject st07_pc_sign;
	public GameObject[] st07_set_mouse;
	public GameObject st07_hint_01;

	public GameObject st07_boots;
	/// <summary>
	/// Starts at 0 and becomes 1 the first time Sc06_Boots is tapped, so Event_01 text plays only
	/// once.
	/// </summary>
	int check_boots;

	//gimmic
	int check_side;
	/// <summary>
	/// Starts at 0. ShowPicture sets it to 1, and LocationEvent(3) sets it to 2 while starting
	/// MoveEvent, so the fall event runs once.
	/// </summary>
	int move_sc03;
	/// <summary>
	/// Chooses what the PC screen shows: 0 shows St07_Input_02, 1 (set by tapping the hint) shows
	/// St07_Input_03, and 2 (set by ShowPicture) shows St07_Picture.
	/// </summary>
	int pc_input;

	public GameObject[] st07_flower;
	public GameObject[] st07_key;
	/// <summary>
	/// Set to 1 by GetKey. While it is 0, tapping Sc04_Clearance shows Common_02 text 14.
	/// </summary>
	int get_key;

	public GameObject st07_photo;
	public GameObject st07_case;
	public GameObject st07_mouse;

	public GameObject[] sc07_closet_open;
	public GameObject[] sc07_box_open;

	public GameObject[] sc06_cabinet_open_01;
	public GameObject[] sc06_cabinet_open_02;

	//input
	public GameObject st07_input_obj_01;
	public St07_Input_01 st07_input_01;
	/// <summary>
	/// Holds the pending CheckInvoke coroutine so InputAction01 can stop it and restart the delay
	/// on each press.
	/// </summary>
	IEnumerator invoke_check;
	public St07_Input_02 st07_input_02;
	public GameObject st07_input_base_02;
	public GameObject[] st07_input_checking_02;
	public GameObject[] st07_input_btns_02;

	public St07_Input_03 st07_input_03;
	public GameObject st07_input_base_03;
	public GameObject[] st07_input_checking_03;
	public GameObject[] st07_input_btns_03;


	protected override void Awake()
	{
		base.Awake();
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		top_fade.Init(0);
		bottom_fade.Init(0);
	}

	/// <summary>
	/// Waits for the base Start and the full-screen fade before enabling the panels. It fades both
	/// panels together but waits only on the bottom one.
	/// </summary>
	protected override IEnumerator Start()
	{
		yield return StartCoroutine(base.Start());

		//タイマー＆パネル
		AudioController.Play("event");
		yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);
		StartCoroutine(top_fade.FadeIn(1f, 0f));
		yield return StartCoroutine(bottom_fade.FadeIn(1f, 0f));

		AdsBanner(true);
		ScreenActive(true);
		UpscreenShow("TextUp", "upscreen");
		TextShow("Intro", 0);
		FaceControll("f_odoroku2");
		BodyControll("b_1");
	}

	//常に呼び出すアップデート処理
	protected override void StageUpdate()
	{
		base.StageUpdate();
	}

	//フリック処理に対するオブジェクト反応
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
		var name3d = string.Empty;
		var name2d = string.Empty;
		if (obj3d != null) {
			name3d = obj3d.name;
			switch(name3d) {
		case "Move":
			break;
		case "Sc07_Closet_Open":
			Sc07_Closet_Open(false);
			break;
		case "Sc07_Closet_Close":
			TextClose();
			Sc07_Closet_Open(true);
			break;
		case "Sc07_Box_Open":
			Sc07_Box_Open(false);
			break;
		case "Sc07_Box_Close":
			TextClose();
			Sc07_Box_Open(true);
			break;
		case "Sc06_Cabinet_Open_01":
			Sc06_Cabinet_Open_01(false);
			break;
		case "Sc06_Cabinet_Close_01":
			TextClose();
			Sc06_Cabinet_Open_02(false, false);
			Sc06_Cabinet_Open_01(true);
			break;
		case "Sc06_Cabinet_Open_02":
			Sc06_Cabinet_Open_02(false);
			break;
		case "Sc06_Cabinet_Close_02":
			TextClose();
			Sc06_Cabinet_Open_01(false, false);
			Sc06_Cabinet_Open_02(true);
			break;
		case "Sc06_Boots":
			if(check_boots == 0) {
				check_boots = 1;
				TextShow("Event_01", 0);
			}
			break;
		case "St07_Flower":
			GetFlower();
			break;
		case "St07_Wire":
			GetWire();
			break;
		case "Sc04_Side":
			break;
		case "St07_Key":
			UseWire();
			break;
		case "St07_Lock":
			UseKey();
			break;
		case "St07_Photo":
			GetPhoto();
			break;
		case "St07_Case":
			GetCase();
			break;
		case "St07_Mouse":
			GetMouse();
			break;
		case "St07_PC_Screen":
			// The mouse must be set before the PC reacts; after that, pc_input picks the input
			// screen or the picture.
			if(!st07_set_mouse[0].activeSelf) {
				UseMouse();
			}else if(pc_input == 0) {
				TextClose();
				UpscreenShow("St07_Input_02", "upscreen");
			}else if(pc_input == 2) {
				TextClose();
				UpscreenShow("St07_Picture", "upscreen");
			}else{
				TextClose();
				UpscreenShow("St07_Input_03", "upscreen");
			}
			break;
		case "St07_Case_Side":
			TextClose();
			break;
		case "St07_Hint_01":
			// Moving to state 1 makes later PC taps open St07_Input_03 instead of St07_Input_02.
			pc_input = 1;
			AudioController.Play("input_01");
			TextClose();
			UpscreenChange("St07_Input_03", "upscreen");
			break;
		case "Sc03_Snow_0201":
			UseScoop();
			break;
		case "Sc04_Clearance":
			if(get_key == 0) {
				TextShow("Common_02", 14);
			}
			break;
		default:
		break;
		}
	}
		// No 2D names are handled yet; every obj2d name hits the default.
		if (obj2d != null) {
			name2d = obj2d.name;
			switch(name2d) {
			default:
			break;
			}
		}
	}

	//テキストの再生が終わったあとのリアクション
	public override void TapBtnAction()
	{
		base.TapBtnAction();
		for (int i = 0; i < text_gimmic.Count; i++) {
			switch(text_gimmic[i]) {
			case "flower_on":
				st07_flower[1].GetComponent<Collider>().enabled = true;
				break;
			case "fall_hit":
				StartCoroutine(MoveEvent2());
				break;
			case "get_scoop":
				GetScoop();
				break;
			}
		}
		text_gimmic.Clear();
	}

	//アップスクリーンが表示している場合のバック処理
	public override void BackBtnAction()
	{
		base.BackBtnAction();
		if(intro_flg == 0) {
			intro_flg = 1;
			AudioController.Stop("event", 2);
			AudioController.PlayMusic("stage_02");
		} else if(clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine(MoveEnding());
		}
		if(sc07_closet_open[0].activeSelf) {
			Sc07_Closet_Open(false, false);
		}
		if(sc07_box_open[0].activeSelf) {
			Sc07_Box_Open(false, false);
		}
		if(sc06_cabinet_open_01[0].activeSelf) {
			Sc06_Cabinet_Open_01(false, false);
		}
		if(sc06_cabinet_open_02[0].activeSelf) {
			Sc06_Cabinet_Open_02(false, false);
		}
	}

	//場所ごとのイベント処理
	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent(screen_num);
		switch(screen_num) {
		case 3:
			if(move_sc03 == 1) {
				move_sc03 = 2;
				StartCoroutine(MoveEvent());
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Removes both flower objects and the boots from the scene before adding the flower item.
	/// </summary>
	public void GetFlower()
	{
		st07_flower[0].SetActive(false);
		st07_flower[1].SetActive(false);
		st07_boots.SetActive(false);
		ItemGet("item_flower_01", true);
		UpscreenClose();
		UpscreenShow("item_flower_01", "item");
		TextShow("Item", 0);
	}

	/// <summary>
	/// Exchanges the flower item for the wire. The holding check happens in the caller's flow: the
	/// wire collider only appears after the flower_on tag.
	/// </summary>
	public void GetWire()
	{
		ItemUse("item_flower_01");
		ItemGet("item_wire_01", true);
		UpscreenClose();
		UpscreenShow("item_wire_01", "item");
		TextShow("Item", 2);
	}

	public void GetKey()
	{
		get_key = 1;
		st07_key[0].SetActive(false);
		st07_key[1].SetActive(false);
		ItemGet("item_key_03", true);
		UpscreenClose();
		UpscreenShow("item_key_03", "item");
		TextShow("Item", 4);
	}

	public void GetPhoto()
	{
		st07_photo.SetActive(false);
		ItemGet("item_photo_01", true);
		UpscreenClose();
		UpscreenShow("Sc07_Closet", "soundoff");
		UpscreenShow("item_photo_01", "item");
		TextShow("Item", 6);
	}

	public void GetCase()
	{
		st07_case.SetActive(false);
		ItemGet("item_case_02", true);
		UpscreenClose();
		UpscreenShow("Sc07_Closet", "soundoff");
		UpscreenShow("item_case_02", "item");
		TextShow("Item", 8);
	}

	public void GetMouse()
	{
		st07_mouse.SetActive(false);
		ItemGet("item_mouse_01", true);
		UpscreenClose();
		UpscreenShow("item_mouse_01", "item");
		TextShow("Item", 10);
	}

	public void GetScoop()
	{
		ItemGet("item_scoop_01", true);
		UpscreenChange("item_scoop_01", "upscreen");
	}

	/// <summary>
	/// With the wire held, tapping St07_Key consumes it and gives the key. Otherwise Common_02 text
	/// 10 is shown.
	/// </summary>
	public void UseWire()
	{
		if(item.item_state.Contains("item_wire_01")) {
			ItemUse("item_wire_01");
			GetKey();
		}else{
			TextShow("Common_02", 10);
		}
	}

	public void UseKey()
	{
		if(item.item_state.Contains("item_key_03")) {
			ItemUse("item_key_03");
			StartCoroutine(OpenLockCloset());
		}else{
			TextShow("Common_01", 4);
		}
	}

	/// <summary>
	/// Consumes the mouse and activates both set-mouse objects. Because st07_set_mouse[0] is now
	/// active, later PC taps go to the pc_input branches.
	/// </summary>
	public void UseMouse()
	{
		if(item.item_state.Contains("item_mouse_01")) {
			AudioController.Play("switch_02");
			ItemUse("item_mouse_01");
			st07_set_mouse[0].SetActive(true);
			st07_set_mouse[1].SetActive(true);
			st07_pc_sign.SetActive(false);
			TextShow("Stage", 4);
		}else{
			TextShow("Stage", 2);
		}
	}

	/// <summary>
	/// Without the scoop the tap does nothing, since there is no else branch.
	/// </summary>
	public void UseScoop()
	{
		if(item.item_state.Contains("item_scoop_01")) {
			ItemUse("item_scoop_01");
			StartCoroutine(ClearEvent());
		}
	}

	/// <summary>
	/// Each press stops any pending check and starts a new 0.5 s CheckInvoke, so the answer is
	/// checked 0.5 s after the last press. For presses at 0 s and 0.3 s, one check runs at 0.8 s.
	/// Both button limiters stay on until InputClear01 or InputFaild01 releases them.
	/// </summary>
	public void InputAction01(int num)
	{
		AudioController.Play("input_01");
		if(invoke_check != null ) {
			StopCoroutine(invoke_check);
		}
		invoke_check = null;
		invoke_check = CheckInvoke();
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		st07_input_01.ToggleInput(num);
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
		st07_input_01.ToggleCheck();
	}

	public void InputAction02(int num)
	{
		AudioController.Play("input_01");
		st07_input_02.ToggleInput(num);
	}

	public void InputClear02()
	{

	}

	public void InputFaild02()
	{
		StartCoroutine(FaildEvent02());
	}

	public void InputCheck02()
	{
		AudioController.Play("input_01");
		st07_input_02.ToggleCheck();
	}

	/// <summary>
	/// Hides the input base and shows each checking object for 0.5 s in turn; three objects take
	/// 1.5 s. It then plays the error sound and reveals st07_hint_01, which leads to the pc_input 1
	/// path.
	/// </summary>
	IEnumerator FaildEvent02()
	{
		EventMode(true);
		st07_input_base_02.SetActive(false);
		for(int i = 0; i<st07_input_checking_02.Length;i++) {
			st07_input_checking_02[i].SetActive(true);
			yield return new WaitForSeconds(0.5f);
			st07_input_checking_02[i].SetActive(false);
		}
		EventMode(false);
		AudioController.Play("error_01");
		st07_input_base_02.SetActive(true);
		st07_hint_01.SetActive(true);
		TextShow("Stage", 6);
	}

	public void InputAction03(int num)
	{
		AudioController.Play("input_01");
		st07_input_03.ToggleInput(num);
	}

	public void InputClear03()
	{
		StartCoroutine(ShowPicture());
	}

	public void InputFaild03()
	{
		StartCoroutine(FaildEvent03());
	}

	public void InputCheck03()
	{
		AudioController.Play("input_01");
		st07_input_03.ToggleCheck();
	}

	/// <summary>
	/// Uses the same checking animation as FaildEvent02, but shows Common_01 text 2 and reveals no
	/// hint.
	/// </summary>
	IEnumerator FaildEvent03()
	{
		EventMode(true);
		st07_input_base_03.SetActive(false);
		for(int i = 0; i<st07_input_checking_03.Length;i++) {
			st07_input_checking_03[i].SetActive(true);
			yield return new WaitForSeconds(0.5f);
			st07_input_checking_03[i].SetActive(false);
		}
		EventMode(false);
		AudioController.Play("error_01");
		st07_input_base_03.SetActive(true);
		TextShow("Common_01", 2);
	}

	/// <summary>
	/// Index 0 is the open-state object and index 1 the closed-state object, always set to opposite
	/// states. The same pattern holds for the three methods below.
	/// </summary>
	public void Sc06_Cabinet_Open_01(bool open, bool sound = true)
	{
		if(sound) {
			AudioController.Play("drawer_01");
		}
		sc06_cabinet_open_01[0].SetActive(open);
		sc06_cabinet_open_01[1].SetActive(!open);
	}

	public void Sc06_Cabinet_Open_02(bool open, bool sound = true)
	{
		if(sound) {
			AudioController.Play("drawer_01");
		}
		sc06_cabinet_open_02[0].SetActive(open);
		sc06_cabinet_open_02[1].SetActive(!open);
	}

	public void Sc07_Closet_Open(bool open, bool sound = true)
	{
		if(sound) {
			AudioController.Play("open_01");
		}
		sc07_closet_open[0].SetActive(open);
		sc07_closet_open[1].SetActive(!open);
	}

	public void Sc07_Box_Open(bool open, bool sound = true)
	{
		if(sound) {
			AudioController.Play("open_07");
		}
		sc07_box_open[0].SetActive(open);
		sc07_box_open[1].SetActive(!open);
	}

	/// <summary>
	/// Holds event mode for 1 s while the unlock sound plays. It then hides the lock and enables
	/// the collider on the closed closet object so the closet can be opened.
	/// </summary>
	IEnumerator OpenLockCloset()
	{
		EventMode(true);
		AudioController.Play("unlock_02");
		yield return new WaitForSeconds(1.0f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc07_Closet", "upscreen");
		TextShow("Common_01", 0);
		st07_lock.SetActive(false);
		sc07_closet_open[1].GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// Same sequence as OpenLockCloset, but it hides the first input object and enables the cabinet
	/// drawer's collider.
	/// </summary>
	IEnumerator OpenLockCabinet()
	{
		EventMode(true);
		AudioController.Play("unlock_01");
		yield return new WaitForSeconds(1.0f);
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc06_Cabinet", "upscreen");
		TextShow("Common_01", 0);
		st07_input_obj_01.SetActive(false);
		sc06_cabinet_open_01[1].GetComponent<Collider>().enabled = true;
	}

	/// <summary>
	/// Plays the same checking animation as a failure, then sets pc_input to 2 and move_sc03 to 1,
	/// which arms the screen 3 event.
	/// </summary>
	IEnumerator ShowPicture()
	{
		EventMode(true);
		st07_input_base_03.SetActive(false);
		for(int i = 0; i<st07_input_checking_03.Length;i++) {
			st07_input_checking_03[i].SetActive(true);
			yield return new WaitForSeconds(0.5f);
			st07_input_checking_03[i].SetActive(false);
		}
		EventMode(false);
		pc_input = 2;
		move_sc03 = 1;
		AudioController.Play("success_01");
		UpscreenChange("St07_Picture", "upscreen");
		TextShow("Stage", 8);
	}

	IEnumerator MoveEvent()
	{
		UpscreenShow("St07_Event", "soundoff");
		EventMode(true);
		AudioController.Play("fall_01");
		yield return new WaitForSeconds(2.0f);
		EventMode(false);
		TextShow("Event_02",0);
	}

	/// <summary>
	/// Waits one frame after closing the upscreen before showing Template. The action panel stays
	/// hidden during the 2 s screen tweens.
	/// </summary>
	IEnumerator MoveEvent2()
	{
		UpscreenClose();
        yield return null;

        UpscreenShow("Template", "soundoff");
		TextShow("Event_02", 10);
		ui.tool.action.obj.SetActive(false);
		AudioController.Play("fall_02");
		AudioController.StopMusic();
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(2.0f);
		ui.tool.action.obj.SetActive(true);
	}

	/// <summary>
	/// Sets clear_flg to 1 and disables the snow collider so the scoop cannot start this again. It
	/// fades both panels out, runs three 1.5 s scoop steps by tweening alpha, and brings only the
	/// bottom panel back almost at once. Only the bottom limiter is released, so the Clear text can
	/// be advanced to the back press that ends the stage.
	/// </summary>
	IEnumerator ClearEvent()
	{
		clear_flg = 1;
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		ScreenActive(false);
		screen.sc03_snow_02[0].GetComponent<Collider>().enabled = false;
		StartCoroutine(top_fade.FadeOut(1.5f, 1));
		yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1));
		AudioController.Play("scoop_01");
		screen.sc03_snow_02[0].GetComponent<TweenAlpha>().PlayForward();
		screen.sc03_snow_02[1].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		AudioController.Play("scoop_01");
		screen.sc03_snow_02[1].GetComponent<TweenAlpha>().PlayReverse();
		screen.sc03_snow_02[2].GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(1.5f);
		AudioController.Play("scoop_01");
		screen.sc03_snow_02[2].GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));
		btn.bottom_limiter = false;
		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 0);
		FaceControll("f_warau3");
		BodyControll("b_3");
	}

	/// <summary>
	/// Blocks all input and hides the banners; the top banner is skipped when use_terminal is
	/// "ios_tablet". It starts ServerSend without waiting, saves, and waits on SceneMove to
	/// "Ending" with a 2 s fade.
	/// </summary>
	IEnumerator MoveEnding()
	{
		UpscreenClose();
		ScreenActive(false);
		ui.tool.bottom.obj.SetActive(false);
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		ScreenActive(false);
		if(PlayerPrefs.GetString("use_terminal", string.Empty) != "ios_tablet") {
			AdManager.Instance.BannerHide("上段バナー");
		}
		AdManager.Instance.BannerHide("下段バナー");
		AdManager.Instance.BannerHide("下段バナーUP");
		StartCoroutine(ui.clear.ServerSend());
		ui.clear.StageSave();
		ads_limiter = true;
		AudioController.StopMusic(2.0f);
		yield return StartCoroutine(SceneMove("Ending", ui.top_fade.FadeIn(2.0f, 0f)));
	}
}
