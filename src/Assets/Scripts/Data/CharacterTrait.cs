/*
 * Turns a trait type into a fixed set of skill modifiers plus an adjective flag, and offers static
 * helpers for choosing and naming traits. The constructor switches on the type and fills the
 * instance's own SkillMod with one SetSkill call per affected skill. For Mysterious it draws four
 * distinct random skills from a pooled list, which it returns before leaving. ValidTypeCombination
 * checks two types against a static list of conflicting pairs in either order, and GetRandomTrait
 * picks any real type. The three text helpers build localization keys from the upper-cased enum
 * name and yield an empty string for Count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;

/// <summary>
/// One trait of a character: which type it is, whether it counts as an adjective, and the skill
/// modifiers that type grants; the Serializable attribute lets its public fields be serialized.
/// </summary>
[Serializable]
public class CharacterTrait {
    /// <summary>
    /// Trait kinds. Count is not a trait but the number of real values; it serves as the exclusive
    /// upper bound for random picks and as the "no trait" value, for which the constructor sets
    /// nothing and the text helpers return empty strings.
    /// </summary>
    public enum Type {
        Mysterious,     // Four random skills: one +2, two +1, one -1
        Greedy,         // +2 Business, -1 Diplomacy, +1 Guile
        SensoryOperator,// +2 ShipProtection, +1 Technology, +1 Perception
        Hacker,         // +2 Technology, +1 Knowledge
        Learned,        // +2 Knowledge, +1 Business
        Diplomat,       // +2 Diplomacy, +1 Knowledge, +1 Business, +1 Guile
        Outlaw,         // +1 Gunfight, +1 Gunnery, +1 Business, +1 Fistfight, -1 Knowledge, -1 Diplomacy, +1 Guile
        Lazy,           // -1 Knowledge, -1 Athletics, -1 Business, -1 Vigor
        SilverTongued,  // +2 Diplomacy, +1 Business, +1 Guile
        Shy,            // -1 Diplomacy, -1 Business, -1 Guile
        Generous,       // +1 Diplomacy, -2 Business, -1 Guile
        Gunslinger,     // +2 Gunfight, +1 Gunnery, +1 Perception
        Brawler,        // +2 Fistfight, +1 Athletics
        Pilot,          // +2 Piloting, +1 Perception
        Doctor,         // +2 Healing, -1 Guile, +1 Vigor
        Nurse,          // +1 Healing, +1 Diplomacy, +1 Vigor, -1 Guile
        Gunner,         // +2 Gunnery, +1 Gunfight, +1 Perception
        Athletic,       // +2 Athletics, +1 Fistfight, +1 Vigor
        Scraphead,      // +2 Mechanics, +1 Knowledge
        BusinessMinded, // +2 Business, +1 Diplomacy, +1 Guile
        StrongMind,     // +1 Gunfight, Fistfight, Piloting, Gunnery, Perception, Knowledge
        WeakBody,       // -1 Fistfight, -2 Athletics, -2 Vigor, -1 Perception
        Brave,          // +1 Fistfight, +1 Gunfight, +1 Piloting, +1 Gunnery, -1 Vigor, -1 Guile
        Ambitious,      // +1 Knowledge, Healing, Mechanics, Business, Technology, Athletics, Guile, -1 Diplomacy
        Clumsy,         // -1 Gunfight, -1 Fistfight, -1 Healing, -1 Piloting, -1 Gunnery, -1 Mechanics, -2 Athletics, -1 Vigor, -1 Guile
        Priest,         // +1 Knowledge, +1 Diplomacy, +1 Healing. -1 Business, -1 Guile
        Crazy,          // -1 Knowledge, -1 Diplomacy, -1 Business, -1 Perception, -1 Guile
        Old,            // +1 Knowledge, +1 Diplomacy, +1 Business, -1 Technology, -1 Athletics, -1 Perception, -1 Vigor
        Young,          // -1 Knowledge, -1 Diplomacy, +1 Technology, +1 Athletics, +1 Perception, +1 Vigor
        Loyal,          // +1 Diplomacy, -2 Guile
        Treacherous,    // -1 Diplomacy, +2 Guile
        Oppressor,      // -2 Diplomacy, +1 Fistfight, +1 Guile, -1 Healing
        BountyHunter,   // +1 Gunfight, +1 Gunnery, +1 Fistfight, +1 Guile
		Count
    }

    /// <summary>
    /// Set by the constructor case for the type; it stays false for Count or any value the switch
    /// does not handle.
    /// </summary>
    public bool IsAdjective            = false;
    /// <summary>
    /// Defaults to Count, the sentinel that the text helpers map to an empty string; the
    /// constructor overwrites it with its argument.
    /// </summary>
    public Type type                   = Type.Count;
    /// <summary>
    /// Each new CharacterTrait starts with its own SkillMod, so modifiers written by one trait's
    /// constructor do not land in another trait's object.
    /// </summary>
    public SkillMod skillMod           = new SkillMod();

	/// <summary>
	/// Stores the type, then fills IsAdjective and skillMod from the switch below. Every case calls
	/// SetSkill at most once per skill, so no skill is written twice within one trait. For example,
	/// Type.Doctor gives Healing 2, Vigor 1 and Guile -1, with IsAdjective false. Count and any
	/// value outside the enum leave skillMod untouched and IsAdjective false.
	/// </summary>
	public CharacterTrait(Type type) {
        this.type = type;
        switch(this.type) {
            case Type.Learned:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Knowledge, 2);
                skillMod.SetSkill(Skill.Business,  1);
                break;
            case Type.Lazy:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Knowledge, -1);
                skillMod.SetSkill(Skill.Athletics,-1);
                skillMod.SetSkill(Skill.Business, -1);
                skillMod.SetSkill(Skill.Vigor,    -1);
                break;
            case Type.SilverTongued:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy, 2);
                skillMod.SetSkill(Skill.Business,  1);
                skillMod.SetSkill(Skill.Guile,     1);
                break;
            case Type.Shy:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy,-1);
                skillMod.SetSkill(Skill.Business, -1);
                skillMod.SetSkill(Skill.Guile,    -1);
                break;
            case Type.Generous:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy, 1);
                skillMod.SetSkill(Skill.Business, -2);
                skillMod.SetSkill(Skill.Guile,    -1);
                break;
            case Type.Gunslinger:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Gunfight,  2);
                skillMod.SetSkill(Skill.Gunnery,   1);
                skillMod.SetSkill(Skill.Perception,1);
                break;
            case Type.Brawler:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Fistfight, 2);
                skillMod.SetSkill(Skill.Athletics, 1);
                break;
            case Type.Doctor:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Healing,   2);
                skillMod.SetSkill(Skill.Vigor,     1);
                skillMod.SetSkill(Skill.Guile,    -1);
                break;
            case Type.Nurse:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Healing,   1);
                skillMod.SetSkill(Skill.Vigor,     1);
                skillMod.SetSkill(Skill.Diplomacy, 1);
                skillMod.SetSkill(Skill.Guile,    -1);
                break;
            case Type.Pilot:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Piloting,   2);
                skillMod.SetSkill(Skill.Perception,  1);
                break;
            case Type.Gunner:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Gunnery,   2);
                skillMod.SetSkill(Skill.Gunfight,  1);
                skillMod.SetSkill(Skill.Perception,1);
                break;
            case Type.Athletic:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Fistfight, 1);
                skillMod.SetSkill(Skill.Athletics, 2);
                skillMod.SetSkill(Skill.Vigor,     1);
                break;
            case Type.SensoryOperator:
                IsAdjective = false;
                skillMod.SetSkill(Skill.ShipProtection, 2);
                skillMod.SetSkill(Skill.Technology,     1);
                skillMod.SetSkill(Skill.Perception,     1);
                break;
            case Type.Scraphead:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Mechanics,  2);
                skillMod.SetSkill(Skill.Knowledge,  1);
                break;
            case Type.Hacker:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Technology,     2);
                skillMod.SetSkill(Skill.Knowledge,  1);
                break;
            case Type.Greedy:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy, -1);
                skillMod.SetSkill(Skill.Business,   2);
                skillMod.SetSkill(Skill.Guile,      1);
                break;
            case Type.BusinessMinded:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy,  1);
                skillMod.SetSkill(Skill.Business,   2);
                skillMod.SetSkill(Skill.Guile,      1);
                break;
            case Type.Diplomat:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Knowledge,  1);
                skillMod.SetSkill(Skill.Diplomacy,  2);
                skillMod.SetSkill(Skill.Business,   1);
                skillMod.SetSkill(Skill.Guile,      1);
                break;
            case Type.StrongMind:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Gunfight,       1);
                skillMod.SetSkill(Skill.Fistfight,      1);
                skillMod.SetSkill(Skill.Piloting,       1);
                skillMod.SetSkill(Skill.Gunnery,        1);
                skillMod.SetSkill(Skill.Perception,     1);
                skillMod.SetSkill(Skill.Knowledge,      1);
                break;
            case Type.WeakBody:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Fistfight,     -1);
                skillMod.SetSkill(Skill.Athletics,     -2);
                skillMod.SetSkill(Skill.Vigor,         -2);
                skillMod.SetSkill(Skill.Perception,    -1);
                break;
            case Type.Brave:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Gunfight,       1);
                skillMod.SetSkill(Skill.Fistfight,      1);
                skillMod.SetSkill(Skill.Piloting,       1);
                skillMod.SetSkill(Skill.Gunnery,        1);
                skillMod.SetSkill(Skill.Vigor,         -1);
                skillMod.SetSkill(Skill.Guile,         -1);
                break;
            case Type.Ambitious:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Knowledge,      1);
                skillMod.SetSkill(Skill.Healing,        1);
                skillMod.SetSkill(Skill.Mechanics,      1);
                skillMod.SetSkill(Skill.Business,       1);
                skillMod.SetSkill(Skill.Technology,     1);
                skillMod.SetSkill(Skill.Athletics,      1);
                skillMod.SetSkill(Skill.Guile,          1);
                skillMod.SetSkill(Skill.Diplomacy,     -1);
                break;
            case Type.Clumsy:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Gunfight,      -1);
                skillMod.SetSkill(Skill.Fistfight,     -1);
                skillMod.SetSkill(Skill.Healing,       -1);
                skillMod.SetSkill(Skill.Piloting,      -1);
                skillMod.SetSkill(Skill.Gunnery,       -1);
                skillMod.SetSkill(Skill.Mechanics,     -1);
                skillMod.SetSkill(Skill.Athletics,     -2);
                skillMod.SetSkill(Skill.Vigor,         -1);
                skillMod.SetSkill(Skill.Guile,         -1);
                break;
            case Type.Priest:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Knowledge,      1);
                skillMod.SetSkill(Skill.Diplomacy,      1);
                skillMod.SetSkill(Skill.Healing,        1);
                skillMod.SetSkill(Skill.Business,      -1);
                skillMod.SetSkill(Skill.Guile,         -1);
                break;
            // The only case with randomness, so two Mysterious traits usually differ; the result
            // depends on the state of UnityEngine.Random when the constructor runs.
            case Type.Mysterious:
                IsAdjective = true;
                // Borrowed from a shared pool and handed back right after the loop; the list is
                // used only inside this case and should not be held after Return.
                var rolls = Utilities.ListPool<Skill>.instance.Borrow();
                // Candidates are every skill index from 0 up to Skill.Count - 1.
                for(int i = 0; i < (int)Skill.Count; i++) {
                    rolls.Add((Skill)i);
                }
                // One +2, two +1 and one -1 modifier, four picks in total.
                int goods = 1, oks = 2, bads = 1;
                int requiredRolls = goods + oks + bads;
                int num = 0;
                // Stops once four entries have been removed, so it runs four times provided Skill
                // has at least four values. Trace: num 0 gives +2 (0 < 1), num 1 and 2 give +1
                // (below 3), and num 3 gives -1.
                while(rolls.Count > ((int)Skill.Count - requiredRolls)) {
                    // Integer Random.Range excludes its upper bound, so the index always falls
                    // inside the current, shrinking list.
                    int randomRoll = UnityEngine.Random.Range(0, rolls.Count);
                    var isGood = num < goods;
                    var isOk = num < (goods + oks);
                    skillMod.SetSkill(rolls[randomRoll], isGood ? 2 : isOk ? 1 : -1);
                    // Removing the picked skill keeps the four chosen skills distinct.
                    rolls.RemoveAt(randomRoll);
                    num++;
                }
                Utilities.ListPool<Skill>.instance.Return(rolls);
                break;
            case Type.Crazy:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Knowledge,     -1);
                skillMod.SetSkill(Skill.Diplomacy,     -1);
                skillMod.SetSkill(Skill.Business,      -1);
                skillMod.SetSkill(Skill.Perception,    -1);
                skillMod.SetSkill(Skill.Guile,         -1);
                break;
            case Type.Old:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Knowledge,      1);
                skillMod.SetSkill(Skill.Diplomacy,      1);
                skillMod.SetSkill(Skill.Business,       1);
                skillMod.SetSkill(Skill.Technology,    -1);
                skillMod.SetSkill(Skill.Athletics,     -1);
                skillMod.SetSkill(Skill.Perception,    -1);
                skillMod.SetSkill(Skill.Vigor,         -1);
                break;
            case Type.Young:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Technology,     1);
                skillMod.SetSkill(Skill.Athletics,      1);
                skillMod.SetSkill(Skill.Perception,     1);
                skillMod.SetSkill(Skill.Vigor,          1);
                skillMod.SetSkill(Skill.Knowledge,     -1);
                skillMod.SetSkill(Skill.Diplomacy,     -1);
                break;
            case Type.Outlaw:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Knowledge,     -1);
                skillMod.SetSkill(Skill.Diplomacy,     -1);
                skillMod.SetSkill(Skill.Gunfight,       1);
                skillMod.SetSkill(Skill.Fistfight,      1);
                skillMod.SetSkill(Skill.Business,       1);
                skillMod.SetSkill(Skill.Gunnery,        1);
                skillMod.SetSkill(Skill.Guile,          1);
                break;
            case Type.Loyal:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy,      1);
                skillMod.SetSkill(Skill.Guile,         -2);
                break;
            case Type.Treacherous:
                IsAdjective = true;
                skillMod.SetSkill(Skill.Diplomacy,     -1);
                skillMod.SetSkill(Skill.Guile,          2);
                break;
            case Type.Oppressor:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Diplomacy,     -2);
                skillMod.SetSkill(Skill.Fistfight,      1);
                skillMod.SetSkill(Skill.Healing,       -1);
                skillMod.SetSkill(Skill.Guile,          1);
                break;
            case Type.BountyHunter:
                IsAdjective = false;
                skillMod.SetSkill(Skill.Gunfight,       1);
                skillMod.SetSkill(Skill.Gunnery,        1);
                skillMod.SetSkill(Skill.Fistfight,      1);
                skillMod.SetSkill(Skill.Guile,          1);
                break;
            case Type.Count:
                break;
            default:
                break;
        }
        
	}

    /// <summary>
    /// Pairs of traits that may not appear together. The order inside a pair does not matter,
    /// because the check tries both orientations. Athletic clashes with both WeakBody and Clumsy.
    /// </summary>
    private static List<KeyValuePair<Type, Type>> invalidPairs = new List<KeyValuePair<Type, Type>>() {
        new KeyValuePair<Type, Type>(Type.Doctor, Type.Nurse),
        new KeyValuePair<Type, Type>(Type.Greedy, Type.Generous),
        new KeyValuePair<Type, Type>(Type.StrongMind, Type.Crazy),
        new KeyValuePair<Type, Type>(Type.Lazy, Type.Ambitious),
        new KeyValuePair<Type, Type>(Type.Old, Type.Young),
        new KeyValuePair<Type, Type>(Type.WeakBody, Type.Athletic),
        new KeyValuePair<Type, Type>(Type.Treacherous, Type.Loyal),
        new KeyValuePair<Type, Type>(Type.Clumsy, Type.Athletic)
    };

    /// <summary>
    /// Linear scan over the pair list: returns false as soon as the two types match any entry in
    /// either order, otherwise true. Example: (Nurse, Doctor) matches the first entry reversed and
    /// returns false. (Doctor, Doctor) or (Doctor, Count) match nothing and return true, so this
    /// check alone does not reject a repeated type.
    /// </summary>
    public static bool ValidTypeCombination(Type p_first, Type p_second) {
        for(int i = 0; i < invalidPairs.Count; i++) {
            var kvp = invalidPairs[i];
            if((kvp.Key == p_first && kvp.Value == p_second) ||
               (kvp.Key == p_second && kvp.Value == p_first)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Integer Random.Range excludes the max, so each read draws uniformly from 0 to Count - 1. It
    /// never yields Count but can yield Mysterious, and it does not consult ValidTypeCombination.
    /// </summary>
    public static Type GetRandomTrait { get { return (Type)UnityEngine.Random.Range(0, (int)CharacterTrait.Type.Count); } }

    /// <summary>
    /// The key is the prefix plus the upper-cased enum name; for example, SilverTongued looks up
    /// CHARACTERTRAIT_TITLE_SILVERTONGUED. Count returns an empty string without any lookup.
    /// </summary>
    public static string GetTraitTitleToString(Type type) {
        if(type == Type.Count) { return string.Empty; }
        return LocalizationUtility.GetValueByKey(string.Format("CHARACTERTRAIT_TITLE_{0}",type.ToString().ToUpper()));
    }
    /// <summary>
    /// Uses the same key scheme with the DESCRIPTIONNAME prefix; the same entry also forms the
    /// second half of GetTraitNameWithLittleToString.
    /// </summary>
    public static string GetTraitNameToString(Type type) {
        if(type == Type.Count) { return string.Empty; }
        return LocalizationUtility.GetValueByKey(string.Format("CHARACTERTRAIT_DESCRIPTIONNAME_{0}",type.ToString().ToUpper()));
    }
    /// <summary>
    /// Joins two lookups with one space. For Lazy, this gives the value of
    /// CHARACTERTRAIT_DESCRIPTIONLITTLE_LAZY, then a space, then the value of
    /// CHARACTERTRAIT_DESCRIPTIONNAME_LAZY.
    /// </summary>
    public static string GetTraitNameWithLittleToString(Type type) {
        if(type == Type.Count) { return string.Empty; }
        return LocalizationUtility.GetValueByKey(string.Format("CHARACTERTRAIT_DESCRIPTIONLITTLE_{0}",type.ToString().ToUpper()))
             + " "
             + LocalizationUtility.GetValueByKey(string.Format("CHARACTERTRAIT_DESCRIPTIONNAME_{0}",type.ToString().ToUpper()));
    }

}
