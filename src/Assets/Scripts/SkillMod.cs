/*
 * Keeps a per-skill integer modifier for any number of skills, where a skill with no entry reads
 * as zero, and turns a total modifier plus a choice difficulty into a success probability.
 * AddSkillMod and AddToSkill add onto existing entries, while SetSkill and the indexer setter
 * overwrite them. GetSuccessBySkills reads each listed skill through the indexer, sums the values
 * and passes the total to the static GetChanceByMod. That method starts from a base chance for the
 * difficulty, taken from Balance.values, and moves it once for each point of modifier.
 */
using System.Collections.Generic;
using UnityEngine;


public class SkillMod
{
    Dictionary<Skill, int> mods = new Dictionary<Skill, int>();

    public SkillMod() { }

    public void Clear()
    {
        mods.Clear();
    }

    /// <summary>
    /// Merges entry by entry: a skill already present gets the other value added, and a new skill
    /// is copied in.
    /// </summary>
    public void AddSkillMod(SkillMod skillMod)
    {
        foreach (KeyValuePair<Skill, int> pair in skillMod.mods)
        {
            if (mods.ContainsKey(pair.Key))
            {
                mods[pair.Key] += pair.Value;
            }
            else
            {
                mods.Add(pair.Key, pair.Value);
            }
        }
    }

    public void SetSkill(Skill type, int value)
    {
        if (mods.ContainsKey(type))
        {
            mods[type] = value;
        }
        else
        {
            mods.Add(type, value);
        }
    }

    public void AddToSkill(Skill type, int value)
    {
        if (mods.ContainsKey(type))
        {
            mods[type] += value;
        }
        else
        {
            mods.Add(type, value);
        }
    }

    public int this[Skill i]
    {
        get
        {
            if (mods.ContainsKey(i))
            {
                return mods[i];
            }
            else { return 0; }
        }
        set
        {
            if (mods.ContainsKey(i))
            {
                mods[i] = value;
            }
            else
            {
                mods.Add(i, value);
            }
        }
    }

    public override string ToString()
    {
        string mod = string.Empty;
        bool first = true;
        // Joins the entries as "Skill: value" lines with no trailing newline, so an empty set
        // gives an empty string.
        foreach (KeyValuePair<Skill, int> pair in mods)
        {
            if (!first) { mod += "\n"; }
            mod += pair.Key + ": " + pair.Value;
            if (first) { first = false; }
        }
        return mod;
    }

    public float GetSuccessBySkills(ChoiceDifficulty difficulty, List<Skill> skills)
    {
        int mod = 0;
        // A skill listed twice in skills is counted twice.
        for (int i = 0; i < skills.Count; i++)
        {
            mod += this[skills[i]];
        }
        return SkillMod.GetChanceByMod(difficulty, mod);
    }

    public static float GetChanceByMod(ChoiceDifficulty difficulty, int mod)
    {
        // Normal, and any difficulty not matched below, keeps this base chance.
        float chance = Balance.values.normalSuccessChance;
        switch (difficulty)
        {
            case ChoiceDifficulty.AlwaysSuccess:
                chance = 1f;
                break;
            case ChoiceDifficulty.ExtremelyEasy:
                chance = Balance.values.extremelyEasySuccessChance;
                break;
            case ChoiceDifficulty.VeryEasy:
                chance = Balance.values.veryEasySuccessChance;
                break;
            case ChoiceDifficulty.Easy:
                chance = Balance.values.easySuccessChance;
                break;
            case ChoiceDifficulty.Hard:
                chance = Balance.values.hardSuccessChance;
                break;
            case ChoiceDifficulty.VeryHard:
                chance = Balance.values.veryHardSuccessChance;
                break;
            case ChoiceDifficulty.ExtremelyHard:
                chance = Balance.values.extremelyHardSuccessChance;
                break;
            case ChoiceDifficulty.Impossible:
                chance = 0f;
                break;
        }
        // opposite is the distance from chance to the nearer of 0 and 1. A base of 0 or 1
        // (Impossible, AlwaysSuccess) therefore gets a step of zero and is never moved by
        // modifiers.
        float opposite = chance < 0.5f ? chance : 1 - chance;
        if (mod > 0)
        {
            for (int i = 0; i < mod; i++)
            {
                // Each point closes a fixed fraction of the remaining gap to 1, so the chance
                // never reaches 1. With base 0.5 and a skillModification of 0.1, the step is 0.05
                // and one point gives 0.5 + 0.5 * 0.05 = 0.525.
                chance += (1 - chance) * (Balance.values.skillModification * opposite);
            }
        }
        else if (mod < 0)
        {
            int iter = Mathf.Abs(mod);
            for (int i = 0; i < iter; i++)
            {
                // Each negative point scales the chance down by the same factor, so it falls
                // toward 0 without reaching it. With the same numbers, one point gives 0.5 * 0.95
                // = 0.475.
                chance = chance * (1 - Balance.values.skillModification * opposite);
            }
        }
        return chance;
    }
}
