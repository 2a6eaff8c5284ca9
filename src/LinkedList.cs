/// <summary>
/// An intrusive doubly linked list: the nodes are the caller's objects (subclasses of Node). A
/// sentinel closes the ring, so iteration runs from GetFirst() while node != GetEnd().
/// </summary>
public class LinkedList
{
	public class Node
	{
		public Node m_Next;
		public Node m_Prev;
	}

	private Node m_Sentinel = new Node();

	public LinkedList()
	{
		m_Sentinel.m_Next = m_Sentinel;
		m_Sentinel.m_Prev = m_Sentinel;
	}

	public bool IsEmpty()
	{
		return m_Sentinel.m_Next == m_Sentinel;
	}

	public Node GetFirst()
	{
		return m_Sentinel.m_Next;
	}

	public Node GetEnd()
	{
		return m_Sentinel;
	}

	public void PushFront(Node node)
	{
		InsertAfter(m_Sentinel, node);
	}

	public void PushBack(Node node)
	{
		InsertAfter(m_Sentinel.m_Prev, node);
	}

	/// <summary>
	/// The first node, taken out of the list; null when the list is empty.
	/// </summary>
	public Node PopFront()
	{
		if (IsEmpty())
		{
			return null;
		}
		Node node = m_Sentinel.m_Next;
		Remove(node);
		return node;
	}

	public Node PopBack()
	{
		if (IsEmpty())
		{
			return null;
		}
		Node node = m_Sentinel.m_Prev;
		Remove(node);
		return node;
	}

	/// <summary>
	/// Takes the node out; a node that is in no list is left as it is.
	/// </summary>
	public void Remove(Node node)
	{
		if (node.m_Next == null || node.m_Prev == null)
		{
			return;
		}
		node.m_Prev.m_Next = node.m_Next;
		node.m_Next.m_Prev = node.m_Prev;
		node.m_Next = null;
		node.m_Prev = null;
	}

	private static void InsertAfter(Node position, Node node)
	{
		node.m_Prev = position;
		node.m_Next = position.m_Next;
		position.m_Next.m_Prev = node;
		position.m_Next = node;
	}
}
