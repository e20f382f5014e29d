// Stand-in for NGUI (the Unity UI asset): the widget components the game's scripts set
// (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIButton, UIButtonMessage,
// UIGrid). Nothing is drawn; each widget keeps its values, so the Player's `screen` command can
// print every active label's text and sprite's name.
using UnityEngine;

public class UIRect : MonoBehaviour
{
    float rectAlpha = 1f;
    public virtual float alpha { get { return rectAlpha; } set { rectAlpha = value; } }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Material material;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>NGUI's button: the Player's `click` command does what it does (sends the message).</summary>
public class UIButton : MonoBehaviour { }

/// <summary>Sends a message to <see cref="target"/> when clicked; the Player's `click` stands in for the click.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
}

/// <summary>Lays its active children out in rows of <see cref="maxPerLine"/> cells.</summary>
public class UIGrid : MonoBehaviour
{
    const float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
    }

    void Update() { if (repositionNow) Reposition(); }
}
