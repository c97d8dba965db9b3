// NGUI stand-in: widgets hold their state (size, depth, color, sprite, texture, text) and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>NGUI's click-to-message button script; it holds its target.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
}
