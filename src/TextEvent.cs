/*
 * Serializable dialogue data: an event name with its list of lines. Each line gives the speaker,
 * placement, colour, face sprite, text and tags, and the two enums list the speakers and
 * placements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//会話イベント（イベント名と台詞の並び）
[Serializable]
public class TextEvent {
    public string event_name = "";
    // The last entry must have character End; GameManager.TextRun reads one entry ahead.
    public List<TextParameter> parameters = new List<TextParameter>();
}

//台詞ひとつ分
[Serializable]
public class TextParameter {
    public SelectCharacter character;
    public int text_position;
    public SelectSituation situation;
    public Color text_color = Color.white;
    public Sprite face;
    public string text = "";
    public List<TextTag> tags = new List<TextTag>();
}

//タグ（"[" を含むものは文字装飾、それ以外はギミック）
[Serializable]
public class TextTag {
    public string tag_code = "";
    public string target = "";
}

/// <summary>
/// The ordinal values index UI_Chara.chara_color, whose default array has one colour for each of
/// these seven members.
/// </summary>
public enum SelectCharacter {
    System,
    Man_01,
    Man_02,
    Boy,
    Unknown,
    Guest_01,
    End
}

public enum SelectSituation {
    None,
    Single_Left,
    Single_Right,
    Single_Center,
    Multi_Left,
    Multi_Right,
    Multi_Center,
    TextOnly
}
