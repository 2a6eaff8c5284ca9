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
	}
}
