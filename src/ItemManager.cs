/*
 * Keeps a row of item slots, each mirrored by one sprite whose spriteName is the item name, and
 * tracks the selected item. InitItem must run first because it creates box_state sized to
 * item_sprite. New items fill the first empty slot, and removal shifts later slots left, so empty
 * slots stay at the end. The selection is a name, or that name plus "_up" after a second tap;
 * SelectedItem strips the suffix wherever the two are compared.
 */
using UnityEngine;

/// <summary>
/// アイテム枠の管理
/// </summary>
public class ItemManager : MonoBehaviour {
    //枠ひとつにスプライトひとつ
    public UISprite[] item_sprite;
    public ItemSetting item_setting;
    //各枠のアイテム名、空なら ""
    public string[] box_state;
    //選択中のアイテム名、アップ表示を求める時は "_up" 付き、無ければ ""
    public string item_state;

    //全ての枠を空に
    public void InitItem() {
        box_state = new string[item_sprite.Length];
        for (int i = 0; i < box_state.Length; i++) {
            box_state[i] = "";
            item_sprite[i].spriteName = "";
        }
        item_state = "";
    }

    //最初の空き枠に入れる、use なら選択する
    public void ItemEnable(string item_name, bool use) {
        // When every slot is full, the item is not added and nothing signals it.
        for (int i = 0; i < box_state.Length; i++) {
            if (box_state[i] == "") {
                box_state[i] = item_name;
                item_sprite[i].spriteName = item_name;
                if (use) {
                    item_state = item_name;
                }
                return;
            }
        }
    }

    //枠から外して詰める、選択中なら選択も解除
    public void ItemDisable(string item_name) {
        int num = System.Array.IndexOf(box_state, item_name);
        if (num == -1) {
            return;
        }
        // Example: removing "key" from ["key","coin","lamp",""] gives ["coin","lamp","",""]. Only
        // the first occurrence of a duplicate name is removed.
        for (int i = num; i < box_state.Length - 1; i++) {
            box_state[i] = box_state[i + 1];
            item_sprite[i].spriteName = box_state[i];
        }
        box_state[box_state.Length - 1] = "";
        item_sprite[box_state.Length - 1].spriteName = "";

        if (SelectedItem() == item_name) {
            item_state = "";
        }
    }

    //空の枠は選択解除、選択中をもう一度タップでアップ表示、それ以外は選択
    public void ChangeItemState(int item_num) {
        string item_name = box_state[item_num];
        if (item_name == "") {
            item_state = "";
        } else if (SelectedItem() == item_name) {
            // Tapping the selected item again gives name plus "_up" again, even if it already had
            // the suffix.
            item_state = item_name + "_up";
        } else {
            item_state = item_name;
        }
    }

    public void ItemBtnActive(bool on) {
        // The flag is the inverse of on: ItemBtnActive(false) sets item_limiter to true.
        GameManager.Instance.btn.item_limiter = !on;
    }

    public bool ItemHaving(string item_name) {
        return System.Array.IndexOf(box_state, item_name) != -1;
    }

    //"_up" を除いた選択中のアイテム名
    private string SelectedItem() {
        if (item_state.EndsWith("_up")) {
            return item_state.Substring(0, item_state.Length - 3);
        }
        return item_state;
    }
}
