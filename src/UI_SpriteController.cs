/*
 * Swaps the sprite of a UI2DSprite component by name or by index within an inspector-set list,
 * working like SpriteController but writing sprite2D. Awake builds a name list index-aligned with
 * sprites. Change and GetNowSpriteNum search it front to back, so the first of any duplicate names
 * wins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

[RequireComponent(typeof(UI2DSprite))]
public class UI_SpriteController : MonoBehaviour {
    
    
    [SerializeField] private UI2DSprite unity_sprite;
    public List<Sprite> sprites;
    /// <summary>
    /// Filled only once, in Awake. It must stay as long as sprites, because the loops index it by
    /// sprites.Count.
    /// </summary>
    private List<string> name = new List<string>();
    
    private void Awake()
    {
        for (int i = 0; i < sprites.Count; i++ )
        {
            name.Add(sprites[i].name);
        }
    }

    /// <summary>
    /// スプライトを変更する
    /// </summary>
    /// <param name="sprite_name">スプライトの名前</param>
    public void Change(String sprite_name)
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if(name[i] == sprite_name)
            {
                unity_sprite.sprite2D = sprites[i];
                return;
            }
        }
        // Unknown names only log, leaving the shown sprite unchanged, so a face key whose sprite
        // name is absent changes nothing on this part.
        Debug.Log("Error: " + sprite_name + " is not.");
    }
    /// <summary>
    /// スプライトを変更する
    /// </summary>
    /// <param name="num">スプライトの番号</param>
    public void ChangeNum(int num)
    {
        // sprites[num] throws for an index outside the list; the CharaSet body keys pass 0 to 4.
        unity_sprite.sprite2D = sprites[num];
    }

    /// <summary>
    /// 今のスプライトを見る
    /// </summary>
    public string GetNowSprite()
    {
        return unity_sprite.sprite2D.name;
    }
    public int GetNowSpriteNum()
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (name[i] == unity_sprite.sprite2D.name)
            {
                return i;
            }
        }
        // Returns -1 when the shown sprite's name matches no entry.
        return -1;
    }
}
