// NGUI stand-in: widgets hold their state (size, depth, color, sprite, texture, text) and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    public int depth;
    /// <summary>As NGUI's: the widget's BoxCollider follows its size (the wall's hit box, BOX, does).</summary>
    public bool autoResizeBoxCollider;

    public int width { get { return mWidth; } set { mWidth = value; ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = value; ResizeCollider(); } }

    void ResizeCollider()
    {
        BoxCollider box = autoResizeBoxCollider ? GetComponent<BoxCollider>() : null;
        if (box != null) box.size = new Vector3(mWidth, mHeight, box.size.z);
    }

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
