/*
 * Holds the top and bottom bars and two button groups, and switches which buttons and location
 * label are showing. ChangeBtnMode shows the "action" or "move" group. ChangeBtnAction also picks
 * tap or back inside the action group. ChangeBtnMove chooses the move buttons from the screen
 * number.
 */
using UnityEngine;

/// <summary>
/// 上下のバーとボタン類
/// </summary>
public class UI_Tool : MonoBehaviour {

    [System.Serializable]
    public class TopBar {
        public GameObject obj;
        public GameObject location_frame;
        public UILabel location_label;
    }

    [System.Serializable]
    public class BottomBar {
        public GameObject obj;
        public GameObject text_frame;
        public GameObject chara_frame;
    }

    [System.Serializable]
    public class ActionBtns {
        public GameObject obj;
        public GameObject btn_skip;
        public GameObject btn_tap;
        public GameObject btn_back;
    }

    [System.Serializable]
    public class MoveBtns {
        public GameObject obj;
        public GameObject btn_left;
        public GameObject btn_right;
        public GameObject btn_center;
    }

    public TopBar top;
    public BottomBar bottom;
    public ActionBtns action;
    public MoveBtns move;
    //場所名（画面番号順）
    public string[] location_names;

    //"action" か "move" のボタン群を表示
    public void ChangeBtnMode(string mode) {
        // Any other mode string hides both groups.
        action.obj.SetActive(mode == "action");
        move.obj.SetActive(mode == "move");
    }

    //action グループを出して "tap" か "back" のボタンだけ表示、それ以外は両方隠す
    public void ChangeBtnAction(string mode) {
        // btn_skip is left as it was.
        ChangeBtnMode("action");
        action.btn_tap.SetActive(mode == "tap");
        action.btn_back.SetActive(mode == "back");
    }

    //場所名を表示（設定が足りなければ空）
    public void ChangeLocationText(int screen_num) {
        // location_names is indexed by screen number; a negative or too large number empties the
        // label.
        if (screen_num >= 0 && screen_num < location_names.Length) {
            top.location_label.text = location_names[screen_num];
        } else {
            top.location_label.text = "";
        }
    }

    //GameManager.LocationMove が扱う移動ボタンだけ表示
    public void ChangeBtnMove(int screen_num) {
        // Screens 1 and 7 get left, screens 0 and 6 get right, and screens 2, 4, 5 and 6 get
        // center. So screen 6 shows right and center, and screen 3 shows no move button.
        move.btn_left.SetActive(screen_num == 1 || screen_num == 7);
        move.btn_right.SetActive(screen_num == 0 || screen_num == 6);
        move.btn_center.SetActive(screen_num == 2 || screen_num == 4 || screen_num == 5 || screen_num == 6);
    }
}
