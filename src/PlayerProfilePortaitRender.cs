/*
 * Draws one selectable portrait choice. Init loads the texture for index; Normal shows the
 * blocking overlay at normal scale, and HighLight hides it and enlarges the choice by a tenth.
 */
using UnityEngine;

public class PlayerProfilePortaitRender : MonoBehaviour
{
    const string PATH_PRE = "Texture/Hero/player_portrait_";
    public int index;
    public GameObject zBlock;
    public UITexture texture;

    /// <summary>
    /// The path ends in the index, so index 3 loads PATH_PRE followed by 3.
    /// </summary>
    public void Init()
    {
        BuilderFactory.Instance.HandyBuild(texture,
            PATH_PRE + index,
            null);
    }

    public void Normal()
    {
        zBlock.SetActive(true);
        transform.localScale = Vector3.one;
    }

    public void HighLight()
    {
        zBlock.SetActive(false);
        transform.localScale = Vector3.one * 1.1f;
    }
}
