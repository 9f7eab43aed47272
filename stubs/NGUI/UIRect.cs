// Stand-in for the NGUI UI library: the rect and widget components (panel, label, sprite, texture).
// Nothing is drawn; each widget keeps the values the game sets so that code and tests can read them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public int depth { get; set; }
}

public class UIPanel : UIRect
{
    public int depth { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}
