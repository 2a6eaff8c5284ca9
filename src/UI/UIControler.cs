using UnityEngine;

namespace UI
{
	/// <summary>
	/// The common base of dialogs and popups: the lifecycle that UIManager runs on them. OnCreate runs
	/// once per instance; OnOpen once per open, before OnShow; OnShow each time the view becomes
	/// visible (with null when a dialog is shown again by back navigation); OnHide each time it is
	/// hidden, and before OnClose; OnClose once per close.
	/// </summary>
	public class UIControler : MonoBehaviour
	{
		/// <summary>
		/// The base of every parameter handed to a dialog or popup.
		/// </summary>
		public class UIParameter
		{
		}

		public virtual void OnCreate(UIParameter param = null)
		{
		}

		public virtual void OnOpen(UIParameter param = null)
		{
		}

		public virtual void OnShow(UIParameter param = null)
		{
		}

		public virtual void OnHide(UIParameter param = null)
		{
		}

		public virtual void OnClose(UIParameter param = null)
		{
		}
	}
}
