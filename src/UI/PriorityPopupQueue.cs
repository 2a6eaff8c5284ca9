using System.Collections.Generic;

namespace UI
{
	/// <summary>
	/// Popups that must not pile up (UIManager.inst.priorityPopupQueue): one of them is open at a
	/// time; when it closes, the waiting one of the highest priority opens (the earliest among
	/// equals).
	/// </summary>
	public class PriorityPopupQueue
	{
		class Entry
		{
			public string path;
			public UIControler.UIParameter param;
			public int priority;
		}

		readonly List<Entry> m_Waiting = new List<Entry>();
		int m_OpenId;

		public void OpenPopup(string path, UIControler.UIParameter param, int priority)
		{
			int at = m_Waiting.FindIndex(e => e.priority < priority);
			m_Waiting.Insert(at < 0 ? m_Waiting.Count : at, new Entry() { path = path, param = param, priority = priority });
			if (m_OpenId == 0)
			{
				OpenNext();
			}
		}

		public int WaitingCount
		{
			get { return m_Waiting.Count; }
		}

		/// <summary>
		/// UIManager tells every popup that closes.
		/// </summary>
		public void OnPopupClosed(int id)
		{
			if (id == m_OpenId)
			{
				m_OpenId = 0;
				OpenNext();
			}
		}

		public void Clear()
		{
			m_Waiting.Clear();
			m_OpenId = 0;
		}

		void OpenNext()
		{
			if (m_Waiting.Count == 0)
			{
				return;
			}
			Entry next = m_Waiting[0];
			m_Waiting.RemoveAt(0);
			m_OpenId = UIManager.inst.OpenPopup(next.path, next.param).ID;
		}
	}
}
