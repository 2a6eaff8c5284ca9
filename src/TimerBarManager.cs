/*
 * Shows countdown bars over city buildings for running jobs, keeping one TimerParameter per job
 * id. Startup loads the bar prefab, subscribes to job, update and city map events, and registers
 * every existing job. A created job adds an entry chosen by its job event, and a removed job
 * destroys its bars. Bars are spawned not at registration but on city-mode updates:
 * GenerateTimersOnce spawns one bar per mount building the first time any exist, every bar is
 * ticked, and newly spawned bars trigger a depth sort by height. Terminate undoes the
 * subscriptions and destroys all bars. The file also holds a chest animation state holder and two
 * chest popups; the larger popup counts down and waits for a server reply before collecting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using UI;

/// <summary>
/// Timer bar manager.
/// 生成定时器条
///17/11/02重构读图片建立TimerBar流程 使数据定时条与数据和view分离
///主城 联盟地图的定时条生成与销毁只需要改变分支即可
///在此处修改注册data  每次添加修改data需要注销与注册OnJobCreated
/// </summary>
public class TimerBarManager
{
#region Staic_field
	private static TimerBarManager m_Instance;
    /// <summary>
    /// Loaded by Startup and passed to every spawn in OnUpdate, so Startup must run before bars can
    /// appear.
    /// </summary>
    private GameObject m_TimerBarPrefab;
#endregion
#region Old
	/// <summary>
	/// TimerBar data.
	/// 将定时条所有数据包装为数据层
	/// 定义每个数据类型独具的特殊性
	/// 内聚所有生成的timer
	/// </summary>
	class TimerParameter{
		private long m_JobID;
		private TimerType m_Type;
		private string m_TargetName;
		
		/// <summary>
		/// Null until the first bar is spawned. It stays null while no mount building is found,
		/// which is how GenerateTimersOnce knows to try again.
		/// </summary>
		List<CityTimerbar> m_TimerList;
		
		public TimerParameter()
		{}
		
		public long jobId{get{return m_JobID;}}
		public TimerType type{get{return m_Type;}}
		public string targetName{get{return m_TargetName;}}
        public List<CityTimerbar> timers{
            get{
                return m_TimerList;
            }
        }
		
		public void Initialize(long jobId,TimerType type, string targetName)
		{
			m_JobID = jobId;
			m_Type = type;
			m_TargetName = targetName;
		}

        /// <summary>
        /// 生成所需要的数据 只读取一次  方法待优化
        /// 规则:根据数据生成数据 生成几个timer 每个绑定那个挂点的信息
        /// </summary>
        /// <returns><c>true</c>, if timers once was generated, <c>false</c> otherwise.</returns>
        /// <param name="prefab">Prefab.</param>
        public bool GenerateTimersOnce(GameObject prefab)
        {
            // Once a list exists, no further bars are spawned for this job, even if more mount
            // points appear later. OnBuildComplete handles that case for hospitals by rebuilding
            // the entry.
            if(m_TimerList != null)
            {
                return false;
            }
            //如果生成了新的timer则返回true 否则为false
            bool ret = false;
            // Each mount point gets its own bar, spawned under PrefabManager's transform and then
            // attached to the mount through Open.
            List<Transform> mountpointlist = GetMountPointList();
            foreach (var t in mountpointlist)
            {
                GameObject go = PrefabManager.Instance.Spawn(prefab, PrefabManager.Instance.transform);
                CityTimerbar ctb = go.GetComponent<CityTimerbar>();
                ctb.SetDetails(m_JobID, m_TargetName, m_Type);
                ctb.Open(t);
                // The list is created only inside the loop, so an empty mount list leaves it null
                // and the next update retries. A construction job whose building controller is
                // missing gets its bar on the first update after the controller can be found.
                if(m_TimerList == null)
                {
                    m_TimerList = new List<CityTimerbar>();
                }
                m_TimerList.Add(ctb);
                //timers生成为新的
                ret = true;
            }
            return ret;
        }

		/// <summary>
		///关闭时会调用closewidget 会调用destroygameobject 调用到dectory 最终会销毁掉game object
		/// </summary>
		public void Terminate()
		{
            // Bars already destroyed elsewhere compare equal to null under Unity's object equality
            // and are skipped. The list itself is not cleared; callers drop the whole entry
            // afterwards.
            if(m_TimerList == null)
            {
                return;
            }
            foreach (var ctb in m_TimerList)
            {
                if(null != ctb)
                {
                    PrefabManager.Instance.Destroy(ctb.gameObject);
                }
            }
		}

        /// <summary>
        /// 获取timers 将来可能会生成很多个现在最多一个
        /// </summary>
        /// <returns>The mount point list.</returns>
        private List<Transform> GetMountPointList()
        {
            //根据类型生成不同个数的挂点
            List<Transform> l  = new List<Transform>();
            // Research maps to the university, and construct, destruct, train and trap build map
            // to the building named in the job data. Heal maps to every hospital, forge and DK
            // forge to their own buildings. Any other type yields an empty list, so such an entry
            // never gets bars.
            BuildingController control = null;
            if (m_Type == TimerType.TIMER_RESEARCH)
            {
                control = CitadelSystem.inst.GetUniversity();
                if(control != null)
                {
                    l.Add(control.transform);
                }
            }else if (m_Type == TimerType.TIMER_CONSTRUCT ||
                      m_Type == TimerType.TIMER_DESTRUCT ||
                      m_Type == TimerType.TIMER_TRAIN ||
                      m_Type == TimerType.TIMER_TRAP_BUILD)
            {
                control = GetBuildingFromJobID();
                if(control != null)
                {
                    l.Add(control.transform);
                }
            }else if(m_Type == TimerType.TIMER_HEAL)
            {
                List<BuildingController> controlList = CitadelSystem.inst.GetHospitals();
                foreach (var c in controlList)
                {
                    l.Add(c.transform);
                }
            }else if(m_Type == TimerType.TIMER_FORGE)
            {
                control = CitadelSystem.inst.GetForge();
                if (control != null)
                {
                    l.Add(control.transform);
                }
            }else if(m_Type == TimerType.TIMER_DK_FORGE)
            {
                control = CitadelSystem.inst.GetDKForge();
                if(control != null)
                {
                    l.Add(control.transform);
                }
            }  
            return l;
        }

		/// <summary>
        /// 返回需要跟随的建筑挂点，线程空建挂依托于dataparam中jobid在buildingmanager中找的buildingitem(一定有数据直接赋值)，绑定CityBuilding中的挂点
		/// </summary>
		/// <returns>The building from job I.</returns>
		private BuildingController GetBuildingFromJobID()
		{
            // Returns null when the job is no longer unfinished or its data is not a Hashtable.
            // The building_id entry is parsed from its string form, so a missing or non-numeric
            // value throws.
            BuildingController ret = null;
            var jc = JobManager.Instance.GetUnfinishedJob(m_JobID);
			if(jc == null)
				return null;
			
            var jobData = jc.Data as System.Collections.Hashtable;
			if(jobData != null)
			{
				long buildingId = long.Parse(jobData["building_id"].ToString());
                CityManager.BuildingItem bi = CityManager.inst.GetBuildingFromID(buildingId);
                ret = CitadelSystem.inst.GetBuildControllerFromBuildingItem(bi);
            }

            return ret;
        }
	}
   
    #endregion
    #region Life_circle
    /// <summary>
    /// Keyed by job id. An entry lives from job creation until job removal or Terminate, whether or
    /// not its bars have been spawned yet.
    /// </summary>
    Dictionary<long, TimerParameter> m_ParamDict = new Dictionary<long, TimerParameter>();

    private TimerBarManager() { }

	/// <summary>
	///生命周期开始使用 可以在切地图时调用相应的石锤吧
	/// </summary>
	/// <value>The instance.</value>
    public static TimerBarManager Instance
	{
		get{
			if(m_Instance == null)
			{
				m_Instance = new TimerBarManager();
			}
			return m_Instance;
		}
    }
    /// <summary>
	/// Startup this instance.
	/// 生命周期初始化
	/// 建立注册事件
    /// 打开界面生成TimerBar数据
	/// </summary>
	public void Startup(){
		// The prefab is loaded before listeners are registered and existing jobs are added.
		// AddTimerBar ignores ids already present, so a job reached both by the event and by this
		// loop is registered once.
		m_TimerBarPrefab = AssetManager.Instance.HandyLoad ("Prefab/City/CityTimerbar", null) as GameObject;
        RegisterListeners();
        //生成所有job相应的数据
        Dictionary<long, JobHandle> job_dict = JobManager.Instance.GetJobDict();
        var it = job_dict.GetEnumerator();
        while (it.MoveNext())
        {
            OnJobCreated(it.Current.Key);
        }
    }

    /// <summary>
    /// 监听JobManager创建一个job 生成timerdatapacreter
    /// 当城堡搬家定时条数据会重新读取
    /// 所有的定时条通过view是否能点击来判断根据模式 生成所相应的timer
    /// </summary>
    /// <returns></returns>
	private void RegisterListeners(){
		JobManager.Instance.OnJobCreated += OnJobCreated;
		JobManager.Instance.OnJobRemove += OnJobRemove;
		Oscillator.Instance.updateEvent += OnUpdate;
        // Both creation and update of city map records go to OnBuildComplete, so healing bars are
        // rebuilt when a hospital record changes.
        DBManager.inst.DB_CityMap.onDataCreated += OnBuildComplete;
        DBManager.inst.DB_CityMap.onDataUpdated += OnBuildComplete;
    }

	public void Terminate(){
		UnregisterListeners ();
		RemoveAllTimerBar ();
	}

    /// <summary>
    /// UnregisterListeners.
    /// </summary>
    private void UnregisterListeners(){
		JobManager.Instance.OnJobCreated -= OnJobCreated;
		JobManager.Instance.OnJobRemove -= OnJobRemove;

		// Of the sources unsubscribed here, only the Oscillator's availability is checked before
		// removing the handler.
		if (Oscillator.IsAvailable) {
			Oscillator.Instance.updateEvent -= OnUpdate;
		}
        DBManager.inst.DB_CityMap.onDataCreated -= OnBuildComplete;
        DBManager.inst.DB_CityMap.onDataUpdated -= OnBuildComplete;
    }
    #endregion

    /// <summary>
    /// Oscillator.Instance.updateEvent,
    /// 时间戳不停更新
    /// </summary>
    /// <returns></returns>
    private void OnUpdate(double delta){
        // Outside city mode bars are neither spawned nor ticked; already spawned bars keep their
        // game objects.
        if (GameEngine.Instance == null || GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
		{
			return;
		}
        List<long> keys = new List<long>(m_ParamDict.Keys);
        bool sortFlag = false;
        foreach (var key in keys)
        {
            var data = m_ParamDict[key];
            // True only on the update that first spawns bars for a job, so one sort runs after the
            // loop however many jobs gained bars.
            bool newBar = data.GenerateTimersOnce(m_TimerBarPrefab);
            if (newBar)
            {
                sortFlag = true;
            }
			if(data.timers == null)
				continue;
				
			foreach (var timerbar in data.timers) {
				timerbar.OnUpdate (delta);
			}
            
		}

        if (sortFlag)
        {
            SortCityTimerBar();
        }
    }

    public void SortCityTimerBar()
    {
        List<CityTimerbar> timerbarList = new List<CityTimerbar>();
        List<long> keys = new List<long>(m_ParamDict.Keys);
        foreach (var key in keys)
        {
            var data = m_ParamDict[key];
            if (data.timers != null)
            {
                timerbarList.AddRange(data.timers);
            }
        }
        // Higher y comes first and so gets a lower panel depth, which lets lower bars draw on top.
        // Equal y compares equal.
        timerbarList.Sort((t1, t2) =>
        {
            if (t1.transform.position.y > t2.transform.position.y)
            {
                return -1;
            }
            return t1.transform.position.y < t2.transform.position.y ? 1 : 0;
        });
        for (int i = 0; i < timerbarList.Count; i++)
        {
            // Depths start at 1. With bars at y 5, 3 and 3, the bar at 5 gets depth 1 and the two
            // at 3 get 2 and 3.
            timerbarList[i].GetComponent<UIPanel>().depth = i + 1;
        }
    }

	private void OnJobCreated(long jobId)
	{
		JobHandle job = JobManager.Instance.GetJob (jobId);
        // Only the seven job events below create an entry. The target name string is handed to
        // each bar through SetDetails.
        if (job)
        {
            JobEvent jobEvent = job.GetJobEvent();
            if (jobEvent == JobEvent.JOB_BUILDING_CONSTRUCTION)
            {
                AddTimerBar(jobId, TimerType.TIMER_CONSTRUCT, string.Empty);
            }
            else if (jobEvent == JobEvent.JOB_BUILDING_DECONSTRUCTION)
            {
                AddTimerBar(jobId, TimerType.TIMER_DESTRUCT, string.Empty);
            }
            else if (jobEvent == JobEvent.JOB_TRAIN_TROOP)
            {
                AddTimerBar(jobId, TimerType.TIMER_TRAIN, "training");
            }
            else if (jobEvent == JobEvent.JOB_HEALING_TROOPS)
            {
                AddTimerBar(jobId, TimerType.TIMER_HEAL, "healing");
            }
            else if (jobEvent == JobEvent.JOB_RESEARCH)
            {
                AddTimerBar(jobId, TimerType.TIMER_RESEARCH, "researching");
            }
            else if (jobEvent == JobEvent.JOB_FORGE)
            {
                AddTimerBar(jobId, TimerType.TIMER_FORGE, "forging");
            }
            else if (jobEvent == JobEvent.JOB_DK_FORGE)
            {
                AddTimerBar(jobId, TimerType.TIMER_DK_FORGE, "forging");
            }
        }
	}

	private void AddTimerBar(long jobID, TimerType timerType, string targetName)
	{
        // A duplicate id is ignored, keeping the existing entry and its bars.
        if (!m_ParamDict.ContainsKey(jobID))
        {
            TimerParameter param = new TimerParameter();
            param.Initialize(jobID, timerType, targetName);
           
            m_ParamDict.Add(jobID, param);
        }
	}


	private void OnJobRemove(long jobId)
	{
		RemoveTimerBar (jobId);
    }

    private void OnBuildComplete(CityMapData cityMapData)
    {
        CityManager.BuildingItem bi = CityManager.inst.FindBuildingItem(cityMapData.buildingId);
        // Only hospital records matter: a running healing job that already has an entry is removed
        // and re-added. Its bars are destroyed and respawned on the next city-mode update over the
        // current hospital list. A healing job without an entry is left alone.
        if (bi.mType == "hospital")
        {
            JobHandle job = JobManager.Instance.GetSingleJobByClass(JobEvent.JOB_HEALING_TROOPS);
            if (job != null)
            {
                if (m_ParamDict.ContainsKey(job.GetJobID()))
                {
                    RemoveTimerBar(job.GetJobID());
                    AddTimerBar(job.GetJobID(), TimerType.TIMER_HEAL, "healing");
                }
            }
        }
    }

	private void RemoveTimerBar(long jobId)
	{
        TimerParameter data;
        // TryGetValue leaves data null for an unknown id, and Remove on a missing key does
        // nothing, so removing an unknown job is harmless.
        m_ParamDict.TryGetValue(jobId, out data);
        if (data != null)
        {
            data.Terminate();
        }

        m_ParamDict.Remove(jobId);
	}

	private void RemoveAllTimerBar()
	{
		// Every entry's bars are destroyed first; the dictionary is cleared after enumeration
		// ends, not during it.
		var it = m_ParamDict.GetEnumerator();
        while (it.MoveNext())
        {
            var data = it.Current.Value;
            data.Terminate();
        }
		m_ParamDict.Clear();
    }

}

public class TimerChestAnimControler{
	public const int TIME_CHEST_ANIM_TIME = 10;
    /// <summary>
    /// The values are single bits so states can be combined; STATE_DISPLAYING is arrived plus
    /// leaving, value 12.
    /// </summary>
    public enum State
    {
        left = 1,
        coming = 2,
        arrived = 4,
        leaving = 8
    }
	public Animator animator;
	public State STATE_DISPLAYING = State.arrived | State.leaving;
	public State state{private set;get;}
	/// <summary>
	/// Init sets any state regardless of game mode, while the four transition methods below do
	/// nothing outside city mode.
	/// </summary>
	public void Init(State newState)
	{
		state = newState;
	}

	public void Left()
	{
		if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
		{
			return;
		}
		state=State.left;
	}
	public void Coming()
	{
		if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
		{
			return;
		}
		state=State.coming;
		GameEngine.Instance.StartCoroutine("Arrived");
	}
	
	public void Leaving()
	{
		if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
		{
			return;
		}
		state=State.leaving;
	}

	public void Arrived()
	{
		if (GameEngine.Instance.CurrentGameMode != GameEngine.GameMode.CityMode)
		{
			return;
		}
		state=State.arrived;
	}
}

public class TimerChestConfirmPopup : Popup
{
   public class Parameter:PopupParameter{
		public int itemId;
		public int itemCount;
    }
	
	public UITexture TT_Item;
	public UILabel LB_Count;
    public UILabel LB_Name;
	public UILabel LB_Discription;

	private ItemStaticInfo itemInfo;
	private int itemCount;

    public override void OnShow(UIControler.UIParameter orgParam)
    {
		base.OnShow(orgParam);

		// Any other parameter type returns right after base.OnShow, leaving every label unchanged.
		Parameter data = orgParam as Parameter;
		if (data == null)
			return;
		
		itemInfo = ConfigManager.inst.DB_Items.GetItem(data.itemId);
		itemCount = data.itemCount;

		if(itemInfo != null)
		{
			BuilderFactory.Instance.HandyBuild(TT_Item, itemInfo.ImagePath, null);
			LB_Name.text = itemInfo.LocName;
			LB_Discription.text = itemInfo.LocDescription;
        }
		// An itemCount of 5 shows as "X 5"; the count is written even when the item is not found.
		LB_Count.text = string.Format("X {0}", itemCount);
    }
	
    /// <summary>
    /// Raises the collect award event.
    /// </summary>
    public void OnButtonClick()
    {
		// The item is looked up again by the id stored in OnShow, so itemInfo must have been found
		// there. The collection animator is cleared to this single entry, the sound plays, and
		// then the popup closes; no server request is made.
		ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(this.itemInfo.internalId);
		ItemRewardInfo.Data data = new ItemRewardInfo.Data();
		data.count = itemCount;
		data.icon = itemInfo.ImagePath;
		RewardsCollectionAnimator.Instance.Clear();
		RewardsCollectionAnimator.Instance.items.Add(data);
		RewardsCollectionAnimator.Instance.CollectItems(true);
		
		AudioManager.Instance.PlaySound("sfx_harvest_timed_chest", false);
		
		UIManager.inst.ClosePopup(ID);
    }
}


public class BigTimerChestCollectPopup : Popup 
{
   public class Parameter:PopupParameter{
		public int itemId;
		public int itemCount;
		public int time;
    }
	
	public UITexture TT_Item;
	public UILabel LB_Count;
    public UILabel LB_Name;
	public UILabel LB_Discription;
	public Transform Border;
	public UITexture backgroud;

	private ItemStaticInfo itemInfo;
	private int itemCount;
	private int remainTime;

	public Action onChestOpen;

    public override void OnShow(UIControler.UIParameter orgParam)
    {
		base.OnShow(orgParam);
		
		// Subscribing before the parameter check means OnHide's removal balances it on every path,
		// including an early return.
		Oscillator.Instance.secondEvent += OnSeconde;
		
		Parameter data = orgParam as Parameter;
		if (data == null)
			return;
		
		itemInfo = ConfigManager.inst.DB_Items.GetItem(data.itemId);
		itemCount = data.itemCount;
		
		// Decremented by one per second tick in OnSeconde.
		remainTime = data.time;
		
		if(itemInfo != null)
		{
			BuilderFactory.Instance.HandyBuild(TT_Item, itemInfo.ImagePath, null);
			LB_Discription.text = string.Empty;

			Utils.SetItemBackground(backgroud, data.itemId);
            Utils.SetItemName(LB_Name, data.itemId);
        }

		LB_Count.text = string.Format("X {0}", itemCount);
    }

    public override void OnHide(UIControler.UIParameter orgParam)
    {
        base.OnHide(orgParam);

        Oscillator.Instance.secondEvent -= OnSeconde;
    }

    public void OnItemClick()
	{
		// The press, click and release tips all anchor to Border and need the itemInfo found in
		// OnShow.
		Utils.ShowItemTip(itemInfo.internalId, Border);
	}

	public void OnItemPress()
	{
		Utils.DelayShowTip(itemInfo.internalId, Border);
	}
	
	public void OnItemRelease()
	{
		Utils.StopShowItemTip();
	}

	void OnSeconde(int time)
	{
		remainTime--;
		// The colour is never set back: after 601 and then 600, the next tick reaches 599 and
		// turns the text red for good.
		if (remainTime < 600)
		{
			LB_Discription.color = Color.red;
		}
		// Rewritten every tick, replacing the empty text OnShow set.
		LB_Discription.text = I2.Loc.ScriptLocalization.Get("timed_gift_disappears_in", true) + Utils.FormatTime(remainTime, false, false);
	}

    public void OnButtonClick()
    {
		HubPort port = MessageHub.inst.GetPortByAction("gift:openBigTimerChest");
		// Nothing happens locally until the server reports success; on failure the popup stays
		// open. onChestOpen runs after the popup has been closed.
		port.SendRequest(null, (bool success, object obj) =>
		{
			if (success)
			{
				ItemStaticInfo itemInfo = ConfigManager.inst.DB_Items.GetItem(this.itemInfo.internalId);
				ItemRewardInfo.Data data = new ItemRewardInfo.Data();
				data.count = itemCount;
				data.icon = itemInfo.ImagePath;
				RewardsCollectionAnimator.Instance.Clear();
				RewardsCollectionAnimator.Instance.items.Add(data);
				RewardsCollectionAnimator.Instance.CollectItems(true);
				
				AudioManager.Instance.PlaySound("sfx_harvest_timed_chest", false);
				
				UIManager.inst.ClosePopup(ID);
				if (onChestOpen != null)
				{
					onChestOpen();
				}
			}
		}, true);
    }
	
	public void OnCloseButtonClick()
	{
		UIManager.inst.ClosePopup(ID);
	}
}
