using System.Collections.Generic;

/// <summary>
/// Keeps released objects for reuse. Allocate hands out a released object, or a new one when none
/// is left; the object's fields are not reset, the caller sets them.
/// </summary>
public class ObjectPool<T> where T : new()
{
	private Stack<T> m_Free = new Stack<T>();

	public T Allocate()
	{
		return m_Free.Count > 0 ? m_Free.Pop() : new T();
	}

	public void Release(T item)
	{
		m_Free.Push(item);
	}
}
