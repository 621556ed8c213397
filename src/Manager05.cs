/*
 * Runs one stage of a room-escape puzzle. The player taps scene objects (handled in Gimmic by
 * object name) and triggers tagged actions (handled in TapBtnAction by string tag). Picking up
 * items uses ItemGet and spending them uses ItemUse; branches check item.item_state, three check
 * counters and which objects are active, so the order in which wood, match, pen and slippers are
 * collected decides what text and events run. Timed sequences run as coroutines between
 * EventMode(true) and EventMode(false). Two code-entry devices receive digits through the
 * InputAction methods, and the public InputClear and InputFaild methods finish each attempt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager05 : GameManager
{
	// フェード
	private UI_Fade top_fade;
	private UI_Fade bottom_fade;

	// 1号室2F
	public GameObject[] st05_cola;
	/// <summary>
	/// FireOn hides st05_set_wood and shows st05_fire_wood and st05_smoke; the smoke being active
	/// is what the Sc01_Window_Close case in Gimmic checks.
	/// </summary>
	public GameObject st05_fire_wood;
	public GameObject st05_set_wood;
	public GameObject st05_shimi;
	public GameObject st05_smoke;
	public GameObject st05_window;
	public GameObject st05_ghost;

	// ギミックのチェック数
	private int wall_check = 0;
	/// <summary>
	/// These counters, wall_check above included, only ever move from 0 to 1 in this class, so the
	/// narration each one gates plays at most once.
	/// </summary>
	private int window_check = 0;
	private int cola_check = 0;

	// マッチ
	public GameObject[] st05_match;

	// 木材
	public GameObject st05_wood;

	// ペン
	public GameObject st05_pen;

	// スリッパ
	public GameObject st05_slippers;

	// ウインドウ(左右)
	public GameObject[] st05_window_open;

	// 解錠装置
	public GameObject st05_input_obj_01;
	public St05_Input_01 st05_input_01;
	/// <summary>
	/// Holds the pending CheckInvoke coroutine so the next keypress can stop it and restart the
	/// delay; it is null until the first keypress.
	/// </summary>
	private IEnumerator invoke_check;

	// 開錠装置
	public GameObject st05_input_obj_02;
	public St05_Input_02 st05_input_02;
	public GameObject st05_input_check_02;

	// スクリーン設定
	protected override void Awake()
	{
		base.Awake();

		// フェード
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
		top_fade.Init(0);
		bottom_fade.Init(0);
	}

	// 初期処理
	protected override IEnumerator Start()
	{
		// Waits for the base start coroutine to finish before any of this stage's own setup runs.
		yield return StartCoroutine(base.Start());

		// BGM設定
		AudioController.PlayMusic("stage");

		// 電気を消す
		Sc05_Light(false, false);

		// フェードイン処理
		yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1.0f));

		// UIを表示
		ui.tool.top.obj.SetActive(true);
		ui.tool.bottom.obj.SetActive(true);

		// フェードを触る
		StartCoroutine(top_fade.FadeIn(1, 0));
		// Both fades get the same arguments, so waiting on the bottom one alone is taken as
		// waiting for both.
		yield return StartCoroutine(bottom_fade.FadeIn(1, 0));

		// 広告表示
		AdsBanner(true);

		// 画面有効化
		ScreenActive(true);

		// テキスト表示
		UpscreenShow("TextUp", "upscreen");
		TextShow("Intro", 0);

		// ナレの表示
		FaceControll("f_iraira");
		BodyControll("b_0");
	}

	// 更新処理
	protected override void StageUpdate()
	{
		base.StageUpdate();
	}

	// ギミック処理
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		// 基底処理
		base.Gimmic(obj3d, obj2d);

		// 名前記録用
		string name3d = string.Empty;
		string name2d = string.Empty;

		// 3Dオブジェクトが触られたかどうか
		if (obj3d != null)
		{
			name3d = obj3d.name;
			// Matches the tapped 3D object's name exactly; names outside these cases fall to
			// default and do nothing here.
			switch (name3d)
			{
				case "Move":

					break;

				case "St05_Window_Open":

					// ウインドウを開ける
					St05_Window_Open(false);
					break;

				case "St05_Window_Close":

					// ウインドウを閉める
					TextClose();
					St05_Window_Open(true);
					break;

				case "St05_Cola":

					// コーラをどける
					st05_cola[0].SetActive(false);
					st05_cola[1].SetActive(false);

					// テキスト表示
					UpscreenShow("TextUp", "upscreen");
					TextShow("Event_01", 0);

					// ナレの表示
					BodyControll("b_0");
					FaceControll("f_warau2");
					break;

				case "St05_Match":

					// マッチ起動
					GetMatch();
					break;

				// 枝を手にい入れる
				case "St05_Wood":

					// 取得
					GetWood();
					break;

				case "St05_Set_Wood":

					// 薪を置く
					UseItems();
					// The side view and the overhead firewood spot both call UseItems, so placing
					// and lighting work from either view.
					break;

				// 上から覗いた時の薪をおく
				case "St05_Up_FireWood":

					// 薪を置く
					UseItems();
					break;

				case "St05_FireWood":

					// 正解ストーリーに進める
					if (wall_check == 0)
					{
						// The window case also sets wall_check, so once the window has been closed
						// after the fire, this Stage 6 line no longer shows.
						wall_check = 1;

						// ナレ表示
						TextShow("Stage", 6);
					}
					break;

				case "Sc01_Window_Close":

					// 正解ストーリーの場合
					if (st05_smoke.activeSelf == true && window_check == 0)
					{
						// Needs st05_smoke active, which in this class only FireOn sets, so
						// closing the window before the fire is lit does nothing; window_check
						// stops this from running twice.
						window_check = 1;
						wall_check = 1;

						// 正解ストーリー
						st05_window.SetActive(true);

						// テキスト表示
						TextShow("Stage", 8);
					}
					break;

				case "St05_Pen":

					// ペンを手に入れる
					UpscreenClose();
					UpscreenShow("TextUp", "upscreen");

					TextShow("Item_01", 0);
					BodyControll("b_0");
					FaceControll("f_normal");
					break;

				case "Sc01_Memo_01":

					// 使う
					UsePen();
					break;

				case "St05_Slippers":

					// スリッパを手に入れる
					GetSlippers();
					break;

				// 赤ベット マットレス下
				case "St05_Move_02":

					// スリッパを使う
					UseSlippers();
					break;

				// 解錠装置
				case "St05_Input_01":
					// Tapping either device only closes the text; digits are entered through
					// InputAction01 and InputAction02.
					TextClose();
					break;

				// 暗証装置
				case "St05_Input_02":
					TextClose();
					break;

				// 鍵を使おうとする
				case "St07_Key":

					// ペンを持っているか
					UseSome();
					break;

				// スリッパを上げようとする
				case "Sc02_Up_Stair":

					// スリッパ使用
					UseSlippers2();
					break;

				case "St05_Hint":

					// コーラ振り
					if (cola_check == 0)
					{
						// The first tap shows the Stage 12 hint; every later tap only closes the
						// text.
						cola_check = 1;

						// テキスト表示
						TextShow("Stage", 12);
					}
					else
					{
						// 解除候補を外す
						TextClose();
					}
					break;

				default:
					break;
			}
		}

		// 2Dオブジェクトが触られたかどうか
		if (obj2d != null)
		{
			name2d = obj2d.name;
			// The only 2D case is default, so 2D taps do nothing beyond the base call.
			switch (name2d)
			{
				default:
					break;
			}
		}
	}

	// 3Dタップ処理
	public override void TapBtnAction()
	{
		// 基底処理
		base.TapBtnAction();

		// ギミックリストの数だけ回す
		for (int i = 0; i < text_gimmic.Count; i++)
		{
			// Tags run in list order, and the list is cleared after the loop so each queued tag
			// fires once per tap.
			switch (text_gimmic[i])
			{
				case "up_cola":

					// コーラを上げる
					UpscreenChange("St05_Cola_Splash_01", "upscreen");
					break;

				case "cola_splash":

					// コーラ分裂
					StartCoroutine(SplashCola());
					break;

				case "get_cola":

					// コーラ手に入れる
					GetCola();
					break;

				case "get_pen":

					// ペンを手に入れる
					GetPen();
					break;

				case "up_door":

					// ドアを上げる
					UpscreenChange("St05_Door", "upscreen");
					break;

				// イベントクリア02
				case "event_02":

					// クリア演出
					StartCoroutine(ClearEvent02());
					break;

				// イベントクリア03
				case "event_03":

					// クリア演出
					StartCoroutine(ClearEvent03());
					break;

				case "bell_sound":

					// ベル音再生
					AudioController.Play("bell_01");
					break;

				default:
					break;
			}
		}

		// 直前に触ったオブジェクトクリア
		text_gimmic.Clear();
	}

	// バック処理
	public override void BackBtnAction()
	{
		// 基底処理
		base.BackBtnAction();

		// クリアフラグ
		if (intro_flg == 0)
		{
			// The first back press only marks the intro as seen. After ClearEvent03 sets clear_flg
			// to 1, the next press moves it to 2 and starts StageClear; later presses find 2 and
			// do not start it again.
			intro_flg = 1;
		}
		else if (clear_flg == 1)
		{
			clear_flg = 2;

			// クリア
			StartCoroutine(StageClear());
		}

		// ウインドウ戻し
		if (st05_window_open[0].activeSelf == true)
		{
			// Switches st05_window_open[0] off and [1] on, without the sound.
			St05_Window_Open(false, false);
		}
	}

	// スクロール中イベント //
	public override void LocationEvent(int screen_num)
	{
		// 基底処理
		base.LocationEvent(screen_num);

		// 初期の名前と一致しない場合
		if (screen_num != 2)
		{
			switch (screen_num)
			{
				case 3:
					break;

				default:
					break;
			}
		}
	}

	// コーラを手に入れる
	public void GetCola()
	{
		// マッチにタップ判定付ける
		st05_match[1].GetComponent<Collider>().enabled = true;

		// アイテム取得
		ItemGet("item_cola_01");

		// 上に表示
		UpscreenChange("item_cola_01", "upscreen");
	}

	// マッチを手に入れる
	public void GetMatch()
	{
		// マッチを取る
		st05_match[0].SetActive(false);
		st05_match[1].SetActive(false);

		// アイテム取得
		ItemGet("item_match_01");

		// アイテム表示
		UpscreenClose();

		// テキスト表示
		UpscreenShow("item_match_01", "item");
		TextShow("Item", 0);
	}

	// 木材を手に入れる
	public void GetWood()
	{
		// 木材を取る
		st05_wood.SetActive(false);

		// アイテム取得
		ItemGet("item_wood_01");

		// アイテム表示
		UpscreenClose();

		// テキスト表示
		UpscreenShow("item_wood_01", "item");
		TextShow("Item", 2);
	}

	// ペンを手に入れる
	public void GetPen()
	{
		// ペンを取る
		st05_pen.SetActive(false);

		// アイテム取得
		ItemGet("item_pen_03");

		// ペンを上に表示
		UpscreenChange("item_pen_03", "upscreen");
	}

	// 紙を手に入れる
	public void GetPaper()
	{
		// 黒くなった紙を取る
		screen.sc01_memo[0].SetActive(false);
		// The memo is hidden on both the main screen and the overhead screen so the taken paper
		// disappears from both views.
		screen.sc01_memo[1].SetActive(false);
		up_screen.sc01_memo[0].SetActive(false);
		up_screen.sc01_memo[1].SetActive(false);

		// アイテム取得
		ItemGet("item_paper_04");

		// アイテム表示
		UpscreenClose();

		// アイテム名表示
		// テキスト表示
		UpscreenShow("item_paper_04", "item");
		TextShow("Item", 4);
	}

	// スリッパを手に入れる
	public void GetSlippers()
	{
		// スリッパを取る
		st05_slippers.SetActive(false);

		// アイテム取得
		ItemGet("item_slippers_01");

		// アイテム表示
		UpscreenClose();

		// アイテム名表示
		// テキスト表示
		UpscreenShow("item_slippers_01", "item");
		TextShow("Item", 6);
	}

	// アイテムを使用する
	public void UseItems()
	{
		// Branch order matters. Holding wood always takes the first branch, so the match branch is
		// only reached when item_wood_01 is not in item_state and the overhead wood is active.
		// Holding a match without placed wood gives Stage 2, placed wood without a match gives
		// Stage 16, and neither gives Stage 0.
		if (item.item_state.Contains("item_wood_01"))
		{
			// 木材を持っている場合
			AudioController.Play("put_01");

			// 薪を置いて
			ItemUse("item_wood_01");
			TextClose();
			up_screen.sc01_wood.SetActive(true);
		}
		else if (up_screen.sc01_wood.activeSelf == true && item.item_state.Contains("item_match_01"))
		{
			// 薪の上にマッチを置いた
			ItemUse("item_match_01");
			StartCoroutine(FireOn());
		}
		else if (item.item_state.Contains("item_match_01"))
		{
			// 木材を持っていない場合
			// ナレ表示
			TextShow("Stage", 2);
		}
		else if (up_screen.sc01_wood.activeSelf == true)
		{
			// 火を付ける
			// ナレ表示
			TextShow("Stage", 16);
		}
		else
		{
			// ナレ表示
			TextShow("Stage", 0);
		}
	}

	// ペンを使用する
	public void UsePen()
	{
		// Without the pen, a tap on the memo does nothing.
		if (item.item_state.Contains("item_pen_03"))
		{
			// ペンを持っている場合
			ItemUse("item_pen_03");
			StartCoroutine(MemoBlack());
		}
	}

	// スリッパを使用する時の処理
	public void UseSlippers()
	{
		// スリッパを持っている場合
		if (item.item_state.Contains("item_slippers_01"))
		{
			// スリッパ使用
			ItemUse("item_slippers_01");

			// クリア演出
			StartCoroutine(ClearEvent());
		}
		else
		{
			// 階段が見えるように
			UpscreenShow("Sc02_Stair", "upscreen");
		}
	}

	// スリッパを使用する時の処理
	public void UseSlippers2()
	{
		// スリッパを持っている場合
		if (item.item_state.Contains("item_slippers_01"))
		{
			// スリッパ使用
			ItemUse("item_slippers_01");

			// スリッパ表示を消す
			UpscreenClose();

			// クリア演出
			StartCoroutine(ClearEvent());
		}
	}

	// ペンを使用する時の処理
	public void UseSome()
	{
		// Only shows text; the pen is checked but not used.
		if (item.item_state.Contains("item_pen_03"))
		{
			// ペンを持っていく場合
			// アイテムを使用した時
			TextShow("Common_02", 12);
		}
		else
		{
			// 持っていない場合
			TextShow("Common_02", 10);
		}
	}

	// 1号室2F
	// アクション時のテキスト
	public void InputAction01(int num)
	{
		// 入力音
		AudioController.Play("input_01");

		// 停止
		if (invoke_check != null) StopCoroutine(invoke_check);
		// Stopping the old wait and starting a new one means the entry is confirmed 0.5 s after
		// the last keypress. For example, keys at 0.0 s and 0.3 s give a single ToggleCheck at 0.8
		// s.
		invoke_check = null;

		// コルーチン起動
		invoke_check = CheckInvoke();

		// 左右タップ禁止
		btn.top_limiter = true;
		// Taps stay blocked while an entry is pending; only InputClear01 and InputFaild01 clear
		// these limits again.
		btn.bottom_limiter = true;

		// 数字を入れる
		st05_input_01.ToggleInput(num);

		// コルーチン起動
		StartCoroutine(invoke_check);
	}

	public void InputClear01()
	{
		// 左右タップ許可
		btn.top_limiter = false;
		btn.bottom_limiter = false;

		// 解錠処理
		StartCoroutine(OpenLockBox01());
	}

	public void InputFaild01()
	{
		// 左右タップ許可
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}

	// コルーチン起動
	private IEnumerator CheckInvoke()
	{
		// The delay that InputAction01 restarts on every keypress; device 01 is confirmed by this
		// timer rather than by a button.
		yield return new WaitForSeconds(0.5f);

		// 数字を確定
		st05_input_01.ToggleCheck();
	}

	// 1号室2F
	// アクション時のテキスト
	public void InputAction02(int num)
	{
		// 入力音
		AudioController.Play("input_01");

		// 数字を入れる
		st05_input_02.ToggleInput(num);
	}

	public void InputClear02()
	{
		// 開錠処理
		StartCoroutine(OpenLockBox02());
	}

	// ミス時の処理
	public void InputFaild02()
	{
		StartCoroutine(InputFaildAction02());
	}

	// チェックボタンを押した時処理
	public void InputCheck02()
	{
		// Device 02 is only checked when this is called, unlike device 01's timer.
		st05_input_02.ToggleCheck();
	}

	// ミス時の処理
	private IEnumerator InputFaildAction02()
	{
		// Plays the button sound, then blocks for 1 s in event mode before the wrong-code text.
		AudioController.Play("btn_menu");

		// イベント演出起動
		EventMode(true);
		yield return new WaitForSeconds(1);
		EventMode(false);

		// 間違った処理
		TextShow("Common_01", 2);
	}

	// ウインドウの開け閉め
	// 1号室1F
	public void St05_Window_Open(bool open, bool sound = true)
	{
		if (sound == true)
		{
			// 開ける
			AudioController.Play("open_03");
		}

		// ウインドウを開く
		st05_window_open[0].SetActive(open);
		// Sets the two objects to opposite states, so one of the pair is active and the other
		// inactive.
		st05_window_open[1].SetActive(!open);
	}

	// コーラ分裂
	private IEnumerator SplashCola()
	{
		// イベント演出起動
		EventMode(true);
		yield return new WaitForSeconds(1);
		EventMode(false);

		// コーラ分裂
		UpscreenChange("St05_Cola_Splash_02", "upscreen");

		// テキスト表示
		TextShow("Event_01", 10);

		// アクションボタン落とす
		ui.tool.action.obj.SetActive(false);

		// 音楽停止
		AudioController.StopMusic();

		// 効果音再生
		AudioController.Play("splash_01");

		// スクリーンショットを隠す
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		// Each TweenPosition is reset before PlayForward so its motion starts again from the
		// beginning every time this runs; ClearEvent03 repeats the same four calls.
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		// The action button stays hidden during this 2 s wait and comes back after the stain
		// appears.
		yield return new WaitForSeconds(2);

		// シミ振るう
		st05_shimi.SetActive(true);

		// ナレの表示
		BodyControll("b_0");
		FaceControll("f_odoroku2");

		// アクションボタン復活
		ui.tool.action.obj.SetActive(true);
	}

	// 解錠装置
	private IEnumerator OpenLockBox01()
	{
		// イベント演出起動
		EventMode(true);

		// 解錠音
		AudioController.Play("unlock_01");

		// The device is hidden and the box collider turned on only after the 1 s event window, so
		// the box cannot be tapped while the unlock plays.
		yield return new WaitForSeconds(1);

		// アニメーション終了
		EventMode(false);

		// 上下画面表示
		UpscreenClose();

		// 箱を見えるように
		UpscreenShow("Sc04_Box", "upscreen");

		// テキスト表示
		TextShow("Common_01", 0);

		// 解錠装置を消す
		st05_input_obj_01.SetActive(false);

		// 箱のトリガーを有効化
		up_screen.sc04_box_open_02[1].GetComponent<Collider>().enabled = true;
	}

	// 薪に火が付きます
	private IEnumerator FireOn()
	{
		// イベント演出起動
		EventMode(true);

		// 火燃やす音
		AudioController.Play("fire_03");

		// Two 1 s steps: the ignition sound, then the swap to burning wood with smoke, then the
		// end of event mode and the Stage 18 line.
		yield return new WaitForSeconds(1);

		// 火が燃えた音
		AudioController.Play("fire_04");

		// 薪を燃やす
		st05_fire_wood.SetActive(true);
		st05_set_wood.SetActive(false);
		st05_smoke.SetActive(true);

		yield return new WaitForSeconds(1);

		// アニメーション終了
		EventMode(false);

		// ナレ
		TextShow("Stage", 18);
	}

	// 紙を黒くする
	private IEnumerator MemoBlack()
	{
		// イベント演出起動
		EventMode(true);

		AudioController.Play("pen_01");

		// Shows the second memo object on the overhead screen for the 2 s event; GetPaper then
		// hides both memo objects on both screens.
		up_screen.sc01_memo[1].SetActive(true);

		yield return new WaitForSeconds(2);

		// アニメーション終了
		EventMode(false);

		// 紙を取る
		GetPaper();
	}

	// 開錠装置
	private IEnumerator OpenLockBox02()
	{
		// イベント演出起動
		EventMode(true);

		// ボタンを押す音
		AudioController.Play("btn_menu");

		// Device 02 plays a button sound and a 0.5 s pause before the same 1 s unlock as device
		// 01, then turns on the collider of sc04_box_open_01 instead.
		yield return new WaitForSeconds(0.5f);

		// 解錠音
		AudioController.Play("unlock_01");

		yield return new WaitForSeconds(1);

		// アニメーション終了
		EventMode(false);

		// 上下画面表示
		UpscreenClose();

		// 箱を見えるように
		UpscreenShow("Sc04_Box", "upscreen");

		// テキスト表示
		TextShow("Common_01", 0);

		// 解錠装置を消す
		st05_input_obj_02.SetActive(false);

		// 箱のトリガーを有効化
		up_screen.sc04_box_open_01[1].GetComponent<Collider>().enabled = true;
	}

	// 1号室1F
	// クリア時のテキスト
	// ストーリー01
	private IEnumerator ClearEvent()
	{
		// 左右タップ禁止
		btn.top_limiter = true;
		// Both tap limits are set, but further down only bottom_limiter is lifted, so top_limiter
		// stays set when this ends.
		btn.bottom_limiter = true;

		// ナレ以外オブジェクト消す
		ScreenActive(false);

		// フェードアウト
		StartCoroutine(top_fade.FadeOut(1.5f, 1));
		yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1));
		// Right after the bottom fade's 1.5 s fade-out, it runs FadeIn(0.01f, 0f); the top fade is
		// not touched again here.
		yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));

		// 左右タップ許可
		btn.bottom_limiter = false;

		// 上下画面消す
		UpscreenClose();

		// テキスト表示
		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 0);

		// ナレの表示
		FaceControll("f_mugon");
		BodyControll("b_0");
	}

	// 1号室1F
	// クリア時のテキスト
	// ストーリー02
	private IEnumerator ClearEvent02()
	{
		// 上下の画面非表示
		UpscreenClose();

		// 画面遷移
		AudioController.Play("btn_move_01_long");
		AudioController.StopMusic(1.5f);

		// The Clear 10 text waits until LocationFade completes; the music fade-out starts before
		// it.
		yield return StartCoroutine(LocationFade(5, 1.0f, true));

		// テキスト表示
		UpscreenShow("TextUp", "upscreen");
		TextShow("Clear", 10);
	}

	// 1号室1F
	// クリア時のテキスト
	// ストーリー03
	private IEnumerator ClearEvent03()
	{
		// クリアフラグ
		clear_flg = 1;
		// Setting clear_flg to 1 makes the next back press start StageClear. The yield null holds
		// the rest of the sequence back by one frame.
		yield return null;

		// 上下の画面非表示
		UpscreenClose();

		// テキスト表示
		UpscreenShow("St05_Ghost", "soundoff");
		TextShow("Clear", 20);

		// アクションボタン落とす
		ui.tool.action.obj.SetActive(false);

		// 効果音再生
		AudioController.Play("ghost_01");

		// ゴースト起動
		st05_ghost.SetActive(true);

		// スクリーンショット消す
		screen.GetComponent<TweenPosition>().ResetToBeginning();
		screen.GetComponent<TweenPosition>().PlayForward();
		up_screen.GetComponent<TweenPosition>().ResetToBeginning();
		up_screen.GetComponent<TweenPosition>().PlayForward();

		// The action button stays hidden while the screen tweens and the ghost run for 2 s.
		yield return new WaitForSeconds(2);

		// アクションボタン復活
		ui.tool.action.obj.SetActive(true);
	}
}
