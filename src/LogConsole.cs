/*
 * Persistent MonoBehaviour that copies the log level and filter from D on Awake and draws
 * LogPipeline entries as IMGUI buttons that expand to show the full text.
 */
using System;
using UnityEngine;

public class LogConsole : MonoBehaviour
{
	int _logLevel = 2;
	string _logFilter;

	Vector2 _scrollPosition;

	public float width = 500f;
	public float height = 300f;
	public float itemHeight = 30;

	public int maxCount = 200;

	private void Awake()
	{
		_logLevel = D.Level;
		_logFilter = D.Filter;

		DontDestroyOnLoad(gameObject);
	}

	private void LogItemRenderer(LogPipeline.LogItem item)
	{
		// Clicking flips isExpand on the LogItem itself, so the open state lasts across frames;
		// exceptions are shown in red with their stack trace.
		if (GUILayout.Button(item.logTitle, GUILayout.Width(width), GUILayout.Height(itemHeight)))
		{
			item.isExpand = !item.isExpand;
		}
		if (item.isExpand)
		{
			if (item.type == LogType.Exception)
			{
				GUILayout.Label(string.Format("<color=#FF0000>[Exception]{0}\n{1}</color>", item.logString, item.stackTrace), GUILayout.Width(width));
			}
			else
			{
				GUILayout.Label(item.logString, GUILayout.Width(width));
			}
		}
	}
}
