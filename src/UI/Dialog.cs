namespace UI
{
	/// <summary>
	/// A full-screen view on UIManager's dialog stack. An instance is kept after it closes and is
	/// opened again for the same path.
	/// </summary>
	public class Dialog : UIControler
	{
		public class DialogParameter : UIParameter
		{
		}
	}
}
