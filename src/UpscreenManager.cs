/*
 * Shows close-up screens by name: an object in objects is active only if its name matches, so an
 * unknown name hides them all. now_up and prev_up form a one-step history. Show moves the current
 * name into prev_up, Change replaces only the current one, and Back returns to prev_up and empties
 * it. InitUpscreen and Close hide everything and clear both names. The sc* fields refer to objects
 * inside particular close-ups.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 上画面（アップ画面）の表示
/// </summary>
public class UpscreenManager : MonoBehaviour {
    //タップを止める板
    public GameObject blocker;
    //アップ画面（名前で探す）
    public List<GameObject> objects;
    //表示中と一つ前のアップ画面の名前、無ければ ""
    public string now_up;
    public string prev_up;

    //各アップ画面のオブジェクト
    public GameObject[] sc00_cabinet_open;
    public GameObject sc00_dirt;
    public GameObject[] sc00_handle;
    public GameObject[] sc00_soap;
    public GameObject[] sc00_water_open;
    public GameObject[] sc01_box_open;
    public GameObject[] sc01_cabinet_open_01;
    public GameObject[] sc01_cabinet_open_02;
    public GameObject sc01_lock;
    public GameObject[] sc01_memo;
    public GameObject[] sc01_window_open;
    public GameObject sc01_wood;
    public GameObject[] sc02_doormat_open;
    public GameObject[] sc02_pillow;
    public GameObject[] sc03_post_open;
    public GameObject[] sc04_box_open_01;
    public GameObject[] sc04_box_open_02;
    public GameObject[] sc04_fun_01;
    public GameObject[] sc04_switch_01;
    public GameObject[] sc05_button;
    public GameObject[] sc05_cabinet_open;
    public GameObject[] sc05_diary;
    public GameObject[] sc05_planet;
    public GameObject sc05_poster;
    public GameObject sc05_star;
    public GameObject[] sc05_trunk_open;

    public void InitUpscreen() {
        ShowOnly("");
        now_up = "";
        prev_up = "";
    }

    public void Show(string up_name) {
        prev_up = now_up;
        now_up = up_name;
        ShowOnly(up_name);
    }

    //表示中のものだけ入れ替え（prev_up はそのまま）
    public void Change(string up_name) {
        now_up = up_name;
        ShowOnly(up_name);
    }

    //一つ前に戻る
    public void Back() {
        // Example: Show("a") then Show("b") gives now "b" and prev "a". Back shows "a" with prev
        // "". A second Back sets now to "" and hides everything.
        now_up = prev_up;
        prev_up = "";
        ShowOnly(now_up);
    }

    public void Close() {
        ShowOnly("");
        now_up = "";
        prev_up = "";
    }

    //その名前のアップ画面だけ表示（"" なら全部隠す）
    private void ShowOnly(string up_name) {
        for (int i = 0; i < objects.Count; i++) {
            // Matching is by GameObject name, so objects that share a name are all shown together.
            objects[i].SetActive(objects[i].name == up_name);
        }
    }
}
