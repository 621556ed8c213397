/*
 * Swaps the sprite of a SpriteRenderer by name or by index within a list set in the inspector.
 * Awake copies each sprite's name into a parallel list that Change and GetNowSpriteNum search
 * front to back. The sprites list must not change after Awake, and the first entry with a matching
 * name wins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteController : MonoBehaviour {
    
    
    [SerializeField] private SpriteRenderer unity_sprite;
    public List<Sprite> sprites;
    /// <summary>
    /// Index-aligned with sprites. Because it is called name, it hides the inherited Object.name
    /// inside this class.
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
                unity_sprite.sprite = sprites[i];
                return;
            }
        }
        // Reached only when no entry matched; the current sprite is kept.
        Debug.Log("Error: " + sprite_name + " is not.");
    }
    /// <summary>
    /// スプライトを変更する
    /// </summary>
    /// <param name="num">スプライトの番号</param>
    public void ChangeNum(int num)
    {
        // There is no bounds check, so an index outside sprites throws.
        unity_sprite.sprite = sprites[num];
    }

    /// <summary>
    /// 今のスプライトを見る
    /// </summary>
    public string GetNowSprite()
    {
        return unity_sprite.sprite.name;
    }
    public int GetNowSpriteNum()
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            if (name[i] == unity_sprite.sprite.name)
            {
                return i;
            }
        }
        // Returns -1 when the shown sprite's name is in no list entry, for example a sprite set by
        // other code.
        return -1;
    }
}
