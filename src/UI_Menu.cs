/*
 * Holds menu objects, shows the stage number's ones digit on a sprite, and toggles the menu's root
 * object. Init builds the sprite name, so a stage_num of 4 selects "stage_num_04". MenuChange only
 * sets obj active or inactive.
 */
using UnityEngine;

public class UI_Menu : MonoBehaviour
{
    public GameObject obj;
    
    public GameObject close;
    public GameObject iap_frame;
    public UISprite st_num_01;

    public void Init()
    {
        var tens_digit = SingletonMonoBehaviour<GameManager>.Instance.stage_num/10%10;
        var ones_digit = SingletonMonoBehaviour<GameManager>.Instance.stage_num%10;
        
        st_num_01.spriteName  = "stage_num_0"+ ones_digit;
    }
    
    public void MenuChange(bool enable)
    {
        obj.SetActive(enable);
    }
}
