/*
 * Drives a second character's face and body in the same way, with a larger set of face keys.
 * ChangeFace hides every emo_parts object, sets eye and mouth sprites by name, then turns on a
 * chosen set of overlays per key, so overlays combine. ChangeBody maps five body keys to sprite
 * indices. Several faces share one eye and mouth pair and differ only in overlays. f_damaru and
 * f_mugon give the same result, and so do f_sinken and f_iraira2.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaSet_Man_01 : MonoBehaviour
{
    public UI_SpriteController eye_parts;
    public UI_SpriteController mouth_parts;
    public UI_SpriteController body_parts;
    /// <summary>
    /// Overlay objects by index. The cases use indices 0, 1, 3, 4 and 5, so the array needs at
    /// least six entries; index 2 is only ever hidden here.
    /// </summary>
    public GameObject[] emo_parts;
    private static Dictionary<string, int> pc;
    public void ChangeFace(string face)
    {
        // Clearing every overlay before the switch lets each case enable just the ones it names;
        // without it, overlays from earlier faces would pile up.
        for (int i = 0; i < emo_parts.Length; i++)
        {
              emo_parts[i].SetActive(false);
        }
        switch (face)
        {
            case "f_normal":
                eye_parts.Change("steve_eye_normal");
                mouth_parts.Change("steve_mouth_normal");
                break;

            case "f_aoru":
                eye_parts.Change("steve_eye_aoru");
                mouth_parts.Change("steve_mouth_normal");
                break;

            case "f_aoru2":
                emo_parts[0].SetActive(true);
                eye_parts.Change("steve_eye_aoru");
                mouth_parts.Change("steve_mouth_normal");
                break;

            case "f_odoroku":
                eye_parts.Change("steve_eye_hiku");
                mouth_parts.Change("steve_mouth_donaru");
                break;

            case "f_odoroku2":
                eye_parts.Change("steve_eye_odoroku");
                mouth_parts.Change("steve_mouth_mu");
                // Index 4 appears in nine face cases: alone here and in f_karai, and together with
                // other overlays in f_odoroku3, f_ikari, f_ikari2, f_ikari3, f_karai2, f_tereru
                // and f_bansoko.
                emo_parts[4].SetActive(true);
                break;

            case "f_odoroku3":
                 eye_parts.Change("steve_eye_odoroku");
                 mouth_parts.Change("steve_mouth_normal");
                 emo_parts[0].SetActive(true);
                 emo_parts[4].SetActive(true);
                break;

            case "f_ikari":
                 eye_parts.Change("steve_eye_hiku");
                 mouth_parts.Change("steve_mouth_donaru");
                 emo_parts[1].SetActive(true);
                 emo_parts[4].SetActive(true);
                break;

            case "f_ikari2":
                eye_parts.Change("steve_eye_hiku");
                mouth_parts.Change("steve_mouth_normal");
                emo_parts[1].SetActive(true);
                emo_parts[4].SetActive(true);
                break;

            case "f_ikari3":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_donaru");
                emo_parts[1].SetActive(true);
                emo_parts[4].SetActive(true);
                break;

            case "f_nayamu":
                eye_parts.Change("steve_eye_niramu");
                // "anchor" is looked up like any other name in mouth_parts.sprites. If the list
                // has no sprite by that name, the mouth is left unchanged and an error line is
                // logged; f_karai does the same.
                mouth_parts.Change("anchor");
                break;

            case "f_sinken":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_kyoton");
                break;

            case "f_iraira":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_iraira");
                break;

            case "f_iraira2":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_kyoton");
                break;

            case "f_doya":
                eye_parts.Change("steve_eye_doya");
                mouth_parts.Change("steve_mouth_normal");
                break;

            case "f_damaru":
                eye_parts.Change("steve_eye_sorasi");
                mouth_parts.Change("steve_mouth_mumu");
                break;

            case "f_karai":
                eye_parts.Change("steve_eye_hiku");
                mouth_parts.Change("anchor");
                emo_parts[4].SetActive(true);
                break;

            case "f_karai2":
                eye_parts.Change("steve_eye_hiku");
                mouth_parts.Change("steve_mouth_donaru");
                emo_parts[4].SetActive(true);
                // f_karai2 is the only case that shows overlay 5.
                emo_parts[5].SetActive(true);
                break;

            case "f_takuramu":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_niyari");
                break;

            case "f_mugon":
                eye_parts.Change("steve_eye_sorasi");
                mouth_parts.Change("steve_mouth_mumu");
                break;

            case "f_donaru":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_donaru");
                break;
                
            case "f_tereru":
                eye_parts.Change("steve_eye_sorasi");
                mouth_parts.Change("steve_mouth_kyoton");
                emo_parts[0].SetActive(true);
                emo_parts[4].SetActive(true);
                break;

            case "f_hohoemu":
                eye_parts.Change("steve_eye_sorasi");
                mouth_parts.Change("steve_mouth_hohoemu");
                break;

            case "f_bansoko":
                eye_parts.Change("steve_eye_hiku");
                mouth_parts.Change("steve_mouth_normal");
                emo_parts[1].SetActive(true);
                // Overlay 3 is used only by f_bansoko and f_bansoko2; this case adds overlays 1
                // and 4 to it.
                emo_parts[3].SetActive(true);
                emo_parts[4].SetActive(true);
                break;

            case "f_bansoko2":
                eye_parts.Change("steve_eye_niramu");
                mouth_parts.Change("steve_mouth_niyari");
                emo_parts[3].SetActive(true);
                break;

            default:
                break;
        }
    }


    public void ChangeBody(string body)
    {
        switch (body)
        {
            // Each key's digit is the sprite index, so body_parts.sprites needs at least five
            // entries here. ChangeNum does no bounds check and throws on a shorter list. Unknown
            // keys leave the body as it is.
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

            case "b_4":
                body_parts.ChangeNum(4);
                break;

            default:
                break;
        }
    }
}
