/*
 * Fetches texts such as hints with a GET of url?stage=N&type=KIND and keeps each response in
 * memory, where GetData reads it back. A failed request stores an empty string, and a key never
 * fetched also reads as empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// サーバーからヒントなどのテキストを取得する
/// </summary>
public class TextDownloader : MonoBehaviour {
    public string url;
    private Dictionary<string, string> data = new Dictionary<string, string>();

    //種類の数字を除いた名前で保存（"hint01" -> "hint"）、エラーなら空
    public IEnumerator Init(int stage, string kind) {
        UnityWebRequest req = UnityWebRequest.Get(url + "?stage=" + stage + "&type=" + kind);
        yield return req.SendWebRequest();

        // Example: kind "hint01" is stored as "hint". Kinds that differ only by digits share a
        // key, and the last request to finish wins.
        string key = Regex.Replace(kind, "[0-9]", string.Empty);
        if (string.IsNullOrEmpty(req.error)) {
            data[key] = req.downloadHandler.text;
        } else {
            data[key] = "";
        }
    }

    public string GetData(string key) {
        string text;
        if (data.TryGetValue(key, out text)) {
            return text;
        }
        return "";
    }
}
