// Stand-in for the NGUI user interface library, which no registry here serves: the widgets keep
// the values the game sets; tweens are not animated.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public float alpha { get; set; } = 1f;
    public Color color { get; set; } = Color.white;
    public Pivot pivot { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UISpriteData
{
    public string name;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
    public UISpriteData GetAtlasSprite() { return string.IsNullOrEmpty(spriteName) ? null : new UISpriteData { name = spriteName }; }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D { get; set; }
}

public class UITweener : MonoBehaviour
{
    public void ResetToBeginning() { }
    public void PlayForward() { }
    public void PlayReverse() { }
}

public class TweenAlpha : UITweener { }

public class TweenPosition : UITweener { }
