// Stand-in for the NGUI widget library: the widgets (labels, sprites, textures), panels and the
// UI root. Nothing is drawn: each keeps what is set, and copies keep it too.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>
    /// The colour's alpha.
    /// </summary>
    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>
    /// Size in pixels; the widget is centred on its transform.
    /// </summary>
    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    /// <summary>
    /// The text shown; null is kept as "".
    /// </summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UIPanel : MonoBehaviour
{
    [SerializeField] int mDepth;

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}

/// <summary>
/// The top of a UI hierarchy; callers only look for it.
/// </summary>
public class UIRoot : MonoBehaviour
{
}
