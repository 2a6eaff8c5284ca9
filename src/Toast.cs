using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The short message shown over the game for a few seconds (UIManager.inst.toast). A message asked
/// to queue waits for the one showing; any other replaces it at once.
/// </summary>
public class Toast : MonoBehaviour
{
	public UILabel label;
	public UITexture icon;

	class Message
	{
		public string content;
		public Texture icon;
		public float seconds;
	}

	readonly Queue<Message> m_Queue = new Queue<Message>();
	float m_TimeLeft;

	public void Show(string content, Texture iconTexture = null, float seconds = 2f, bool queue = false)
	{
		Message message = new Message() { content = content, icon = iconTexture, seconds = seconds };
		if (queue && gameObject.activeSelf)
		{
			m_Queue.Enqueue(message);
			return;
		}
		Display(message);
	}

	/// <summary>
	/// The text showing, or null when no toast is up.
	/// </summary>
	public string Text
	{
		get { return gameObject.activeSelf ? label.text : null; }
	}

	void Display(Message message)
	{
		label.text = message.content;
		icon.mainTexture = message.icon;
		NGUITools.SetActive(icon.gameObject, message.icon != null);
		m_TimeLeft = message.seconds;
		gameObject.SetActive(true);
	}

	void Update()
	{
		m_TimeLeft -= Time.deltaTime;
		if (m_TimeLeft > 0f)
		{
			return;
		}
		if (m_Queue.Count > 0)
		{
			Display(m_Queue.Dequeue());
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
