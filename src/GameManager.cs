/*
 * Drives one stage scene of a tap-to-investigate puzzle game. It reads the stage number from the
 * scene name and initialises the UI, item, main-screen and close-up ("up screen") managers in
 * Start. Each tap then becomes a lookup by object name in Gimmic and CommonGimmic, which open
 * close-ups, move between numbered screens, run dialogue or flip paired open/closed objects.
 * Dialogue flows through TextShow, TextChange and TextRun, which share text_pointer and
 * temp_text_deta and hand line tags to TapBtnAction. Banner and rectangle ads follow menus and
 * close-ups unless ads_limiter is set, and SceneMove and Next_Retry build the next scene name from
 * stage_num.
 */
using AdExtension;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton scene controller; Awake, Start, StageUpdate, LocationEvent, Gimmic, TapBtnAction and
/// BackBtnAction are virtual so subclasses can extend them.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager> {
    public UIManager ui;
    public BtnManager btn;
    public ScreenManager screen;
    public UpscreenManager up_screen;
    public ItemManager item;
    /// <summary>
    /// Dialogue events searched by event_name in TextShow; only the first event with a matching
    /// name is used.
    /// </summary>
    public List<TextEvent> stage_text;
    /// <summary>
    /// Screen shown at startup; LocationMove receives it as a string and its default case parses it
    /// back to an int.
    /// </summary>
    public int start_location;
    /// <summary>
    /// Tags of the current dialogue line, replaced by TapBtnAction on each advance.
    /// </summary>
    [HideInInspector] public List<string> text_gimmic;
    public GameObject main_camera;
    public GameObject ui_camera;
    public GameObject up_camera;

    //自動的に取得するよ
    public string hint_dl { get; set; }
    /// <summary>
    /// Filled by HintTextInit together with hint_dl and hint2_dl, then passed to the hint panel.
    /// </summary>
    public string answer_dl { get; set; }
    public string hint2_dl { get; set; }

    /// <summary>
    /// -1 when the active scene name lacks "Stage"; the per-frame stage hook, InitStage thresholds,
    /// door checks and SceneMove's "Next" branch all read it.
    /// </summary>
    public int stage_num { get; set; }
    /// <summary>
    /// Event currently shown; FaceControll, BodyControll and TapBtnAction read its parameters at
    /// text_pointer, and TextClose resets it to null.
    /// </summary>
    public TextEvent temp_text_deta { get; set; }
    public int text_pointer { get; set; }
    /// <summary>
    /// Raised by GimmicLimiter for 0.05 s after each handled 3D tap so Gimmic ignores taps in that
    /// window.
    /// </summary>
    public bool gimmic_limiter { get; set; }
    /// <summary>
    /// When true the ad calls guarded by it are skipped; StageClear resets it to false.
    /// </summary>
    public bool ads_limiter { get; set; }
    public int intro_flg { get; set; }
    public int clear_flg { get; set; }

    protected virtual void Awake() {
        if(SceneManager.GetActiveScene().name.Contains("Stage")) {
            // Takes the text after the first five characters, e.g. "Stage03" gives "03" and then
            // 3; a name whose tail is not a number makes int.Parse throw.
            stage_num = int.Parse(SceneManager.GetActiveScene().name.Substring(5));
        } else {
            stage_num = -1;
        }

        // Covers the view before Start runs the manager initialisation.
        ui.SetBlackScreen();
    }

    protected virtual IEnumerator Start() {
        ui.InitUI();
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();
        // Blocks taps on the main screen while the startup wait and hint loading run.
        screen.blocker.SetActive(true);
        
        //ゲームスタートしたときの場所
        LocationMove(start_location.ToString());

        yield return new WaitForSeconds(1f);
        // Ad setup is started without waiting, while hint loading is awaited, so InitStage runs
        // only after the hint panel has its text.
        StartCoroutine(AdsInit());
        yield return StartCoroutine(HintTextInit(stage_num));
        InitStage();
    }

    private void Update() {
        // On each press a 2D collider under the pointer, found in the UI camera's world space,
        // takes priority; only when none is found is a 3D ray cast from Camera.main with unlimited
        // distance.
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit3D;
            Camera ui_cam = ui_camera.GetComponent<Camera>();
            Vector3 position = ui_cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D checker = Physics2D.OverlapPoint(position);

            if(checker) {
                Gimmic(null, checker.transform);
            } else if (Physics.Raycast(ray, out hit3D, float.PositiveInfinity)) {//レイヤの最大距離長さ
                Gimmic(hit3D.transform, null);
            }

        }

        // Stage-specific per-frame logic runs only in scenes whose name held a stage number.
        if(stage_num != -1) {
            StageUpdate();
        }
    }

    /// <summary>
    /// Empty hook for subclasses, called every frame in stage scenes.
    /// </summary>
    protected virtual void StageUpdate() {

    }

    /* *** アイテム *** */
    public void ItemGet(string item_name, bool use = true) {
        // Cuts the generic tap sound so the pickup sound, played only when use is true, is not
        // layered over it; the item is enabled either way.
        AudioController.Stop("btn_tap");
        if (use) {
            AudioController.Play("item_get");
        }

        item.ItemEnable(item_name, use);
    }

    /* *** アイテム *** */
    public void ItemSelect(int item_num) {
        item.ChangeItemState(item_num);

        AudioController.Play("btn_item");

        // Only items whose state contains "_up" open a close-up, which is found by the name of the
        // item's atlas sprite.
        if (item.item_state.Contains("_up")) {

            //上画面オブジェクトを探して表示するための名前を保存
            string up_obj_name = item.item_sprite[item_num].GetAtlasSprite().name;
            // If a close-up whose name contains "item" is shown, Back returns to the previous
            // close-up first; otherwise the whole close-up is closed, which also ends any text and
            // restores banners, and then the item close-up is opened silently.
            if (up_screen.now_up.Contains("item")) {
                UpscreenBack();
                UpscreenShow(up_obj_name, "soundoff");
            } else {
                UpscreenClose();
                UpscreenShow(up_obj_name, "soundoff");
            }

            //テキストセット処理(分けるのはEvent名を探す場合装備品画像と名前が一致するものをテキスト）
            UILabel text_label = ui.text.text_labels;
            ItemDataList item_deta = item.item_setting.data;
            string item_text = "";
            // Linear search of the item settings for the entry whose sprite_name equals the slot's
            // box_state; with no match the label shows an empty string.
            for (int i = 0; i < item_deta.Count; i++) {
                if(item_deta[i].sprite_name == item.box_state[item_num]) {
                    item_text = item_deta[i].text;
                    break;
                }
            }
            // Stops any dialogue scroll still running, then writes the item text straight into the
            // label in white under a "System" name plate with the back action, so no TextRun is
            // involved.
            ui.text.StopScroll();
            // Turns the close-up blocker off, the opposite of what TextShow does.
            up_screen.blocker.SetActive(false);
            text_label.color = Color.white;
            text_label.text = "";
            text_label.text = item_text;
            text_label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;//上下真ん中から
            ui.chara.name_text.Change("System");
            ui.tool.bottom.text_frame.SetActive(true);
            ui.tool.bottom.chara_frame.SetActive(true);
            ui.tool.ChangeBtnAction("back");
        }
    }

    public void ItemUse(string item_name) {

        item.ItemDisable(item_name);
    }

    /* *** テキスト表示 *** */
    public void TextShow(string text_name, int text_num = -1) {
        if (text_num == -1) {//0から表示
            text_pointer = 0;
        } else {
            text_pointer = text_num;
        }

        ui.tool.bottom.text_frame.SetActive(true);
        ui.tool.bottom.chara_frame.SetActive(true);
        ui.tool.ChangeBtnAction("");

        //文章だけの場合に備えて上画面を裏で出しておく
        if (up_screen != null) {
            up_screen.blocker.SetActive(true);
        }

        // With no event of that name the frames stay open and no text is started.
        for (int i = 0; i < stage_text.Count; i++) {
            if (stage_text[i].event_name == text_name) {
                // Set before TextRun starts because FaceControll, BodyControll and TapBtnAction
                // read it.
                temp_text_deta = stage_text[i];
                StartCoroutine(TextRun(stage_text[i], text_pointer, "scroll"));
                ui.tool.action.btn_skip.SetActive(true);
                break;
            }
        }
    }

    public void TextChange() {
        //次のテキスト表示
        TextEvent event_deta = ui.text.now_event;

        //スクロール完了時タップすると次のテキストを表示するその他はスキップ
        if (ui.text.text_completed) {
            
            // A tap while the line is fully shown advances text_pointer, scrolls the next line and
            // applies its tags; a tap mid-scroll shows the current line in full instead.
            text_pointer++;
            StartCoroutine(TextRun(event_deta, text_pointer, "scroll"));
            // Runs right after StartCoroutine returns, so TextRun has already run up to its first
            // yield, and it reads temp_text_deta at the new text_pointer.
            TapBtnAction();

            ui.tool.action.btn_skip.SetActive(true);

        } else if (!ui.text.text_completed) {

            StartCoroutine(TextRun(event_deta, text_pointer, "skip"));
            
        }
    }

    public void TextSkip() {
        //スキップ
        TextEvent event_deta = ui.text.now_event;

        StartCoroutine(TextRun(event_deta, text_pointer, "skip"));
    }

    public void TextClose() {
        // With the event cleared, later FaceControll and BodyControll calls do nothing until the
        // next TextShow.
        text_pointer = 0;
        temp_text_deta = null;

        ui.tool.bottom.text_frame.SetActive(false);
        ui.tool.bottom.chara_frame.SetActive(false);
        ui.text.now_event = null;
        ui.chara.CharacterHide("all");
    }

    /// <summary>
    /// Called from BackBtnAction with the current close-up name: the text-only close-up "TextUp" is
    /// closed as a whole, and UpscreenClose also calls TextClose; any other name only closes the
    /// text frames.
    /// </summary>
    public void CommonText(string obj_name) {
        switch (obj_name) {
            case "TextUp":
                UpscreenClose();
                break;
            default:
                TextClose();
                break;
        }
    }

    private IEnumerator TextRun(TextEvent text_event, int text_num, string mode) {
        UILabel label = ui.text.text_labels;
        SelectCharacter chara = text_event.parameters[text_num].character;
        int pos = text_event.parameters[text_num].text_position;
        SelectSituation situ = text_event.parameters[text_num].situation;
        Color text_color = text_event.parameters[text_num].text_color;
        bool endmode = text_event.parameters[text_num + 1].character == SelectCharacter.End; //最後のテキストの場面かどうか

        Color chara_color = ui.chara.GetCharacterColor(chara);

        //全てのキャラ非表示の後対象のキャラのみ表示
        TextCharacter(chara, situ);

        //テキストとイラストリセット
        ui.text.now_event = text_event;
        label.color = text_color;

        // A character colour other than white overrides the line's own text colour.
        if (chara_color != Color.white) {
            label.color = chara_color;
        }

        if (text_event.parameters[text_num].face != null) {
            ui.chara.CharacterFace(chara, text_event.parameters[text_num].face);
        }

        // Item buttons are usable only while the last line is shown.
        if (endmode) {
            item.ItemBtnActive(true);
        } else {
            item.ItemBtnActive(false);
        }

        label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;//上下真ん中から

        //テキスト処理２
        if (mode == "scroll") {
            yield return StartCoroutine(ui.text.TextScrollShow(label, text_event, text_num));
        } else if (mode == "skip") {
            ui.text.TextSkipShow(label, text_event, text_num);
        }

        // Last line: release the close-up blocker and offer back; otherwise offer tap to advance.
        if (endmode) {
            if(up_screen != null) {
                up_screen.blocker.SetActive(false);
            }
            ui.tool.ChangeBtnAction("back");
            ui.tool.action.btn_skip.SetActive(false);
        } else {
            ui.tool.ChangeBtnAction("tap");
            ui.tool.action.btn_skip.SetActive(false);
        }
    }

    private void TextCharacter(SelectCharacter select_chara, SelectSituation select_situ) {
        // The character enum's name becomes the name plate text.
        string chara_name = select_chara.ToString();

        if(ui.chara.name_text != null) {
            ui.chara.name_text.Change(chara_name);
        }

        // Single_* and TextOnly hide all characters first, Multi_* hide only the character at the
        // target position so others stay, and None shows the character without hiding anyone.
        switch (select_situ) {
            case SelectSituation.None:
                ui.chara.CharacterShow(select_chara, "None");
                break;
            case SelectSituation.Single_Left:
                ui.chara.CharacterHide("all"); //一人で左
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Single_Right:
                ui.chara.CharacterHide("all"); //一人で右
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Single_Center:
                ui.chara.CharacterHide("all"); //一人で中心
                ui.chara.CharacterShow(select_chara, "Center");
                break;
            case SelectSituation.Multi_Left:
                ui.chara.CharacterHide("left");
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Multi_Right:
                ui.chara.CharacterHide("right");
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Multi_Center:
                ui.chara.CharacterHide("center");
                ui.chara.CharacterShow(select_chara, "Center");
                break;
            case SelectSituation.TextOnly:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "TextOnly");
                break;
            default:
                break;
        }
    }

    /* *** 上画面 *** */
    public void UpscreenShow(string upscreen_name, string situation = "upscreen") {
        // Blocks the main screen, switches the toolbar to action mode with back, shows the
        // close-up, plays the situation's sound, swaps the lower banner for its close-up slot and
        // hides the location frame; UpscreenClose undoes each of these steps.
        if(screen != null) {
            screen.blocker.SetActive(true);
        }
        ui.tool.ChangeBtnMode("action");
        ui.tool.ChangeBtnAction("back");
        up_screen.Show(upscreen_name); //複雑な動きだから中で動きを増やす（今回は効果音用）

        UpscreenSituation(situation);

        if (!ads_limiter) {
            AdsUpBanner(true);
        }

        if(ui.tool.top.location_frame != null) {
            ui.tool.top.location_frame.SetActive(false);
        }
    }

    public void UpscreenChange(string upscreen_name, string situation = "upscreen") {
        // An empty now_up means no close-up is open, so the full UpscreenShow setup is needed;
        // otherwise only the content is swapped.
        if (up_screen.now_up == "") {
            UpscreenShow(upscreen_name, situation);
        } else {
            up_screen.Change(upscreen_name);
        }
    }

    public void UpscreenBack() {
        // With no previous close-up recorded, going back closes everything instead.
        if (up_screen.prev_up == "") {
            UpscreenClose();
        } else {
            up_screen.Back();
        }
    }

    public void UpscreenClose() {
        if(screen != null) {
            screen.blocker.SetActive(false);
        }
        ui.tool.ChangeBtnAction("all");
        ui.tool.ChangeBtnMode("move");
        up_screen.Close();
        // Closing the close-up also ends any dialogue.
        TextClose();
        if (!ads_limiter) {
            AdsUpBanner(false);
        }

        if (ui.tool.top.location_frame != null) {
            ui.tool.top.location_frame.SetActive(true);
        }
    }

    private void UpscreenSituation(string situation) {
        // Only "upscreen" plays a sound; "item", "soundoff" and unknown values are silent, which
        // lets callers such as Gimmic play their own sound first.
        switch (situation) {
            case "upscreen":
                AudioController.Play("upscreen");
                break;
            case "item":
                break;
            case "soundoff":
                break;
            default:
                break;
        }
    }

    /* *** 切り替え *** */
    public void LocationMove(string move) {
        // "left", "right" and "center" choose the target from the current screen number, and
        // screens without a case for that direction stay put; any other string is parsed as a
        // screen index.
        int now_screen = screen.now_screen;

        switch (move) {
            case "left":
                switch (now_screen) {
                    case 1:
                        AudioController.Play("btn_move_door_02");
                        screen.ScreenMove(0);
                        break;
                    case 7:
                        AudioController.Play("btn_move_01");
                        screen.ScreenMove(6);
                        break;
                    default:
                        break;
                }
                break;
            case "right":
                switch (now_screen) {
                    case 0:
                        // From screen 0 going right, stages 0 and 1 show the locked-door close-up
                        // instead of moving.
                        if (stage_num < 2) {
                            UpscreenShow("Sc00_Door_01", "upscreen");
                        } else {
                            AudioController.Play("btn_move_door_02");
                            screen.ScreenMove(1);
                        }
                        break;
                    case 6:
                        AudioController.Play("btn_move_01");
                        screen.ScreenMove(7);
                        break;
                    default:
                        break;
                }
                break;
            case "center":
                switch (now_screen) {
                    case 2:
                        AudioController.Play("btn_move_door_02");
                        // Center moves fade and return early because LocationFade itself updates
                        // the location text, move buttons and LocationEvent once the fade is done.
                        StartCoroutine(LocationFade(1)); return;
                    case 4:
                        AudioController.Play("btn_move_02_long");
                        StartCoroutine(LocationFade(3)); return;
                    case 5:
                        AudioController.Play("btn_move_01_long");
                        StartCoroutine(LocationFade(2)); return;
                    case 6:
                        AudioController.Play("btn_move_door_02");
                        StartCoroutine(LocationFade(5)); return;
                    default:
                        break;
                }
                break;
            default:
                // Non-direction strings must be integers such as start_location; int.Parse throws
                // otherwise.
                screen.ScreenMove(int.Parse(move));
                break;
        }

        // Re-reads the screen after the move; a direction with no matching case leaves it
        // unchanged but still refreshes the toolbar and fires LocationEvent.
        now_screen = screen.now_screen;
        ui.tool.ChangeLocationText(now_screen);
        ui.tool.ChangeBtnMove(screen.now_screen);
        LocationEvent(now_screen);
    }

    public IEnumerator LocationFade(int move, float time = 0.6f, bool bgs = true) {
        // Hides both toolbars, fades, moves the screen while it is covered, waits time minus 0.1 s
        // (0.5 s with the default 0.6), fades back, restores the toolbars and then fires the
        // location updates.
        ui.tool.top.obj.SetActive(false);
        ui.tool.bottom.obj.SetActive(false);

        yield return StartCoroutine(ui.top_fade.FadeIn(time, 0f));

        screen.ScreenMove(move);

        int now_location = screen.now_screen;
        yield return new WaitForSeconds(time - 0.1f);

        yield return StartCoroutine(ui.top_fade.FadeOut(time, 1f));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);


        ui.tool.ChangeLocationText(now_location);
        ui.tool.ChangeBtnMove(screen.now_screen);
        LocationEvent(now_location);
    }

	//レイアウトで使用
	public virtual void LocationEvent(int screen_num) {
	}

    /// <summary>
    /// レイアウトで使用
    /// </summary>
    public IEnumerator SceneMove(string scene_name, IEnumerator fade = null) {
        // Locks all buttons before any fade so no taps arrive during the scene change; the
        // rectangle ads are hidden regardless of ads_limiter.
        btn.AllBtnLimiter(true);
        if(AdManager.Instance != null) {
            AdManager.Instance.RectangleHide("レクタングル");
            AdManager.Instance.RectangleHide("上段レクタングル");
        }

        if (fade != null) {
            yield return StartCoroutine(fade);
        }

        // Any name containing "Stage" is loaded directly and skips the switch below.
        if (scene_name.Contains("Stage")) {
            SceneManager.LoadScene(scene_name);
            yield break;
        }

        //フェード処理は別のオブジェクトに記述
        switch (scene_name) {
            case "Title":
                SceneManager.LoadScene("Title");
                break;
            case "Select":
                SceneManager.LoadScene("Select");
                break;
            case "Next":
                //*** ステージクリア時はNextかResult ***
                if(stage_num == 8) {
                    SceneManager.LoadScene("Result");
                    break;
                }
                Next_Retry("next");
                break;
            case "Retry":
                Next_Retry("retry");
                break;
            case "Result":
                SceneManager.LoadScene("Result");
                break;
            case "Ending":
                SceneManager.LoadScene("Ending");
                break;
            case "Start":
                SceneManager.LoadScene("Opening");
                break;
            case "Omake":
                SceneManager.LoadScene("Omake");
                break;
        }
    }

    private void Next_Retry(string mode) {
        // Builds a two-digit stage scene name from tens and ones digits: "next" from stage 9 gives
        // (10/10)%10 = 1 and 10%10 = 0, so "Stage10"; "retry" on stage 7 gives "Stage07". Stage
        // numbers of 100 or more lose their hundreds digit.
        int now_int = stage_num;
        int next_num1 = 0;
        int next_num2 = 0;

        if (mode == "next") {
            next_num1 = ((now_int + 1) / 10) % 10;
            next_num2 = (now_int + 1) % 10;
        } else if (mode == "retry") {
            next_num1 = (now_int / 10) % 10;
            next_num2 = now_int % 10;
        }

        SceneManager.LoadScene("Stage" + next_num1 + "" + next_num2);
    }

    /* *** 音関連 *** */
    void OnApplicationPause(bool Pause) {
        //ホームボタンによる停止
        if (AdUtility.IsAd) {
            // Acts only when AdUtility.IsAd is true: on resume audio is unpaused and, in stages
            // above 0 with ads allowed, an interstitial is shown; on pause all audio is paused.
            if (Pause == false) {
                AudioController.UnpauseAll();
                if(stage_num > 0) {

                    // 広告処理
                    if (!ads_limiter) {
                        AdInterstitial.Instance.InterstitialShow();
                    }
                }
            } else {
                AudioController.PauseAll();
            }
        }
    }

    /* *** 説明 *** */
    public void MenuShow() {
        // Swaps banners for the rectangle ad and blocks both screens while the menu is open.
        if (!ads_limiter) {
            AdsBanner(false);
            AdsRectangle(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.menu.MenuChange(true);
    }

    public void MenuClose() {
        if (!ads_limiter) {
            AdsBanner(true);
            AdsRectangle(false);
        }
        up_screen.blocker.SetActive(false);
        // The main-screen blocker stays on while a close-up is open, because UpscreenShow set it
        // for that close-up.
        if(up_screen.now_up == string.Empty) {
            screen.blocker.SetActive(false);
        }
        ui.menu.MenuChange(false);
    }

    /* *** クリア説明 *** */
    public IEnumerator ShowJoint() {
        // clear_mode defaults to 0, in which case the clear display is hidden before the joint
        // panel appears.
        if (PlayerPrefs.GetInt("clear_mode", 0) == 0) {
            yield return StartCoroutine(ui.clear.ClearHide_A());
        }
        btn.system_limiter = false;
        ui.joint.obj.SetActive(true);
        if (!ads_limiter) {
            AdsBanner(false);
            AdsRectangle(true);
        }
    }

    /* *** ヒント *** */
    public void HintMenuShow() {
        if (!ads_limiter) {
            AdsBanner(false);
            AdsHint(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.hint.obj.SetActive(true);

        // OnceMolding[0] makes HintLabelMolding start only on the first opening of the hint menu
        // in this scene.
        if (ui.hint.OnceMolding[0] == false) {
            ui.hint.OnceMolding[0] = true;
            StartCoroutine(ui.hint.HintLabelMolding());
        }

        // Leaves both blockers on, the same state the lines above already set.
        ScreenActive(false);
    }

    public void HintMenuClose() {
        if (!ads_limiter) {
            AdsBanner(true);
            AdsHint(false);
        }
        up_screen.blocker.SetActive(false);
        // As in MenuClose, the main screen stays blocked while a close-up is open.
        if (up_screen.now_up == string.Empty) {
            screen.blocker.SetActive(false);
        }
        ui.hint.obj.SetActive(false);
    }

    public void HintTabChange(int tab_num) {
        ui.hint.TabChange(tab_num);
    }

    /* *** ステージクリア *** */
    public IEnumerator StageClear() {

        //BGMをクリア時の音に変更
        AudioController.StopCategory("BGS", 1f);
        // Music and the "BGS" category fade out over 1 s, and the "ending" track is stopped only
        // if it is playing.
        AudioController.StopMusic(1f);
        if (AudioController.IsPlaying("ending")) {
            AudioController.Stop("ending", 1f);
        }

        //レイアウトのクリアが出てる処理であります
        UpscreenClose();
        ScreenActive(false);
        ui.tool.bottom.obj.SetActive(false);
        AdsBanner(false);

        // The server send runs without being awaited while the save is synchronous; the coroutine
        // ends only when ClearShow finishes.
        StartCoroutine(ui.clear.ServerSend());
        ui.clear.StageSave();
        ads_limiter = false;

        yield return StartCoroutine(ui.clear.ClearShow());
    }

    public void ScreenActive(bool enable) {
        // Blockers are the inverse of enable, so ScreenActive(false) blocks taps on both screens.
        screen.blocker.SetActive(!enable);
        up_screen.blocker.SetActive(!enable);
    }

    /* *** メソッド・コルーチン *** */
    //バナー広告処理
    public void AdsBanner(bool show) {
        if (show) {
            // The upper banner is skipped when the stored terminal type is "ios_tablet"; hiding
            // also hides the close-up variant of the lower banner.
            if (PlayerPrefs.GetString("use_terminal", "") != "ios_tablet") {
                AdManager.Instance.BannerShow("上段バナー");
            }
            AdManager.Instance.BannerShow("下段バナー");
        } else {
            if (PlayerPrefs.GetString("use_terminal", "") != "ios_tablet") {
                AdManager.Instance.BannerHide("上段バナー");
            }
            AdManager.Instance.BannerHide("下段バナー");
            AdManager.Instance.BannerHide("下段バナーUP");
        }
    }

    public void AdsUpBanner(bool show) {
        if (show) {
            // Swaps between the two lower banner slots; UpscreenShow passes true and UpscreenClose
            // passes false.
            AdManager.Instance.BannerHide("下段バナー");
            AdManager.Instance.BannerShow("下段バナーUP");
        } else {
            AdManager.Instance.BannerHide("下段バナーUP");
            AdManager.Instance.BannerShow("下段バナー");
        }
    }

    //レクタングル広告処理
    public void AdsRectangle(bool show) {
        if (show) {
            AdManager.Instance.RectanShow("レクタングル");
        } else {
            AdManager.Instance.RectangleHide("レクタングル");
        }
    }

    public void AdsHint(bool show) {
        if (show) {
            AdManager.Instance.RectanShow("上段レクタングル");
        } else {
            AdManager.Instance.RectangleHide("上段レクタングル");
        }

    }

    protected void InitStage() {

        // Object states follow stage thresholds: stage 2 meets <3, <4, <6 and <7, so dirt and lock
        // are shown while soap, box, footprints, wood and poster are hidden; stage 6 meets only >5
        // and <7, so the memos and poster are hidden.
        if (stage_num < 3) {
            screen.sc00_dirt.SetActive(true);
            up_screen.sc00_dirt.SetActive(true);
            screen.sc00_soap.SetActive(false);
            up_screen.sc00_soap[0].SetActive(false);
            up_screen.sc00_soap[1].SetActive(false);
        }
        if (stage_num < 4) {
            screen.sc01_lock.SetActive(true);
            up_screen.sc01_lock.SetActive(true);
            screen.sc01_box.SetActive(false);
            screen.sc01_foots.SetActive(false);
            screen.sc02_foots.SetActive(false);
            screen.sc03_snow_01.SetActive(true);
        }
        if(stage_num > 5) {
            screen.sc01_memo[0].SetActive(false);
            up_screen.sc01_memo[0].SetActive(false);
            screen.sc01_memo[1].SetActive(false);
            up_screen.sc01_memo[1].SetActive(false);
        }
        if (stage_num < 6) {
            up_screen.sc01_wood.SetActive(false);
        }
        if (stage_num < 7) {
            screen.sc05_poster.SetActive(false);
            up_screen.sc05_poster.SetActive(false);
        }

        // The flicker loops for as long as this object lives.
        StartCoroutine(LightFlash());
    }

    protected IEnumerator AdsInit() {

        // Ad setup is skipped when no AdManager instance exists.
        if (AdManager.Instance != null) {
            AdManager.Instance.Init();
        }
        yield return null;
    }

    protected IEnumerator HintTextInit(int num) {
        // Each GetData reads what the Init before it loaded, so each Init and GetData pair must
        // stay in this order; the second hint set is also read with the "hint" key.
        yield return ui.text_dl.Init(num, "hint01");
        hint_dl = ui.text_dl.GetData("hint");
        yield return ui.text_dl.Init(num, "answer");
        answer_dl = ui.text_dl.GetData("answer");
        yield return ui.text_dl.Init(num, "hint02");
        hint2_dl = ui.text_dl.GetData("hint");

        ui.hint.SetHintText(hint_dl, answer_dl, hint2_dl);
    }

    /// <summary>
    /// new追加(ここを変える)
    /// </summary>
    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        string obj_name = string.Empty;
        string spr_name = string.Empty;

        // On a 3D tap, each close-up object whose name equals the tapped object's name plays the
        // close-up sound and opens with "soundoff" so the sound is not played twice. CommonGimmic
        // then handles the same name and the debounce starts. A 2D hit only records the sprite
        // name here.
        if (gimmic_limiter) {
            return;
        }

        if (obj3d != null) {
            obj_name = obj3d.name;

            for (int i = 0; i < up_screen.objects.Count; i++) {
                if(up_screen.objects[i].transform.name == obj_name) {
                    AudioController.Play("upscreen");
                    UpscreenShow(obj_name, "soundoff");
                }
            }

            CommonGimmic(obj_name);

            StartCoroutine(GimmicLimiter());
        }

        if (obj2d != null) {
            spr_name = obj2d.name;
        }
    }

    public void CommonGimmic(string obj_name) {
        // Keyed by the tapped object's name. Door cases check stage_num: earlier stages show a
        // locked close-up, later ones fade to another screen. For paired objects, an "_Open" name
        // calls its toggle with false and a "_Close" name with true, after closing any text.
        switch (obj_name) {
            case "Sc01_Move":
                if (stage_num < 3) {
                    UpscreenShow("Sc01_Door_02", "upscreen");
                } else {
                    AudioController.Play("btn_move_door_02");
                    StartCoroutine(LocationFade(2));
                }
                break;
            case "Sc02_Move_01":
                if (stage_num < 4) {
                    UpscreenShow("Sc02_Door_03", "upscreen");
                } else {
                    AudioController.Play("btn_move_door_01");
                    StartCoroutine(LocationFade(3));
                }
                break;
            case "Sc02_Move_02":
                if (stage_num == 3) {
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Common_02", 16);
                    FaceControll("f_iraira2");
                    BodyControll("b_0");
                } else if (stage_num < 5){
                    UpscreenShow("Sc02_Stair", "upscreen");
                } else {
                    AudioController.Play("btn_move_01_long");
                    StartCoroutine(LocationFade(5));
                }
                break;
            case "Sc03_Move_01":
                AudioController.Play("btn_move_door_01");
                StartCoroutine(LocationFade(2));
                break;
            case "Sc03_Move_02":
                AudioController.Play("btn_move_02_long");
                StartCoroutine(LocationFade(4));
                break;
            case "Sc05_Move":
                if (stage_num < 7) {
                    UpscreenShow("Sc05_Door_04", "upscreen");
                } else {
                    AudioController.Play("btn_move_door_02");
                    StartCoroutine(LocationFade(6));
                }
                break;
            /* *** 以下上画面adのみのギミック *** */
            case "Sc00_Cabinet_Open":
                Sc00_Cabinet_Open(false);
                break;
            case "Sc00_Cabinet_Close":
                TextClose();
                Sc00_Cabinet_Open(true);
                break;
            case "Sc00_Water_Open":
                Sc00_Water_Open(false);
                break;
            case "Sc00_Water_Close":
                TextClose();
                Sc00_Water_Open(true);
                break;
            case "Sc00_Handle_01":
                TextClose();
                Sc00_Handle_Open(true);
                break;
            case "Sc00_Handle_02":
                TextClose();
                Sc00_Handle_Open(false);
                break;
            case "Sc01_Cabinet_Open_01":
                //段ありの引き出し(最初)
                Sc01_Cabinet_Open_01(false);
                break;
            case "Sc01_Cabinet_Close_01":
                // Below stage 3 this drawer only shows a text line; later it first closes the
                // other drawer silently, so only one drawer of the pair is open at a time.
                if (stage_num < 3) {
                    TextShow("Common_02", 2);
                } else {
                    //段ありの引き出し(最後)
                    TextClose();
                    Sc01_Cabinet_Open_02(false, false);
                    Sc01_Cabinet_Open_01(true);
                }
                break;
            case "Sc01_Cabinet_Open_02":
                //段なしの引き出し(1)
                Sc01_Cabinet_Open_02(false);
                break;
            case "Sc01_Cabinet_Close_02":
                //段なしの引き出し(2)
                TextClose();
                // Same pairing as above: the first drawer is closed silently before the second
                // opens.
                Sc01_Cabinet_Open_01(false, false);
                Sc01_Cabinet_Open_02(true);
                break;
            case "Sc01_Box_Open":
                Sc01_Box_Open(false);
                break;
            case "Sc01_Box_Close":
                TextClose();
                Sc01_Box_Open(true);
                break;
            case "Sc01_Window_Open":
                Sc01_Window_Open(false);
                break;
            case "Sc01_Window_Close":
                TextClose();
                Sc01_Window_Open(true);
                break;
            case "Sc02_Up_Sofa":
                //クッション(1)
                TextClose();
                Sc02_Pillow_Open(true);
                break;
            case "Sc02_Doormat_Open":
                //めくれた足ふきマット(1)
                Sc02_Doormat_Open(false);
                break;
            case "Sc02_Doormat_Close":
                //めくれた足ふきマット(2)
                TextClose();
                Sc02_Doormat_Open(true);
                break;
            case "Sc03_Post_Open":
                //銀の入れ物(1)
                Sc03_Post_Open(false);
                break;
            case "Sc03_Post_Close":
                //銀の入れ物(2)
                TextClose();
                Sc03_Post_Open(true);
                break;
            case "Sc04_Box_Open_01":
                //段ありの引き出し(最初)
                Sc04_Box_Open_01(false);
                break;
            case "Sc04_Box_Close_01":
                //段ありの引き出し(最後)
                TextClose();
                Sc04_Box_Open_02(false, false);
                Sc04_Box_Open_01(true);
                break;
            case "Sc04_Box_Open_02":
                //段なしの引き出し(1)
                Sc04_Box_Open_02(false);
                break;
            case "Sc04_Box_Close_02":
                //段なしの引き出し(2)
                TextClose();
                Sc04_Box_Open_01(false, false);
                Sc04_Box_Open_02(true);
                break;
            case "Sc04_Switch_On": //on-off
                Sc04_Fun(false);
                break;
            case "Sc04_Switch_Off": //on-off
                TextClose();
                Sc04_Fun(true);
                break;
            case "Sc05_Button_On": //on-off
                Sc05_Light(false);
                break;
            case "Sc05_Button_Off": //on-off
                TextClose();
                Sc05_Light(true);
                break;
            case "Sc05_Switch_On": //on-off
                Sc05_Planet(false);
                break;
            case "Sc05_Switch_Off": //on-off
                TextClose();
                Sc05_Planet(true);
                break;
            case "Sc05_Trunk_Open":
                //黒いトランク(1)
                Sc05_Trunk_Open(false);
                break;
            case "Sc05_Trunk_Close":
                //黒いトランク(2)
                TextClose();
                Sc05_Trunk_Open(true);
                break;
            case "Sc05_Cabinet_Open":
                //タンス(1)
                Sc05_Cabinet_Open(false);
                break;
            case "Sc05_Cabinet_Close":
                //タンス(2)
                TextClose();
                Sc05_Cabinet_Open(true);
                break;
            case "Sc05_Diary_Open":
                //日記(1)
                Sc05_Diary_Open(false);
                break;
            case "Sc05_Diary_Close":
                //日記(2)
                TextClose();
                Sc05_Diary_Open(true);
                break;

            /* *** 以下下画面、上画面共通 *** */
            case "Sc00_Dirt":
                TextShow("Common_02", 0);
                break;
            case "Sc00_Soap":
                //石けん
                if (up_screen.sc00_water_open[0].activeSelf) {
                    Sc00_Water_Open(false, false);
                }
                break;
            case "Sc02_Up_Player":
                TextShow("Common_02", 4);
                break;
            case "Sc02_Up_Stair":
                if (stage_num < 4) {
                    TextShow("Common_02", 16);
                } else {
                    TextShow("Common_02", 18);
                }
                break;
            case "Sc04_Fun":
                if (screen.sc04_step[1].activeSelf) {
                    UpscreenShow("Sc04_FunMove", "upscreen");
                } else {
                    UpscreenShow("TextUp", "upscreen");
                    TextShow("Common_02", 8);
                }
                break;
            case "Sc04_Step_02":
                UpscreenShow("Sc04_FunMove", "upscreen");
                break;
            case "Sc04_Clearance":
                // From stage 7 on this tap does nothing.
                if (stage_num < 7) {
                    TextShow("Common_02", 14);
                }
                break;
            case "Sc04_Up_Step_01":
                TextShow("Common_02", 20);
                break;
            case "Sc05_Picture":
                TextShow("Common_02", 6);
                break;
            default:
                break;
        }
    }

    private IEnumerator GimmicLimiter() {
        // Debounce window of 0.05 s for Gimmic.
        gimmic_limiter = true;
        yield return new WaitForSeconds(0.05f);
        gimmic_limiter = false;
    }


    public virtual void TapBtnAction() {
        text_gimmic.Clear();
        // Reads the tags of the line at text_pointer, so temp_text_deta must be set.
        text_gimmic = ui.text.GetGimmicTag(temp_text_deta.parameters[text_pointer]);

        for (int i = 0; i < text_gimmic.Count; i++) {
            // Matching is by substring, so a tag containing "f_" or "b_" anywhere goes to face or
            // body control and may also match a case below.
            if (text_gimmic[i].Contains("f_")) { //表情
                FaceControll(text_gimmic[i]);
            }

            if (text_gimmic[i].Contains("b_")) { //身体
                BodyControll(text_gimmic[i]);
            }

            switch (text_gimmic[i]) {

                case "text_only":
                    // Switches to the text-only close-up, or opens it if no close-up is open.
                    UpscreenChange("TextUp", "upscreen");
                    break;
                case "item_block":
                    item.ItemBtnActive(false);
                    break;
                case "start_bgm":
                    AudioController.PlayMusic("stage"); //BGM
                    break;
                case "stop_bgm":
                    AudioController.StopMusic();
                    break;
                default:
                    break;
            }
        }
    }

    public virtual void BackBtnAction() {
        // Completed text is closed according to the current close-up; then every open close-up
        // object is reset to closed without sound, so a later visit starts closed. The handle is
        // checked at index 1 and the pillow by its first element being hidden, matching how those
        // toggles work.
        if (ui.text.text_completed) {
            //Eventによって分岐
            CommonText(up_screen.now_up);
        }
        if (up_screen.sc00_cabinet_open[0].activeSelf) {
            Sc00_Cabinet_Open(false, false);
        }
        if (up_screen.sc00_water_open[0].activeSelf) {
            Sc00_Water_Open(false, false);
        }
        if (up_screen.sc00_handle[1].activeSelf) {
            Sc00_Handle_Open(false, false);
        }
        if (up_screen.sc01_cabinet_open_01[0].activeSelf) {
            Sc01_Cabinet_Open_01(false, false);
        }
        if (up_screen.sc01_cabinet_open_02[0].activeSelf) {
            Sc01_Cabinet_Open_02(false, false);
        }
        if (up_screen.sc01_box_open[0].activeSelf) {
            Sc01_Box_Open(false, false);
        }
        if (up_screen.sc01_window_open[0].activeSelf) {
            Sc01_Window_Open(false, false);
        }
        if (!up_screen.sc02_pillow[0].activeSelf) {
            Sc02_Pillow_Open(false, false);
        }
        if (up_screen.sc02_doormat_open[0].activeSelf) {
            Sc02_Doormat_Open(false, false);
        }
        if (up_screen.sc03_post_open[0].activeSelf) {
            Sc03_Post_Open(false, false);
        }
        if (up_screen.sc04_box_open_01[0].activeSelf) {
            Sc04_Box_Open_01(false, false);
        }
        if (up_screen.sc04_box_open_02[0].activeSelf) {
            Sc04_Box_Open_02(false, false);
        }
        if (up_screen.sc05_trunk_open[0].activeSelf) {
            Sc05_Trunk_Open(false, false);
        }
        if (up_screen.sc05_cabinet_open[0].activeSelf) {
            Sc05_Cabinet_Open(false, false);
        }
        if (up_screen.sc05_diary[0].activeSelf) {
            Sc05_Diary_Open(false, false);
        }
    }


    //レイアウト引っ張り（ここを変える）
    //人に依存するもの・アイテム
    public void Sc00_Cabinet_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_01");
        }

        // Element 0 is active when open is true and element 1 otherwise, so exactly one of the
        // pair shows; most toggles below follow this pattern.
        up_screen.sc00_cabinet_open[0].SetActive(open);
        up_screen.sc00_cabinet_open[1].SetActive(!open);
    }

    public void Sc00_Water_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("faucet_01");
        }
        // The sound flag guards only the faucet sound; the water loop starts on open and stops on
        // close regardless.
        if (open) {
            AudioController.Play("water_01");
        } else {
            AudioController.Stop("water_01");
        }

        up_screen.sc00_water_open[0].SetActive(open);
        up_screen.sc00_water_open[1].SetActive(!open);
    }

    public void Sc00_Handle_Open(bool open, bool sound = true) {
        if (sound) {
            if (open) {
                AudioController.Play("fire_01");
            }
        }
        // Indices are reversed here: element 1 is active when open, and the sound plays only on
        // opening.
        up_screen.sc00_handle[1].SetActive(open);
        up_screen.sc00_handle[0].SetActive(!open);
    }

    public void Sc01_Cabinet_Open_01(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_01");
        }

        up_screen.sc01_cabinet_open_01[0].SetActive(open);
        up_screen.sc01_cabinet_open_01[1].SetActive(!open);
    }

    public void Sc01_Cabinet_Open_02(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("drawer_01");
        }

        up_screen.sc01_cabinet_open_02[0].SetActive(open);
        up_screen.sc01_cabinet_open_02[1].SetActive(!open);
    }

    public void Sc01_Box_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_01");
        }

        up_screen.sc01_box_open[0].SetActive(open);
        up_screen.sc01_box_open[1].SetActive(!open);
    }

    public void Sc01_Window_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_03");
        }

        up_screen.sc01_window_open[0].SetActive(open);
        up_screen.sc01_window_open[1].SetActive(!open);
    }

    public void Sc02_Pillow_Open(bool open, bool sound = true) {
        // Three-step cycle: from the reset state (0 and 1 shown, 2 hidden) an open tap hides 0;
        // the next hides 1 and shows 2; the next finds 0 and 1 hidden and resets. open false
        // always resets.
        if ((open) && (up_screen.sc02_pillow[0].activeSelf)) {
            if (sound) {
                AudioController.Play("cushion_01");
            }

            up_screen.sc02_pillow[0].SetActive(false);
        } else if ((!open) || ((open) && (!up_screen.sc02_pillow[1].activeSelf))) {
            if (sound) {
                AudioController.Play("cushion_01");
            }

            up_screen.sc02_pillow[0].SetActive(true);
            up_screen.sc02_pillow[1].SetActive(true);
            up_screen.sc02_pillow[2].SetActive(false);
        } else if ((open) && (!up_screen.sc02_pillow[0].activeSelf)) {
            if (sound) {
                AudioController.Play("cushion_01");
            }

            up_screen.sc02_pillow[1].SetActive(false);
            up_screen.sc02_pillow[2].SetActive(true);
        }
    }

    public void Sc02_Doormat_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("cushion_01");
        }

        up_screen.sc02_doormat_open[0].SetActive(open);
        up_screen.sc02_doormat_open[1].SetActive(!open);
    }

    public void Sc03_Post_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_04");
        }

        up_screen.sc03_post_open[0].SetActive(open);
        up_screen.sc03_post_open[1].SetActive(!open);
    }

    public void Sc04_Box_Open_01(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("drawer_02");
        }

        up_screen.sc04_box_open_01[0].SetActive(open);
        up_screen.sc04_box_open_01[1].SetActive(!open);
    }

    public void Sc04_Box_Open_02(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("drawer_02");
        }

        up_screen.sc04_box_open_02[0].SetActive(open);
        up_screen.sc04_box_open_02[1].SetActive(!open);
    }

    public void Sc04_Fun(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("switch_02");
        }

        // The switch pair and the fan pair flip together.
        up_screen.sc04_switch_01[0].SetActive(open);
        up_screen.sc04_switch_01[1].SetActive(!open);
        up_screen.sc04_fun_01[0].SetActive(open);
        up_screen.sc04_fun_01[1].SetActive(!open);
    }

    public void Sc05_Light(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("switch_01");
        }
        
        // Toggles both the close-up button and the main-screen light.
        up_screen.sc05_button[0].SetActive(open);
        up_screen.sc05_button[1].SetActive(!open);
        screen.sc05_light[0].SetActive(open);
        screen.sc05_light[1].SetActive(!open);
    }

    public void Sc05_Planet(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("switch_02");
        }

        up_screen.sc05_planet[0].SetActive(open);
        up_screen.sc05_planet[1].SetActive(!open);
        // The star objects on both screens follow open while the planet pair flips.
        screen.sc05_star.SetActive(open);
        up_screen.sc05_star.SetActive(open);
    }

    public void Sc05_Trunk_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("open_01");
        }

        up_screen.sc05_trunk_open[0].SetActive(open);
        up_screen.sc05_trunk_open[1].SetActive(!open);
    }

    public void Sc05_Cabinet_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("drawer_01");
        }

        up_screen.sc05_cabinet_open[0].SetActive(open);
        up_screen.sc05_cabinet_open[1].SetActive(!open);
    }

    public void Sc05_Diary_Open(bool open, bool sound = true) {
        if (sound) {
            AudioController.Play("page_01");
        }

        up_screen.sc05_diary[0].SetActive(open);
        up_screen.sc05_diary[1].SetActive(!open);
    }

    /* *** 広告関連 *** */
    public void EventMode(bool enabled) {
        // EventMode(true) hides the banners when ads are allowed, hides both toolbars and blocks
        // both screens; false reverses all three.
        if (!ads_limiter) {
            if (enabled) {
                if (PlayerPrefs.GetString("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerHide("上段バナー");
                }
                AdManager.Instance.BannerHide("下段バナー");
                AdManager.Instance.BannerHide("下段バナーUP");
            } else {
                if (PlayerPrefs.GetString("use_terminal", "") != "ios_tablet") {
                    AdManager.Instance.BannerShow("上段バナー");
                }
                AdManager.Instance.BannerShow("下段バナー");
            }
        }

        ui.tool.top.obj.SetActive(!enabled);
        ui.tool.bottom.obj.SetActive(!enabled);
        ScreenActive(!enabled);
    }

    public void FaceControll(string face) {

        // Routes the face to the speaker of the current line; Boy, Unknown and Guest_01 share
        // ui.boy, and other characters or a null event are ignored.
        if(temp_text_deta != null) {
            SelectCharacter chara = temp_text_deta.parameters[text_pointer].character;
            if (chara == SelectCharacter.Man_01) {
                ui.man_01.ChangeFace(face);
            } else if (chara == SelectCharacter.Man_02) {
                ui.man_02.ChangeFace(face);
            } else if (chara == SelectCharacter.Boy || chara == SelectCharacter.Unknown || chara == SelectCharacter.Guest_01) {
                ui.boy.ChangeFace(face);
            }
        }
    }

    public void BodyControll(string body) {

        // Same routing as FaceControll, for body poses.
        if(temp_text_deta != null) {
            SelectCharacter chara = temp_text_deta.parameters[text_pointer].character;
            if (chara == SelectCharacter.Man_01) {
                ui.man_01.ChangeBody(body);
            } else if (chara == SelectCharacter.Man_02) {
                ui.man_02.ChangeBody(body);
            } else if (chara == SelectCharacter.Boy || chara == SelectCharacter.Unknown || chara == SelectCharacter.Guest_01) {
                ui.boy.ChangeBody(body);
            }
        }
    }

    private IEnumerator LightFlash() {
        while (true) {
            // Integer Random.Range excludes its upper bound, so each round flashes 1 or 2 times,
            // each on and off for the same 0.2 to 0.5 s, then holds on 1 s and off 1 s. With count
            // 2 and wait 0.3 a round takes 1.2 s plus 2 s.
            int random_cnt = Random.Range(1, 3);
            for (int i = 0; i < random_cnt; i++) {
                float wait_time = Random.Range(0.2f, 0.5f);
                screen.sc03_light.SetActive(true);
                screen.sc04_light.SetActive(true);
                yield return new WaitForSeconds(wait_time);
                screen.sc03_light.SetActive(false);
                screen.sc04_light.SetActive(false);
                yield return new WaitForSeconds(wait_time);
            }
            screen.sc03_light.SetActive(true); //1秒くらい
            screen.sc04_light.SetActive(true);
            yield return new WaitForSeconds(1f);
            screen.sc03_light.SetActive(false);
            screen.sc04_light.SetActive(false);
            yield return new WaitForSeconds(1f);
        }
    }
}
