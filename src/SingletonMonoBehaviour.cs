/*
 * Gives each subclass T a lazily found scene-wide instance, searched with FindObjectOfType and
 * cached until that object is destroyed.
 */
using UnityEngine;

/// <summary>
/// シーン内の唯一のコンポーネントを返す。破棄されたら次に呼ばれた時に探し直す。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    /// <summary>
    /// As a static field of a generic class, there is one cache per T.
    /// </summary>
    private static T instance;

    public static T Instance {
        get {
            // == は破棄済みのオブジェクトも null として扱うので、新しいシーンでは新しいものを探す
            if (instance == null) {
                // If no T exists in the scene, this stays null and the search repeats on the next
                // access.
                instance = (T)FindObjectOfType(typeof(T));
            }
            return instance;
        }
    }
}
