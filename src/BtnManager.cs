/*
 * Handles the game's UI button presses as a Unity component whose public methods are hooked to
 * buttons. Each handler checks a limiter flag for its button group, plays a sound through
 * AudioController, and forwards the action to the GameManager singleton. Scene changes go through
 * GameManager.SceneMove together with a top_fade fade-in coroutine. After acting, most handlers
 * start a limiter coroutine that blocks their group for a short wait, so extra presses in that
 * window are dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;

public class BtnManager : MonoBehaviour
{

	public bool top_limiter { get; set; } //上部のボタン類の押下を制限します
	public bool bottom_limiter { get; set; } //下部のボタン類の押下を制限します
	public bool system_limiter { get; set; } //システム系のボタン類の押下を制限します
	public bool item_limiter { get; set; } //アイテム系のボタン類の押下を制限します
	/// <summary>
	/// BtnClear sets this flag and nothing in this class clears it, and AllBtnLimiter leaves it
	/// alone, so the clear sound plays only once per instance.
	/// </summary>
	public bool clear_limiter { get; set; } //クリアボタンの押下を制限します（非表示中が対象）

	private string stamp_url = "https://sticker-store.example/sticker"; //スタンプのストアのURL

	//IBOXマークの移動アクション
	public void BtnMoveLeft() {
		if(!bottom_limiter) {
			GameManager.Instance.LocationMove("left");
			// StartCoroutine runs the limiter up to its first yield at once, so bottom_limiter is
			// already true before this method returns and a second press in the same frame is
			// ignored.
			StartCoroutine(BottomButtonLimiter());
		}
	}
	public void BtnMoveRight() {
		if(!bottom_limiter) {
			GameManager.Instance.LocationMove("right");
			StartCoroutine(BottomButtonLimiter());
		}
	}
	public void BtnMoveCenter() {
		if(!bottom_limiter) {
			GameManager.Instance.LocationMove("center");
			StartCoroutine(BottomButtonLimiter());
		}
	}

	//テキスト変更ボタン、バックボタン、テキストスキップの自己アクション
	public void BtnTap() {
		if(!bottom_limiter) {
			AudioController.Play("btn_tap");
			GameManager.Instance.TextChange();
			StartCoroutine(BottomButtonLimiter());
		}
	}
	public void BtnBack() {
		if(!bottom_limiter) {
			AudioController.Play("btn_close");
			GameManager.Instance.UpscreenBack();
			GameManager.Instance.BackBtnAction();
			StartCoroutine(BottomButtonLimiter());
		}
	}
	public void BtnClose() {
		if(!bottom_limiter) {
			AudioController.Play("btn_close");
			GameManager.Instance.BackBtnAction();
			StartCoroutine(BottomButtonLimiter());
		}
	}
	/// <summary>
	/// Skip starts no limiter, so it can fire on every press while bottom_limiter is false.
	/// </summary>
	public void BtnSkip() {
		if(!bottom_limiter) {
			AudioController.Play("btn_tap");
			GameManager.Instance.TextSkip();
		}
	}

	//クリアボタンのアクション
	public void BtnClear() {
		if(!clear_limiter) {
			clear_limiter = true;
			AudioController.Play("btn_clear");
		}

		// system_limiter is set to true here with no timed reset, so only the first press leaves
		// the stage until a limiter coroutine or AllBtnLimiter(false) clears it.
		if(!system_limiter) {
			// Stage number 8 goes to the Result scene behind a 2-second fade, and any other stage
			// calls ShowJoint instead.
			if(GameManager.Instance.stage_num == 8) {
				StartCoroutine(GameManager.Instance.SceneMove("Result", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			}else{
				StartCoroutine(GameManager.Instance.ShowJoint());
			}
			system_limiter = true;
		}
	}

	//アイテムボタンのアクション
	//※引数にはアイテムのゲームオブジェクトが入り、番号はその名称から取得する
	public void BtnItemSelect(GameObject item_box) {
		string item_name = item_box.transform.name;

		// Every non-digit is stripped and the remaining digits are joined, so "item_03" gives "03"
		// and then 3, and "a1b2" gives 12. A name with no digits fails to parse, and TryParse then
		// leaves item_number at 0, not -1.
		Regex regexp = new Regex(@"[^0-9]");
		int item_number = -1;
		int.TryParse(regexp.Replace(item_name, string.Empty), out item_number);

		// The number is parsed before this check, but the item is selected only when both the top
		// and item groups are free.
		if(!top_limiter && !item_limiter) {
			GameManager.Instance.ItemSelect(item_number);
			StartCoroutine(TopButtonLimiter());
		}
	}

	//メニューから各種ボタンのアクション
	public void BtnMenuShow() {
		if(!top_limiter) {
			AudioController.Play("btn_menu");
			GameManager.Instance.MenuShow();
			StartCoroutine(TopButtonLimiter());
		}
	}
	public void BtnMenuClose() {
		// The menu jingle is cut with a 0.3-second fade, and the cancel sound plays even when
		// system_limiter blocks the close action.
		if(AudioController.IsPlaying("btn_menu")) {
			AudioController.Stop("btn_menu", 0.3f);
		}
		AudioController.Play("btn_cancel");

		if(!system_limiter) {
			GameManager.Instance.MenuClose();
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnTitle() {
		// The title and ending_02 tracks and the music are each faded out over 0.5 seconds before
		// the title sound plays.
		if(AudioController.IsPlaying("title")) {
			AudioController.Stop("title", 0.5f);
		}
		if(AudioController.IsPlaying("ending_02")) {
			AudioController.Stop("ending_02", 0.5f);
		}
		AudioController.StopMusic(0.5f);
		AudioController.Play("btn_title");

		if(!system_limiter) {
			// SceneMove is given the fade coroutine object, and the number passed to FadeIn is the
			// fade length, which is 1 second here and 2 seconds for most other scene changes.
			StartCoroutine(GameManager.Instance.SceneMove("Title", GameManager.Instance.ui.top_fade.FadeIn(1f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnStart() {
		AudioController.StopMusic(2f);
		AudioController.Play("btn_start");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Start", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnStageSelect() {
		AudioController.StopMusic(2f);
		AudioController.Play("btn_start");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Select", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnSelect() {
		AudioController.StopMusic(0.5f);
		AudioController.Play("btn_title");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Select", GameManager.Instance.ui.top_fade.FadeIn(1f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnNext() {
		AudioController.StopMusic(0.5f);
		AudioController.Play("btn_tap");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Next", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnRetry() {
		AudioController.StopMusic(0.5f);
		AudioController.Play("btn_tap");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Retry", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnOmake() {
		AudioController.StopMusic(2f);
		AudioController.Play("btn_start");

		if(!system_limiter) {
			StartCoroutine(GameManager.Instance.SceneMove("Omake", GameManager.Instance.ui.top_fade.FadeIn(2f) ));
			StartCoroutine(SystemButtonLimiter());
		}
	}

	//ヒントポップアップから各種ボタンのアクション
	public void BtnHintMenuShow() {
		if(!top_limiter) {
			AudioController.Play("btn_hint");
			GameManager.Instance.HintMenuShow();
			StartCoroutine(TopButtonLimiter());
		}
	}
	public void BtnHintMenuClose() {
		if(AudioController.IsPlaying("btn_hint")) {
			AudioController.Stop("btn_hint", 0.3f);
		}
		AudioController.Play("btn_cancel");

		if(!system_limiter) {
			GameManager.Instance.HintMenuClose();
			StartCoroutine(SystemButtonLimiter());
		}
	}

	//ヒントボタンのアクション
	//---------------------------
	//#0:ヒント #1:ヒント2 #2:答え
	//---------------------------
	public void BtnHint() {
		// The tap sound plays even when the press is blocked, and indexes 0, 1 and 2 select the
		// hint, hint 2 and answer tabs.
		AudioController.Play("btn_tap");
		if(!system_limiter) {
			GameManager.Instance.HintTabChange(0);
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnHint2() {
		AudioController.Play("btn_tap");
		if(!system_limiter) {
			GameManager.Instance.HintTabChange(1);
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnAnswer() {
		AudioController.Play("btn_tap");
		if(!system_limiter) {
			GameManager.Instance.HintTabChange(2);
			StartCoroutine(SystemButtonLimiter());
		}
	}

	//ヒント動画視聴ボタンのアクション
	public void BtnHintYes() {
		if(!system_limiter) {
			GameManager.Instance.ui.hint.HintAds();
			StartCoroutine(SystemButtonLimiter());
		}
	}
	public void BtnHintNo() {
		if(!system_limiter) {
			GameManager.Instance.ui.hint.HintAdsCansel();
			StartCoroutine(SystemButtonLimiter());
		}
	}

	//もっと遊ぶボタンのアクション
	public void BtnMoreApp() {
		if(!system_limiter) {
			AdInterstitial.Instance.InterstitialShow();
			StartCoroutine(SystemButtonLimiter());
		}
	}

	//IBOXのスタンプ購入リンク
	public void BtnStamp() {
		// No limiter gates this call, so each press opens the URL again.
		Application.OpenURL(stamp_url);
	}

	//ゲームプレイ終了時の全てボタン判定を制限
	public void AllBtnLimiter(bool state) {
		// A limiter coroutine that is still running sets its own flag back to false when its wait
		// ends, even after AllBtnLimiter(true).
		system_limiter = state;
		item_limiter = state;
		top_limiter = state;
		bottom_limiter = state;
	}

	//------ここから下は処理利用の為のボタンボタンリミッター
	public IEnumerator TopButtonLimiter(float wait_time = 0.01f) {
		top_limiter = true;
		yield return new WaitForSeconds(wait_time);
		top_limiter = false;
	}

	public IEnumerator BottomButtonLimiter(float wait_time = 0.01f) {
		bottom_limiter = true;
		yield return new WaitForSeconds(wait_time);
		bottom_limiter = false;
	}

	public IEnumerator SystemButtonLimiter(float wait_time = 0.01f) {
		system_limiter = true;
		yield return new WaitForSeconds(wait_time);
		system_limiter = false;
	}
}
