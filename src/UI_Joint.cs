/*
 * Shows the ones digit of the game manager's stage number by building a sprite name; a stage_num
 * of 7 gives "stage_num_07".
 */
using UnityEngine;

public class UI_Joint : MonoBehaviour
{
    public GameObject obj;
    public UISprite st_num_01;

    public void Init()
    {
        var tens_digit = SingletonMonoBehaviour<GameManager>.Instance.stage_num/10%10;
        var ones_digit = SingletonMonoBehaviour<GameManager>.Instance.stage_num%10;
        
        st_num_01.spriteName  = "stage_num_0"+ ones_digit;
    }
}
