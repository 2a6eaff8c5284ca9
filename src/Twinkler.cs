using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a tile's sprites while a spell is aimed: DARK dims them, LOOP makes them pulse. The
/// sprites get their colours back when the twinkler is removed.
/// </summary>
public class Twinkler : MonoBehaviour
{
	public enum Mode
	{
		DARK,
		LOOP
	}

	public const float DARK_FACTOR = 0.5f;
	public const float LOOP_PERIOD = 1f;

	private Dictionary<SpriteRenderer, Color> m_Colors = new Dictionary<SpriteRenderer, Color>();
	private float m_Time;

	public Mode CurrentMode { get; private set; }

	public void Twinkle(Mode mode)
	{
		CurrentMode = mode;
		m_Time = 0f;
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			if (!m_Colors.ContainsKey(sprite))
			{
				m_Colors.Add(sprite, sprite.color);
			}
		}
		Apply(mode == Mode.DARK ? DARK_FACTOR : 1f);
	}

	void Update()
	{
		if (CurrentMode == Mode.LOOP)
		{
			m_Time += Time.deltaTime;
			float phase = Mathf.Repeat(m_Time, LOOP_PERIOD) / LOOP_PERIOD;
			Apply(Mathf.Lerp(1f, DARK_FACTOR, 0.5f - 0.5f * Mathf.Cos(2f * Mathf.PI * phase)));
		}
	}

	void OnDestroy()
	{
		foreach (KeyValuePair<SpriteRenderer, Color> item in m_Colors)
		{
			if (item.Key)
			{
				item.Key.color = item.Value;
			}
		}
		m_Colors.Clear();
	}

	private void Apply(float brightness)
	{
		foreach (KeyValuePair<SpriteRenderer, Color> item in m_Colors)
		{
			if (item.Key)
			{
				Color c = item.Value;
				item.Key.color = new Color(c.r * brightness, c.g * brightness, c.b * brightness, c.a);
			}
		}
	}
}
