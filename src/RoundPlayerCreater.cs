/*
 * Builds the battle's player list in turn order. The local user is a RoundPlayerMoral with
 * PlayerId 1, and monsters from a dungeon monster group, or other users by uid, are
 * RoundPlayerEvil with ids counted from 2. Stats come from each user's dragon knight attributes,
 * or from monster config scaled by the dungeon level gap. A test variant uses fixed stats instead.
 */
using System.Collections.Generic;
using UnityEngine;
using DB;

public class RoundPlayerCreater
{
    /// <summary>
    /// Next Evil id; 1 belongs to the local user, so counting starts at 2. Both CreateData
    /// overloads reset it to 2 after building a list; CreateFakeData does not.
    /// </summary>
    private long _playerId = 2;

    public RoundPlayerCreater()
    {

    }

    private long CreatePlayerID()
    {
        var id = _playerId++;
        return id;
    }

    private RoundPlayer CreateOneFakeData(bool isEvil = true)
    {
        RoundPlayer player = null;
        int value;
        if (!isEvil)
        {
            player = new RoundPlayerMoral();
            value = 10000;
            player.HealthMax = player.Health = value;
            player.Speed = 100;
            player.Damge = 10;
            player.Strong = 100;
            player.Defense = 100;
            player.MagicDamge = 100;
            player.Mana = 1000;
            player.NatureDamge = 10;
            player.FireDamge = 10;
            player.WaterDamge = 10;
            player.Intelligent = 50;
            player.Rebund = 1;
        }
        else
        {
            player = new RoundPlayerEvil();
            // Random.Range with int bounds excludes the upper one, so the factor is 1 or 2 and
            // health is 200 or 400.
            value = 200 * Random.Range(1, 3);
            player.HealthMax = player.Health = value;
            player.Speed = 50;
            player.Damge = 50;
            player.Defense = 10;
            player.Rebund = 1;
            player.PlayerId = CreatePlayerID();
        }
        player.Init();
        return player;
    }

    /// <summary>
    /// Test battle of one Moral player and three Evil ones, sorted into turn order.
    /// </summary>
    public List<RoundPlayer> CreateFakeData()
    {
        var players = new List<RoundPlayer>();
        players.Add(CreateOneFakeData(false));
        players.Add(CreateOneFakeData());
        players.Add(CreateOneFakeData());
        players.Add(CreateOneFakeData());

        players.Sort(Compare);
        return players;
    }

    public List<RoundPlayer> CreateData(int groupId)
    {
        var players = new List<RoundPlayer>();
        // The local user with autoFill on, so its current dungeon Health and MP are applied.
        players.Add(CreateUser());

        DungeonMonsterGroupStaticInfo staticInfo = ConfigManager.inst.DungeonMonsterGroup.GetData(groupId);

        var dkDungeonData = DBManager.inst.DB_DragonKnightDungeon.GetDragonKnightDungeonData();
        DungeonMainStaticInfo dungeonMainInfo = ConfigManager.inst.DB_DungeonMain.Get(dkDungeonData.LevelId);
        // Level gap that CreateMonster uses to scale monster stats, e.g. CurrentLevel 7 and a
        // dungeon level of 5 give 2; a gap of 0 or less leaves the stats as configured.
        var factor = dkDungeonData.CurrentLevel - dungeonMainInfo.Level;
        // A slot with a monster id of 0 or less yields null and is left out, so a group gives one
        // to three monsters.
        RoundPlayer monster = CreateMonster(staticInfo.MonsterID1, factor);
        if (monster != null)
        {
            players.Add(monster);
        }
        monster = CreateMonster(staticInfo.MonsterID2, factor);
        if (monster != null)
        {
            players.Add(monster);
        }
        monster = CreateMonster(staticInfo.MonsterID3, factor);
        if (monster != null)
        {
            players.Add(monster);
        }
        players.Sort(Compare);
        _playerId = 2;
        return players;
    }

    /// <summary>
    /// Player-versus-player list: the local user without autoFill, then one Evil player per uid,
    /// with skills from playerSkill at the same index, so playerSkill needs an entry for every uid.
    /// </summary>
    public List<RoundPlayer> CreateData(List<long> uids,  List<List<int>> playerSkill)
    {
        var players = new List<RoundPlayer>();
        players.Add(CreateUser(0, false));

        for (int i = 0; i < uids.Count; ++i)
        {
            RoundPlayer player = CreateUser(uids[i]);
            List<int> skillIds = playerSkill[i];
            if (player != null)
            {
                player.SetSkills(skillIds.ToArray());
                players.Add(player);
            }
        }

        players.Sort(Compare);
        _playerId = 2;
        return players;
    }

    /// <summary>
    /// Orders by Speed descending and breaks ties by PlayerId ascending: speeds 50 and 100 put the
    /// 100 first, and two players at speed 50 with ids 3 and 2 come out as 2, 3.
    /// </summary>
    private int Compare(RoundPlayer a, RoundPlayer b)
    {
        if (a.Speed > b.Speed)
        {
            return -1;
        }
        else if (a.Speed == b.Speed)
        {
            return a.PlayerId.CompareTo(b.PlayerId);
        }
        return 1;
    }

    private RoundPlayer CreateUser(long uid = 0, bool autoFill = true)
    {
        RoundPlayer player = null;
        // A uid of 0 or less means the local user: uid is replaced by PlayerData's uid, and
        // PlayerId is fixed at 1.
        bool isMyself = uid <= 0;
        if (isMyself)
        {
            player = new RoundPlayerMoral();
            uid = PlayerData.inst.uid;
            player.PlayerId = 1;
        }
        else
        {
            player = new RoundPlayerEvil();
            player.PlayerId = CreatePlayerID();
        }

        player.UserData = DBManager.inst.DB_User.Get(uid);
        var data = DBManager.inst.DB_DragonKnight.GetDragonKnightData(uid);
        // "male" or "female" by gender; the states add suffixes such as "_attack" to Model to name
        // clips.
        player.Model = data.Gender == DragonKnightGender.Male ? "male" : "female";
        player.Uid = uid;
        player.Damge = data.GetAttibute(DragonKnightAttibute.Type.Damge);
        player.Health = data.GetAttibute(DragonKnightAttibute.Type.Health);
        player.Defense = data.GetAttibute(DragonKnightAttibute.Type.Defense);
        player.Rebund = data.GetAttibute(DragonKnightAttibute.Type.Rebund);
        player.Speed = data.GetAttibute(DragonKnightAttibute.Type.Speed);
        player.Strong = data.GetAttibute(DragonKnightAttibute.Type.Strong);
        player.Intelligent = data.GetAttibute(DragonKnightAttibute.Type.Intelligence);
        player.Constitution = data.GetAttibute(DragonKnightAttibute.Type.Constitution);
        player.Aromor = data.GetAttibute(DragonKnightAttibute.Type.Armor);
        player.FireDamge = data.GetAttibute(DragonKnightAttibute.Type.FireDamge);
        player.NatureDamge = data.GetAttibute(DragonKnightAttibute.Type.NaturalDamge);
        player.WaterDamge = data.GetAttibute(DragonKnightAttibute.Type.WaterDamge);
        player.MagicDamge = data.GetAttibute(DragonKnightAttibute.Type.MagiceDamge);
        player.MPRecover = data.GetAttibute(DragonKnightAttibute.Type.MPRecover);
        player.HPRecover = data.GetAttibute(DragonKnightAttibute.Type.HealthRecover);
        
        player.Mana = player.ManaMax = AttributeCalcHelper.Instance.CalcDragonKnightAttribute(DragonKnightAttibute.Type.MP, data);


        player.Init();

        // Current Health and MP are set after Init, and only for the local user with autoFill on.
        if (isMyself && autoFill)
        {
            player.SetCurrentValue(DragonKnightAttibute.Type.Health, AttributeCalcHelper.Instance.GetCurrentAttibuteValueInDungen(DragonKnightAttibute.Type.Health, uid));
            player.SetCurrentValue(DragonKnightAttibute.Type.MP, AttributeCalcHelper.Instance.GetCurrentAttibuteValueInDungen(DragonKnightAttibute.Type.MP, uid));
        }

        return player;
    }

    private RoundPlayer CreateMonster(int configId, int factor = 0)
    {
        if (configId <= 0)
        {
            return null;
        }
        GameConfigInfo expFactor = ConfigManager.inst.DB_GameConfig.GetData("dungeon_max_param");
        float floatFactor = 1;
        // Only a positive gap scales; the multiplier is the "dungeon_max_param" value raised to
        // the gap, and stays 1 otherwise. If that value were 1.5 and the gap 2, the multiplier is
        // 2.25, so Attack 100 gives 225 and Health 101 gives CeilToInt(227.25) = 228.
        if (factor > 0)
        {
            floatFactor = (float)(expFactor.Value);
            floatFactor = Mathf.Pow(floatFactor , factor);
        }

        DungeonMonsterMainStaticInfo staticInfo = ConfigManager.inst.DungeonMonsterMain.GetData(configId);
        RoundPlayer player = new RoundPlayerEvil();
        player.Damge = Mathf.CeilToInt(staticInfo.Attack * floatFactor);
        player.Health = Mathf.CeilToInt(staticInfo.Health * floatFactor);
        player.HealthMax = Mathf.CeilToInt(staticInfo.Health * floatFactor);
        player.Defense = Mathf.CeilToInt(staticInfo.Defence * floatFactor);
        player.Rebund = Mathf.CeilToInt(staticInfo.Rebound * floatFactor);
        player.Speed = Mathf.CeilToInt(staticInfo.Speed * floatFactor);
        player.PlayerId = CreatePlayerID();
        player.Model = staticInfo.Image;
        player.Init();
        return player;
    }
}
