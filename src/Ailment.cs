/*
 * Models a character's injuries and illnesses. Each Ailment pairs a type with a severity, a skill
 * penalty held in a SkillMod, and two flags: whether it can be healed and whether one character
 * can hold several of it. Init is where an instance gets those values. It takes the severity from
 * the static GetSeverityOfAilment table and the penalty and flags from its own switch. Static
 * helpers map an AilmentCategory to a fixed array of candidate types and draw one uniformly at
 * random. GetSuitableAilment also drops types the character already has and may not stack, and the
 * two instant-death categories skip the arrays and return their single type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Instances are mutable: Init can be called again on an existing object to turn it into a
/// different ailment, and the same SkillMod object is kept across such calls.
/// </summary>
public class Ailment {
    /// <summary>
    /// Count and None have no case in Init and fall to AilmentSeverity.None in
    /// GetSeverityOfAilment; calling Init with either logs a warning and sets the type to None.
    /// </summary>
    public enum AilmentType {
        Concussion, Bruising, NastyScratch, PainfulScar, FacialScar, UglyScar, ShallowScar, MissingFinger,
        DislocatedShoulder, DislocatedHip, SprainedAnkle, SprainedWrist, StabWound, DeepCut, GunshotWound, BrokenLeg,
        BrokenRibs, BrokenNose, BrokenArm, MissingEye, MissingEar,
        GapingWound, PunctureWound, LethalInfection, CutThroat, CommonCold, WeakenedHeart, WeakenedImmuneSystem,
        Frostbite, PainfulWound, DentedKnuckles, Confusion, InjuredElbow, Traumatized,
        Count, None

    }

    /// <summary>
    /// InstantDeath is given only to LethalInfection and CutThroat, and None is what
    /// GetSeverityOfAilment returns for any type it has no case for.
    /// </summary>
    public enum AilmentSeverity {
        Minor, Severe, Extreme, InstantDeath, None
    }

    private AilmentType type;
    public AilmentType Type { get { return type; } }
    private AilmentSeverity severity;
    public AilmentSeverity Severity { get { return severity; } }
    private bool canBeHealed;
    public bool CanBeHealed { get { return canBeHealed;} }
    private bool canHaveMultiple;
    public bool CanHaveMultiple { get { return canHaveMultiple; } }
    /// <summary>
    /// Created once per instance and reused by every later Init, so a reference obtained through
    /// SkillMod is still the same object after the ailment is re-initialised.
    /// </summary>
    private SkillMod skillMod;
    public SkillMod SkillMod { get { return skillMod; } }

    /// <summary>
    /// Leaves the ailment as type None with both flags at their default false; severity is set to
    /// Minor here, whereas GetSeverityOfAilment would give None for AilmentType.None.
    /// </summary>
    public Ailment() {
        type = AilmentType.None;
        severity = AilmentSeverity.Minor;
        skillMod = new SkillMod();
    }

    /// <summary>
    /// Delegates wholly to Init; skillMod is still null at this point, so Init takes its creation
    /// branch.
    /// </summary>
    public Ailment(AilmentType type) {
        Init(type);
    }

    /// <summary>
    /// Severity comes from the GetSeverityOfAilment table, while the skill penalty and both flags
    /// come from the switch below, so a new type needs a case in both places to be fully described.
    /// </summary>
    public void Init(AilmentType type) {
        this.type = type;

        severity = GetSeverityOfAilment(type);

        // The first Init after the type constructor finds skillMod null and creates it; every
        // later call clears the existing instance instead of replacing it.
        if (skillMod == null) {
            skillMod = new SkillMod();
        } else {
            skillMod.Clear();
        }

        // Every case sets both flags explicitly and at most one skill penalty, always negative and
        // between -1 and -3. For example BrokenLeg gives Athletics -2, can be healed, and cannot
        // be held twice.
        switch (type) {
            case AilmentType.Concussion:
                skillMod.SetSkill(Skill.Knowledge, -1);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            // Bruising, NastyScratch, FacialScar, ShallowScar, LethalInfection and CutThroat make
            // no SetSkill call, so for them the SkillMod only gets the clear above.
            case AilmentType.Bruising:
                canBeHealed = true;
                canHaveMultiple = true;
                break;
            case AilmentType.NastyScratch:
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.PainfulScar:
                canBeHealed = false;
                canHaveMultiple = true;
                skillMod.SetSkill(Skill.Vigor, -1);
                break;
            case AilmentType.FacialScar:
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.UglyScar:
                skillMod.SetSkill(Skill.Diplomacy, -1);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.ShallowScar:
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.MissingFinger:
                skillMod.SetSkill(Skill.Gunfight, -1);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.DislocatedShoulder:
                skillMod.SetSkill(Skill.Gunfight, -2);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.DislocatedHip:
                skillMod.SetSkill(Skill.Athletics, -2);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.SprainedAnkle:
                skillMod.SetSkill(Skill.Athletics, -1);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.SprainedWrist:
                skillMod.SetSkill(Skill.Fistfight, -1);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.StabWound:
                skillMod.SetSkill(Skill.Vigor, -1);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.DeepCut:
                skillMod.SetSkill(Skill.Vigor, -1);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.GunshotWound:
                skillMod.SetSkill(Skill.Vigor, -1);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.BrokenLeg:
                skillMod.SetSkill(Skill.Athletics, -2);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.BrokenRibs:
                skillMod.SetSkill(Skill.Athletics, -2);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.BrokenNose:
                skillMod.SetSkill(Skill.Diplomacy, -1);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            case AilmentType.BrokenArm:
                skillMod.SetSkill(Skill.Gunfight, -2);
                canBeHealed = true;
                canHaveMultiple = false;
                break;
            // Missing eye and ear cannot stack, so once a character has one, GetSuitableAilment
            // removes that type from its candidates.
            case AilmentType.MissingEye:
                skillMod.SetSkill(Skill.Perception, -2);
                canBeHealed = false;
                canHaveMultiple = false;
                break;
            case AilmentType.MissingEar:
                skillMod.SetSkill(Skill.Perception, -1);
                canBeHealed = false;
                canHaveMultiple = false;
                break;
            case AilmentType.GapingWound:
                skillMod.SetSkill(Skill.Vigor, -2);
                canBeHealed = false;
                canHaveMultiple = true;
                break;
            case AilmentType.PunctureWound:
                skillMod.SetSkill(Skill.Vigor, -1);
                canBeHealed = true;
                canHaveMultiple = true;
                break;
            // The two InstantDeath types carry no skill penalty and are neither healable nor
            // stackable.
            case AilmentType.LethalInfection:
                canBeHealed = false;
                canHaveMultiple = false;
                break;
            case AilmentType.CutThroat:
                canBeHealed = false;
                canHaveMultiple = false;
                break;
            case AilmentType.CommonCold:
                canBeHealed = true;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Knowledge, -1);
                break;
            case AilmentType.WeakenedHeart:
                canBeHealed = false;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Vigor, -2);
                break;
            case AilmentType.WeakenedImmuneSystem:
                canBeHealed = false;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Vigor, -3);
                break;
            case AilmentType.Frostbite:
                canBeHealed = false;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Vigor, -1);
                break;
            case AilmentType.PainfulWound:
                canBeHealed = true;
                canHaveMultiple = true;
                skillMod.SetSkill(Skill.Vigor, -1);
                break;
            case AilmentType.DentedKnuckles:
                canBeHealed = false;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Fistfight, -1);
                break;
            case AilmentType.Confusion:
                canBeHealed = true;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Knowledge, -2);
                break;
            case AilmentType.InjuredElbow:
                canBeHealed = true;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Vigor, -1);
                break;
            case AilmentType.Traumatized:
                canBeHealed = false;
                canHaveMultiple = false;
                skillMod.SetSkill(Skill.Knowledge, -3);
                break;
            // Reached for Count and None, the only values without a case; GetSeverityOfAilment has
            // already given AilmentSeverity.None for them, and the type is reset to None.
            default:
                Debug.LogWarningFormat("Cannot init type {0}. Not supported.", type);
                this.type = AilmentType.None;
                break;
        }
    }

    /// <summary>
    /// Stateless lookup usable without an instance. Extreme is returned for DislocatedHip,
    /// BrokenRibs and GapingWound only, so for example DislocatedShoulder gives Severe while
    /// DislocatedHip gives Extreme.
    /// </summary>
    public static AilmentSeverity GetSeverityOfAilment(AilmentType type) {
        switch (type) {
            case AilmentType.Concussion:
                return AilmentSeverity.Minor;
            case AilmentType.Bruising:
                return AilmentSeverity.Minor;
            case AilmentType.NastyScratch:
                return AilmentSeverity.Minor;
            case AilmentType.PainfulScar:
                return AilmentSeverity.Minor;
            case AilmentType.FacialScar:
                return AilmentSeverity.Minor;
            case AilmentType.UglyScar:
                return AilmentSeverity.Minor;
            case AilmentType.ShallowScar:
                return AilmentSeverity.Minor;
            case AilmentType.MissingFinger:
                return AilmentSeverity.Minor;
            case AilmentType.DislocatedShoulder:
                return AilmentSeverity.Severe;
            case AilmentType.DislocatedHip:
                return AilmentSeverity.Extreme;
            case AilmentType.SprainedAnkle:
                return AilmentSeverity.Minor;
            case AilmentType.SprainedWrist:
                return AilmentSeverity.Minor;
            case AilmentType.StabWound:
                return AilmentSeverity.Severe;
            case AilmentType.DeepCut:
                return AilmentSeverity.Severe;
            case AilmentType.GunshotWound:
                return AilmentSeverity.Severe;
            case AilmentType.BrokenLeg:
                return AilmentSeverity.Severe;
            case AilmentType.BrokenRibs:
                return AilmentSeverity.Extreme;
            case AilmentType.BrokenNose:
                return AilmentSeverity.Severe;
            case AilmentType.BrokenArm:
                return AilmentSeverity.Severe;
            case AilmentType.MissingEye:
                return AilmentSeverity.Severe;
            case AilmentType.MissingEar:
                return AilmentSeverity.Severe;
            case AilmentType.GapingWound:
                return AilmentSeverity.Extreme;
            case AilmentType.LethalInfection:
                return AilmentSeverity.InstantDeath;
            case AilmentType.CutThroat:
                return AilmentSeverity.InstantDeath;
            case AilmentType.PunctureWound:
                return AilmentSeverity.Severe;
            case AilmentType.CommonCold:
                return AilmentSeverity.Minor;
            case AilmentType.WeakenedHeart:
                return AilmentSeverity.Severe;
            case AilmentType.WeakenedImmuneSystem:
                return AilmentSeverity.Severe;
            case AilmentType.Frostbite:
                return AilmentSeverity.Severe;
            case AilmentType.PainfulWound:
                return AilmentSeverity.Minor;
            case AilmentType.DentedKnuckles:
                return AilmentSeverity.Severe;
            case AilmentType.Confusion:
                return AilmentSeverity.Minor;
            case AilmentType.InjuredElbow:
                return AilmentSeverity.Severe;
            case AilmentType.Traumatized:
                return AilmentSeverity.Severe;
            // Count and None land here.
            default:
                return AilmentSeverity.None;
        }
    }

    /// <summary>
    /// Returns the shared static array itself rather than a copy, so callers must treat it as
    /// read-only. LethalInfection and CutThroat have no case, reach the warning and get null; both
    /// random pickers below answer those two categories before calling this.
    /// </summary>
    public static AilmentType[] GetAilmentArrayByCategory(AilmentCategory category) {
        switch (category) {
            case AilmentCategory.BluntMinor:
                return minorBlunt;
            case AilmentCategory.BluntMajor:
                return majorBlunt;
            case AilmentCategory.BluntRandom:
                return randomBlunt;

            case AilmentCategory.CutMinor:
                return minorCut;
            case AilmentCategory.CutMajor:
                return majorCut;
            case AilmentCategory.CutRandom:
                return randomCut;

            case AilmentCategory.GunshotMinor:
                return minorGunshot;
            case AilmentCategory.GunshotMajor:
                return majorGunshot;
            case AilmentCategory.GunshotRandom:
                return randomGunshot;

            case AilmentCategory.FrostMinor:
                return frostMinor;

            case AilmentCategory.FrostMajor:
                return frostMajor;

            case AilmentCategory.FrostRandom:
                return frostRandom;
            // All maps to the broadest list, which still leaves out both InstantDeath types.
            case AilmentCategory.All:
                return randomAllExceptLethal;
        }
        Debug.LogWarningFormat("Found no ailment array for {0}", category);
        return null;
    }

    /// <summary>
    /// Draws uniformly from the category's array. UnityEngine.Random.Range with int bounds excludes
    /// the upper bound, so for BluntMinor's 12 entries the index runs 0 to 11 and each type has a 1
    /// in 12 chance. The two single-type categories are checked first because the array lookup
    /// returns null for them.
    /// </summary>
    public static AilmentType GetRandomAilmentByCategory(AilmentCategory category) {
        if(category == AilmentCategory.LethalInfection) {
            return AilmentType.LethalInfection;
        } else if(category == AilmentCategory.CutThroat) {
            return AilmentType.CutThroat;
        }
        AilmentType[] array = GetAilmentArrayByCategory(category);
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Get a ailment type that the given character doesn't already have.
    /// </summary>
    public static AilmentType GetSuitableAilment(Character character, AilmentCategory category) {
        // A type the character already has is dropped only when that existing instance has
        // CanHaveMultiple false. For example, drawing from CutMajor for a character with
        // MissingEye and UglyScar removes MissingEye but keeps UglyScar, which stacks. The
        // instant-death categories are still returned without any check.
        if (category == AilmentCategory.LethalInfection) {
            return AilmentType.LethalInfection;
        } else if (category == AilmentCategory.CutThroat) {
            return AilmentType.CutThroat;
        }
        // The candidate list is borrowed from a shared pool and handed back at the end; the result
        // is read out of it before Return so the pooled list can be reused afterwards.
        List<AilmentType> possibleTypes = Utilities.ListPool<AilmentType>.instance.Borrow();
        AilmentType[] allTypes = GetAilmentArrayByCategory(category);
        for (int i = 0; i < allTypes.Length; i++) {
            AilmentType currType = allTypes[i];
            bool isUnique = true;
            // For each candidate the character's whole ailment list is scanned, so work grows with
            // array length times ailment count; the inner loop stops at the first non-stacking
            // match.
            for (int j = 0; j < character.ailments.Count; j++) {
                Ailment currAilment = character.ailments[j];
                if (currType == currAilment.type) {
                    if (!currAilment.CanHaveMultiple) {
                        isUnique = false;
                        break;
                    }
                }
            }
            if (isUnique) {
                possibleTypes.Add(currType);
            }
        }
        // Every current category array holds at least one stacking type, such as Bruising,
        // UglyScar or MissingFinger, and those always pass the filter, so the None fallback
        // applies only to an array made entirely of non-stacking types.
        AilmentType result = possibleTypes.Count > 0 ? possibleTypes[UnityEngine.Random.Range(0, possibleTypes.Count)] : AilmentType.None;
        Utilities.ListPool<AilmentType>.instance.Return(possibleTypes);
        return result;
    }

#region Helpers
    /// <summary>
    /// Every value except LethalInfection and CutThroat maps to one static array in
    /// GetAilmentArrayByCategory; those two map straight to the AilmentType of the same name in the
    /// random pickers.
    /// </summary>
    public enum AilmentCategory {
        BluntMinor, BluntMajor, BluntRandom,
        CutMinor, CutMajor, CutRandom,
        GunshotMinor, GunshotMajor, GunshotRandom,
        LethalInfection, CutThroat, FrostMinor, FrostMajor, FrostRandom, All
    }
#endregion

    /// <summary>
    /// Every array below lists each type at most once, so each entry is equally likely to be drawn.
    /// A Minor list can still contain Severe types, such as DislocatedShoulder and DentedKnuckles
    /// here.
    /// </summary>
    static readonly AilmentType[] minorBlunt = new AilmentType[] {
        AilmentType.Concussion, AilmentType.Bruising, AilmentType.PainfulScar, AilmentType.SprainedWrist,
        AilmentType.SprainedAnkle, AilmentType.DislocatedShoulder, AilmentType.FacialScar, AilmentType.UglyScar,
        AilmentType.ShallowScar, AilmentType.MissingFinger, AilmentType.DentedKnuckles, AilmentType.PainfulWound,
    };

    static readonly AilmentType[] majorBlunt = new AilmentType[] {
        AilmentType.UglyScar, AilmentType.MissingFinger, AilmentType.BrokenArm, AilmentType.BrokenLeg,
        AilmentType.BrokenNose, AilmentType.BrokenRibs, AilmentType.DislocatedHip, AilmentType.DislocatedShoulder,
        AilmentType.SprainedWrist, AilmentType.SprainedAnkle, AilmentType.PunctureWound, AilmentType.DentedKnuckles,
    };

    /// <summary>
    /// Each Random array is exactly the union of its Minor and Major lists. A type found in both,
    /// such as UglyScar or DislocatedShoulder here, appears once, so it is no more likely than any
    /// other entry.
    /// </summary>
    static readonly AilmentType[] randomBlunt = new AilmentType[] {
        AilmentType.Concussion, AilmentType.Bruising, AilmentType.PainfulScar, AilmentType.BrokenArm,
        AilmentType.BrokenLeg, AilmentType.BrokenNose, AilmentType.BrokenRibs, AilmentType.DislocatedHip,
        AilmentType.DislocatedShoulder, AilmentType.SprainedWrist, AilmentType.SprainedAnkle, AilmentType.FacialScar,
        AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger, AilmentType.PunctureWound,
        AilmentType.DentedKnuckles, AilmentType.PainfulWound,
    };

    /// <summary>
    /// CommonCold and Confusion are in both frost lists, so either frost grade can produce them.
    /// </summary>
    static readonly AilmentType[] frostMinor = new AilmentType[] {
        AilmentType.Bruising, AilmentType.PainfulScar, AilmentType.FacialScar, AilmentType.UglyScar,
        AilmentType.ShallowScar, AilmentType.CommonCold, AilmentType.Confusion, AilmentType.PainfulWound
    };

    /// <summary>
    /// WeakenedHeart, WeakenedImmuneSystem and Frostbite appear in no category arrays except this
    /// one and frostRandom, so only frost draws produce them.
    /// </summary>
    static readonly AilmentType[] frostMajor = new AilmentType[] {
        AilmentType.MissingFinger, AilmentType.MissingEar, AilmentType.MissingEye, AilmentType.CommonCold,
        AilmentType.WeakenedHeart, AilmentType.WeakenedImmuneSystem, AilmentType.Frostbite, AilmentType.Confusion,
        AilmentType.Traumatized
    };

    /// <summary>
    /// Union of frostMinor and frostMajor: 15 entries, each drawn with a 1 in 15 chance.
    /// </summary>
    static readonly AilmentType[] frostRandom = new AilmentType[] {
        AilmentType.Bruising, AilmentType.PainfulScar, AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar,
        AilmentType.CommonCold, AilmentType.MissingFinger, AilmentType.MissingEar, AilmentType.MissingEye,
        AilmentType.WeakenedHeart, AilmentType.WeakenedImmuneSystem, AilmentType.Frostbite, AilmentType.Confusion,
        AilmentType.PainfulWound, AilmentType.Traumatized
    };

    /// <summary>
    /// StabWound, a Severe type, is included here among minor cuts.
    /// </summary>
    static readonly AilmentType[] minorCut = new AilmentType[] {
        AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger,
        AilmentType.NastyScratch, AilmentType.PainfulScar, AilmentType.StabWound, AilmentType.PainfulWound
    };

    /// <summary>
    /// Of the category arrays, DeepCut appears only in the cut lists and the All list.
    /// </summary>
    static readonly AilmentType[] majorCut = new AilmentType[] {
        AilmentType.UglyScar, AilmentType.MissingFinger, AilmentType.DeepCut, AilmentType.StabWound, AilmentType.MissingEar,
        AilmentType.MissingEye, AilmentType.PunctureWound
    };

    static readonly AilmentType[] randomCut = new AilmentType[] {
        AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger,
        AilmentType.NastyScratch, AilmentType.PainfulScar, AilmentType.DeepCut, AilmentType.StabWound,
        AilmentType.MissingEar, AilmentType.MissingEye, AilmentType.PunctureWound, AilmentType.PainfulWound
    };

    /// <summary>
    /// Unlike the cut and blunt Minor lists, this one holds only Minor types, all of them scars,
    /// scratches, a finger or a painful wound.
    /// </summary>
    static readonly AilmentType[] minorGunshot = new AilmentType[] {
        AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger,
        AilmentType.PainfulScar, AilmentType.NastyScratch, AilmentType.PainfulWound
    };

    /// <summary>
    /// Of the category arrays, GapingWound and GunshotWound appear only in the gunshot lists and
    /// the All list.
    /// </summary>
    static readonly AilmentType[] majorGunshot = new AilmentType[] {
        AilmentType.UglyScar, AilmentType.MissingFinger, AilmentType.GunshotWound, AilmentType.MissingEar,
        AilmentType.MissingEye, AilmentType.GapingWound, AilmentType.PunctureWound
    };

    /// <summary>
    /// Union of minorGunshot and majorGunshot: 12 entries, each drawn with a 1 in 12 chance.
    /// </summary>
    static readonly AilmentType[] randomGunshot = new AilmentType[] {
        AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger,
        AilmentType.PainfulScar, AilmentType.NastyScratch, AilmentType.GunshotWound, AilmentType.MissingEar,
        AilmentType.MissingEye, AilmentType.GapingWound, AilmentType.PunctureWound, AilmentType.PainfulWound
    };

    /// <summary>
    /// Besides LethalInfection and CutThroat, this list also leaves out CommonCold, WeakenedHeart,
    /// WeakenedImmuneSystem, Frostbite, DentedKnuckles and InjuredElbow. InjuredElbow is in no
    /// category array at all, so no category draw yields it; each of the 26 entries has a 1 in 26
    /// chance.
    /// </summary>
    static readonly AilmentType[] randomAllExceptLethal = new AilmentType[] {
        AilmentType.Concussion, AilmentType.Bruising, AilmentType.NastyScratch, AilmentType.PainfulScar,
        AilmentType.FacialScar, AilmentType.UglyScar, AilmentType.ShallowScar, AilmentType.MissingFinger,
        AilmentType.DislocatedShoulder, AilmentType.DislocatedHip, AilmentType.SprainedAnkle, AilmentType.SprainedWrist,
        AilmentType.StabWound, AilmentType.DeepCut, AilmentType.GunshotWound, AilmentType.BrokenLeg,
        AilmentType.BrokenRibs, AilmentType.BrokenNose, AilmentType.BrokenArm, AilmentType.MissingEye,
        AilmentType.MissingEar, AilmentType.GapingWound, AilmentType.PunctureWound,
        AilmentType.Confusion, AilmentType.PainfulWound, AilmentType.Traumatized
    };

}
