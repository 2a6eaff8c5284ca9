using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// The UI root (the GameObject "UIManager") and owner of the views: the dialog stack, the popups
	/// over it, the HUDs (public HUD, timer HUD, cloud cover, toast, kingdom touch circle), the input
	/// blockers and the cameras (the NGUI 2D camera, the world map's tile camera, the city camera).
	/// Dialogs, popups and HUDs load by path with Resources.Load (a registered prefab, or a blank one
	/// carrying the component that the path's last segment names) and are instantiated under the 2D
	/// camera.
	/// </summary>
	public class UIManager : MonoBehaviour
	{
		public const string DIALOG_ROOT = "Prefab/UI/Dialogs/";
		public const string POPUP_ROOT = "Prefab/UI/Popups/";
		public const string HUD_ROOT = "Prefab/UI/HUD/";

		static UIManager _inst;

		public Camera ui2DCamera;
		public TileCamera tileCamera;
		public Camera cityCamera;
		public GameObject manualBlocker;

		public PublicHUD publicHUD;
		public TimerHUD timerHUD;
		public CloudCover Cloud;
		public Toast toast;
		public PriorityPopupQueue priorityPopupQueue = new PriorityPopupQueue();

		readonly List<Dialog> _dialogStack = new List<Dialog>();
		readonly HashSet<Dialog> _hiddenDialogs = new HashSet<Dialog>();
		readonly Dictionary<string, Dialog> _dialogs = new Dictionary<string, Dialog>();
		readonly List<Popup> _popups = new List<Popup>();
		readonly HashSet<int> _systemBlockers = new HashSet<int>();
		int _lastPopupId;

		/// <summary>
		/// The UI root, made with its cameras on first use; it lives until the restart destroys it.
		/// </summary>
		public static UIManager inst
		{
			get
			{
				if (_inst == null)
				{
					new GameObject("UIManager").AddComponent<UIManager>();
				}
				return _inst;
			}
		}

		void Awake()
		{
			_inst = this;
			DontDestroyOnLoad(gameObject);
			gameObject.AddComponent<UIRoot>();

			ui2DCamera = AddCamera("Camera", true);
			ui2DCamera.gameObject.AddComponent<UICamera>();
			// The map's camera is off until the world map shows.
			tileCamera = AddCamera("TileCamera", false).gameObject.AddComponent<TileCamera>();
			cityCamera = AddCamera("CityCamera", true);

			manualBlocker = new GameObject("ManualBlocker");
			manualBlocker.transform.SetParent(ui2DCamera.transform, false);
			manualBlocker.SetActive(false);
		}

		Camera AddCamera(string name, bool active)
		{
			GameObject go = new GameObject(name);
			go.SetActive(active);
			go.transform.SetParent(transform, false);
			return go.AddComponent<Camera>();
		}

		/// <summary>
		/// Loads the HUDs.
		/// </summary>
		public void Init()
		{
			if (publicHUD == null)
			{
				publicHUD = LoadHUD<PublicHUD>("PublicHUD");
			}
			if (timerHUD == null)
			{
				timerHUD = LoadHUD<TimerHUD>("TimerHUD");
			}
			if (Cloud == null)
			{
				Cloud = LoadHUD<CloudCover>("CloudCover");
			}
			if (toast == null)
			{
				toast = LoadHUD<Toast>("Toast");
				toast.gameObject.SetActive(false);
			}
			if (!KingdomTouchCircle.IsAvailable)
			{
				LoadHUD<KingdomTouchCircle>("KingdomTouchCircle").Close();
			}
		}

		/// <summary>
		/// Closes every view (their OnHide and OnClose run); the restart destroys the root after this.
		/// </summary>
		public void Dispose()
		{
			priorityPopupQueue.Clear();
			CloseAllPopup(null);
			CloseDlg(null);
			CloseKingdomTouchCircle();
		}

		/// <summary>
		/// An instance of the prefab at HUD_ROOT + name under the 2D camera, with its T component.
		/// </summary>
		public T LoadHUD<T>(string name) where T : Component
		{
			GameObject go = Load(HUD_ROOT + name);
			T hud = go.GetComponent<T>();
			return hud != null ? hud : go.AddComponent<T>();
		}

		GameObject Load(string path)
		{
			GameObject prefab = Resources.Load(path) as GameObject;
			GameObject go;
			if (prefab != null)
			{
				go = Instantiate(prefab, ui2DCamera.transform);
				go.name = prefab.name;
			}
			else
			{
				D.warn("UIManager: {0} is not a prefab", path);
				go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				go.transform.SetParent(ui2DCamera.transform, false);
			}
			go.SetActive(true);
			return go;
		}

		#region Dialogs

		public int dialogStackCount
		{
			get { return _dialogStack.Count; }
		}

		/// <summary>
		/// The dialog on top of the stack, or null.
		/// </summary>
		public Dialog CurrentDialog
		{
			get { return _dialogStack.Count > 0 ? _dialogStack[_dialogStack.Count - 1] : null; }
		}

		/// <summary>
		/// Opens a new instance of the dialog at DIALOG_ROOT + path on top of the stack: OnCreate,
		/// then OnOpen(param) and OnShow(param); a closed dialog is destroyed. hidePreDlg hides the dialog under it
		/// (OnHide) until it is shown again by BackToPreDlg; keepPreDlg false closes that dialog
		/// instead of keeping it on the stack; closePopups closes the open popups first. A dialog that
		/// is already on the stack is closed first, and opens again on top.
		/// </summary>
		public Dialog OpenDlg(string path, UIControler.UIParameter param = null, bool hidePreDlg = true, bool keepPreDlg = true, bool closePopups = true)
		{
			if (closePopups)
			{
				CloseAllPopup(null);
			}
			Dialog open;
			if (_dialogs.TryGetValue(path, out open))
			{
				RemoveDialog(open, null);
			}
			Dialog dlg = GetDialog(path, param);
			Dialog current = CurrentDialog;
			if (current != null)
			{
				if (!keepPreDlg)
				{
					RemoveDialog(current, null);
				}
				else if (hidePreDlg)
				{
					HideDialog(current, null);
				}
			}
			_dialogStack.Add(dlg);
			dlg.gameObject.SetActive(true);
			dlg.OnOpen(param);
			dlg.OnShow(param);
			return dlg;
		}

		Dialog GetDialog(string path, UIControler.UIParameter param)
		{
			GameObject go = Load(DIALOG_ROOT + path);
			Dialog dlg = go.GetComponent<Dialog>();
			if (dlg == null)
			{
				dlg = go.AddComponent<Dialog>();
			}
			_dialogs[path] = dlg;
			dlg.OnCreate(param);
			return dlg;
		}

		void HideDialog(Dialog dlg, UIControler.UIParameter param)
		{
			if (_hiddenDialogs.Add(dlg))
			{
				dlg.OnHide(param);
				dlg.gameObject.SetActive(false);
			}
		}

		void ShowDialog(Dialog dlg, UIControler.UIParameter param)
		{
			if (_hiddenDialogs.Remove(dlg))
			{
				dlg.gameObject.SetActive(true);
				dlg.OnShow(param);
			}
		}

		void RemoveDialog(Dialog dlg, UIControler.UIParameter param)
		{
			HideDialog(dlg, param);
			_hiddenDialogs.Remove(dlg);
			_dialogStack.Remove(dlg);
			dlg.OnClose(param);
			foreach (KeyValuePair<string, Dialog> pair in _dialogs)
			{
				if (pair.Value == (object)dlg)
				{
					_dialogs.Remove(pair.Key);
					break;
				}
			}
			Destroy(dlg.gameObject);
		}

		/// <summary>
		/// Closes every dialog of the stack, the top one first; the game's view is left.
		/// </summary>
		public void CloseDlg(UIControler.UIParameter param = null)
		{
			while (_dialogStack.Count > 0)
			{
				RemoveDialog(CurrentDialog, param);
			}
		}

		/// <summary>
		/// Closes the top dialog (OnHide and OnClose get closeParam) and shows the one under it again
		/// (its OnShow gets showParam, null when going back).
		/// </summary>
		public void BackToPreDlg(UIControler.UIParameter closeParam = null, UIControler.UIParameter showParam = null)
		{
			Dialog current = CurrentDialog;
			if (current == null)
			{
				return;
			}
			RemoveDialog(current, closeParam);
			Dialog pre = CurrentDialog;
			if (pre != null)
			{
				ShowDialog(pre, showParam);
			}
		}

		#endregion

		#region Popups

		/// <summary>
		/// The open popups, the top one last.
		/// </summary>
		public List<Popup> OpenPopups
		{
			get { return new List<Popup>(_popups); }
		}

		/// <summary>
		/// Opens a new instance of the popup at POPUP_ROOT + path over the current dialog, which stays
		/// shown: it gets an ID, then OnCreate, OnOpen(param) and OnShow(param).
		/// </summary>
		public Popup OpenPopup(string path, UIControler.UIParameter param = null)
		{
			GameObject go = Load(POPUP_ROOT + path);
			Popup popup = go.GetComponent<Popup>();
			if (popup == null)
			{
				popup = go.AddComponent<Popup>();
			}
			popup.ID = ++_lastPopupId;
			_popups.Add(popup);
			popup.OnCreate(param);
			popup.OnOpen(param);
			popup.OnShow(param);
			return popup;
		}

		/// <summary>
		/// Closes the popup of that ID: OnHide(param), OnClose(param), and its object is destroyed.
		/// </summary>
		public void ClosePopup(int id, UIControler.UIParameter param = null)
		{
			Popup popup = _popups.Find(p => p.ID == id);
			if (popup == null)
			{
				return;
			}
			_popups.Remove(popup);
			_systemBlockers.Remove(id);
			popup.OnHide(param);
			popup.OnClose(param);
			popup.gameObject.SetActive(false);
			Destroy(popup.gameObject);
			priorityPopupQueue.OnPopupClosed(id);
		}

		/// <summary>
		/// Closes every open popup, the top one first.
		/// </summary>
		public void CloseAllPopup(UIControler.UIParameter param = null)
		{
			while (_popups.Count > 0)
			{
				ClosePopup(_popups[_popups.Count - 1].ID, param);
			}
		}

		/// <summary>
		/// Opens a popup that the Back key does not close (the blocker closes itself).
		/// </summary>
		public Popup ShowSystemBlocker(string path, UIControler.UIParameter param = null)
		{
			Popup blocker = OpenPopup(path, param);
			_systemBlockers.Add(blocker.ID);
			return blocker;
		}

		/// <summary>
		/// Opens the shared confirmation box. The box calls onConfirm from its OK button (the right
		/// one, or the centre one with OK_CENTER, which is labelled leftLabel), onCancel from the left
		/// one, and onClose from its close button; each closes the box first.
		/// </summary>
		public void ShowConfirmationBox(string title, string content, string leftLabel, string rightLabel, ChooseConfirmationBox.ButtonState buttonState, Action onConfirm, Action onCancel, Action onClose)
		{
			OpenPopup("ChooseConfirmationBox", new ChooseConfirmationBox.Parameter()
			{
				title = title,
				content = content,
				leftLabel = leftLabel,
				rightLabel = rightLabel,
				buttonState = buttonState,
				onConfirm = onConfirm,
				onCancel = onCancel,
				onClose = onClose
			});
		}

		#endregion

		#region HUD and input

		public void ShowTimerHud()
		{
			timerHUD.Display = true;
		}

		public void HideTimerHud()
		{
			timerHUD.Display = false;
		}

		/// <summary>
		/// Blocks all input to the UI until HideManualBlocker.
		/// </summary>
		public void ShowManualBlocker()
		{
			manualBlocker.SetActive(true);
		}

		public void HideManualBlocker()
		{
			manualBlocker.SetActive(false);
		}

		/// <summary>
		/// Turns the 2D UI's touch and mouse input back on.
		/// </summary>
		public void EnableUI2DTouchAndMouse()
		{
			ui2DCamera.GetComponent<UICamera>().enabled = true;
		}

		/// <summary>
		/// Turns the 2D UI's touch and mouse input off, so that taps go to the map.
		/// </summary>
		public void DisableUI2DTouchAndMouse()
		{
			ui2DCamera.GetComponent<UICamera>().enabled = false;
		}

		public void OpenKingdomTouchCircle(Transform anchor)
		{
			KingdomTouchCircle.Instance.Open(anchor);
		}

		public void CloseKingdomTouchCircle()
		{
			if (KingdomTouchCircle.IsAvailable)
			{
				KingdomTouchCircle.Instance.Close();
			}
		}

		/// <summary>
		/// The application is paused: the ring menu of the map closes.
		/// </summary>
		public void OnLostDevice()
		{
			CloseKingdomTouchCircle();
		}

		/// <summary>
		/// The Back key: true when the UI used it. A system blocker or the manual blocker swallows it;
		/// else the top popup closes, else the top dialog goes back to the one under it, else the
		/// kingdom touch circle closes. False when there was nothing to close.
		/// </summary>
		public bool OnEscapeHandler()
		{
			if (_systemBlockers.Count > 0 || manualBlocker.activeSelf)
			{
				return true;
			}
			if (_popups.Count > 0)
			{
				ClosePopup(_popups[_popups.Count - 1].ID, null);
				return true;
			}
			if (_dialogStack.Count > 0)
			{
				BackToPreDlg(null, null);
				return true;
			}
			if (KingdomTouchCircle.IsAvailable && KingdomTouchCircle.Instance.gameObject.activeSelf)
			{
				CloseKingdomTouchCircle();
				return true;
			}
			return false;
		}

		#endregion
	}
}
