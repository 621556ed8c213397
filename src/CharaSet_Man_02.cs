/*
 * Switches one character's facial expression and body pose from short string codes, driving sprite
 * controllers for the eyes, mouth and body plus a set of emotion overlay objects. ChangeFace first
 * hides every overlay, then sets eye and mouth sprites by name and switches on only the overlays
 * that face lists. Because of that, overlays never carry over from one face to the next.
 * ChangeBody maps a body code to a sprite index, and codes it does not know leave the body as it
 * is.
 */
using UnityEngine;

public class CharaSet_Man_02 : MonoBehaviour {
    public UI_SpriteController body_parts;
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    /// <summary>
    /// The face cases switch on overlays by index 0 to 3, so this array needs at least four
    /// elements; with fewer, codes such as "f_odoroku" or "f_tere" would throw an index exception.
    /// </summary>
    public GameObject[] emo_parts;

    public void ChangeFace(string face)
    {
        // Resetting every overlay before the switch means, for example, that going from
        // "f_odoroku" (overlays 0 and 3) to "f_tere" leaves only overlays 1 and 3 on.
        for (int i = 0; i < emo_parts.Length; i++)
        {
            emo_parts[i].SetActive(false);
        }
        switch (face)
        {
            case "f_normal":
                eye_parts.Change("tony_eye_normal");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_shinpai":
                eye_parts.Change("tony_eye_komariwarai");
                mouth_parts.Change("tony_mouth_uwa");
                break;
            case "f_odoroku": //ビックリ口開け
                eye_parts.Change("tony_eye_hiku");
                mouth_parts.Change("tony_mouth_uwa");
                emo_parts[0].SetActive(true);
                emo_parts[3].SetActive(true);
                break;
            case "f_odoroku2": //ビックリ口閉じ
                eye_parts.Change("tony_eye_hiku");
                mouth_parts.Change("tony_mouth_normal");
                emo_parts[0].SetActive(true);
                emo_parts[3].SetActive(true);
                break;
            case "f_komaru":
                eye_parts.Change("tony_eye_komariwarai");
                mouth_parts.Change("tony_mouth_uwa");
                emo_parts[0].SetActive(true);
                break;
            case "f_kanashi":
                eye_parts.Change("tony_eye_komariwarai");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_warau":
                eye_parts.Change("tony_eye_warau");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_warau2":
                eye_parts.Change("tony_eye_warau");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_warau3":
                eye_parts.Change("tony_eye_warau");
                mouth_parts.Change("tony_mouth_warau");
                break;
            case "f_aoru":
                eye_parts.Change("tony_eye_doya");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_nayamu":
                eye_parts.Change("tony_eye_komariwarai");
                mouth_parts.Change("tony_mouth_mu");
                break;
            case "f_naku":
                eye_parts.Change("tony_eye_namida");
                mouth_parts.Change("tony_mouth_mu");
                emo_parts[2].SetActive(true);
                break;
            case "f_naku2":
                eye_parts.Change("tony_eye_namida");
                mouth_parts.Change("tony_mouth_uwa");
                emo_parts[2].SetActive(true);
                break;
            case "f_takuramu":
                eye_parts.Change("tony_eye_takurami");
                mouth_parts.Change("tony_mouth_normal");
                break;
            case "f_konwaku":
                eye_parts.Change("tony_eye_konwaku");
                mouth_parts.Change("tony_mouth_mu");
                emo_parts[3].SetActive(true);
                break;
            case "f_tere":
                eye_parts.Change("tony_eye_konwaku");
                mouth_parts.Change("tony_mouth_uwa");
                emo_parts[1].SetActive(true);
                emo_parts[3].SetActive(true);
                break;
            // An unknown face code keeps the previous eye and mouth sprites, but the loop above
            // has already hidden all overlays.
            default:
                break;
        }
    }

    public void ChangeBody(string body)
    {
        switch (body)
        {
            // Each body code "b_N" maps to ChangeNum(N), so "b_2" selects index 2.
            case "b_0":
                body_parts.ChangeNum(0);
                break;
            case "b_1":
                body_parts.ChangeNum(1);
                break;
            case "b_2":
                body_parts.ChangeNum(2);
                break;
            // Any other code, such as "b_4", changes nothing on this character.
            default:
                break;
        }
    }
}
