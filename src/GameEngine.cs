using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using Chat;
using DB;
using March;
using QuadaNo;
using I2.Loc;
using UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameEngine : MonoBehaviour
{
    public enum GameMode
    {
        InitMode = 0,
        LoadingMode = 1,
        CityMode = 2,
        DragonKnight = 3,

        PVPMode = 4,
    }

    private const string movPath = "openingcinematic.mp4";
    private const string ockey = "openingcinematic";

    [DllImport("__Internal", EntryPoint = "CCLog")]
    private static extern void CCLog(string msg);

    public event Action<bool> OnGameModeStarted;

    public event Action OnGameModeReady;

    public float ResumeTime
    {
        get { return _resumeTime; }
    }

    private void GameModeStarted(bool clear = true)
    {
        if (OnGameModeStarted != null)
        {
            OnGameModeStarted(clear);
        }
    }

    public void GameModeReady()
    {
        if (OnGameModeReady != null)
        {
            OnGameModeReady();
        }
    }

    [DevSetting("Chat/RTM disable")]
    public static bool devChatDisable = true;

    [DevSetting("Delete player on start")]
    public static bool devDeletePlayerOnStart = false;

    public const string CityScene = "CityView";
    public const string CampaignScene = "CampaignMap";
    public const string KingdomScene = "KingdomMap";
    public const string WorldScene = "WorldMap";

    public const string ForceStartSceneField = "ForceStartScene";
    public const string RaceMode = "RaceMode";
    public const string bgPath = "Prefab/City/CityBG";

    public static int GameLoopCount = 0;
    private static GameEngine _instance;
    private static bool _shuttingDown;
    private static bool _initialized;

    public GameObject[] needDeactive;
    Events _events = new Events();
    private UI.UIManager _uiManager;
    private PlayerData _playerData;
    private MarchSystem _marchSystem;
    private DBManager _DBManager;
    private ChatManager _chatManager;

    private GameMode _gameMode;

    public TextAsset iconLookupTable;
    public TextAsset nameLookupTable;
    public bool resourceLoadOK;
    [UnityEngine.HideInInspector]
    public bool canStartGame = false;

    public String logFilter;
    public int logLevel = 4;

    [Tooltip("The scale we want for both pve and pvp tile map")]
    public float tileMapScale = 0.01f;

    [Tooltip("The up vector angle we want for both pve and pvp tile map")]
    public Vector3 tileMapUpAngle = new Vector3(-30, 0f, 0f);

    [Tooltip("The character scale we want for both pve and pvp tile map")]
    public Vector3 tileCharacterScale = new Vector3(80, 80, 80);

    #region Layers
    private int _defaultLayer;
    private int _transparentFXLayer;
    private int _futileLayer;
    private int _uiLayer;
    private int _popupLayer;
    private int _ui3DLayer;
    private int _actorLayer;
    private int _pvpUILayer;
    private int _tutorialLayer;
    private int _buildingMoveLayer;
    private int _tileLayer;

    private Vector3 _tileMapUp;

    public int DefaultLayer
    {
        get { return _defaultLayer; }
    }

    public int TransparentFXLayer
    {
        get { return _transparentFXLayer; }
    }

    public int FutileLayer
    {
        get { return _futileLayer; }
    }

    public int UILayer
    {
        get { return _uiLayer; }
    }

    public int PopupLayer
    {
        get { return _popupLayer; }
    }

    public int UI3DLayer
    {
        get { return _ui3DLayer; }
    }

    public int ActorLayer
    {
        get { return _actorLayer; }
    }

    public int PVPUILayer
    {
        get { return _pvpUILayer; }
    }

    public int TutorialLayer
    {
        get { return _tutorialLayer; }
    }

    public int BuildingMoveLayer
    {
        get { return _buildingMoveLayer; }
    }

    public int TileLayer
    {
        get { return _tileLayer; }
    }

    public Vector3 TileMapUp
    {
        get { return _tileMapUp; }
    }
    #endregion

    public Events events
    {
        get { return _events; }
    }

    public bool ChatEnabled { get { return true; } }

    public PlayerData PlayerData
    {
        get { return _playerData; }
    }

    public DBManager DBManager
    {
        get { return _DBManager; }
    }

    public UI.UIManager UIManager
    {
        get { return _uiManager; }
    }

    public ChatManager ChatManager {
        get{ return _chatManager; }
    }

    public MarchSystem marchSystem
    {
        get { return _marchSystem; }
    }

    public static GameEngine Instance
    {
        get
        {
            return _instance;
        }
    }

    public static bool IsAvailable
    {
        get { return _instance != null; }
    }

    public static bool IsShuttingDown
    {
        get { return _shuttingDown; }
    }

    public GameMode CurrentGameMode
    {
        get { return _gameMode; }
        set
        {
            if (_gameMode == value || _gameMode == GameMode.LoadingMode) {
                return;
            }

            switch (_gameMode) {
                case GameMode.CityMode:
                    CitadelSystem.inst.Hide();

                    break;
                case GameMode.PVPMode:
                    _DBManager.DB_March.ClearThirdPartMarch();
                    PVPSystem.inst.Hide();
                    _marchSystem.ExitScene();
                    break;

                case GameMode.DragonKnight:
                    DragonKnightSystem.Instance.Hide();
                    DragonKnightSystem.Instance.Shutdown();
                    PrefabManager.Instance.ClearCache();
                    PrefabManagerEx.Instance.ClearCache();
                    AssetManager.Instance.PrintContent();
                    break;
                default:
                    break;
            }

            _gameMode = GameMode.LoadingMode;
            StopAllCoroutines();
            GameModeStarted();
            LoadScene(value);
        }
    }

    public static bool NeedDeepLoad { get; set; }

    void Awake()
    {
        D.Level = logLevel;
        D.Filter = logFilter;
        if (_instance != null && _instance != this)
        {
            D.error("There is should be only one GameEngine object");
            Destroy(gameObject);
            return;
        }

        if (GameLoopCount == 0)
        {
            NeedDeepLoad = true;
        }
        GameLoopCount = GameLoopCount + 1;

        if (null != BlackCamera.Instance)
            BlackCamera.Instance.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlatformAdaptor.NotifyApplicationStart();

        PerformanceConfiguration.Instance.InitializeDefault();

        FingerGestures.GlobalTouchFilter = NGUITouchFilter;

        _tileMapUp = Quaternion.Euler(tileMapUpAngle) * Vector3.up;

        SqliteDatabase.Setup();

        SettingManager.Instance.Init();
        ConfigManager.inst.Init();

        AssetManager.Instance.Init();

        for (int i = 0; i < needDeactive.Length; i++) {
            if (needDeactive[i] != null) {
                needDeactive[i].SetActive(false);
            }
        }
        _defaultLayer      = LayerMask.NameToLayer("Default");
        _transparentFXLayer= LayerMask.NameToLayer("TransparentFX");
        _futileLayer       = LayerMask.NameToLayer("Futile1");
        _uiLayer           = LayerMask.NameToLayer("NGUI");
        _popupLayer        = LayerMask.NameToLayer("Overlay");
        _ui3DLayer         = LayerMask.NameToLayer("UI3D");
        _actorLayer        = LayerMask.NameToLayer("Actor");
        _tileLayer         = LayerMask.NameToLayer("Tile");
        _pvpUILayer        = LayerMask.NameToLayer("PVPUI");
        _tutorialLayer     = LayerMask.NameToLayer("Tutorial");
        _buildingMoveLayer = LayerMask.NameToLayer("BuildingMove");

        _instance = this;

        _uiManager = UI.UIManager.inst;

        m_timeEnterPause = DateTime.Now;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public void Start()
    {
        OnLogoScreenHidden();

        RegisterConstructor();
    }

    void OnEnable()
    {
        Application.logMessageReceivedThreaded += LogHandle;
        AppDomain.CurrentDomain.UnhandledException += OnHandleUnresolvedException;
    }

    void OnDisable()
    {
        AppDomain.CurrentDomain.UnhandledException -= OnHandleUnresolvedException;
        Application.logMessageReceivedThreaded -= LogHandle;
    }


    void OnLogoScreenHidden()
    {
		NetWorkDetector.Instance.Init();
        TaskManager.Instance.Initialize();

        _DBManager = new DBManager();
        _DBManager.Init();

        if (ChatEnabled) {
            _chatManager = new ChatManager();
        }
        _marchSystem = new MarchSystem();
        _playerData = new PlayerData();
        _playerData.Init();

        RequestManager requestManager = gameObject.GetComponent<RequestManager>();

		LoaderManager.inst.Init();

        SplashDataConfig.CurrentLoadStep = 0;
        
        Preloader.inst.Init();

        MessageHub.inst.Init();
        VfxManager.Instance.Startup();

		EquipmentManager.Instance.Init();
		GemManager.Instance.Init();

        for (int i = 0; i < needDeactive.Length; i++) {
			if(needDeactive[i] != null) {
				needDeactive[i].SetActive(true);
			}
		}
    }

    public void StartGame()
    {
        D.warn("<color=yellow>START GAME</color>");

        PlatformAdaptor.NotifyGameStart();
        InitAllMgrs();

        DB.CityData playerCityData = PlayerData.inst.playerCityData;
        if (playerCityData.triggerClearAway && playerCityData.clearAway == 4)
        {
            _initialized = true;
            TeleportManager.Instance.OnKingdomTeleport(TeleportMode.WORLD_TELEPORT, PlayerData.inst.playerCityData.cityLocation, false);
        }
        else
        {
            CurrentGameMode = GameMode.CityMode;
        }
    }

    private void InitAllMgrs()
    {
		UI.UIManager.inst.Init();
        PopupSearchCoordinates.Init();
		AllianceManager.Instance.Initialize();
		TeleportManager.Instance.Initialize();
        NotificationManager.Instance.Initialize();
		ResearchManager.inst.Init();
        ItemBag.Instance.Initialize();
        WatchtowerUtilities.Init();
        GameModeStarted(false);
    }

    void InitAll() {
        #region Base  Initialize
        #region initialize build queue manager
        BuildQueueManager.Instance.Init();
        #endregion

        LoadCity();
        #endregion

        _initialized = true;
        NeedDeepLoad = false;
    }

    public string GetBuildTarget()
    {
        return "Android";
    }

    protected void StopAllAnimationsInTheScene() {
        Animation[] allAnimates = FindObjectsOfType(typeof(Animation)) as Animation[];
        foreach (var anim in allAnimates)
        {
            anim.Stop();
        }

        Animator[] allAnimators = FindObjectsOfType(typeof(Animator)) as Animator[];
        foreach (var animator in allAnimators)
        {
            animator.Stop();
        }
    }


    public void RestartGame()
    {
        _initialized = false;
        Time.timeScale = 1f;
        if(!Application.isEditor)
        {
            NetWorkDetector.Instance.SaveRUMData("GameRestart", "EmptyURL", "200", 0, 0, 0);
        }
        GooglePlayGameManager.Instance.IgnoreLoginResult();
        StopAllAnimationsInTheScene();
        canStartGame = false;
        DisposeCoroutines();
        ActivityManager.Intance.Dispose();
        TaskManager.Instance.Dispose();
        AccountManager.Instance.Dispose();
        if (_chatManager != null)
        {
            _chatManager.Dispose();
        }
        Preloader.inst.Dispose();
        NetApi.inst.Dispose();
        PopupManager.Instance.Dispose();
        PushManager.inst.Dispose();
        RequestManager.inst.Dispose();
        JobManager.Instance.Dispose();
        Oscillator.Instance.Dispose();
        LoaderManager.inst.Dispose();
        MessageHub.inst.Dispose();

        AudioManager.Instance.Dispose();
        SkillEffectManager.Instance.StopAll(false);
        AllianceManager.Instance.Dispose();
		TeleportManager.Instance.Dispose();
        UI.UIManager.inst.Dispose();
        ResearchManager.inst.Dispose();
        PrefabManager.Instance.ClearCache();
        PrefabManagerEx.Instance.ClearCache();
        CollectionUIManager.Instance.Dispose();

        EquipmentManager.Instance.Dispose();
		GemManager.Instance.Dispose();

        CitadelSystem.inst.Dispose(false);

        _marchSystem.Dispose();
        IAPStorePackagePayload.Instance.Dispose();
        IapRebatePayload.Instance.Dispose();
		RebateByRechargePayload.Instance.Dispose();
        JackpotPayload.Instance.Dispose();
        SuperLoginPayload.Instance.Dispose();
        KingdomBuffPayload.Instance.Dispose();
		LotteryDiyPayload.Instance.Dispose();
        MarksmanPayload.Instance.Dispose();
        WishWellPayload.Dispose();
        ItemBag.Instance.Dispose();
        DBManager.Dispose();
        PVPMapData.Instance.ClearListeners();
        Singleton<EventManager>.Instance.Release();
        ABTestManager.Instance.Dispose();
        StopAllCoroutines();
        for (int i = 0; i < needDeactive.Length; i++)
        {
            DestroyImmediate(needDeactive[i]);
        }
        Destroy(GameObject.Find("UIManager"));
        Destroy(gameObject);
        _instance = null;
        _shuttingDown = false;

        LocalizationManager.GlobalSources = new string[] { "I2Loading" };
        LocalizationManager.Sources.Clear();
        NetWorkDetector.Instance.Dispose();
        PlatformAdaptor.NotifyGameRestart();

        NotificationManager.Instance.Stop();

        if (NeedDeepLoad)
        {
            Encryptor.Close();
            ConfigManager.inst.ClearData();
            IllegalWordsUtils.Dispose();
            VersionManager.Instance.Dispose();
            AssetManager.Instance.ClearTempData();
            CacheManager.Instance.Dispose();
        }

        if (null != BlackCamera.Instance)
            BlackCamera.Instance.SetActive(true);

        _lockBack = false;
        SplashDataConfig.CurrentLoadStep = 0;
        Application.LoadLevel("BootScene");
    }

    private void DisposeCoroutines() {
        MonoBehaviour[] allMonos = FindObjectsOfType(typeof(MonoBehaviour)) as MonoBehaviour[];
        foreach (var mono in allMonos)
        {
            mono.StopAllCoroutines();
        }
    }

    static public bool IsReady()
    {
        return _initialized;
    }

    void LoadCity()
    {
        TeleportManager.Instance.CheckCityState();
        UI.UIManager.inst.timerHUD.Display = false;
        StartCoroutine(CitadelSystem.inst.Show(() =>
            {
                CitadelSystem.inst.Init();
                UI.UIManager.inst.Cloud.PokeCloud(null);
            }
        ));
    }

    void LoadScene(GameMode inNewMode)
    {
        PreLoadScene();

        _gameMode = inNewMode;
        switch (_gameMode)
        {
            case GameMode.CityMode:
                if (!CitadelSystem.inst.IsPreloadFinished)
                {
                    StartCoroutine(CitadelSystem.inst.PreloadCity(() =>
                        {
                            CitadelSystem.inst.InitCamera();
                            DelayToInvoke(() => { InitAll(); }, 0.2f);
                        }));
                }
                else
                {
                    LoadCity();
                }
                break;
            case GameMode.PVPMode:
                UI.UIManager.inst.timerHUD.Display = true;
                _DBManager.DB_March.ClearThirdPartMarch();
                PVPSystem.Create();
                PVPSystem.inst.Show(true);
                UI.UIManager.inst.Cloud.PokeCloud(null);
                GameModeReady();
                break;
            case GameMode.DragonKnight:
                CitadelSystem.inst.Dispose(true);
                PVPSystem.Destroy();
                PrefabManager.Instance.ClearCache();
                PrefabManagerEx.Instance.ClearCache();
                AssetManager.Instance.PrintContent();

                DragonKnightSystem.Instance.Setup();
                DragonKnightSystem.Instance.Show();

                break;
            default:
                break;
        }

        PostLoadScene();
    }

    void PreLoadScene()
    {
        SkillEffectManager.Instance.StopAll(true);
        UI.UIManager.inst.timerHUD.Display = false;
    }

    void PostLoadScene()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    protected DateTime m_timeEnterPause;

    private void CheckRestartGame(bool pause) {
        if (pause) {
            m_timeEnterPause = DateTime.Now;
        }
        else {
            if ((DateTime.Now - m_timeEnterPause).TotalSeconds >= m_restartTime) {
                MarkRestartGame(false);
            }
        }
    }

    private float _resumeTime;

    private void OnApplicationPause(bool state)
    {
        CheckRestartGame(state);
        NetWorkDetector.Instance.OnApplicationFocus(!state);
		
        if (!state)
        {
			_resumeTime = Time.time;
            Application.targetFrameRate = PerformanceConfiguration.DefaultFrameRate;
            NotificationManager.Instance.Stop();
        }
        else
        {
            if (IsReady() && IsAvailable)
            {
                NotificationManager.Instance.Start();
                UI.UIManager.inst.OnLostDevice();
            }

            Application.targetFrameRate = 1;
        }
    }

    protected float m_restartTime = 120f;

    private void OnApplicationFocus(bool state)
    {
    }


    void OnApplicationQuit()
    {

        if (PlayerData.inst != null)
        {
            PlayerData.inst.onlineFriendsManager.Logoff();
        }

        PushManager.inst.Dispose();
        _shuttingDown = true;
        _initialized = false;
        PlatformAdaptor.NotifyApplicationQuit();
    }

    private bool restartGameFlag = false;

    public void MarkRestartGame(bool deepLoad = true)
    {
        restartGameFlag = true;
        if(!NeedDeepLoad)
        {
            NeedDeepLoad = deepLoad;
        }
    }

    private bool _lockBack = false;

    public void LockEscape()
    {
        _lockBack = true;
    }

    public void UnLockEscape()
    {
        _lockBack = false;
    }

    void Update()
    {

        //Check any command need execute and restart game
        if(restartGameFlag)
        {
            restartGameFlag = false;
            RestartGame();
        }

        if (_initialized == false)
        {
            return;
        }

#if UNITY_ANDROID || UNITY_EDITOR

        if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (TutorialManager.Instance.IsRunning || RebuildPopup.IsRunning || ForceBackPopup.IsRunning || SendBackPopup.IsRunning)
                {
                    return;
                }
                if (_lockBack)
                {
                    return;
                }
                bool pressBackTriggerUI = _uiManager.OnEscapeHandler();
                if (!pressBackTriggerUI)
                {
                    string des = ScriptLocalization.Get("exit_game_description");
                    string confirm = ScriptLocalization.Get("exit_game_confirm_button");
                    string cancel = ScriptLocalization.Get("exit_game_cancel_button");
                    string title = ScriptLocalization.Get("exit_game_title");
                    UI.UIManager.inst.OpenPopup("DoubleButtonPopup", new DoubleButtonPopup.Parameter()
                    {
                        setType = DoubleButtonPopup.SetType.all,
                        title = title,
                        leftButtonText = cancel,
                        leftButtonClickEvent = null,
                        rightButtonText = confirm,
                        rightButtonClickEvent = ConfirmQuitGameCallBack,
                        description = des,
                    });
                }
            }
        }
#endif

        if (logqueue.Count > 0) {
            LogMessage msg = null;
            logqueue.TryDequeue(out msg);
            if (msg != null) {
                LogCallback(msg.logstring, msg.stacktrace, msg.logtype);
            }
        }
    }

    private void ConfirmQuitGameCallBack()
    {
        NotificationManager.Instance.Start();
        Application.Quit();
    }

    void FixedUpdate()
    {
        if (_initialized == false)
        {
            return;
        }

        if (GameDataManager.inst.mScriptCommands.Count > 0)
        {
            for (int i = GameDataManager.inst.mScriptCommands.Count - 1; i >= 0; i--)
            {
                CmdAction command = GameDataManager.inst.mScriptCommands[i] as CmdAction;

                command.counter--;
                if (command.counter <= 0)
                {
                    GameDataManager.inst.mScriptCommands.RemoveAt(i);
                }
            }
        }
    }

    private bool NGUITouchFilter(int fingerIndex, Vector2 position)
    {
        FingerGestures.Finger finger = FingerGestures.GetFinger(fingerIndex);
        if (finger == null)
            return false;

        UICamera.MouseOrTouch touch = finger.IsTouch ? UICamera.GetTouch(fingerIndex) : UICamera.GetMouse(fingerIndex);
        if (touch == null)
            return false;

        return touch.current == null || touch.current.GetComponent<UIRoot>() != null || touch.current.CompareTag("ClickThrough") || touch.current.layer == TileLayer;
    }


	static public void devDeletePlayer()
	{
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        string basePath = PlayerPrefsEx.GetString("ServerURL", "http://203.0.113.10/api/");

        WWW delReq = new WWW(basePath + "?key=1&class=Debug&method=resetAccountByUUID&params[uuid]=" + AccountManager.Instance.AccountId);
		float now = Time.realtimeSinceStartup;
		while (!delReq.isDone)
		{
			if (Time.realtimeSinceStartup - now > 3.0f)
			{
				Debug.LogError("Timeout resetting player");
				return;
			}
		}
	}

	public void PlayOpeningCinematic()
	{
		if(!PlayerPrefsEx.HasKey (ockey))
		{
			bool canOpenPlayer = Handheld.PlayFullScreenMovie(movPath, Color.black, FullScreenMovieControlMode.Hidden);
			PlayerPrefsEx.SetInt (ockey, 1);
		}
	}

    #region write log
    void LogCallback(string logString, string stackTrace, LogType type) {
        LogPipeline.Log(logString, stackTrace, type);
        if (type == LogType.Exception) {
            HandleException(logString, stackTrace);
        }
    }

    public class LogMessage {
        public string logstring;
        public string stacktrace;
        public LogType logtype;
    }

    ConcurrentQueue<LogMessage> logqueue = new ConcurrentQueue<LogMessage>();

    private void LogHandle(string logString, string stackTrace, LogType type) {
        var msg = new LogMessage();
        msg.logstring = logString;
        msg.stacktrace = stackTrace;
        msg.logtype = type;
        logqueue.Enqueue(msg);
    }

    #endregion

	private delegate void ReadBundleFunction(WWW www);

	private delegate void ReadConfigFunction(string str);

    public float iTweenValue { get; set; }

    public void iTweenUpdateValueToHandler(float value)
    {
        iTweenValue = value;
    }

    private IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

    public void DelayToInvoke(Action action, float delaySeconds)
    {
        StartCoroutine(DelayToInvokeDo(action, delaySeconds));
    }

    #region Handle Unresolved Exception
    public void OnHandleUnresolvedException(object sender, UnhandledExceptionEventArgs args)
    {
        if (args == null || args.ExceptionObject == null)
            return;
        if (!(args.ExceptionObject is Exception))
            return;
        Exception exception = (Exception)args.ExceptionObject;

        LogPipeline.Log(exception.Source, exception.StackTrace, LogType.Exception);
        HandleException(exception.Source, exception.StackTrace);

    }

    public void HandleException(string log, string stack) {
        if (NetWorkDetector.Instance.WaittingRestart) {
            return;
        }
        UIButton.current = null;
        if(!NetWorkDetector.Instance.IsReadyRestart())
        {
            NetWorkDetector.Instance.SendRestartGameError2RUM(NetWorkDetector.RestartErrorType.Other, "UnHandleException", log + "|" + stack);
        }
        NetWorkDetector.Instance.RestartGame(true);
    }
    #endregion
    public static void ClearResourceCache()
    {
        DirectoryInfo tempDataDir = new DirectoryInfo(Application.persistentDataPath);
        tempDataDir.Delete(true);
    }



    /// <summary>
    /// local notification data from app.
    /// </summary>
    /// <param name="jsonData"></param>
    public void ReceiveLocalNotificaitonData(String jsonData)
    {
        if (string.IsNullOrEmpty(jsonData)  )
        {
            return;
        }
        string parseData = jsonData;

        //for huawei.
        if (jsonData.Contains("="))
        {
            string[] tempString = jsonData.Split('=');
            parseData = tempString[1];
        }
        NotificationManager.Instance.OnReviceNotificationData(parseData);
    }

    void RegisterConstructor()
    {
        Type type01 = AotTypes._unused1.GetType();
        Type type02 = AotTypes._unused2.GetType();
        Type type03 = AotTypes._unused3.GetType();
        Type type04 = AotTypes._unused4.GetType();
        Type type05 = AotTypes._unused5.GetType();
        Type type06 = AotTypes._unused6.GetType();
    }
}
