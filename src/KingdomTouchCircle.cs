using System.Collections.Generic;
using I2.Loc;
using UI;
using UnityEngine;

/// <summary>
/// The ring menu of a world-map tile. PVPMap fills Para (the tile and its buttons) and UIManager
/// opens it at the tile; it is open while its object is active. A button runs its click and closes
/// the menu; a disabled one shows its message as a toast instead. Closing clears the button list,
/// which PVPMap fills again for the next tile.
/// </summary>
public class KingdomTouchCircle : MonoBehaviour
{
	static KingdomTouchCircle _instance;

	public KingdomCirclePara Para = new KingdomCirclePara();

	readonly List<GameObject> m_Buttons = new List<GameObject>();

	/// <summary>
	/// The menu, loaded under the UI root (closed) on first use.
	/// </summary>
	public static KingdomTouchCircle Instance
	{
		get
		{
			if (_instance == null)
			{
				UIManager.inst.LoadHUD<KingdomTouchCircle>("KingdomTouchCircle").Close();
			}
			return _instance;
		}
	}

	public static bool IsAvailable
	{
		get { return _instance != null; }
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Shows the buttons of Para.tList, in order, at the anchor's position.
	/// </summary>
	public void Open(Transform anchor)
	{
		ClearButtons();
		if (anchor != null)
		{
			transform.position = anchor.position;
		}
		gameObject.SetActive(true);
		for (int i = 0; i < Para.tList.Count; i++)
		{
			CityCircleBtnPara btnPara = Para.tList[i];
			GameObject go = new GameObject("Button_" + i);
			go.transform.SetParent(transform, false);
			go.AddComponent<UISprite>().spriteName = btnPara.spriteName;
			go.AddComponent<UILabel>().text = ScriptLocalization.Get(btnPara.labelKey, true);
			UIButton button = go.AddComponent<UIButton>();
			button.onClick.Add(new EventDelegate(() => OnButtonClick(btnPara)));
			m_Buttons.Add(go);
		}
	}

	public void Close()
	{
		ClearButtons();
		Para.tList.Clear();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The buttons shown, in order.
	/// </summary>
	public List<GameObject> Buttons
	{
		get { return m_Buttons; }
	}

	void ClearButtons()
	{
		foreach (GameObject go in m_Buttons)
		{
			go.SetActive(false);
			Destroy(go);
		}
		m_Buttons.Clear();
	}

	void OnButtonClick(CityCircleBtnPara btnPara)
	{
		if (!btnPara.enabled)
		{
			if (!string.IsNullOrEmpty(btnPara.disabledToastKey))
			{
				UIManager.inst.toast.Show(ScriptLocalization.Get(btnPara.disabledToastKey, true), null, 4f, false);
			}
			return;
		}
		// The click runs before the menu closes, as the handlers read Para.tData.
		if (btnPara.onClick != null)
		{
			btnPara.onClick.Execute();
		}
		UIManager.inst.CloseKingdomTouchCircle();
	}
}
