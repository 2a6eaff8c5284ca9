/*
 * Draws one kingdom of the mini map as a square slice; MiniMapSystem lays out nine of them in a
 * 3-by-3 block. Reset places the slice at its kingdom grid position and calls Deactivate, which
 * restores the neutral look and destroys every landmark the slice spawned, so each reload starts
 * empty. Activate then colours the slice and plots the view location, the player's city, other
 * alliance members and the main fortress through PlotFlag, which keeps only points inside this
 * slice's kingdom. Arrow handlers look up the adjacent kingdom and pass it to
 * MiniMapSystem.SwitchKingdom, and tile positions go through ConvertKXYToWorldPoint.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniMapController : MonoBehaviour
{
    public GameObject MyWorld;
    public GameObject TheirWorld;
    public GameObject OtherWorld;
    public GameObject Border;
    public GameObject Location;
    public GameObject ResourceControl;
    public GameObject AllianceControl;
    public GameObject ArrowControl;
    public TextMesh[] Resources;
    public GameObject ArrowRight;
    public GameObject ArrowLeft;
    public GameObject ArrowBottom;
    public GameObject ArrowTop;
    public TextMesh RightLabel;
    public TextMesh LeftLabel;
    public TextMesh BottomLabel;
    public TextMesh TopLabel;
    public UISpriteMesh RightSprite;
    public UISpriteMesh LeftSprite;
    public UISpriteMesh BottomSprite;
    public UISpriteMesh TopSprite;

    Vector2 m_Origin;
    int m_KingdomX = 0;
    int m_KingdomY = 0;
    ActiveKingdom m_ActiveKingdom = null;
    List<GameObject> m_LandMarkList = new List<GameObject>();

    void Start()
    {
        for (int i = 0; i < Resources.Length; ++i)
        {
            // Labels the resource legend entries by level counting from 1, so entry 0 shows level
            // 1.
            Resources[i].text = string.Format(Utils.XLAT("kingdom_map_resource_lv"), i + 1);
        }
    }

    public void Reset(int kingdomX, int kingdomY)
    {
        m_KingdomX = kingdomX;
        m_KingdomY = kingdomY;
        m_ActiveKingdom = PVPMapData.FindKingdomByLocation(kingdomX, kingdomY);
        // Each kingdom occupies one Inner-sized cell, so kingdom (2, 1) with Inner 400 x 400 sits
        // at (800, 400).
        m_Origin = new Vector2(MiniMapSystem.Inner.x * kingdomX, MiniMapSystem.Inner.y * kingdomY);
        transform.localPosition = new Vector3(m_Origin.x, m_Origin.y, 0);
        // Slices come from a pool and are reset rather than recreated, so this clears landmarks
        // left over from the slice's previous use.
        Deactivate();
    }

    public Vector2 Origin { get { return m_Origin; } }

    public void Deactivate()
    {
        MyWorld.SetActive(false);
        TheirWorld.SetActive(false);
        OtherWorld.SetActive(true);
        Border.SetActive(false);
        Location.SetActive(false);

        ResourceControl.SetActive(false);
        AllianceControl.SetActive(false);
        ArrowControl.SetActive(false);

        // Clear previous landmarks
        for (int i = 0; i < m_LandMarkList.Count; ++i)
        {
            GameObject go = m_LandMarkList[i];
            // Destroy only takes effect at the end of the frame, so detaching first takes the
            // landmark out of this hierarchy at once.
            go.transform.parent = null;
            Destroy(go);
        }
        m_LandMarkList.Clear();
    }

    public void MarkMyKingdom(ActiveKingdom myKingdom)
    {
        // Only the slice whose grid coordinates equal the given kingdom's switches to the
        // own-world look; every other slice keeps its current state.
        if (myKingdom.KingdomX == m_KingdomX && myKingdom.KingdomY == m_KingdomY)
        {
            MyWorld.SetActive(true);
            OtherWorld.SetActive(false);
            TheirWorld.SetActive(false);
        }
    }

    public void Activate(bool isMine, bool showLocation)
    {
        // isMine picks between the own-world and foreign-world looks; OtherWorld, the look set by
        // Deactivate, is turned off either way.
        MyWorld.SetActive(isMine);
        TheirWorld.SetActive(!isMine);
        OtherWorld.SetActive(false);

        Border.SetActive(true);
        Location.SetActive(showLocation);

        // This adds landmarks without clearing old ones, so it relies on Reset or Deactivate
        // having run since the last Activate.
        UpdateWorld();
    }

    public void UpdateArrow(ActiveKingdom left, ActiveKingdom right, ActiveKingdom bottom, ActiveKingdom top)
    {
        // A null neighbour hides its arrow and leaves that arrow's label and sprite as they were;
        // otherwise both come from the wonder record for the neighbour's WorldID.
        ArrowControl.SetActive(true);
        ArrowLeft.SetActive(left != null);
        ArrowRight.SetActive(right != null);
        ArrowBottom.SetActive(bottom != null);
        ArrowTop.SetActive(top != null);
        if (left != null)
        {
            DB.WonderData wonder = DB.DBManager.inst.DB_Wonder.Get(left.WorldID);
            LeftLabel.text = wonder.LabelName;
            LeftSprite.spriteName = wonder.FlagIconPath;
        }

        if (right != null)
        {
            DB.WonderData wonder = DB.DBManager.inst.DB_Wonder.Get(right.WorldID);
            RightLabel.text = wonder.LabelName;
            RightSprite.spriteName = wonder.FlagIconPath;
        }

        if (bottom != null)
        {
            DB.WonderData wonder = DB.DBManager.inst.DB_Wonder.Get(bottom.WorldID);
            BottomLabel.text = wonder.LabelName;
            BottomSprite.spriteName = wonder.FlagIconPath;
        }

        if (top != null)
        {
            DB.WonderData wonder = DB.DBManager.inst.DB_Wonder.Get(top.WorldID);
            TopLabel.text = wonder.LabelName;
            TopSprite.spriteName = wonder.FlagIconPath;
        }
    }

    public void OnResourceVisiblityChanged(bool visible)
    {
        ResourceControl.SetActive(visible);
    }

    /// <summary>
    /// Alliance landmarks other than the player's own marker are parented under AllianceControl, so
    /// this toggle shows or hides them together.
    /// </summary>
    public void OnAllianceVisiblityChanged(bool visible)
    {
        AllianceControl.SetActive(visible);
    }

    public void MoveLocation(Coordinate location)
    {
        MoveGameObject(location, Location);
    }

    public void OnRight()
    {
        // Column plus one is the right neighbour; OnTop adds one to the row, matching LoadKingdom,
        // which treats KingdomY + 1 as the top neighbour.
        int kingdomX = m_KingdomX + 1;
        int kingdomY = m_KingdomY;
        ActiveKingdom kingdom = PVPMapData.FindKingdomByLocation(kingdomX, kingdomY);
        MiniMapSystem.Instance.SwitchKingdom(kingdom);
    }

    public void OnLeft()
    {
        int kingdomX = m_KingdomX - 1;
        int kingdomY = m_KingdomY;
        ActiveKingdom kingdom = PVPMapData.FindKingdomByLocation(kingdomX, kingdomY);
        MiniMapSystem.Instance.SwitchKingdom(kingdom);
    }

    public void OnTop()
    {
        int kingdomX = m_KingdomX;
        int kingdomY = m_KingdomY + 1;
        ActiveKingdom kingdom = PVPMapData.FindKingdomByLocation(kingdomX, kingdomY);
        MiniMapSystem.Instance.SwitchKingdom(kingdom);
    }

    public void OnBottom()
    {
        int kingdomX = m_KingdomX;
        int kingdomY = m_KingdomY - 1;
        ActiveKingdom kingdom = PVPMapData.FindKingdomByLocation(kingdomX, kingdomY);
        MiniMapSystem.Instance.SwitchKingdom(kingdom);
    }

    void UpdateWorld()
    {
        MoveLocation(PVPSystem.inst.Map.CurrentKXY);
        Coordinate cityLocation = PlayerData.inst.playerCityData.cityLocation;
        PlotFlag(cityLocation, MiniMapFlag.Yourself);

        DB.AllianceData data = DB.DBManager.inst.DB_Alliance.Get(PlayerData.inst.allianceId);
        if (data != null)
        {
            var iter = data.members.datas.GetEnumerator();
            while (iter.MoveNext())
            {
                DB.AllianceMemberData allianceMemberData = iter.Current.Value;
                // The player is skipped here because their city was already plotted as Yourself
                // above.
                if (allianceMemberData.uid != PlayerData.inst.uid)
                {
                    DB.CityData memberData = DB.DBManager.inst.DB_City.GetByUid(allianceMemberData.uid);
                    switch (allianceMemberData.title)
                    {
                        // The high lord and the temporary high lord are drawn with the leader
                        // marker, and every other title with the member marker.
                        case DB.AllianceData.TITLE_TEMP_HIGH_LORD:
                        case DB.AllianceData.TITLE_HIGH_LORD:
                            PlotFlag(memberData.cityLocation, MiniMapFlag.Leader);
                            break;
                        default:
                            PlotFlag(memberData.cityLocation, MiniMapFlag.Member);
                            break;
                    }
                }
            }
        }

        // Only the alliance's main fortress is plotted, and only when one exists.
        DB.AllianceFortressData myFort = DB.DBManager.inst.DB_AllianceFortress.GetMyMainFortress();
        if (myFort != null)
        {
            PlotFlag(myFort.Location, MiniMapFlag.Fortress);
        }
    }

    void PlotFlag(Coordinate location, MiniMapFlag flag)
    {
        // Points in any other kingdom are ignored, so each of the nine slices plots only its own
        // share of the same landmark set.
        if (location.K != m_ActiveKingdom.WorldID)
        {
            return;
        }

        GameObject landMark = null;
        if (flag == MiniMapFlag.Leader)
        {
            landMark = Instantiate(MiniMapSystem.Instance.Leader.gameObject);
        }
        else if (flag == MiniMapFlag.Member)
        {
            landMark = Instantiate(MiniMapSystem.Instance.Member.gameObject);
        }
        else if (flag == MiniMapFlag.Yourself)
        {
            landMark = Instantiate(MiniMapSystem.Instance.Yourself.gameObject);
        }
        else if (flag == MiniMapFlag.Fortress)
        {
            landMark = Instantiate(MiniMapSystem.Instance.Fortress.gameObject);
        }

        // landMark stays null for a flag value not handled above, and then nothing is created or
        // recorded.
        if (landMark)
        {
            landMark.SetActive(true);
            if (flag == MiniMapFlag.Yourself)
            {
                // The player's own marker is parented to the slice itself, so it stays visible
                // when the alliance toggle hides AllianceControl.
                landMark.transform.parent = gameObject.transform;
            }
            else
            {
                landMark.transform.parent = AllianceControl.gameObject.transform;
            }
            // Recorded so that Deactivate can destroy it on the next reset.
            m_LandMarkList.Add(landMark);
            MiniMapLandMark marker = landMark.GetComponent<MiniMapLandMark>();
            marker.X = location.X;
            marker.Y = location.Y;

            MoveGameObject(location, landMark);
        }
    }

    void MoveGameObject(Coordinate location, GameObject go)
    {
        // Rotation and scale are reset after parenting, so every marker ends up unrotated at unit
        // local scale.
        Vector2 worldPos = ConvertXYToWorldPoint(location.X, location.Y);
        go.transform.position = worldPos;
        go.transform.rotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    public Vector2 ConvertXYToWorldPoint(int tileX, int tileY)
    {
        return ConvertKXYToWorldPoint(m_KingdomX, m_KingdomY, tileX, tileY);
    }

    public static Vector2 ConvertKXYToWorldPoint(int kingdomX, int kingdomY, int tileX, int tileY)
    {
        // Kingdom coordinate plus the fraction of the kingdom crossed gives a position in kingdom
        // units; tile Y is subtracted, so higher tile rows are drawn lower. With Inner 400 x 400,
        // kingdom (2, 1) and a tile halfway across both axes gives xF 2.5 and yF 0.5, hence (1000,
        // 200).
        var xF = kingdomX + (float)tileX / PVPMapData.TilesPerKingdom.x;
        var yF = kingdomY - (float)tileY / PVPMapData.TilesPerKingdom.y;
        xF *= MiniMapSystem.Inner.x;
        yF *= MiniMapSystem.Inner.y;

        return new Vector2(xF, yF);
    }
}
