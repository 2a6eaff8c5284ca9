namespace Chat
{
	/// <summary>
	/// The chat client. It would connect to the real-time messaging service, but the developer
	/// switch GameEngine.devChatDisable turns chat off (it does by default) and no such service is
	/// here, so it only keeps whether chat is on.
	/// </summary>
	public class ChatManager
	{
		public ChatManager()
		{
			IsEnabled = !GameEngine.devChatDisable;
		}

		public bool IsEnabled { get; private set; }

		public void Dispose()
		{
			IsEnabled = false;
		}
	}
}
