/*
 * Item descriptions kept as a ScriptableObject asset: a serializable list of entries, each pairing
 * an item name with its text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテムの説明文の設定
/// </summary>
public class ItemSetting : ScriptableObject {
    public ItemDataList data;
}

[System.Serializable]
public class ItemDataList : List<ItemData> {
}

[System.Serializable]
public class ItemData {
    //アイテム名（枠のスプライト名と同じ）
    public string sprite_name;
    public string text;
}
