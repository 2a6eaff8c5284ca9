/*
 * Holds one timed task as start and end timestamps on the server clock, plus an event, a finish
 * callback and an untyped payload. Remaining time is always measured against NetServerTime, so
 * IsFinished and Speedup change as that clock advances. Data is read as a Hashtable by IsHelped,
 * MarchID and RallyID. ByClient and ServerJobID together decide which of the three origin
 * categories a job falls into.
 */
using UnityEngine;
using System.Collections;

public class Job
{
    JobEvent m_Event;
    public System.Action OnFinished;
    int m_StartTime;
    int m_EndTime;
    int m_CurrentTime;
    public object Data;
    public bool ByClient = false;

    public long uid;

    private long m_Id;
    private long m_ServerJobId;
    public long ServerJobID
    {
        get
        {
            return m_ServerJobId;
        }
        set
        {
            m_ServerJobId = value;
        }
    }

    #region Job origin
    public bool IsTrueJob//真的Job，由服务器发送
    {
        get
        {
            return !ByClient;
        }
    }
    
    public bool IsFakeJob//伪造Job，由Client在取得服务器实际Job之前，用来显示一定几率的失败
    {
        get
        {
            // Example: a client-made job with ServerJobID 0 is fake; once a nonzero server id is
            // assigned, the same object reports as real instead.
            return ByClient && m_ServerJobId == 0;
        }
    }

    public bool IsRealJob//实际Job，处于伪造Job后端，收到服务器Job信息，但未加速
    {
        get
        {
            return ByClient && m_ServerJobId != 0;
        }
    }
    #endregion

    public override string ToString()
    {
        return string.Format("[Job ID={0}] Event={1}, TimeLeft={2}", m_Id, m_Event.ToString(), LeftTime());
    }

    public void Reset(JobEvent evt, int startTime, int endTime, System.Action callback, long id)
    {
        m_Event = evt;
        m_StartTime = startTime;
        m_EndTime = endTime;

        OnFinished = callback;
        m_Id = id;
    }

	public void Reset(int startTime, int endTime)
	{
		// Non-positive arguments keep the old bound, so Reset(0, 500) moves only the end time to
		// 500.
		m_StartTime = startTime > 0 ? startTime : m_StartTime;
		m_EndTime = endTime > 0 ? endTime : m_EndTime;
	}
	
	public void Reset(JobEvent evt, int startTime, int endTime)
    {
        m_Event = evt;
        m_StartTime = startTime;
        m_EndTime = endTime;
    }

    public void Update(int timestamp)
    {
        m_CurrentTime = timestamp;
    }

    public long GetId()
    {
        return m_Id;
    }

    public bool IsFinished()
    {
        return LeftTime() <= 0;
    }

    /// <summary>
    /// The event, m_Id, uid and ByClient survive this call, and OnFinished is dropped without being
    /// invoked.
    /// </summary>
    public void Dispose()
    {
        m_StartTime = 0;
        m_EndTime = 0;
        m_ServerJobId = 0;
        Data = null;
        OnFinished = null;
    }

    public JobEvent GetJobEvent()
    {
        return m_Event;
    }

    /// <summary>
    /// Example: end 1000, server time 900, dt 150 gives end 850, so the job is now finished. A job
    /// already finished returns false and is left unchanged.
    /// </summary>
    public bool Speedup(int dt)
    {
        if (IsFinished() == false)
        {
            m_EndTime -= dt;
            return true;
        }
        return false;
    }

    public int StartTime()
    { return m_StartTime; }
        
    public int EndTime()
    { return m_EndTime; }

    public int Duration()
    { return m_EndTime - m_StartTime; }

    /// <summary>
    /// Goes negative once the end has passed, and IsFinished counts zero as finished.
    /// </summary>
    public int LeftTime()
    { return m_EndTime - NetServerTime.inst.ServerTimestamp; }

    public double LeftTimeInMillisecond()
    {
        return m_EndTime - NetServerTime.inst.UpdateTime;
    }

	public bool IsHelped() {
		bool isHelped = false;
		Hashtable dataHashTable = Data as Hashtable;
		// The value is compared through ToString, so either a stored bool or a string such as
		// "true" parses, and anything else yields false.
		if (dataHashTable!=null && dataHashTable.Contains("helped"))
			bool.TryParse(dataHashTable["helped"].ToString(), out isHelped);
		return isHelped;
	}

	public long MarchID {
		get {
			long marchID = 0;
			Hashtable dataHashTable = Data as Hashtable;
			if (dataHashTable!=null && dataHashTable.Contains("march_id"))
				long.TryParse(dataHashTable["march_id"].ToString(), out marchID);
			return marchID;
		}
	}

    public long RallyID {
        get {
            // The -1 default holds only when the key is absent; a present but unparsable value
            // makes TryParse output 0.
            long rallyID = -1;
            Hashtable dataHashTable = Data as Hashtable;
            if (dataHashTable!=null && dataHashTable.Contains("rally_id"))
                long.TryParse(dataHashTable["rally_id"].ToString(), out rallyID);
            return rallyID;
        }
    }
}
