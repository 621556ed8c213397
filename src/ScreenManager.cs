/*
 * Switches the room's lower screens. InitScreen hides every screen and the blocker, and ScreenMove
 * activates only the screen at the given index and records it in now_screen. The sc* fields refer
 * to objects inside individual screens.
 */
using UnityEngine;

/// <summary>
/// 下画面（部屋の各画面）の切り替え
/// </summary>
public class ScreenManager : MonoBehaviour {
    //タップを止める板
    public GameObject blocker;
    public GameObject[] screens;
    public int now_screen;

    //各画面のオブジェクト
    public GameObject sc00_dirt;
    public GameObject sc00_soap;
    public GameObject sc01_lock;
    public GameObject sc01_box;
    public GameObject sc01_foots;
    public GameObject[] sc01_memo;
    public GameObject sc02_foots;
    public GameObject sc03_snow_01;
    public GameObject[] sc03_snow_02;
    public GameObject sc03_light;
    public GameObject sc04_light;
    public GameObject[] sc04_step;
    public GameObject[] sc05_light;
    public GameObject sc05_poster;
    public GameObject sc05_star;

    //全画面を隠す（表示は LocationMove から）
    public void InitScreen() {
        for (int i = 0; i < screens.Length; i++) {
            screens[i].SetActive(false);
        }
        blocker.SetActive(false);
    }

    public void ScreenMove(int screen_num) {
        for (int i = 0; i < screens.Length; i++) {
            // An index outside screens hides them all, yet it is still stored in now_screen.
            screens[i].SetActive(i == screen_num);
        }
        now_screen = screen_num;
    }
}
