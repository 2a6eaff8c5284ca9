/*
 * Runs the player profile dialog. On its first show it requests the user's achievements, and the
 * reply stores an iOS exchange flag, redraws every panel and starts a per-second tick. Later shows
 * redraw at once and start the tick directly. UpdateUI refreshes each panel from PlayerData,
 * DBManager and ConfigManager, then re-lays out the button grid. Hero data updates refresh the
 * equipment switch slots. Hiding the dialog clears the time-limited artifact slot and detaches
 * both the tick and the hero update handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DB;
using UI;


public class PlayerProfileDlg : Dialog
{
    public const string IMAGE_PREFIX = "Texture/Hero/player_portrait_";

    public UILabel title;
    public PlayerProfileInfo info;
    public PlayerProfileSlider expSlider;
    public PlayerProfileSlider vitSlider;
    public AllianceSymbol mAllianceSymbol;
    public UITexture image;
    public UISprite newHeroProfileTipNode;
    public UISprite titleSprite;
    public UITexture titleTexture;
    public UILabel titleText;
    public UIButton nominateButton;
    public UILabel btnLabel1;
    public UILabel btnLabel2;
    public GameObject achievementTip;
    public UILabel achievementCount;
    public UILabel recoverTimeLabel;
    /// <summary>
    /// Set on the first OnShow, so the achievement request is sent once per dialog instance and
    /// later shows redraw without asking again.
    /// </summary>
    private bool isInitAchievenment = false;
    /// <summary>
    /// Set on destroy so that an achievement reply arriving afterwards returns before touching any
    /// UI.
    /// </summary>
    private bool _isDestroy = false;
    /// <summary>
    /// Stays false until the achievement reply updates it, then is passed on to the settings
    /// dialog.
    /// </summary>
    private bool _iOSExchangeSwitch = false;

    // arifact status
    public ArtifactSlot[] allArtifactSlot;
    public ArtifactTimeLimitedSlot artifactTimeLimitedSlot;

    // equipment switch
    public EquipmentSwitchSlot[] equipmentSwitchSlots;
    

    public UIGrid buttonContainer;
    public override void OnCreate(UIControler.UIParameter param)
    {
        InitUI();
    }

    void OnDestroy() {
        _isDestroy = true;
    }

    public override void OnOpen(UIControler.UIParameter param)
    {

    }

    public override void OnShow(UIControler.UIParameter param)
    {
        base.OnShow(param);
        if (!isInitAchievenment)
        {
            isInitAchievenment = true;
            // On the first show the panels are filled only when this reply arrives, in
            // OnGetAchievementCallBack.
            RequestManager.inst.SendRequest("Player:loadUserAchievement", Utils.Hash(
                "uid", PlayerData.inst.uid), OnGetAchievementCallBack, true);
        }
        else
        {
            UpdateUI();
            // OnHide removes this subscription through ClearData, so each visible period holds at
            // most one.
            Oscillator.Instance.secondEvent += OnSecond;
        }

        // The hero update handler is added on every show and removed in OnHide, so shows and hides
        // must stay paired.
        AddEventHandler();
    }

    public override void OnHide(UIControler.UIParameter param)
    {
        base.OnHide(param);
        ClearData();
    }

    public void OnBackBtnClick()
    {
        UIManager.inst.BackToPreDlg();
    }

    public void OnCloseBtnClick()
    {
        UIManager.inst.CloseDlg();
    }

    public void OnMoreInfoClick()
    {
       UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileDlgDetail", new PlayerProfileDlgDetail.Parameter()
        {
            uid = PlayerData.inst.uid
        });
    }

    public void OnSkillBtnClick()
    {
        UIManager.inst.OpenDlg("Talent/TalentTreeDlg");
    }

    public void OnBoostBtnClick()
    {
        Utils.PopUpCommingSoon();
    }

    public void OnChangeMottoBtnClick()
    {
        UIManager.inst.OpenPopup("PlayerProfileChangeMottoPopup", new PlayerProfileChangeMottoPopup.Parameter()
        {
            closeCallBack = UpdateUI
        });
    }

    public void OnRenameBtnClick()
    {
        var param = new PlayerProfileRenamePopup.Parameter();
        param.closeCallBack = OnRenamePopupClose;
        UIManager.inst.OpenPopup("PlayerProfileRenamePopup", param);
    }

    public void OnNominateBtnClick()
    {
		UserData userData = PlayerData.inst.userData;
        CityData cityData = PlayerData.inst.playerCityData;
        if (cityData != null)
        {
            // The wonder is looked up by the kingdom id K of the player's city, and the nomination
            // flow goes on only while that wonder is "protected".
            WonderData wonderData = DBManager.inst.DB_Wonder.Get(cityData.cityLocation.K);
            if (wonderData!= null && wonderData.State == "protected")
            {
                Hashtable postData = new Hashtable();
                postData.Add("target_world_id", cityData.cityLocation.K);
                // The reply refreshes the wonder title config before the lookup below; when the
                // request fails, nothing opens.
                MessageHub.inst.GetPortByAction("wonder:loadTitleInfo").SendRequest(postData, (bool ret, object orgData) =>
                {
                    if (ret)
                    {
                        if (orgData != null)
                        {
                            ConfigManager.inst.DB_WonderTitle.UpdateWonderTitleData(orgData as Hashtable);
                        }
						
						// userData is read once, before the request, and captured here; the title
						// is looked up by its number as a string.
						var wonderTitleInfo = ConfigManager.inst.DB_WonderTitle.Get(userData != null ? userData.Title.ToString() : string.Empty);
						if (wonderTitleInfo != null) {
							UIManager.inst.OpenPopup("Wonder/KingdomTitleInfoPopup", new KingdomTitleInfoPopup.Parameter
							{
								kingdomId = cityData.cityLocation.K,
								wonderTitleInfo = wonderTitleInfo,
								showKingBenefit = userData.IsKing,
								needViewInfo = false,	// do not need to send request again
							});
						}
                    }
                });
            }
        }
    }

    private void OnRenamePopupClose()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        // RefreshAchievement shows the tip again when at least one achievement is complete.
        NGUITools.SetActive(achievementTip.gameObject, false);
        RefreshAchievement();
        UpdateHeroInfo();
        UpdateSymbol();
        UpdateTitle();
        UpdateSlider();
        UpdateImage();
        UpdateArtifactStatus();
        UpdateEquipmentSwitchStatus();
        UpdateNominateBtnStatus();
        UpdateHeroProfileNewStatus();
        // Buttons such as nominate are toggled by the updates above, so the grid is laid out again
        // only after all of them.
        buttonContainer.repositionNow = true;
        buttonContainer.Reposition();
    }

    private void InitUI()
    {
        btnLabel2.text = Utils.XLAT("player_profile_boost");
    }

    private void UpdateImage()
    {
        string imagePath = IMAGE_PREFIX + PlayerData.inst.userData.portrait;
        BuilderFactory.Instance.HandyBuild(image, imagePath, null);
    }

    private void UpdateSlider()
    {
        HeroData heroData = DBManager.inst.DB_hero.Get(PlayerData.inst.uid);
        if (heroData != null)
        {
            // These cases show a full bar, and they keep the else branch from reading
            // DB_Hero_Point[level + 1] when the hero is already at the top level.
            if (heroData.level == 0 || ConfigManager.inst.DB_Hero_Point.MaxLevel == 0 || heroData.level == ConfigManager.inst.DB_Hero_Point.MaxLevel)
            {
                expSlider.slider.value = 1f;
                expSlider.contextLable.text = Utils.XLAT("dragon_max_level");
            }
            else
            {
                int baseExp = ConfigManager.inst.DB_Hero_Point[heroData.level].ExperienceRequired;
                int challExp = ConfigManager.inst.DB_Hero_Point[heroData.level + 1].ExperienceRequired;
                // Progress within the current level: with base 1000, next 1500 and xp 1200, the
                // label reads 200/500 and the bar 0.4.
                expSlider.slider.value = (heroData.xp - baseExp) * 1.0f / (challExp - baseExp);
                expSlider.contextLable.text = heroData.xp - baseExp + "/" + (challExp - baseExp);
            }
        }

        // Used when the spirit_max config entry is missing.
        int maxSpirit = 100;
        GameConfigInfo data = ConfigManager.inst.DB_GameConfig.GetData("spirit_max");
        if (data != null)
        {
            maxSpirit = data.ValueInt;
        }

        int recoverTime = 0;
        var recoverTimeInfo = ConfigManager.inst.DB_GameConfig.GetData("prop_spirit_recover_speed_base_value");
        if (recoverTimeInfo != null)
        {
            recoverTime = recoverTimeInfo.ValueInt;
            // The base rate goes through the benefit calculation and is rounded up, so 5.2 becomes
            // 6; it stays 0 when the config entry is missing.
            recoverTime = Mathf.CeilToInt(ConfigManager.inst.DB_BenefitCalc.GetFinalData((float)recoverTime, "calc_spirit_recover_speed"));
        }
        // Checked only after the config reads; when there is no hero data, both the stamina bar
        // and the recovery label keep their old values.
        if (heroData == null)
        {
            return;
        }
        vitSlider.contextLable.text = heroData.spirit + "/" + maxSpirit;
        vitSlider.slider.value = (heroData.spirit * 1.0f) / maxSpirit;

        if (heroData.spirit < maxSpirit)
        {
            // The time left until full is the stored recovery timestamp minus the current server
            // time.
            var time = Utils.FormatTime((int)(heroData.spirit_recover_time - NetServerTime.inst.ServerTimestamp), true, false);
            var recoverSpeed = "1/" + recoverTime;
            recoverTimeLabel.text = ScriptLocalization.GetWithMultyContents("player_profile_stamina_full_in", true, time, recoverSpeed);
        }
        else
        {
            // At full stamina only the recovery rate per second is shown.
            recoverTimeLabel.text = "(1/" + recoverTime + Utils.XLAT("id_sec") + ")";
        }
        
    }

    private void OnSecond(int timestamp)
    {
        // Runs every second through the Oscillator, so the stamina countdown follows server time.
        UpdateSlider();
    }

    public void OnSettingBtPress()
    {
        UIManager.inst.OpenDlg("SystemSettingDlg", new SettingDlg.Parameter()
        {
            iOSExchangeSwitch = _iOSExchangeSwitch
        });
    }

    public void OnAchievementBtPress()
    {
        UIManager.inst.OpenDlg("Achievement/AchievementDlg");
    }

    private void OnGetAchievementCallBack(bool success, object result)
    {
        if (_isDestroy) {
            return;
        }

        var msg = result as Hashtable;
        if (msg != null) {
            // The reply's ios_exchange_switch entry goes by ref to DatabaseTools.UpdateData to
            // update _iOSExchangeSwitch.
            DatabaseTools.UpdateData(msg, "ios_exchange_switch", ref _iOSExchangeSwitch);
        }

        UpdateUI();
        // Hidden before the reply, the dialog starts the tick when it is shown again; shown again
        // before the reply, it has started it already, so it is removed before it is added.
        if (gameObject.activeSelf)
        {
            Oscillator.Instance.secondEvent -= OnSecond;
            Oscillator.Instance.secondEvent += OnSecond;
        }
    }

    private void RefreshAchievement()
    {
        int count = DBManager.inst.DB_Achievements.GetCompleteCount();
        NGUITools.SetActive(achievementTip.gameObject, count > 0);

        // Counts of 100 or more show "99+"; a count of 99 still shows "99".
        var text = count >= 100 ? "99+" : count.ToString();
        achievementCount.text = text;
    }

    public void OnLeaderBoradBtPress()
    {
        RankBoardDlg.Parameter boardParam = new RankBoardDlg.Parameter();
        boardParam.LeaderBoardType = RankBoardDlg.LeaderBoardType.Kingdom;
        UIManager.inst.OpenDlg("LeaderBoard/LeaderRankBoardDlg", boardParam);
    }

    private void UpdateTitle()
    {
        title.text = ScriptLocalization.Get("player_profile_name", true);
    }

    private void UpdateSymbol()
    {
        var alliance = PlayerData.inst.allianceData;
        if (alliance != null)
        {
            mAllianceSymbol.gameObject.SetActive(true);
            mAllianceSymbol.SetSymbols(alliance.allianceSymbolCode);
        }
        else
        {
            mAllianceSymbol.gameObject.SetActive(false);
        }
    }

    private void UpdateHeroInfo()
    {
		info.name.text = ScriptLocalization.Get("player_profile_playername", true) + ":";
		info.nameValue.text = PlayerData.inst.userData.userName;
		info.alliance.text = ScriptLocalization.Get("player_profile_alliance", true) + ":";
		if (PlayerData.inst.allianceData != null)
		{
			info.allianceValue.text = PlayerData.inst.allianceData.allianceFullName;
		}
		else
		{
			info.allianceValue.text = "--";
		}
		info.kiongdom.text = ScriptLocalization.Get("player_profile_kingdom", true) + ":";
		info.kingdomValue.text = PlayerData.inst.userData.world_id.ToString();
		info.motto.text = ScriptLocalization.Get("player_profile_motto", true) + ":";
		info.mottoValue.text = PlayerData.inst.userData.signature;
		info.power.text = ScriptLocalization.Get("player_profile_power", true) + ":";
		info.powerValue.text = PlayerData.inst.userData.power.ToString();
		info.kill.text = ScriptLocalization.Get("player_profile_kills", true) + ":";
		info.killValue.text = PlayerData.inst.userData.troopsKilled.ToString();

        HeroData heroData = DBManager.inst.DB_hero.Get(PlayerData.inst.uid);
        if (heroData != null)
        {
            btnLabel1.text = string.Format("{0} : {1}", Utils.XLAT("player_profile_skill_points"), heroData.skill_points);
        }
    }

    private void UpdateHeroProfileNewStatus() {
        // The node may be left unassigned; Unity's bool conversion also treats a destroyed object
        // as absent.
        if (newHeroProfileTipNode) {
            NGUITools.SetActive(newHeroProfileTipNode.gameObject, HeroProfileUtils.HasNewHeroProfile());
        }
    }

    private void UpdateNominateBtnStatus()
    {
        var wonderInfo = DBManager.inst.DB_Wonder.Get(PlayerData.inst.CityData.Location.K);
        // Nominating needs a protected wonder in the player's kingdom and a title above 0;
        // otherwise the title sprite is shown in place of the texture.
        var available = wonderInfo != null && wonderInfo.State == "protected" && PlayerData.inst.userData.Title > 0;
	
		WonderTitleInfo wonderTitleInfo = ConfigManager.inst.DB_WonderTitle.Get(PlayerData.inst.userData.Title.ToString());
		
        NGUITools.SetActive(nominateButton.gameObject, available);
        NGUITools.SetActive(titleSprite.gameObject, !available);
        NGUITools.SetActive(titleTexture.gameObject, available);
		
		// The name and icon are set only when the title has a config entry; otherwise titleText
		// keeps whatever it showed before.
		if (available && wonderTitleInfo != null) {
			titleText.text = wonderTitleInfo.Name;
	        BuilderFactory.Instance.HandyBuild(titleTexture, "Texture/Kingdom/" + wonderTitleInfo.icon, null);
		}
    }

    private void UpdateArtifactStatus() {
        for (var i = 0; i < allArtifactSlot.Length; ++i) {
            allArtifactSlot[i].RefreshForPlayer(PlayerData.inst.uid);
        }

        artifactTimeLimitedSlot.RefreshForPlayer(PlayerData.inst.uid, true);
    }

    private void UpdateEquipmentSwitchStatus() {
        // Skipped when there is no hero data or no slots are assigned.
        if (PlayerData.inst.heroData == null || equipmentSwitchSlots == null) {
            return;
        }
        var curEquipmentSwitchIndex = PlayerData.inst.heroData.EquipSwitchIndex;
        for (int i = 0; i < equipmentSwitchSlots.Length; ++i) {
            // Slots get 1-based indices, so array element 0 receives index 1, together with the
            // hero's current switch index.
            equipmentSwitchSlots[i].SetData(EquipmentType.PLAYER, i + 1, curEquipmentSwitchIndex);
        }
    }

    public void OnButtonViewEquipmentEffectClicked() {
        var heroData = DBManager.inst.DB_hero.Get(PlayerData.inst.uid);
        var cityData = PlayerData.inst.playerCityData;

        if (heroData != null && cityData != null) {
            var allEquipment = heroData.equipments.GetAllEquipments();
            var allEquipmentData = new List<InventoryItemData>();
            foreach (var item in allEquipment) {
                var itemData = DBManager.inst.GetInventory(BagType.Hero).GetMyItemByItemID(item);
                allEquipmentData.Add(itemData);
            }
            
            var allArtifact = heroData.Artifacts;
            var allArtifactData = new List<ArtifactData>();
            // Each artifact is looked up in the player's world by its stored value and left out of
            // the list when not found.
            foreach (var item in allArtifact) {
                var artifactData = DBManager.inst.DB_Artifact.Get(PlayerData.inst.userData.world_id, item.Value);
                if (artifactData != null) {
                    allArtifactData.Add(artifactData);
                }
            }

            EquipmentEffectPopup.Parameter param = new EquipmentEffectPopup.Parameter() {
                BagType = BagType.Hero,
                AllInventoryItemData = allEquipmentData,
                AllArtifactData = allArtifactData,
            };
            UIManager.inst.OpenPopup("Equipment/EquipmentEffectPopup", param);
        }
    }

    private void OnHeroDataUpdated(long uid) {
        // onDataUpdated fires for any hero, and only the player's own uid refreshes the slots.
        if (uid == PlayerData.inst.uid) {
            UpdateEquipmentSwitchStatus();
        }
    }

    private void AddEventHandler() {
        DBManager.inst.DB_hero.onDataUpdated += OnHeroDataUpdated;
    }

    private void RemoveEventHandler() {
        // Guarded so that the removal does not use Oscillator.Instance while IsAvailable is false.
        if (Oscillator.IsAvailable) {
            Oscillator.Instance.secondEvent -= OnSecond;
        }        
        DBManager.inst.DB_hero.onDataUpdated -= OnHeroDataUpdated;
    }

    private void ClearData() {
        // Called from OnHide, which pairs with the subscriptions made in OnShow and in the
        // achievement callback.
        artifactTimeLimitedSlot.ClearData();
        RemoveEventHandler();
    }
}
