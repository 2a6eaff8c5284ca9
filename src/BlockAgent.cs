/*
 * Keeps a small set of map blocks loaded around a moving view centre and tells the server which
 * blocks to enter and leave. UpdateCenter looks at the centre point and its eight neighbours one
 * block apart, then runs Begin, SortOrRequest and End in that order. Blocks that are hit move to
 * the front of m_UsedNodeList, points that fall in no loaded block queue ENTER requests, and End
 * evicts nodes from the back as LEAVE requests. GenerateRequest then turns the queue into new
 * loading nodes and one "enter"/"leave" message. The reply callback ends loading on every node,
 * and the query methods search the loaded blocks for the nearest matching tile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 世界地图数据集
public class BlockAgent
{
	/// <summary>
	/// Kind of queued request; it decides whether GenerateRequest puts the block in the "enter" or
	/// the "leave" list.
	/// </summary>
	private enum RequestType
	{
		LEAVE = 0,
		ENTER = 1
	}

	/// <summary>
	/// Pooled list node whose BlockData is reused: Reset points it at a new block origin instead of
	/// allocating a new one.
	/// </summary>
	private class BlockNode : LinkedList.Node
	{
		public BlockData m_Block = new BlockData();
	}

	/// <summary>
	/// Pooled queue entry holding a block's tile coordinate and whether to enter or leave it.
	/// </summary>
	private class BlockRequest : LinkedList.Node
	{
		public Coordinate KXY;
		public RequestType Type;
	}

	/// <summary>
	/// Must equal the number of nodes in m_UsedNodeList: GenerateRequest raises it per ENTER, End
	/// lowers it per eviction, and Dispose zeroes it after draining the list.
	/// </summary>
	private int m_UsedNodeCount = 0;
	/// <summary>
	/// Number of the nine points in the current UpdateCenter pass that landed in an already loaded
	/// block; End keeps that many nodes from the front.
	/// </summary>
	private int m_HitCount = 0;
	private HubPort m_HubPort = null;
	/// <summary>
	/// Loaded blocks, most recently hit or queried at the front; End evicts from the back.
	/// </summary>
	private LinkedList m_UsedNodeList = new LinkedList(); 
	private LinkedList m_RequestList = new LinkedList();
	private ObjectPool<BlockRequest> m_RequestPool = new ObjectPool<BlockRequest>();
	private ObjectPool<BlockNode> m_NodePool = new ObjectPool<BlockNode>();

	public System.Action onEnterKingdomBlock = null;
	public System.Action onRequestKingdomBlock = null;

	/// <summary>
	/// Looks up the port for "Map:enterKingdomBlock" only when none is cached, and sends nothing if
	/// the lookup gives no port or an empty action.
	/// </summary>
	private void SendLoadEnterKingdomBlock(Hashtable postData = null, System.Action<bool, object> callback = null, bool autoRetry = true, bool useStack = false)
	{
		if (null == m_HubPort)
		{
			m_HubPort = MessageHub.inst.GetPortByAction("Map:enterKingdomBlock");
		}

		if (null != m_HubPort && !string.IsNullOrEmpty(m_HubPort.Action))
		{
            m_HubPort.SendLoader(postData, callback, autoRetry, useStack);
		}
	}

	/// <summary>
	/// Releases every loaded block and, when leave is true, sends one message with all of them in
	/// "leave" and an empty "enter" list, with no reply callback.
	/// </summary>
	public void Dispose(bool leave = true)
    {
		// Clearing the cached port makes the send below look the port up again.
		m_HubPort = null;
        m_UsedNodeCount = 0;
        m_HitCount = 0;

		ArrayList leaveBlockParameters = new ArrayList();
		ArrayList enterBlockParameters = new ArrayList();

		while (!m_UsedNodeList.IsEmpty())
        {
			BlockNode blockNode = (BlockNode)m_UsedNodeList.PopBack();
			ArrayList blockParameter = GenerateBlockParameter(blockNode.m_Block.Origin);
			leaveBlockParameters.Add(blockParameter);

			blockNode.m_Block.Dispose();
            m_NodePool.Release(blockNode);
        }
       
		if (leave)
		{
			Hashtable postData = new Hashtable();
			postData["leave"] = leaveBlockParameters;
			postData["enter"] = enterBlockParameters;
			postData["city_id"] = PlayerData.inst.cityId;
			SendLoadEnterKingdomBlock(postData, null, true, true);
		}

        // Requests still queued are returned to the pool without being sent.
        while (!m_RequestList.IsEmpty())
        {
            BlockRequest blockRequest = (BlockRequest)m_RequestList.PopFront();
            m_RequestPool.Release(blockRequest);
        }
    }

	/// <summary>
	/// Order matters: Begin clears the queue and hit count, the nine SortOrRequest calls reorder
	/// hits and queue ENTERs, and End evicts and sends.
	/// </summary>
	public void UpdateCenter(WorldCoordinate worldCoords)
	{
		Vector3 BottomLeft = new Vector3();
		Vector3 Bottom = new Vector3();
		Vector3 BottomRight = new Vector3();
		Vector3 Right = new Vector3();
		Vector3 TopRight = new Vector3();
		Vector3 Top = new Vector3();
		Vector3 TopLeft = new Vector3();
		Vector3 Left = new Vector3();
		Vector3 Middle = new Vector3();
		GetCenters(worldCoords, ref BottomLeft, ref Bottom, ref BottomRight, ref Right, ref TopRight, ref Top, ref TopLeft, ref Left, ref Middle);

		// Middle is sorted first, so when all nine points hit, TopLeft ends at the front and
		// Middle sits deeper in the list.
		Begin();
		SortOrRequest(Middle);
		SortOrRequest(Left);
		SortOrRequest(Right);
		SortOrRequest(Top);
		SortOrRequest(Bottom);
		SortOrRequest(BottomLeft);
		SortOrRequest(BottomRight);
		SortOrRequest(TopRight);
		SortOrRequest(TopLeft);
		End();
	}

	/// <summary>
	/// Gives the pixel centre and the eight points one block away. For example, pixel (1000, 500)
	/// with PixelsPerBlock (256, 128) gives left 744, right 1256, top 628 and bottom 372; top adds
	/// to y, so y grows upward.
	/// </summary>
	private static void GetCenters(WorldCoordinate worldCoords, ref Vector3 BottomLeft, ref Vector3 Bottom, ref Vector3 BottomRight, ref Vector3 Right, ref Vector3 TopRight, ref Vector3 Top, ref Vector3 TopLeft, ref Vector3 Left, ref Vector3 Middle)
	{
		Vector3 pixelPosition = PVPMapData.ConvertWorldCoordinateToPixelPosition(worldCoords);
		float X = pixelPosition.x;
		float Y = pixelPosition.y;
		float left = X - PVPMapData.PixelsPerBlock.x;
		float right = X + PVPMapData.PixelsPerBlock.x;
		float top = Y + PVPMapData.PixelsPerBlock.y;
		float bottom = Y - PVPMapData.PixelsPerBlock.y;
		BottomLeft.Set(left, bottom, 0);
		BottomRight.Set(right, bottom, 0);
		TopRight.Set(right, top, 0);
		TopLeft.Set(left, top, 0);
		Left.Set(left, Y, 0);
		Right.Set(right, Y, 0);
		Top.Set(X, top, 0);
		Bottom.Set(X, bottom, 0);
		Middle.Set(X, Y, 0);
	}

	/// <summary>
	/// The queue is normally empty here because End drains it through GenerateRequest; any leftover
	/// is logged and dropped.
	/// </summary>
	private void Begin()
    {
        while (!m_RequestList.IsEmpty())
        {
            BlockRequest blockRequest = (BlockRequest)m_RequestList.PopFront();

            D.warn("[BlockAgent]Begin: KXY = " + blockRequest.KXY.ToString() + ", Type = " + blockRequest.Type.ToString());

            m_RequestPool.Release(blockRequest);
        }

        m_HitCount = 0;
    }

    /// <summary>
    /// Read-only version of UpdateCenter: true if any of the nine points lies in an active kingdom
    /// with no loaded block. Nothing is reordered or queued.
    /// </summary>
    public bool NeedRequestEnterKingdom(WorldCoordinate worldCoords)
    {
		Vector3 BottomLeft = new Vector3();
		Vector3 Bottom = new Vector3();
		Vector3 BottomRight = new Vector3();
		Vector3 Right = new Vector3();
		Vector3 TopRight = new Vector3();
		Vector3 Top = new Vector3();
		Vector3 TopLeft = new Vector3();
		Vector3 Left = new Vector3();
		Vector3 Middle = new Vector3();
		GetCenters(worldCoords, ref BottomLeft, ref Bottom, ref BottomRight, ref Right, ref TopRight, ref Top, ref TopLeft, ref Left, ref Middle);

		bool ret = false;
        // The |= operator evaluates all nine checks rather than stopping at the first true.
        ret |= NeedRequest(Middle);
        ret |= NeedRequest(Left);
        ret |= NeedRequest(Right);
        ret |= NeedRequest(Top);
        ret |= NeedRequest(Bottom);
        ret |= NeedRequest(BottomLeft);
        ret |= NeedRequest(BottomRight);
        ret |= NeedRequest(TopRight);
        ret |= NeedRequest(TopLeft);
        return ret;
    }

	private bool NeedRequest(Vector3 pixelPosition)
	{
		Coordinate KXY = PVPMapData.ConvertPixelPositionToTileKXY(pixelPosition);

        // Only the points that SortOrRequest would request count: kingdoms 1 to KingdomCount that
        // are active.
        if (1 <= KXY.K && KXY.K <= PVPMapData.KingdomCount && PVPMapData.IsKingdomActive(KXY.K))
        {
            return !HitPoint(KXY);
        }
        return false;
	}

	private bool HitPoint(Coordinate KXY)
	{
		BlockNode blockNode = GetBlockNodeAt(KXY);
        return null != blockNode;
	}

	private void SortOrRequest(Vector3 pixelPosition)
	{
		Coordinate KXY = PVPMapData.ConvertPixelPositionToTileKXY(pixelPosition);
		SortOrRequest(KXY);
	}

	/// <summary>
	/// Points outside kingdoms 1 to KingdomCount are ignored. A hit counts even in an inactive
	/// kingdom, but a missing block is queued only for an active one.
	/// </summary>
	private void SortOrRequest(Coordinate KXY)
    {
        if (1 <= KXY.K && KXY.K <= PVPMapData.KingdomCount)
        {
            BlockNode blockNode = GetBlockNodeAt(KXY);

            if (null != blockNode)
            {
                // Moving the hit to the front keeps it out of End's eviction from the back.
                m_UsedNodeList.Remove(blockNode);
                m_UsedNodeList.PushFront(blockNode);
                m_HitCount += 1;
            }
            else if (PVPMapData.IsKingdomActive(KXY.K))
            {
                BlockRequest blockRequest = m_RequestPool.Allocate();
                blockRequest.KXY = KXY;
                blockRequest.Type = RequestType.ENTER;
                m_RequestList.PushBack(blockRequest);
            }
        }
    }

	private void End()
	{
		// After the hits have been moved forward, the nodes beyond the first m_HitCount are stale.
		// For example, 9 loaded with 6 hits means 3 are popped and queued as LEAVE.
		while (m_UsedNodeCount > m_HitCount)
		{
			BlockNode blockNode = (BlockNode)m_UsedNodeList.PopBack();

			BlockRequest blockRequest = m_RequestPool.Allocate();
			blockRequest.KXY = blockNode.m_Block.Origin;
            blockRequest.Type = RequestType.LEAVE;
			m_RequestList.PushBack(blockRequest);

            blockNode.m_Block.Dispose();
			m_NodePool.Release(blockNode);
            m_UsedNodeCount -= 1;
		}

        if (!m_RequestList.IsEmpty())
        {
            // onRequestKingdomBlock fires before GenerateRequest runs, so the new ENTER nodes are
            // not in the list yet.
            if (null != onRequestKingdomBlock)
            {
                onRequestKingdomBlock();
            }

			SendLoadEnterKingdomBlock(GenerateRequest(), OnEnterKingdomBlock, true, true);
        }
	}

	/// <summary>
	/// Neither ret nor data is read: every loaded node ends loading whatever the reply holds, and
	/// onEnterKingdomBlock then fires.
	/// </summary>
	private void OnEnterKingdomBlock(bool ret, object data)
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			blockNode.m_Block.EndLoading();
		}

		if (null != onEnterKingdomBlock)
		{
			onEnterKingdomBlock();
		}               
	}

	public void UpdateViewport(Rect viewport)
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			blockNode.m_Block.UpdateViewport(viewport);
		}
	}

	public void CullAndShow()
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			blockNode.m_Block.CullAndShow();
		} 
	}

	/// <summary>
	/// True when the list is empty; otherwise false as soon as one block is still loading.
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
			{
				BlockNode blockNode = (BlockNode)node;
				if (!blockNode.m_Block.IsLoaded)
				{
					return false;
				}
			}
			return true;
		}
	}

	public void UpdateUI()
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			blockNode.m_Block.UpdateUI();
		}
	}

	private BlockNode GetBlockNodeAt(Coordinate location)
	{
		return GetBlockNodeAt(location.K, location.X, location.Y);
	}

	/// <summary>
	/// Linear scan from the front, so the most recently used block containing the point is returned
	/// first; null if none.
	/// </summary>
	private BlockNode GetBlockNodeAt(int k, int x, int y)
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			if (blockNode.m_Block.ContainsPoint(k, x, y))
			{
				return blockNode;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches by kingdom and block ID instead of by point containment.
	/// </summary>
	private BlockNode GetBlockNodeByID(int kingdomID, int blockID)
	{
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			BlockData blockData = blockNode.m_Block;
			if (blockData.KingdomID == kingdomID && blockData.BlockID == blockID)
			{
				return blockNode;
			} 
		}
		return null;
	}

	public BlockData GetBlockAt(Coordinate location)
	{
		BlockNode blockNode = GetBlockNodeAt(location);
		return null != blockNode ? blockNode.m_Block : null;
	}

	public BlockData GetBlockAt(int k, int x, int y)
	{
		BlockNode blockNode = GetBlockNodeAt(k, x, y);
		return null != blockNode ? blockNode.m_Block : null;
	}

	/// <summary>
	/// Moves the block containing location to the front, then asks each loaded block of the same
	/// kingdom for its candidate and returns the one with the smallest squared distance, or null if
	/// there is none.
	/// </summary>
	public TileData GetSingleNearFarmOrSwamill(Coordinate location)
	{
		BlockNode closestBlockNode = GetBlockNodeAt(location);
		if (null != closestBlockNode)
		{
			m_UsedNodeList.Remove(closestBlockNode);
			m_UsedNodeList.PushFront(closestBlockNode);
		}

		WorldCoordinate sourceWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
		TileData closestTileData = null;
		float closestDistance = float.MaxValue;
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			BlockData blockData = blockNode.m_Block;
			// Blocks from other kingdoms are skipped even when they are loaded.
			if (blockData.KingdomID == location.K)
			{
				TileData tileData = blockData.GetSingleNearFarmOrSwamill(location);
				if (null == tileData)
				{
					continue;
				}

				WorldCoordinate targetWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(tileData.Location);
				float distance = WorldCoordinate.DistanceSquared(sourceWorldCoords, targetWorldCoords);
				// The strict comparison keeps the earlier candidate on a tie, which favours the
				// block moved to the front.
				if (distance < closestDistance)
				{
					closestTileData = tileData;
					closestDistance = distance;
				}
			}
		}

		return closestTileData;
	}

    /// <summary>
    /// Same search as GetSingleNearFarmOrSwamill, but each block is asked for a monster tile.
    /// </summary>
    public TileData GetSingleNearMonster(Coordinate location)
    {
        BlockNode closestBlockNode = GetBlockNodeAt(location);
        if (null != closestBlockNode)
        {
            m_UsedNodeList.Remove(closestBlockNode);
            m_UsedNodeList.PushFront(closestBlockNode);
        }

        WorldCoordinate sourceWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
        TileData closestTileData = null;
        float closestDistance = float.MaxValue;
        for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
        {
            BlockNode blockNode = (BlockNode)node;
            BlockData blockData = blockNode.m_Block;
            if (blockData.KingdomID == location.K)
            {
                TileData tileData = blockData.GetSingleNearMonster(location);
                if (null == tileData)
                {
                    continue;
                }

                WorldCoordinate targetWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(tileData.Location);
                float distance = WorldCoordinate.DistanceSquared(sourceWorldCoords, targetWorldCoords);
                if (distance < closestDistance)
                {
                    closestTileData = tileData;
                    closestDistance = distance;
                }
            }
        }

        return closestTileData;
    }

	/// <summary>
	/// Same nearest-candidate search; ignoreWonderArea is passed through to each block.
	/// </summary>
	public TileData GetNearEmptyTileForCity(Coordinate location, bool ignoreWonderArea)
	{
		BlockNode closestBlockNode = GetBlockNodeAt(location);
		if (null != closestBlockNode)
		{
			m_UsedNodeList.Remove(closestBlockNode);
			m_UsedNodeList.PushFront(closestBlockNode);
		}

		WorldCoordinate sourceWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(location);
		TileData closestTileData = null;
		float closestDistance = float.MaxValue;
		for (LinkedList.Node node = m_UsedNodeList.GetFirst(); node != m_UsedNodeList.GetEnd(); node = node.m_Next)
		{
			BlockNode blockNode = (BlockNode)node;
			BlockData blockData = blockNode.m_Block;
			if (blockData.KingdomID == location.K)
			{
				TileData tileData = blockData.GetNearEmptyTileForCity(location, ignoreWonderArea);
				if (null == tileData)
					continue;

				WorldCoordinate targetWorldCoords = PVPMapData.ConvertTileKXYToWorldCoordinate(tileData.Location);
				float distance = WorldCoordinate.DistanceSquared(sourceWorldCoords, targetWorldCoords);
				if (distance < closestDistance)
				{
					closestTileData = tileData;
					closestDistance = distance;
				}
			}
		}

		return closestTileData;
	}
	
	/// <summary>
	/// Drains the queue. Each ENTER creates a node at the front, already loading and counted, so
	/// later passes see it as a hit before the server replies; each LEAVE only adds its parameter.
	/// </summary>
	private Hashtable GenerateRequest()
	{
		Hashtable postData = new Hashtable();

        ArrayList leaveBlockParameters = new ArrayList();
        ArrayList enterBlockParameters = new ArrayList();

        while (!m_RequestList.IsEmpty())
        {
            BlockRequest blockRequest = (BlockRequest)m_RequestList.PopFront();
            ArrayList blockParameter = GenerateBlockParameter(blockRequest.KXY);
            m_RequestPool.Release(blockRequest);

            if (blockRequest.Type == RequestType.ENTER)
            { 
                BlockNode blockNode = m_NodePool.Allocate();
                blockNode.m_Block.Reset(blockRequest.KXY);
				blockNode.m_Block.BeginLoading();
                m_UsedNodeList.PushFront(blockNode);
                m_UsedNodeCount += 1;
                
                enterBlockParameters.Add(blockParameter);
            }
            else
            {
                leaveBlockParameters.Add(blockParameter);
            }
        }

        // Both lists are always present, even when empty, together with the player's city id.
        postData["leave"] = leaveBlockParameters;
        postData["enter"] = enterBlockParameters;
		postData["city_id"] = PlayerData.inst.cityId;

		return postData;
    }

	/// <summary>
	/// Builds the pair [kingdom, block id], with the block id computed from the tile's X and Y.
	/// </summary>
	private ArrayList GenerateBlockParameter(Coordinate location)
	{
		ArrayList blockParameter = new ArrayList();

        // Kingdom Id
		blockParameter.Add(location.K);

        // Block Id
		int blockId = BlockData.CalculateBlockID(location.X, location.Y);
		blockParameter.Add(blockId);

		return blockParameter;
	}
}
