/*
 * Runs one puzzle stage. Unity's Awake and Start set up the tool-bar fades and the intro dialogue.
 * After that, Gimmic routes each tap on a 3D object, by its GameObject name, to a pickup, an item
 * use or a timed coroutine. Progress is kept in scene objects (active flags, enabled colliders and
 * sprite renderers) plus a few int flags. For example, UseTape's enabled renderer is what
 * UsePoster later checks, and SetBattery's lamp is what the lever checks. Dialogue buttons pass
 * tags through text_gimmic, which TapBtnAction handles and then clears. The item chain ends when
 * the key starts ClearEvent, and the next back press then leads to StageClear.
 */
using UnityEngine;
using System.Collections;

//========================================
//マネージャー
//========================================
public class Manager06 : GameManager
{
	//================================================================
	// [Start]他のクラスで使用する変数や初期化を行います
	//================================================================
	private UI_Fade			top_fade;
	private UI_Fade			bottom_fade;
public GameObject	st06_gum;

public GameObject	 st06_set_battery;
public GameObject	 st06_set_lamp;
public GameObject	 st06_rc_01;
public GameObject[]	 st06_rc_02;
public SpriteController st06_read;
public GameObject[]	 st06_poster;
public GameObject	 st06_set_tape;
public GameObject	 st06_set_poster;
public GameObject[]	 st06_planet_star;
public GameObject[]	 st06_diary;
public GameObject[]	 sc04_lock;
public GameObject[]	 st06_light_off;
public GameObject	 st06_use_key;

	/// <summary>
	/// Each of these examine flags starts at 0 and is set to 1 on the first tap of its object. The
	/// examine text therefore plays only once per stage load.
	/// </summary>
	private int			check_door;
	private int			check_planet;
	private int			check_input_star;
	private int			check_toy;
	/// <summary>
	/// event_rc guards the lever event. It becomes 1 when the RC run starts, so the success branch
	/// can fire only once.
	/// </summary>
	private int			event_rc;
	private int			read_diary;

public GameObject	 st06_battery;
public GameObject	 st06_tape;
public GameObject	 st06_cutter;
public GameObject	 st06_controller;
public GameObject[]	 st06_sword;
public GameObject	 st06_key;
public GameObject[]	 st06_side_open;
public GameObject[]	 st06_lever;
public GameObject	 st06_input_obj;
public St06_Input	 st06_input;
public GameObject[]	 st06_input_btns;

	protected override void Awake()
	{
		// ui.tool is read only after base.Awake has run.
		base.Awake();

		top_fade	  = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade	  = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		// Both bars start from 0, the same value Start fades them to, before being shown.
		top_fade.Init(0);
		bottom_fade.Init(0);
	}

	//================================================================
	// [Start]ゲーム開始時に実行する処理です
	//================================================================
	protected override IEnumerator Start()
	{
		// The base start-up finishes before music, lighting and fades begin.
		yield return StartCoroutine(base.Start());

		//BGM再生
		AudioController.PlayMusic("stage");

		//ライト消灯状態でスタート
		Sc05_Light(false, false);

		//ステージ開始演出
		yield return StartCoroutine(ui.top_fade.FadeOut(2, 1));
		// The bars are switched on only after the full-screen fade ends. Both fade in over 1
		// second, so waiting on the bottom one covers the top one as well.
		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);
		StartCoroutine(top_fade.FadeIn(1, 0));
		yield return StartCoroutine(bottom_fade.FadeIn(1, 0));

		//広告表示
		AdsBanner(true);

		//スクリーンモードOFF
		ScreenActive(true);

		//会話表示開始
		UpscreenShow("TextUp", "upscreen");
		// The intro text is open at this point. The first back press in BackBtnAction sets
		// intro_flg to 1.
		TextShow("Intro", 0);

		//表情・ポーズ制御
		FaceControll("f_iraira");
		BodyControll("b_0");
	}

	//================================================================
	// [StageUpdate]ゲーム開始中に実行する処理です
	//================================================================
	protected override void StageUpdate()
	{
		base.StageUpdate();
	}

	//================================================================
	// [Gimmic]ステージギミック処理です
	//================================================================
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic(obj3d, obj2d);
		//3Dギミックの処理

		string obj3d_name = string.Empty;
		string obj2d_name = string.Empty;

		if (obj3d != null) {

			obj3d_name = obj3d.name;
			// Scene object names must match these strings exactly. Any other name, including names
			// for 2D-only objects, reaches default and does nothing.
			switch (obj3d_name) {
				//主に3D空間内移動用、実行しても処理は飛ばす
				case ("Move"): break;

				case ("St06_Side_Close"):
				TextClose();
				St06_Side_Open(true);
				break;

				//ラーメンの宇宙土台ON
				case ("Sc05_Switch_On"):
				// Sc05_Switch_On hides every planet star, and Sc05_Switch_Off shows them all
				// again.
				for (int i = 0; i < st06_planet_star.Length ; i++) { st06_planet_star[i].SetActive(false); }
				break;

				//ラーメンの宇宙土台OFF
				case ("Sc05_Switch_Off"):
				for (int i = 0; i < st06_planet_star.Length ; i++) { st06_planet_star[i].SetActive(true); }
				break;

				//宇宙モード照明ON
				case ("Sc05_Button_On") :
				// While the light_off objects are shown, the controller's collider is off so it
				// cannot be tapped. UsePoster also checks st06_light_off[0] and refuses in this
				// state.
				st06_light_off[0].SetActive(true);
				st06_light_off[1].SetActive(true);
				st06_controller.GetComponent<Collider>().enabled = false;
				break;

				//宇宙モード照明OFF
				case ("Sc05_Button_Off") :
				st06_light_off[0].SetActive(false);
				st06_light_off[1].SetActive(false);
				st06_controller.GetComponent<Collider>().enabled = true;
				break;

				//オブジェクト調査
				case ("Sc05_Move") :
				if (check_door == 0) { check_door = 1;
				TextShow("Event_01",  0);}
				break;

				//オブジェクト調査
				case ("Sc05_Planet") :
				if (check_planet == 0) { check_planet = 1;
				TextShow("Event_01", 10);}
				break;

				//アイテム440電池を取る
				case("St06_Battery") : GetBattery(); break;

				//アイテム441カセットテープを取る
				case("St06_Tape"): GetTape(); break;

				//アイテム440を使う：イレギュラー
				case("St06_Set_Battery"): UseBattery(); break;

				//レバー状態確認
				case("St06_Lever_Off"):
				// Success needs the lamp that SetBattery turned on and needs event_rc still at 0.
				// Any other pull runs the failed animation, including every pull after a success.
				if (st06_set_lamp.activeSelf && event_rc == 0) { event_rc = 1;
				StartCoroutine(MoveRC_01());
				}else{
				StartCoroutine(MoveRC_Faild());
				}
				break;

				//ポスターを表示
				case("St06_Poster_Front"): StartCoroutine(OpenPoster()); break;
				
				//ポスター裏1を非表示にする
				case("St06_Poster_Back"):
				// Closing the poster back shows st06_poster[0] again and hides st06_poster[1].
				TextClose();
				AudioController.Play("page_02");
				st06_poster[0].SetActive(true);
				st06_poster[1].SetActive(false);
				break;

				//アイテム442カッターを取る
				case("St06_Cutter"): GetCutter(); break;

				//アイテム442を使う：イレギュラー
				case("St06_Up_Controller"): UseCutter(); break;

				//アイテム441を使う：イレギュラー
				case("St06_Set_Tape"): UseTape(); break;

				//アイテム443を使う：イレギュラー
				case("St06_Set_Poster"): UsePoster(); break;

				//調査本体
				case("St06_Input_Star"):
				if (check_input_star == 0) { check_input_star = 1;
				TextShow("Stage", 14);}
				break;

				//電話機を閉じる
				case ("St06_Input"):
				TextClose();
				break;

				//オモチャ置き場
				case("St06_Toy"):
				if (check_toy == 0) { check_toy = 1;
				TextShow("Stage", 16);}
				break;

				//アイテム444木刀を取る
				case("St06_Sword"): GetSword(); break;

				//コルクボードを見る
				case("Sc05_Trunk_Close"):
				if (read_diary == 0) { read_diary = 1;
				TextShow("Event_01", 20);}
				break;

				//アイテム442を使う
				case("St06_RC_0201"):
				UseRC();
				break;

				//アイテム444を使う
				case("Sc04_Up_Step_01"):
				UseDriver();
				break;

				//アイテム445鍵を取る
				case("St06_Key"): GetKey(); break;

				//アイテム445を使う
				case("St06_Gum"): UseToy(); break;

				//アイテム446を使う
				case("St06_Use_Key"): UseKey(); break;

				//アイテム446を使う：イレギュラー
				case("St07_Key"): UseSome(); break;

				//主にオプションを開く
				default :
				break;
			}
		}

		// The 2D name switch has no cases, so 2D taps only reach base.Gimmic.
		if (obj2d != null) {
			obj2d_name = obj2d.name;
			switch (obj2d_name) {
				default :
				break;
			}
		}
	}

	//テキストボタン処理
	public override void TapBtnAction()
	{
		base.TapBtnAction();
		// Tags are handled in list order, and more than one tag can act on a single tap. The list
		// is cleared afterwards so the same tags cannot run again on the next tap.
		for (int i = 0; i < text_gimmic.Count ; i++) {
			switch (text_gimmic[i]) {
				//ギミックID-1
				case ("gum_on"): st06_gum.GetComponent<Collider>().enabled = true;
				break;

				//ギミックID-1
				case ("planet_on"):
				st06_battery.GetComponent<Collider>().enabled = true;
				up_screen.sc05_planet[1].GetComponent<Collider>().enabled = true;
				break;

				//ギミックID-1
				case ("page_read"): StartCoroutine(ReadDiary()); break;

				//ギミックID-1
				case ("page_02"): AudioController.Play("page_01"); st06_read.ChangeNum(1); break;
				case ("page_03"): AudioController.Play("page_01"); st06_read.ChangeNum(2); break;
				case ("page_04"): AudioController.Play("page_01"); st06_read.ChangeNum(3); break;
				case ("page_05"): AudioController.Play("page_01"); st06_read.ChangeNum(4); break;
				case ("page_06"): AudioController.Play("page_01"); st06_read.ChangeNum(5); break;
				case ("page_end"): UpscreenChange("TextUp", "upscreen"); break;

				case ("up_diary"): AudioController.Play("page_01");
				UpscreenChange("Sc05_Diary", "upscreen");
				Sc05_Diary_Open(true, false);
				break;

				//ギミックID-1
				case ("change_diary"): UpscreenChange("Sc05_Diary", "upscreen"); break;
				// The get_toy tag hands out the same two items as GetItems, but it changes the
				// upscreen instead of closing and reopening it.
				case ("get_toy"): AnotherGetItems(); break;

				//ギミックID-1
				default :
				break;
			}
		}
		text_gimmic.Clear();
	}

	//テキスト裏ボタン処理
	public override void BackBtnAction()
	{
		base.BackBtnAction();

		// clear_flg is set to 1 only by ClearEvent. The first back press after that moves it to 2
		// and starts StageClear, so StageClear runs only once.
		if (intro_flg == 0) {
			intro_flg = 1;
		}else if (clear_flg == 1) {
			clear_flg = 2;
			StartCoroutine(StageClear());
		}
	}

	//================================================================
	// [LocationEvent]マップ切替時に呼び出される処理です：イレギュラー
	//================================================================
	public override void LocationEvent (int screen_num)
	{
		base.LocationEvent(screen_num);

		//シーン０１から切り替わる時
		switch (screen_num) {

			//シーン５へ移動
			case (0) :

			break;

			//シーン８へ移動
			case (1) :

			break;
		}
	}

	//================================================================
	// [アイテム]アイテム使用イベント
	//================================================================
	//================================================================

	//アイテムを取る

	public void GetBattery()
	{
		// Every Get method follows the same order. It hides the scene object, adds the item,
		// replaces the upscreen with the item picture, then shows that item's text.
		st06_battery.SetActive(false);
		ItemGet("item_battery_01");
		UpscreenClose();
		UpscreenShow("item_battery_01", "item");
		TextShow("Item", 0);
	}
	public void GetTape()
	{
		st06_tape.SetActive(false);
		ItemGet("item_tape_01");
		UpscreenClose();
		UpscreenShow("item_tape_01", "item");
		TextShow("Item", 2);
	}
	public void GetItems()
	{
		ItemGet("item_rc_01", false);
		ItemGet("item_poster_01");
		UpscreenClose();
		UpscreenShow("St06_Items", "item");
		TextShow("Item", 16);
	}
	public void AnotherGetItems()
	{
		ItemGet("item_rc_01", false);
		ItemGet("item_poster_01");
		UpscreenChange("St06_Items", "upscreen");
	}
	public void GetCutter()
	{
		st06_cutter.SetActive(false);
		// Picking up the cutter also makes st06_poster[0] tappable.
		st06_poster[0].GetComponent<Collider>().enabled = true;
		ItemGet("item_cutter_01");
		UpscreenClose();
		UpscreenShow("item_cutter_01", "item");
		TextShow("Item", 22);
	}
	public void GetController()
	{
		// GetController is reached through UseCutter, not by tapping the controller directly.
		st06_controller.SetActive(false);
		ItemGet("item_controller_01");
		UpscreenClose();
		UpscreenShow("item_controller_01", "item");
		TextShow("Item", 8);
	}
	public void GetSword()
	{
		st06_sword[0].SetActive(false);
		st06_sword[1].SetActive(false);
		ItemGet("item_toy_01");
		UpscreenClose();
		UpscreenShow("item_toy_01", "item");
		TextShow("Item", 10);
	}
	public void GetDriver()
	{
		ItemGet("item_driver_01");
		UpscreenClose();
		UpscreenShow("item_driver_01", "item");
		TextShow("Item", 12);
	}
	public void GetKey()
	{
		st06_key.SetActive(false);
		ItemGet("item_key_02");
		UpscreenClose();
		UpscreenShow("item_key_02", "item");
		TextShow("Item", 14);
	}

//アイテムを使用

public void UseSome()
{
	// The player gets text 12 when holding either the toy or the driver, and text 10 otherwise.
	if (item.item_state.Contains("item_toy_01") || item.item_state.Contains("item_driver_01")) {
		TextShow("Common_02", 12);
		}else{
		TextShow("Common_02", 10);
		}
}

	public void UseBattery(){
	// Every Use method checks item_state first. When the item is held, it is consumed with ItemUse
	// before its event starts. Otherwise a hint line is shown.
	if (item.item_state.Contains("item_battery_01")) {
	ItemUse("item_battery_01");
	StartCoroutine(SetBattery());
	}else{
	TextShow("Stage", 0);
	}
	}
	public void UseCutter(){
	if (item.item_state.Contains("item_cutter_01")) {
	ItemUse("item_cutter_01");
	GetController();
	}else{
	TextShow("Stage", 6);
	}
	}
	public void UseTape(){
	if (item.item_state.Contains("item_tape_01")) {
	TextClose();
	ItemUse("item_tape_01");
	AudioController.Play("tape_01");
	// Turning the collider off and the renderer on marks the tape as placed. UsePoster reads that
	// renderer, so the poster can only be hung after this step.
	st06_set_tape.GetComponent<Collider>().enabled = false;
	st06_set_tape.GetComponent<SpriteRenderer>().enabled = true;
	}else if (item.item_state.Contains("item_poster_02")) {
	TextShow("Stage", 8);
	}
	}
	public void UsePoster(){
	// Checks run in this order: darkness, then poster plus placed tape, then poster alone (text
	// 10), then nothing held (text 12). For example, holding item_poster_02 in the lit room with
	// no tape placed gives text 10.
	if (st06_light_off[0].activeSelf) {
	TextShow("Stage", 30);
	}else if (item.item_state.Contains("item_poster_02") && st06_set_tape.GetComponent<SpriteRenderer>().enabled) {
	ItemUse("item_poster_02");
	TextClose();
	AudioController.Play("page_01");
	screen.sc05_poster.SetActive(true);
	up_screen.sc05_poster.SetActive(true);
	st06_set_poster.SetActive(false);
	}else if (item.item_state.Contains("item_poster_02")) {
	TextShow("Stage", 10);
	}else{
	TextShow("Stage", 12);
	}
	}
	public void UseRC(){
	// Both the car and the controller must be held, and both are consumed before MoveRC_02 hands
	// over the driver.
	if (item.item_state.Contains("item_rc_01") && item.ItemHaving("item_controller_01")) {
	ItemUse("item_rc_01");
	ItemUse("item_controller_01");
	StartCoroutine(MoveRC_02());
	}if (item.item_state.Contains("item_rc_01")) {
	TextShow("Stage", 18);
	}else{
	}
	}
	public void UseDriver(){
	if (item.item_state.Contains("item_driver_01")) {
	ItemUse("item_driver_01");
	StartCoroutine(RemoveScrew());
	}
	}
	/// <summary>
	/// Holding the toy removes the gum. Holding only the key gives text 24, and holding neither
	/// gives text 22.
	/// </summary>
	public void UseToy(){
	if (item.item_state.Contains("item_toy_01")) {
	ItemUse("item_toy_01");
	StartCoroutine(RemoveGum());
	}else if (item.item_state.Contains("item_key_02")) {
	TextShow("Stage", 24);
	}else{
	TextShow("Stage", 22);
	}
	}
	public void UseKey(){
	// Using the key is the last step and starts ClearEvent.
	if (item.item_state.Contains("item_key_02")) {
	ItemUse("item_key_02");
	StartCoroutine(ClearEvent());
	}else{
	TextShow("Stage", 28);
	}
	}

	//================================================================
	//プレゼンカレンダーの入力イベント
	//================================================================
	public void InputAction01(int num) { StartCoroutine(InputEvent(num)); }
	/// <summary>
	/// The num passed to InputAction01 indexes st06_input_btns, so it must fall within the array's
	/// bounds.
	/// </summary>
	public void InputClear01()  { StartCoroutine(OpenLockTrunk()); }
	public void InputFaild01()  { StartCoroutine(FaildEvent()); }

	//================================================================
	//プレゼンカレンダーの入力イベント
	//================================================================
	private IEnumerator InputEvent(int num)
	{
		AudioController.Play("input_01");
		// Every button's collider is off during the 0.1 s blink, so no second press lands
		// mid-blink. The digit is passed on only after the colliders are back on.
		for (int i = 0; i < st06_input_btns.Length; i++) {
		st06_input_btns[i].GetComponent<Collider>().enabled = false;
		}
		st06_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(0.1f);
		st06_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
		for (int i = 0; i < st06_input_btns.Length; i++) {
		st06_input_btns[i].GetComponent<Collider>().enabled = true;
		}
		st06_input.TenkeyInput(num);
	}
	private IEnumerator FaildEvent()
	{
		EventMode(true);
		yield return new WaitForSeconds(1.0f);
		EventMode(false);
		st06_input.TenkeyReset();
		TextShow("Common_01", 2);
	}

	//================================================================
	//スクリーン演出
	//================================================================
	//扉開閉
	public void St06_Side_Open(bool open, bool sound = true)
	{
		// The two objects are alternate states: open shows [0] and hides [1], and false does the
		// reverse. Pass sound false to switch them silently.
		if (sound) { AudioController.Play("open_06"); }
		st06_side_open[0].SetActive(open);
		st06_side_open[1].SetActive(!open);
	}
	public void St06_Lever(bool open, bool sound = true)
	{
		if (sound) { AudioController.Play("switch_02"); }
		// The lever uses the same two-object swap, with [0] as the pulled state.
		st06_lever[0].SetActive(open);
		st06_lever[1].SetActive(!open);
	}
	//================================================================
	//書籍台電源入
	private IEnumerator SetBattery()
	{
		EventMode(true);
		// The battery slot's collider is turned off first so it cannot be tapped again during the
		// sequence.
		st06_set_battery.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(0.5f);

		AudioController.Play("put_02");
		st06_set_battery.GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(1.0f);

		AudioController.Play("open_06");
		St06_Side_Open(false);
		// Once closed, the [1] state's collider stays off, so that side cannot be reopened with a
		// tap.
		st06_side_open[1].GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(1.0f);

		AudioController.Play("input_02");
		st06_set_lamp.SetActive(true);
		EventMode(false);
		TextShow("Stage", 2);
	}
	//宇宙号失敗
	private IEnumerator MoveRC_Faild()
	{
		EventMode(true);
		St06_Lever(true);
		// The lever is shown pulled for 1 second and then reset. The battery slot is untappable
		// during that time and tappable again afterwards.
		st06_set_battery.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(1.0f);

		St06_Lever(false);
		EventMode(false);
		TextShow("Stage", 4);
		st06_set_battery.GetComponent<Collider>().enabled = true;
	}
	//宇宙号成功
	private IEnumerator MoveRC_01()
	{
		// Input is locked for the RC run: 1 second of lever, 0.5 seconds, then 2 seconds of car
		// animation before the text and screen shake.
		EventMode(true);
		St06_Lever(true);
		yield return new WaitForSeconds(1.0f);

		//演出
		UpscreenChange("St06_Move_01", "upscreen");
		yield return new WaitForSeconds(0.5f);
		st06_rc_01.SetActive(true);
		AudioController.Play("car_02");
		yield return new WaitForSeconds(2.0f);

		//クリア処理
		EventMode(false);
		TextShow("Item", 16);
		// The action button is hidden and the music stopped for the 2 seconds of shake, then both
		// are restored.
		ui.tool.action.obj.SetActive(false);
		AudioController.Play("punch_01");
		AudioController.StopMusic();
		// Each tween is reset before PlayForward so that it replays from its start every time.
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(2.0f);
		//再生ボタン
		AudioController.PlayMusic("stage");
		ui.tool.action.obj.SetActive(true);
	}
	//ポスターを開く
	private IEnumerator OpenPoster()
	{
		// Opening the poster swaps item_poster_01 for item_poster_02. UseTape and UsePoster check
		// for the second item.
		ItemUse("item_poster_01");
		ItemGet("item_poster_02", false);
		EventMode(true);
		AudioController.Play("page_01");
		UpscreenChange("item_poster_02", "upscreen");
		yield return new WaitForSeconds(1.0f);

		//会話へ以降する
		EventMode(false);
		UpscreenClose();
		UpscreenShow("TextUp", "upscreen");
		TextShow("Item_01", 0);
		BodyControll("b_1");
		FaceControll("f_normal");
	}
	//日記を開く
	private IEnumerator OpenLockTrunk()
	{
		// A correct code plays the unlock sound. It then hides the input panel and makes the open
		// trunk tappable.
		EventMode(true);
		AudioController.Play("unlock_01");
		yield return new WaitForSeconds(1.0f);

		//会話へ以降する
		EventMode(false);
		UpscreenClose();
		UpscreenShow("Sc05_Trunk", "upscreen");
		TextShow("Common_01", 0);
		st06_input_obj.SetActive(false);
		up_screen.sc05_trunk_open[1].GetComponent<Collider>().enabled = true;
	}
	//ドライバー入手
	private IEnumerator MoveRC_02()
	{
		// The car is shown at [0] with its collider off, then driven by its TweenPosition. After
		// the second car appears, both are hidden and the driver is given.
		EventMode(true);
		AudioController.Play("put_01");
		st06_rc_02[0].GetComponent<SpriteRenderer>().enabled = true;
		st06_rc_02[0].GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(0.5f);

		st06_rc_02[0].GetComponent<TweenPosition>().PlayForward();
		AudioController.Play("car_02");
		yield return new WaitForSeconds(2.0f);

		AudioController.Play("car_02");
		st06_rc_02[1].SetActive(true);
		yield return new WaitForSeconds(2.0f);

		//会話へ以降する
		EventMode(false);
		GetDriver();
		st06_rc_02[0].SetActive(false);
		st06_rc_02[1].SetActive(false);
	}
	//ネジを外す
	private IEnumerator RemoveScrew()
	{
		// Steps run in order with waits between them: 2 s of driver sound, lock [0] removed, 1 s,
		// lock [1] removed, 1 s, upscreen closed, 1 s, then the step object swaps from [0] to [1].
		EventMode(true);
		AudioController.Play("driver_01");
		yield return new WaitForSeconds(2.0f);

		sc04_lock[0].SetActive(false);
		yield return new WaitForSeconds(1.0f);
		sc04_lock[1].SetActive(false);
		AudioController.Play("put_01");
		yield return new WaitForSeconds(1.0f);
		UpscreenClose();
		EventMode(true);
		yield return new WaitForSeconds(1.0f);
		AudioController.Play("put_01");
		screen.sc04_step[0].SetActive(false);
		screen.sc04_step[1].SetActive(true);

		EventMode(false);
		UpscreenShow("TextUp", "soundoff");
		TextShow("Stage", 20);
	}
	//ガムを剥がす
	private IEnumerator RemoveGum()
	{
		// The dialogue is closed and one frame passes before the event lock starts.
		TextClose();
		yield return null;

		EventMode(true);

		AudioController.Play("gum_01");
		st06_gum.GetComponent<Collider>().enabled = false;
		// The gum's TweenAlpha plays during the 2-second wait. The gum is deactivated only
		// afterwards, when the key spot appears.
		st06_gum.GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(2.0f);

		EventMode(false);

		TextShow("Stage", 26);
		st06_gum.SetActive(false);
		// Activating st06_use_key exposes the object whose taps reach UseKey.
		st06_use_key.SetActive(true);
	}

	//ステージクリア演出
	private IEnumerator ClearEvent()
	{
		//ステージクリア！
		clear_flg				= 1;
		// Both tool bars are locked for the clear sequence. Only the bottom one is released, after
		// it fades back in.
		btn.top_limiter			= true;
		btn.bottom_limiter		= true;

		//台詞閉じる
		ScreenActive(false);

		//ＢＧＭを止める
		AudioController.StopMusic(1.5f);

		//スタートメニューに移行する
		StartCoroutine(top_fade.FadeOut(1.5f, 1));
		// Both bars fade out over 1.5 seconds together, and waiting on the bottom one covers both.
		yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1));

		AudioController.Play("unlock_02");

		yield return new WaitForSeconds(1.0f);

		// The 0.01 s fade brings the bottom bar back almost at once, so the clear dialogue can be
		// advanced.
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0));

		btn.bottom_limiter		= false;

		UpscreenClose();
		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 0);


		// These two calls set the final expression and pose for the clear text.
		FaceControll("f_kanashi");
		BodyControll("b_2");
	}
	private IEnumerator ReadDiary()
	{
		// One frame passes before the diary view is built.
		yield return null;

		// This enables the second diary object and swaps the st06_diary states. It then opens the
		// St06_Read view, whose pages the page_02 to page_06 tags flip, ending with page_end.
		up_screen.sc05_diary[1].GetComponent<Collider>().enabled = true;
		st06_diary[0].SetActive(true);
		st06_diary[1].SetActive(false);
		AudioController.Play("page_01");
		UpscreenClose();
		UpscreenShow("St06_Read", "soundoff");
		TextShow("Diary", 0);
	}
}
