/*
 * Shows the speaking characters in a conversation. Each slot has left, right and center objects
 * plus a face sprite, and GetSlot maps a SelectCharacter to its slot, with System and End having
 * none. CharacterShow only switches one position on, so earlier ones stay visible until
 * CharacterHide turns them off. GetCharacterColor gives each speaker's text colour from
 * chara_color.
 */
using UnityEngine;

/// <summary>
/// 会話中のキャラ表示（左・右・中央）
/// </summary>
public class UI_Chara : MonoBehaviour {

    //キャラひとり分の表示位置と顔
    [System.Serializable]
    public class CharaSlot {
        public GameObject left;
        public GameObject right;
        public GameObject center;
        public UI2DSprite face;
    }

    public UI_SpriteController name_text;
    public CharaSlot man_01;
    public CharaSlot man_02;
    // Unknown and Guest_01 use the boy's picture, as GameManager.FaceControll does.
    public CharaSlot boy;
    //文字色（SelectCharacter の順）、白ならテキスト側の色のまま
    public Color[] chara_color = new Color[] {
        Color.white, Color.white, Color.white, Color.white, Color.white, Color.white, Color.white
    };

    //"Left" "Right" "Center" に表示、"None" "TextOnly" は誰も出さない
    public void CharacterShow(SelectCharacter chara, string position) {
        CharaSlot slot = GetSlot(chara);
        if (slot == null) {
            return;
        }
        // Positions are capitalised here ("Left"), while CharacterHide takes lowercase names. Any
        // other string, such as "None", shows nothing.
        switch (position) {
            case "Left":
                slot.left.SetActive(true);
                break;
            case "Right":
                slot.right.SetActive(true);
                break;
            case "Center":
                slot.center.SetActive(true);
                break;
            default:
                break;
        }
    }

    //"all" "left" "right" "center"
    public void CharacterHide(string position) {
        CharaSlot[] slots = { man_01, man_02, boy };
        for (int i = 0; i < slots.Length; i++) {
            // A position string other than these four hides nothing.
            if (position == "all" || position == "left") {
                slots[i].left.SetActive(false);
            }
            if (position == "all" || position == "right") {
                slots[i].right.SetActive(false);
            }
            if (position == "all" || position == "center") {
                slots[i].center.SetActive(false);
            }
        }
    }

    public Color GetCharacterColor(SelectCharacter chara) {
        // Indexed by the enum's ordinal, e.g. Boy is 3; the default array holds seven colours, one
        // per SelectCharacter member.
        return chara_color[(int)chara];
    }

    //表情の画像を差し替え
    public void CharacterFace(SelectCharacter chara, Sprite face) {
        CharaSlot slot = GetSlot(chara);
        if (slot != null) {
            slot.face.sprite2D = face;
        }
    }

    private CharaSlot GetSlot(SelectCharacter chara) {
        switch (chara) {
            case SelectCharacter.Man_01:
                return man_01;
            case SelectCharacter.Man_02:
                return man_02;
            case SelectCharacter.Boy:
            case SelectCharacter.Unknown:
            case SelectCharacter.Guest_01:
                return boy;
            default:
                return null; // System, End は絵なし
        }
    }
}
