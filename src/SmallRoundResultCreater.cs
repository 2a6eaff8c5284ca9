/*
 * Resolves one small round. Every participant is readied, then the trigger either casts its skill
 * through SmallRoundSpell or normal-attacks each target, and the results come back as a list of
 * RoundResults.
 */
using System.Collections.Generic;

public class SmallRoundResultCreater
{
    public SmallRoundResultCreater()
    { 
    }
 
    public List<RoundResult> CreateSmallRoundResults(RoundPlayer trigger, List<RoundPlayer> targets)
    {
        // SmallRoundStart runs once on the trigger and once on each other target; a target that is
        // the trigger itself is not started twice.
        SmallRoundReady(trigger, targets);
        var results = new List<RoundResult>();
        RoundResult resultRebound = null;
        if (!IsUseSkill(trigger))
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                RoundResult result = null;
                result = NormalAttack(trigger, targets[i]);
                // Only the first target's Rebund creates a Rebound result. It carries a negative
                // value and is added after all damage results; the skill path never adds one.
                if (i == 0 && targets[i].Rebund > 0)
                {
                    resultRebound = new RoundResult();
                    resultRebound.Target = trigger;
                    resultRebound.Type = RoundResult.ResultType.Rebound;
                    resultRebound.Value = -targets[i].Rebund;
                }
                if (result != null)
                {
                    results.Add(result);
                }
            }
        }
        else
        {
            results = UseSkill(trigger, targets);
        }

        if (resultRebound != null)
        {
            results.Add(resultRebound);
        }
        return results;
    }


    private bool IsUseSkill(RoundPlayer trigger)
    {
       // Any SkillId above 0 takes the skill path; 0 or less means a normal attack.
       return  trigger.SkillId > 0;
    }

    private void SmallRoundReady(RoundPlayer trigger, List<RoundPlayer> targets)
    {
        trigger.SmallRoundStart();
        for (int i = 0; i < targets.Count; ++i)
        {
            if (targets[i] != trigger)
            {
                targets[i].SmallRoundStart();
            }
        }
    }

    private List<RoundResult> UseSkill(RoundPlayer trigger, List<RoundPlayer> targets)
    {
        SmallRoundSpell skill = SmallRoundSpell.Create(trigger.SkillId);
        return skill.Spell(trigger, targets);
    }

    RoundResult NormalAttack(RoundPlayer trigger, RoundPlayer underAttacker)
    {
        int damage = 0;
        damage = DamgeCalcUtils.CalcPhysicsDamge(trigger.Damge, underAttacker.Defense);
        RoundResult result = new RoundResult();
        result.Target = underAttacker;
        result.Type = RoundResult.ResultType.NormalDamage;
        result.Value = damage;
        // The trigger's SetHurt gets minus each target's Rebund: targets with Rebund 3 and 5 pass
        // -3 and -5, while the results record only the first, as -3.
        trigger.SetHurt(-underAttacker.Rebund);
        underAttacker.SetHurt(result.Value);
        return result;
    }
}
