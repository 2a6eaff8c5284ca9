using UnityEngine;

/// <summary>
/// The game's drag-drop item. While dragged it is drawn above the rest (BringBackward puts it back)
/// and shows its image (its texture's name) from DragImagePath; where GenerateNewSurface, an item
/// dropped on a surface becomes a surface itself. Its callers put it back (ResetDropItem), hide its
/// image (ClearCurrentTexture) and show it again (EnableGeneratedObject).
/// </summary>
public class UIDragDropItemEx : UIDragDropItem
{
	const int DragDepth = 100;

	public UITexture m_Texture;

	Transform m_StartParent;
	Vector3 m_StartPosition;
	bool m_Forward;

	protected virtual string DragImagePath
	{
		get { return "Texture/"; }
	}

	protected virtual bool GenerateNewSurface
	{
		get { return true; }
	}

	protected override void OnDragDropStart()
	{
		m_StartParent = transform.parent;
		m_StartPosition = transform.localPosition;
		base.OnDragDropStart();
		if (m_Texture != null && m_Texture.mainTexture != null)
		{
			BuilderFactory.Instance.HandyBuild(m_Texture, DragImagePath + m_Texture.mainTexture.name);
		}
		if (!m_Forward)
		{
			m_Forward = true;
			ShiftDepth(DragDepth);
		}
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
		if (surface != null && GenerateNewSurface && GetComponent<Collider>() == null)
		{
			gameObject.AddComponent<BoxCollider>();
		}
	}

	protected void BringBackward()
	{
		if (m_Forward)
		{
			m_Forward = false;
			ShiftDepth(-DragDepth);
		}
	}

	void ShiftDepth(int amount)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth += amount;
		}
	}

	protected void EnableGeneratedObject(GameObject go)
	{
		NGUITools.SetActive(go, true);
	}

	/// <summary>
	/// Takes the image off the item; with hide, its texture widget is hidden too.
	/// </summary>
	protected void ClearCurrentTexture(bool hide)
	{
		if (m_Texture != null)
		{
			BuilderFactory.Instance.Release(m_Texture);
			if (hide)
			{
				NGUITools.SetActive(m_Texture.gameObject, false);
			}
		}
	}

	/// <summary>
	/// Puts the item back where its drag started.
	/// </summary>
	protected void ResetDropItem()
	{
		transform.SetParent(m_StartParent, false);
		transform.localPosition = m_StartPosition;
	}
}
