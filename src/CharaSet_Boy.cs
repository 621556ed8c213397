/*
 * Sets a character's face and body on UI sprite parts from string keys. ChangeFace first hides
 * every object in emo_parts. It then picks eye and mouth sprites by name on eye_parts and
 * mouth_parts, and for some keys shows one emo part again. ChangeBody picks a body sprite by index
 * on body_parts. Each call depends only on its own key, so the look on screen comes from the last
 * keys passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaSet_Boy : MonoBehaviour
{
    public UI_SpriteController body_parts;
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    /// <summary>
    /// Overlay objects. Every ChangeFace call hides all of them, and the f_ikari, f_ikari2 and
    /// f_odoroku keys show entry 1, so the array needs at least two entries.
    /// </summary>
    public GameObject[] emo_parts;
    private static Dictionary<string, int> pb;


    public void ChangeFace(string face)
    {
        // Hiding all overlays first keeps a face from inheriting an overlay from the previous
        // face. An unknown key therefore still clears them, while eyes and mouth stay as they
        // were.
        for (int i = 0; i < emo_parts.Length; i++)
        {
              emo_parts[i].SetActive(false);
        }
        switch (face)
        {
            case "f_normal":
                // Change looks the sprite up by name in the part's list. A name missing there is
                // only logged, and the part keeps its current sprite.
                eye_parts.Change("daniel_eye_odoroku");
                mouth_parts.Change("daniel_mouth_nikkori");
                break;

            case "f_normal2":
                eye_parts.Change("daniel_eye_odoroku");
                mouth_parts.Change("daniel_mouth_hanasu");
                break;

            case "f_warau":
                eye_parts.Change("daniel_eye_warau");
                mouth_parts.Change("daniel_mouth_nikkori");
                break;

            case "f_warau2":
                eye_parts.Change("daniel_eye_warau");
                mouth_parts.Change("daniel_mouth_hanasu");
                break;

            case "f_warau3":
                eye_parts.Change("daniel_eye_warau");
                mouth_parts.Change("daniel_mouth_warau");
                break;

            case "f_aoru":
                eye_parts.Change("daniel_eye_aoru");
                mouth_parts.Change("daniel_mouth_hanasu");
                break;

            case "f_sinken":
                 eye_parts.Change("daniel_eye_sinken");
                 mouth_parts.Change("daniel_mouth_kyoton");
                break;

            case "f_ikari":
                 eye_parts.Change("daniel_eye_keikai");
                 mouth_parts.Change("daniel_mouth_donaru");
                emo_parts[1].SetActive(true);
                break;

            case "f_ikari2":
                eye_parts.Change("daniel_eye_keikai");
                mouth_parts.Change("daniel_mouth_mu");
                emo_parts[1].SetActive(true);
                break;


            case "f_odoroku":
                eye_parts.Change("daniel_eye_odoroku");
                mouth_parts.Change("daniel_mouth_kyoton");
                emo_parts[1].SetActive(true);
                break;

            default:
                break;
        }
    }


    public void ChangeBody(string body)
    {
        switch (body)
        {
            // The key's digit is used as the index into body_parts.sprites, so that list needs at
            // least four entries. Unknown keys leave the body unchanged.
            case "b_0":
                body_parts.ChangeNum(0);
                break;

            case "b_1":
                body_parts.ChangeNum(1);
                break;

            case "b_2":
                body_parts.ChangeNum(2);
                break;

            case "b_3":
                body_parts.ChangeNum(3);
                break;

            default:
                break;
        }
    }
}
