/*
 * Static helpers for the dragon knight mode: resource path prefixes, the number of skill slots
 * derived from the knight's benefits, the knight's level, a request that opens the dungeon entry
 * popup with ranking data, and playback of an NPC skill script on a battle player.
 */
using System.Collections;
using DB;
using KingdomUtils;
using UI;
using UI.DragonKnight;
using System.Linq;
using UnityEngine;

public static class DragonKnightUtils
{
    public const string VFX_PATH = "Prefab/DragonKnight/Objects/VFX/";
    public const string SFX_PATH = "Prefab/DragonKnight/Objects/SFX/";
    public const string BGM_PATH = "Prefab/DragonKnight/Objects/BGM/";
    public const string SKILL_PATH = "Prefab/DragonKnight/Objects/Skills/";
    public const string NPC_PATH = "Prefab/DragonKnight/Objects/NPC/";
    public const string ROOM_PATH = "Prefab/DragonKnight/Objects/Room/";
    public const string SYSTEM_PATH = "Prefab/DragonKnight/Objects/System/";
    public const string NPC_SKILL_PATH = "Prefab/DragonKnight/Objects/NPCSKills/";
    public const string UNDER_ATTACK_PATH = "Prefab/DragonKnight/Objects/UnderAttack/";

    public static int GetActiveSkillSlotCount()
    {
        // The base slot count comes from game config and is passed through the knight's benefit
        // calculation. Without knight data the result is 0, which leaves every HUD slot locked.
        GameConfigInfo configInfo = ConfigManager.inst.DB_GameConfig.GetData("prop_dragon_knight_skill_equip_base_value");
        if (PlayerData.inst.dragonKnightData != null)
        {
            int finalValue = (int)AttributeCalcHelper.Instance.GetFinalData(configInfo.ValueInt, "calc_dragon_knight_skill_equip", PlayerData.inst.dragonKnightData.Benefits);
            return finalValue;
        }
        return 0;
    }

    public static void ShowDungeonScene()
    {
        // A failed request opens nothing. On success the entry popup always opens, with an empty
        // list and -1 for rank and end time unless the response table supplies them.
        RequestManager.inst.SendRequest("DragonKnight:getDungeonInfo", null, delegate(bool result, object orgData)
        {
            if (result)
            {
                var retData = orgData as Hashtable;
                ArrayList rankList = new ArrayList();
                long myRank = -1;
                int rankEndTime = -1;

                if (retData != null)
                {
                    rankList = retData["rank"] as ArrayList;
                    DatabaseTools.UpdateData(retData, "my_rank", ref myRank);
                    DatabaseTools.UpdateData(retData, "rank_end_time", ref rankEndTime);
                }

                UIManager.inst.OpenPopup("DragonKnight/DragonKnightDungeonEntryPopup", new DragonKnightDungeonEntryPopup.Parameter
                {
                    dungeonRankList = rankList,
                    myRank = myRank,
                    rankEndTime = rankEndTime
                });
            }
        }, true);
    }

    public static int GetLevel()
    {
        if (PlayerData.inst.dragonKnightData != null)
        {
            return PlayerData.inst.dragonKnightData.Level;
        }
        // Returns level 0 when the player has no knight data.
        return 0;
    }

    public static void UpdateAndPlay(string fileName, RoundPlayer player)
    {
        string filePath = DragonKnightUtils.NPC_SKILL_PATH + fileName;
        TextAsset textAsset = AssetManager.Instance.HandyLoad(filePath, null) as TextAsset;
        // The skill script is parsed against the player's receiver object. Assumes the receiver is
        // set, because it is used without a check.
        GuardSkill skill = GuardSkillParser.Parse(player.Receiver.gameObject, textAsset);
        if (skill != null)
        {
            for (int i = 0; i < skill.EventDataList.Count; i++)
            {
                GuardEventData eventData = skill.EventDataList[i];
                // Each event is passed to the receiver in list order before the skill's animation
                // take is crossfaded in. If parsing returns null, nothing plays.
                player.Receiver.SetEventData(eventData);
            }
            player.Animation.CrossFade(skill.Take);
        }
    }
}
