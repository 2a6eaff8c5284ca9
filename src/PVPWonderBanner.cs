/*
 * Banner for wonder tiles. It shows the wonder's state and countdown, the owning alliance's symbol
 * and acronym, the owner's name with a knife marker for foreign users, and a relation-based name
 * colour. UpdateUI caches the tile and refreshes everything. While the banner is enabled, it
 * subscribes to the oscillator's second event, so the state text and countdown are redrawn every
 * tick from that cached tile.
 */
using I2.Loc;
using UnityEngine;

public class PVPWonderBanner : SpriteBanner
{
    [SerializeField] protected GameObject m_root;
    [SerializeField] protected TextMesh m_stateName;
    [SerializeField] protected TextMesh m_remainTime;

    protected TileData m_tileData;

    public PVPAllianceSymbol m_Symbol;
    public GameObject m_RootNode;
    public GameObject m_Knife;

    private static Color playerColor = new Color(1, 1, 176f / 255, 1);
    private static Color enemyColor = Color.red;
    private static Color allyColor = new Color(94f / 255, 249f / 255, 249f / 255, 1);
    private static Color neutralColor = Color.white;

    public void OnEnable()
    {
        // Subscribing while enabled keeps the countdown ticking; OnDisable removes the handler.
        Oscillator.Instance.secondEvent += SecondTick;
    }

    public void OnDisable()
    {
        // Unsubscribes only while the oscillator is available.
        if (Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= SecondTick;
        }
    }

    protected void SecondTick(int delta)
    {
        // Uses the tile cached by the last UpdateUI. Before that call it is null, and the state
        // root is hidden.
        UpdateStateUI(m_tileData);
    }

    public override void UpdateUI(TileData tile)
    {
        // Cached first so that SecondTick can refresh the countdown for this tile.
        this.m_tileData = tile;
        base.UpdateUI(tile);
        UpdateStateUI(tile);
        UpdateBannerUI(tile);
    }

    protected void UpdateStateUI(TileData tile)
    {
        if (tile == null || tile.WonderData == null)
        {
            m_root.SetActive(false);
        }
        else
        {
            m_root.SetActive(true);
            m_stateName.text = GetStateString(tile.WonderData);
            m_remainTime.text = GetStateLeftTime(tile.WonderData);
        }
    }

    protected string GetStateString(DB.WonderData wonderData)
    {
        string state = string.Empty;
        // Only fighting, protected and unOpen have localized texts. Any other state gives an empty
        // string.
        switch (wonderData.State)
        {
            case "fighting":
                state = ScriptLocalization.Get("throne_challenge_status", true);
                break;
            case "protected":
            case "unOpen":
                state = ScriptLocalization.Get("throne_protected_status", true);
                break;
        }

        return state;
    }

    protected string GetStateLeftTime(DB.WonderData wonderData)
    {
        string leftTimeString = string.Empty;
        // A fighting wonder with no owner alliance shows no countdown.
        if (wonderData.State == "fighting" && wonderData.OWNER_ALLIANCE_ID == 0)
        {
            leftTimeString = string.Empty;
        }
        else
        {
            // Seconds remaining until StateChangeTime by server time. For example, StateChangeTime
            // 1000 and server time 940 give 60, formatted by Utils.FormatTime; zero or a negative
            // value shows nothing.
            int remaingTime = (int)(wonderData.StateChangeTime - NetServerTime.inst.ServerTimestamp);
            if (remaingTime <= 0)
            {
                leftTimeString = string.Empty;
            }
            else
            {
                leftTimeString = Utils.FormatTime(remaingTime);
            }
        }

        return leftTimeString;
    }

    public void UpdateBannerUI(TileData tile)
    {        
        var userData = tile.UserData;
        var tileWonderData = tile.WonderData;

        // Shown for an owned tile, and also for a protected wonder even when it has no owner.
        m_RootNode.SetActive(tile.OwnerID != 0);
        if (tileWonderData != null && tileWonderData.State == "protected" )
        {
            m_RootNode.SetActive(true);
        }

        string nameString = string.Empty;
        DB.AllianceData allianceData = DB.DBManager.inst.DB_Alliance.Get(tile.AllianceID);
        // A protected wonder with no user on the tile shows its king and the king's alliance
        // instead.
        if (userData == null && tileWonderData != null && tileWonderData.State == "protected")
        {
            userData = DB.DBManager.inst.DB_User.Get(tileWonderData.KING_UID);
            allianceData = DB.DBManager.inst.DB_Alliance.Get(tileWonderData.KING_ALLIANCE_ID);
        }

        if (allianceData != null)
        {
            nameString = string.Format("({0})", allianceData.allianceAcronym);
            m_Symbol.gameObject.SetActive(true);
            m_Symbol.SetSymbols(allianceData.allianceSymbolCode);
        }
        else
        {
            m_Symbol.gameObject.SetActive(false);
        }

        // The name reads as the bracketed acronym followed by the user name. For a foreign user
        // who is not the local player, .k and the world id are appended, e.g. (ABC)Name.k12.
        if (userData != null)
        {
            nameString += userData.userName;
            if (userData.IsForeigner && tile.OwnerID != PlayerData.inst.uid)
            {
                nameString += ".k" + userData.world_id;
            }
        }
        
        Name = nameString;
        // The knife marks a foreign user, including a king found through the fallback above.
        m_Knife.SetActive(userData != null && userData.IsForeigner);
        UpdateNameColor(tile);
        
        if (m_NameRenderer)
        {
            // Positions come from the name renderer's world bounds, converted into the label's
            // local space. The symbol sits 50 units left of the text's left edge and the knife 50
            // units right of its right edge, both at the text's vertical centre.
            Bounds nameRendererBounds = m_NameRenderer.bounds;

            Vector3 symbolPosition = new Vector3(nameRendererBounds.min.x, nameRendererBounds.center.y, nameRendererBounds.center.z);            
            symbolPosition = m_NameLabel.transform.InverseTransformPoint(symbolPosition);
            symbolPosition.x = symbolPosition.x - 50;
            m_Symbol.transform.localPosition = symbolPosition;
                        
            Vector3 knifPosition = new Vector3(nameRendererBounds.max.x, nameRendererBounds.center.y, nameRendererBounds.center.z);
            knifPosition = m_NameLabel.transform.InverseTransformPoint(knifPosition);
            knifPosition.x = knifPosition.x + 50;
            m_Knife.transform.localPosition = knifPosition;
        }
    }

    private void UpdateNameColor(TileData tile)
    {
        // The player's own tile uses playerColor. Otherwise, a player in an alliance sees
        // allyColor for tiles of that alliance, and anyone sees enemyColor for a foreign user and
        // neutralColor for the rest. The check reads tile.UserData, not the king fallback.
        if (tile.OwnerID == PlayerData.inst.uid)
        {
            m_NameLabel.color = playerColor;
        }
        else
        {
            var playerAlliance = PlayerData.inst.allianceData;
            if (playerAlliance != null)
            {
                if (tile.AllianceID == PlayerData.inst.allianceId)
                {
                    m_NameLabel.color = allyColor;
                }
                else
                {
                    var fowardUserData = tile.UserData;
                    if (fowardUserData != null && fowardUserData.IsForeigner)
                    {
                        m_NameLabel.color = enemyColor;
                    }
                    else
                    {
                        m_NameLabel.color = neutralColor;
                    }
                }
            }
            else
            {
                var fowardUserData = tile.UserData;
                if (fowardUserData != null && fowardUserData.IsForeigner)
                {
                    m_NameLabel.color = enemyColor;
                }
                else
                {
                    m_NameLabel.color = neutralColor;
                }
            }
        }
    }    
}
