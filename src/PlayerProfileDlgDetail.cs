/*
 * Shows a player's profile for the uid passed in through Parameter. It uses one of two layouts:
 * one for the viewer's own profile and one for any other player. On each show it subscribes to
 * hero data updates, sends a profile stats request and a basic info request, and switches the
 * layout. The stats reply rebuilds the detail table. The basic info reply runs UpdateUI, which
 * refreshes name, alliance, title, portrait, symbol and buttons from the local databases.
 * UpdateState picks the scroll view and table that UpdateHeroInfo and UpdateTable read, so it has
 * to have run before either of them; hiding drops button delegates and the subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using I2.Loc;
using UI;
using UnityEngine;

public class PlayerProfileDlgDetail : Dialog
{
    /// <summary>
    /// Carries the uid of the player whose profile is shown; OnOpen and OnShow copy it into the uid
    /// field.
    /// </summary>
    public class Parameter : UI.Dialog.DialogParameter
    {
        public long uid;
    }

    const string IMAGE_PRE = "Texture/Hero/player_portrait_";

    public UILabel            title;
    public PlayerProfileInfo  info;
    public AllianceSymbol     mAllianceSymbol;
    public UITexture          image;
    public UIScrollView       scrollViewSelf;
    public UIScrollView       scrollViewOther;
    public UITable            detailTableSelf;
    public UITable            detailTableOhter;
    public GameObject         otherView;
    public GameObject         selfView;
    public UIButton           btnSendWonderGift;

    public UIButton     btn1;
    public UILabel      btnLabel1;
    public UIButton     btn2;
    public UILabel      btnLabel2;
    public UIButton     btn3;
    public UILabel      btnLabel3;
    public UIButton     btn4;
    public UILabel      btnLabel4;

    public Icon        contentTemplate;
    public Icon        titleTemplate;
    public UISprite    titleSprite;
    public UITexture   titleTexture;
    public UILabel     titleText;
    public UISprite    heroProfileNewSprite;
    public UIButton    nominateButton;

    public PlayerProfileDetailEquipmentPanel equipmentPanel;

    public ArtifactSlot[]               allArtifactSlot;
    public ArtifactTimeLimitedSlot      artifactTimeLimitedSlot;
    
    // refresh position
    public UIGrid                       buttonContainer;

    /// <summary>
    /// The profiled player. Comparing it with PlayerData.inst.uid picks the self or other layout,
    /// and every lookup in DB_User, DB_City and the artifact slots is keyed on it.
    /// </summary>
    private long              uid;
    /// <summary>
    /// Points at scrollViewSelf or scrollViewOther, and detailTable below at the matching table;
    /// both are null until UpdateState first runs.
    /// </summary>
    private UIScrollView      scrollView;
    private UITable           detailTable;

    /// <summary>
    /// Expects param to be a Parameter, since p.uid is read without a null check.
    /// </summary>
    public override void OnOpen(UIControler.UIParameter param)
    {
        Parameter p = param as Parameter;
        uid = p.uid;
    }
    public override void OnClose(UIControler.UIParameter orgParam)
    {
        base.OnClose(orgParam);
        DBManager.inst.GetInventory(BagType.Hero).ClearThirdPartyInventory();
    }
    /// <summary>
    /// Unlike OnOpen, a null or foreign param keeps the uid from the last open, so returning to
    /// this dialog shows the same player again.
    /// </summary>
    public override void  OnShow(UIControler.UIParameter param)
    {
        base.OnShow(param);
        Parameter p = param as Parameter;
        if (p != null)
            uid = p.uid;
        // AddEventHandler removes before it adds, so repeated shows leave exactly one
        // subscription.
        AddEventHandler();
        SendMsg(uid);	    
        LoadUserBasicInfo(uid);
        UpdateState();
    }

    public override void OnHide(UIControler.UIParameter param)
    {
        base.OnHide(param);
        // The click delegates are dropped while hidden; UpdateBtns sets them again on the next show.
        btn1.onClick.Clear();
        btn2.onClick.Clear();
        btn3.onClick.Clear();
        btn4.onClick.Clear();
        artifactTimeLimitedSlot.ClearData();
        RemoveEventHandler();
    }

/////////////////////////////////////////
// Event handlers
/////////////////////////////////////////
    public void OnBackBtnClick()
    {
        UIManager.inst.BackToPreDlg();
    }

    public void OnCloseBtnClick()
    {
        UIManager.inst.CloseDlg(null);
    }

    public void OnRenameBtnClick()
    {
        PlayerProfileRenamePopup.Parameter param = new PlayerProfileRenamePopup.Parameter();
        param.closeCallBack = OnRenamePopupClose;
        UIManager.inst.OpenPopup("PlayerProfileRenamePopup", param);
    }

    /// <summary>
    /// Acts only when the profiled player's city is known and the wonder of that city's kingdom
    /// (cityLocation.K) is in state "protected". It then reloads that kingdom's title info before
    /// opening anything: kings get the kingdom title dialog, everyone else a popup for the profiled
    /// player's current title.
    /// </summary>
    public void OnNominateBtnClick()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        CityData cityData = DBManager.inst.DB_City.GetByUid(uid);
        if (cityData == null)
        {
            return;
        }
        WonderData wonderData = DBManager.inst.DB_Wonder.Get(cityData.cityLocation.K);
        if (wonderData == null || wonderData.State != "protected")
        {
            return;
        }
        Hashtable param = new Hashtable();
        param.Add("target_world_id", cityData.cityLocation.K);
        MessageHub.inst.GetPortByAction("wonder:loadTitleInfo").SendRequest(param,
            (bool ret, object data) =>
            {
                if (ret)
                {
                    if (data != null)
                    {
                        // Feeds the reply into DB_WonderTitle so the Get further down reads the
                        // refreshed titles.
                        ConfigManager.inst.DB_WonderTitle.UpdateWonderTitleData(data as Hashtable, true);
                    }

                    if (PlayerData.inst.userData.IsKing)
                    {
                        // needNominateUserId is the profiled uid only when the viewer is this
                        // wonder's king and is viewing someone else. For example, with KING_UID 5
                        // and viewer 5, profile 9 passes 9 and profile 5 passes 0; a viewer who is
                        // king elsewhere also passes 0.
                        UIManager.inst.OpenDlg("Wonder/KingdomTitleDlg",
                            new KingdomTitleDlg.Parameter()
                            {
                                kingdomId=cityData.cityLocation.K,
                                needNominateUserId=wonderData != null && wonderData.KING_UID == PlayerData.inst.uid && wonderData.KING_UID != uid ? uid : 0
                            },
                            true, true, true);
                    }
                    else
                    {
                        // When no WonderTitleInfo matches the profiled user's Title, nothing
                        // opens.
                        WonderTitleInfo wonderTitleInfo =
                            ConfigManager.inst.DB_WonderTitle.Get(userData != null ? userData.Title.ToString() : string.Empty);

                        if (null != wonderTitleInfo)
                        {
                            UIManager.inst.OpenPopup("Wonder/KingdomTitleInfoPopup",
                                new KingdomTitleInfoPopup.Parameter()
                                {
                                    kingdomId = cityData.cityLocation.K,
                                    wonderTitleInfo = wonderTitleInfo,
                                    showKingBenefit=userData != null && userData.IsKing,
                                    needViewInfo=false,
                                });
                        }
                    }
                }
            }, true);
    }

    void OnRenamePopupClose()
    {
        UpdateUI();
    }

    public void OnChangePortraitClick()
    {
        UIManager.inst.OpenDlg("PlayerProfile/PlayerProfileChangePortraitDlg", 
        	                   null, 
        	                   true, 
        	                   true, 
        	                   true);
    }

    public void OnChangeMottoBtnClick()
    {
        UIManager.inst.OpenPopup("PlayerProfileChangeMottoPopup",
            new PlayerProfileChangeMottoPopup.Parameter()
            {
                closeCallBack = UpdateUI
            });
    }

    public void OnButtonSendWonderGiftClicked()
    {
        CityData cityData = DBManager.inst.DB_City.GetByUid(uid);

        if (cityData != null)
        {
            // The gift receiver is preset to the profiled uid only when that player's city is in
            // the viewer's kingdom; otherwise 0 is passed. For example, viewer in kingdom 12 and
            // target in 12 gives the target uid, target in 30 gives 0.
            WonderGiftDlg.Parameter dialogParameter = new WonderGiftDlg.Parameter()
            {
                receiverId = PlayerData.inst.CityData.Location.K == cityData.cityLocation.K ? uid : 0
            };
            UIManager.inst.OpenDlg("Wonder/WonderGiftDlg", dialogParameter, true, true, true);
        }
    }

    /// <summary>
    /// Runs after basic info loads and after the rename and motto popups close. It ends by
    /// repositioning the button grid, because UpdateBtns may have shown or hidden the gift and
    /// nominate buttons.
    /// </summary>
    void UpdateUI()
    {
        UpdateState();
        UpdateHeroInfo();
        UpdateTitle();
        UpdateSymbol();
        UpdateImage();
        UpdateBtns();
        UpdateHeroProfileNewStatus();
        buttonContainer.repositionNow = true;
        buttonContainer.Reposition();
    }

    private void UpdateHeroProfileNewStatus()
    {
        if (heroProfileNewSprite)
        {
            NGUITools.SetActive(heroProfileNewSprite.gameObject, HeroProfileUtils.HasNewHeroProfile());
        }
    }

    /// <summary>
    /// Besides toggling the two layouts, it stores the chosen scroll view and table and refreshes
    /// the artifact slots for uid.
    /// </summary>
    void UpdateState()
    {
        otherView.SetActive(!(uid == PlayerData.inst.uid));
        selfView.SetActive(uid == PlayerData.inst.uid);	
        if (uid == PlayerData.inst.uid)
        {
            otherView.SetActive(false);
            selfView.SetActive(true);
            scrollView = scrollViewSelf;
            detailTable = detailTableSelf;
        }
        else
        {
            otherView.SetActive(true);
            selfView.SetActive(false);			
            scrollView = scrollViewOther;
            detailTable = detailTableOhter;
        }
        UpdateArtifactStatus();
    }

    /// <summary>
    /// btn1 depends on both alliances. A profiled player in the viewer's alliance opens the
    /// alliance dialog, and one in another alliance opens the join or apply view. A player without
    /// an alliance can be invited only by a viewer whose member title is 4 or more; with no
    /// alliance on the viewer's side the button is disabled.
    /// </summary>
    void UpdateBtns()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        // Each refresh sets the click delegates anew, so a handler is never added twice.
        btn1.onClick.Clear();
        btn2.onClick.Clear();
        btn3.onClick.Clear();
        btn4.onClick.Clear();
        // Enabled first because the branches below only ever disable it.
        btn1.isEnabled = true;
        if (userData.allianceId != 0)
        {
            if (userData.allianceId == PlayerData.inst.allianceId)
            {
                btn1.onClick.Add(new EventDelegate(OnAllianceBtnClick));
            }
            else
            {
                btn1.onClick.Add(new EventDelegate(OnOtherAllianceBtnClick));
            }
            btnLabel1.text = Utils.XLAT("id_uppercase_alliance");
        }
        else
        {
            if (PlayerData.inst.allianceId != 0)
            {
                // Reads the viewer's own member record from their alliance; its title decides
                // whether inviting is allowed.
                AllianceMemberData myMemberData = PlayerData.inst.allianceData.members.Get(PlayerData.inst.uid);
                if (myMemberData.title >= 4)
                {
                    btn1.onClick.Add(new EventDelegate(OnInviteAllianceBtnClick));
                }
                else
                {
                    // Disabled until the next refresh, which enables it again.
                    btn1.isEnabled = false;
                }
                btnLabel1.text = Utils.XLAT("player_profile_alliance_invite");
            }
            else
            {
                btn1.isEnabled = false;
                btnLabel1.text = Utils.XLAT("id_uppercase_alliance");
            }
        }

        btn2.onClick.Add(new EventDelegate(OnCommentBtnClick));
        btnLabel2.text = Utils.XLAT("player_profile_comment");

        btn3.onClick.Add(new EventDelegate(OnMailBtnClick));
        btnLabel3.text = Utils.XLAT("player_profile_mail");

        btn4.onClick.Add(new EventDelegate(OnManagerBtnClick));
        btnLabel4.text = Utils.XLAT("player_profile_manage");

        UpdateNominateBtnStatus();
        // The gift button is visible only to a king viewing a player whose city lies in the king's
        // own kingdom.
        CityData myCity = DBManager.inst.DB_City.GetByUid(uid);
        if (myCity != null
            && myCity.cityLocation.K == PlayerData.inst.CityData.Location.K
            && PlayerData.inst.userData.IsKing)
        {
            NGUITools.SetActive(btnSendWonderGift.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(btnSendWonderGift.gameObject, false);
        }
    }

    /// <summary>
    /// needShow requires a protected wonder in the profiled player's kingdom and either a king as
    /// viewer or a title on the profiled player (Title &gt; 0). A Title above 0 also swaps the
    /// title sprite for the texture and the generic label for the title's name. For example, Title
    /// 0 and a non-king viewer hide the button and show the sprite with "id_titles".
    /// </summary>
    void UpdateNominateBtnStatus()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        CityData cityData = DBManager.inst.DB_City.GetByUid(userData.uid);
        WonderData wonderData = cityData == null ? null : DBManager.inst.DB_Wonder.Get(cityData.cityLocation.K);
        WonderTitleInfo titleInfo = ConfigManager.inst.DB_WonderTitle.Get(userData.Title.ToString());

        bool needShow = wonderData != null &&
            wonderData.State == "protected" && (PlayerData.inst.userData.IsKing || userData.Title > 0);

        NGUITools.SetActive(nominateButton.gameObject, needShow);

        NGUITools.SetActive(titleSprite.gameObject, userData.Title <= 0);
        NGUITools.SetActive(titleTexture.gameObject, userData.Title > 0);

        // Update name
        titleText.text = userData.Title > 0 ? titleInfo.Name : Utils.XLAT("id_titles");

        // The title texture is loaded only when the nominate button is shown.
        if (needShow && titleInfo != null)
        {
            // Update texture
            BuilderFactory.Instance.HandyBuild(titleTexture, "Texture/Kingdom/" + titleInfo.icon);
        }
    }

    /// <summary>
    /// Clears every existing row before rebuilding from the stats reply.
    /// </summary>
    void UpdateTable(Hashtable args)
    {
        Transform trans = detailTable.transform;
        while (trans.childCount > 0)
        {
            Transform t = trans.GetChild(0);
            t.gameObject.SetActive(false);
            // Unity's Destroy takes effect only at frame end, so each child is detached first;
            // otherwise childCount would never drop and the loop would not end.
            t.transform.parent = null;
            Destroy(t.gameObject);
        }

        // The own profile shows server stats for combat_stats and power plus four categories
        // filled only from config; other players get combat_stats alone.
        if (uid == PlayerData.inst.uid)
        {
            AddBacicPlayerprofileInfo ("combat_stats", args);
            AddBacicPlayerprofileInfo ("power", args);
            AddPlayerprofileInfo ("military");
            AddPlayerprofileInfo ("resource");
            AddPlayerprofileInfo ("city_development");
            AddPlayerprofileInfo ("city_defense");
        }
        else
        {
            AddBacicPlayerprofileInfo ("combat_stats", args);
        }
        detailTable.Reposition();
    }

    /// <summary>
    /// Rows are sorted by oder ascending. Each row's ID is looked up in the server Hashtable, and a
    /// missing key shows the ID itself as the value. The kill label in the info header is also
    /// filled here from "troops_killed".
    /// </summary>
    void AddBacicPlayerprofileInfo(string category, Hashtable args)
    {
        AddInfoTitle(category);
        List<ConfigPlayerProfileInfo> list = ConfigManager.inst.DB_PlayerProfile.GetPlayerProfileInfoByCategory(category);
        list.Sort((x,y)=>x.oder.CompareTo(y.oder));
        for (int i = 0; i < list.Count; i++)
        {
            ConfigPlayerProfileInfo configPlayerProfileInfo = list[i];
            GameObject row = NGUITools.AddChild(detailTable.gameObject, contentTemplate.gameObject);

            row.SetActive(true);
            Icon icon = row.GetComponent<Icon>();
            icon.FeedData(new IconData(null,
                new string[]{
                    configPlayerProfileInfo.Name,
                    args.ContainsKey(configPlayerProfileInfo.ID) ? args[configPlayerProfileInfo.ID].ToString() : configPlayerProfileInfo.ID
                }
            ));
        }
        if(info.killValue!=null&&args.ContainsKey("troops_killed"))
        {
            info.killValue.text=args["troops_killed"].ToString();
        }
    }

    void AddPlayerprofileInfo(string category)
    {
        AddInfoTitle(category);
        AddInfoByCategory(category);
    }

	/// <summary>
	/// Values come only from the config's DisplayContent, not from any server reply.
	/// </summary>
	void AddInfoByCategory(string category)
    {
        List<ConfigPlayerProfileInfo> list = ConfigManager.inst.DB_PlayerProfile.GetPlayerProfileInfoByCategory(category);
        list.Sort((x,y)=>x.oder.CompareTo(y.oder));
        for (int i = 0; i < list.Count; i++)
        {
            ConfigPlayerProfileInfo configPlayerProfileInfo = list[i];
            GameObject row = NGUITools.AddChild(detailTable.gameObject, contentTemplate.gameObject);

            row.SetActive(true);
            Icon icon = row.GetComponent<Icon>();
            icon.FeedData(new IconData(null, 
                                        new string[]{ 
                                            configPlayerProfileInfo.Name, 
                                            configPlayerProfileInfo.DisplayContent
                                        }
                                     ));
        }
    }

	/// <summary>
	/// The header key is built from the category, so "military" gives
	/// "lord_details_military_subtitle".
	/// </summary>
	void AddInfoTitle(string title)
    {
        GameObject row = NGUITools.AddChild(detailTable.gameObject, titleTemplate.gameObject);
        row.SetActive(true);
        Icon icon = row.GetComponent<Icon>();
        icon.FeedData(new IconData(null, 
                                    new string[] { Utils.XLAT(string.Format("lord_details_{0}_subtitle", title)) }));
    }

    /// <summary>
    /// A negative portrait leaves whatever texture was last loaded.
    /// </summary>
    void UpdateImage()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        if(userData.portrait >= 0 )
        {
            BuilderFactory.Instance.HandyBuild(this.image, userData.PortraitPath, null);
        }
    }

    void UpdateTitle()
    {
        title.text = ScriptLocalization.Get("player_profile_name", true);
    }

    /// <summary>
    /// The symbol is hidden whenever DB_Alliance has no entry for the profiled player's allianceId.
    /// </summary>
    void UpdateSymbol()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        AllianceData alliance = DBManager.inst.DB_Alliance.Get(userData.allianceId);
        if(alliance != null)
        {
            mAllianceSymbol.gameObject.SetActive(true);
            mAllianceSymbol.SetSymbols(alliance.allianceSymbolCode);
        }
        else
        {
            mAllianceSymbol.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// killValue is not set here; AddBacicPlayerprofileInfo fills it when the stats reply arrives.
    /// </summary>
    void UpdateHeroInfo()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);

        equipmentPanel.SetData(userData);
        
        AllianceData alliance = DBManager.inst.DB_Alliance.Get(userData.allianceId);
        info.name.text = ScriptLocalization.Get("player_profile_playername", true) + ":";
        info.nameValue.text = userData.userName;
        info.alliance.text = ScriptLocalization.Get("player_profile_alliance", true) + ":";
        if(alliance != null)
        {
            info.allianceValue.text = alliance.allianceFullName;
        }
        else
        {
            info.allianceValue.text = "--";
        }
        info.kiongdom.text = ScriptLocalization.Get("player_profile_kingdom", true) + ":";
        info.kingdomValue.text = userData.world_id.ToString();
        info.motto.text = ScriptLocalization.Get("player_profile_motto", true) + ":";
        info.mottoValue.text = userData.signature;
        info.power.text = ScriptLocalization.Get("player_profile_power", true) + ":";
        info.powerValue.text = userData.power.ToString();
        info.kill.text = ScriptLocalization.Get("player_profile_kills", true) + ":";
        // Resets whichever scroll view UpdateState selected.
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Sends the viewer's uid, the target uid and the target city id. The city id is 0 when DB_City
    /// holds no city for the target; the reply goes to OnProfileLoaded.
    /// </summary>
    void SendMsg(long uid)
    {
        HubPort port = MessageHub.inst.GetPortByAction("player:loadUserProfile");
        Hashtable postData = new Hashtable();

        postData["uid"] = PlayerData.inst.uid;
        postData["target_uid"] = uid;
        CityData cityData = DBManager.inst.DB_City.GetByUid(uid);
        postData["target_city_id"] = cityData == null ? 0 : cityData.cityId;
        port.SendRequest(postData, OnProfileLoaded, true);
    }

    /// <summary>
    /// The reply is not read; OnBasicInfoLoaded just runs UpdateUI, which reads DB_User.
    /// </summary>
    void LoadUserBasicInfo(long uid)
    {
        HubPort port = MessageHub.inst.GetPortByAction("Player:loadUserBasicInfo");
        Hashtable postData = new Hashtable();

        postData.Add("target_uid", uid);
        port.SendRequest(postData, OnBasicInfoLoaded, true);
    }

    void OnProfileLoaded(bool result, object args)
    {
        // A failed request leaves the previous table rows in place.
        if(result)
        {
            Hashtable stats = args as Hashtable;
            UpdateTable(stats);
        }
    }

    void OnBasicInfoLoaded(bool result, object args)
    {
        if(result)
        {
            UpdateUI();
        }
    }

    #region 
    
    void OnAllianceBtnClick()
    {
        UIManager.inst.OpenDlg("Alliance/AllianceDlg", null, true, true, true);
    }

    /// <summary>
    /// Requests the alliance details before opening the view; the callback then reads DB_Alliance.
    /// justView is true when the viewer already belongs to an alliance.
    /// </summary>
    void OnOtherAllianceBtnClick()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        Hashtable param = new Hashtable();
        param["alliance_id"] = userData.allianceId;
        MessageHub.inst.GetPortByAction("Alliance:getAllianceDetailInfo").SendRequest(param,
            (bool ret, object data) =>
            {
                if (ret)
                {
                    UIManager.inst.OpenDlg("Alliance/AllianceJoinAndApplyDialog",
                        new AllianceJoinAndApplyDialog.Parameter()
                        {
                            allianceData = DBManager.inst.DB_Alliance.Get(userData.allianceId),
                            justView = PlayerData.inst.allianceId > 0
                        },
                        true, true, true);
                }
            }, true);
    }

    /// <summary>
    /// The manage and comment buttons only show the coming-soon popup.
    /// </summary>
    void OnManagerBtnClick()
    {
        Utils.PopUpCommingSoon();
    }

    /// <summary>
    /// Opens a mail draft addressed to the profiled player's name.
    /// </summary>
    void OnMailBtnClick()
    {
        UserData userData = DBManager.inst.DB_User.Get(uid);
        PlayerData.inst.mail.ComposeMail(new List<string>() { userData.userName });
    }

    void OnInviteAllianceBtnClick()
    {
        AllianceInviteConfirmPopup.Parameter param = new AllianceInviteConfirmPopup.Parameter();
        param.uid = uid;
        UIManager.inst.OpenPopup("Alliance/AllianceInviteConfirmPopup", param);
    }

    void OnCommentBtnClick()
    {
        Utils.PopUpCommingSoon();
    }

    /// <summary>
    /// Called from UpdateState and on every hero data update.
    /// </summary>
    void UpdateArtifactStatus()
    {
        foreach (var item in allArtifactSlot)
        {
            item.RefreshForPlayer(uid);
        }
        artifactTimeLimitedSlot.RefreshForPlayer(uid);
    }
    /// <summary>
    /// Reacts to any hero update, whatever cityId it carries.
    /// </summary>
    void OnHeroDataUpdated(long cityId)
    {
        UpdateArtifactStatus();
    }

    void AddEventHandler()
    {
        DBManager.inst.DB_hero.onDataUpdated -= OnHeroDataUpdated;
        DBManager.inst.DB_hero.onDataUpdated += OnHeroDataUpdated;
    }

    void RemoveEventHandler()
    {
        DBManager.inst.DB_hero.onDataUpdated -= OnHeroDataUpdated;
    }
    #endregion
}
