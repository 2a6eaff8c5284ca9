namespace UI
{
	/// <summary>
	/// A view opened over the current dialog. UIManager gives each open popup an ID, which the popup
	/// hands back to ClosePopup.
	/// </summary>
	public class Popup : UIControler
	{
		public class PopupParameter : UIParameter
		{
		}

		public int ID { get; internal set; }

		/// <summary>
		/// Closes this popup, then runs the callback, if any (what a popup's buttons do).
		/// </summary>
		protected void CloseAndRun(System.Action callback)
		{
			UIManager.inst.ClosePopup(ID, null);
			if (callback != null)
			{
				callback();
			}
		}
	}
}
