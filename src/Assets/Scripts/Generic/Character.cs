/*
 * Models one captain or crew member: a randomized gender, name, traits and appearance, along with
 * mood, health, ailments and a combined skill modifier. Each constructor sets type and mood, picks
 * gender and name, fills traits up to the per-type count, sorts them, asks CharacterManager for a
 * visual and then sums the skill modifiers. The freeBlock flag decides whether the first randomly
 * filled trait slot draws from the blocked trait pool. Health is a 0..1 value changed only through
 * SetHealth, and ailments add their own skill modifiers, so any change to traits or ailments must
 * be followed by CalculateSkillMod. The text helpers build localized descriptions from name,
 * gender and traits.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

public class Character
{
	// properties
	string _name;
	/// <summary>
	/// The getter prefers the custom name whenever one is set, while the setter only writes the
	/// generated name, so RandomizeName never hides a custom name.
	/// </summary>
	public string name
    {
        get
        {
            return HasCustomName ? customName : _name;
        }
        set
        {
            _name = value;
        }
    }
    // variables
    public Visual        visual = new Visual(false);
    public Visual   specialVisual = new Visual(false);
    public Type              type;
    public Gender          gender;
    /// <summary>
    /// Kept in descending type order after construction by SortTraits.
    /// </summary>
    public List<CharacterTrait> traits = new List<CharacterTrait>();
    public Mood              mood;
    /// <summary>
    /// Derived value, rebuilt from scratch by CalculateSkillMod out of traits and ailments.
    /// </summary>
    public SkillMod skillMod = new SkillMod();
    /// <summary>
    /// Incremented on every GetTreatmentForWounds call and passed to the repeated-heal achievement.
    /// </summary>
    public int          healCount = 0;
    public bool               dead = false;

    // private varibles
    
    string customName     = string.Empty;
    /// <summary>
    /// Kept inside 0..1 by SetHealth; a new character starts at full health.
    /// </summary>
    float health          = 1f;
    /// <summary>
    /// RandomizeTraits tops the trait list up to these counts, depending on the character type.
    /// </summary>
    const int captainTraitCount  = 2;
    const int crewMemberTraitCount = 2;
    public List<Ailment> ailments = new List<Ailment>();
    public bool healthIsDirty = false;


    //---CONSTRUCTOR---
    public Character( Type type, Mood mood = Mood.Calm ) // Here a " = Type.CrewMember" can be added to allow different default types
	{
        // freeBlock is set before RandomizeTraits because that method reads it. With no save
        // controller there is no free block; in an incomplete version a saved counter grows with
        // each creation, and every Nth character gets freeBlock, e.g. with an interval of 5 the
        // 5th, 10th and 15th. In the complete version it keeps its default of false.
        if( SaveDataController.instance == null)
        {
            Debug.LogWarning("Save data controller is null");
            freeBlock = false;
        }
        else if (!Version.IsCompleteVersion)
        {
            SaveData.CharacterCreationIndex++;
            freeBlock = SaveData.CharacterCreationIndex % Balance.values.characterBlockInterval == 0;
        }

        this.type = type;
		this.mood = mood;
		// Gender is picked before the name inside RandomizeBasics, and traits must be complete
		// before CalculateSkillMod sums their modifiers.
		RandomizeBasics();
		RandomizeTraits();
		SortTraits();
		CharacterManager.instance.RandomizeCharacterVisual( this );
		CalculateSkillMod();
	}
	/// <summary>
	/// The given trait is added first, so RandomizeTraits starts at index 1 and never makes the
	/// blocked draw for slot 0; here freeBlock only records whether the given trait is itself
	/// blocked.
	/// </summary>
	public Character(Type type, CharacterTrait.Type addTrait, Mood mood = Mood.Calm) // Here a " = Type.CrewMember" can be added to allow different default types
	{
		this.type = type;
		this.mood = mood;
		RandomizeBasics();

        traits.Add(new CharacterTrait(addTrait));

        // Runs after the given trait is added because FreeBlockCheck inspects the current traits.
        FreeBlockCheck();

		RandomizeTraits();
		SortTraits();
		CharacterManager.instance.RandomizeCharacterVisual( this );
		CalculateSkillMod();
	}

	/// <summary>
	/// The given traits are added in list order without checks against each other; if they already
	/// reach the type's trait count, RandomizeTraits adds nothing.
	/// </summary>
	public Character(Type type, List<CharacterTrait.Type> addTraits, Mood mood = Mood.Calm) // Here a " = Type.CrewMember" can be added to allow different default types
	{
		this.type = type;
		this.mood = mood;
		RandomizeBasics( );

        for (int i = 0; i < addTraits.Count; i++)
        {
            traits.Add(new CharacterTrait(addTraits[i]));
        }

        FreeBlockCheck();

        RandomizeTraits();
		SortTraits();

		CharacterManager.instance.RandomizeCharacterVisual( this );
		CalculateSkillMod();
	}

    /// <summary>
    /// Reset to 0 in RandomizeBasics and raised by IncreaseAdventureAge; IsKnown and IsVeteran
    /// compare it to Balance thresholds.
    /// </summary>
    public int adventureAge { get; private set; }
    /// <summary>
    /// When true, the first trait slot that RandomizeTraits fills draws from the blocked pool.
    /// </summary>
    public bool freeBlock { get; private set; }

    void RandomizeBasics( )
    {
        // The integer Random.Range excludes its upper bound, so it yields 0 or 1, an even split
        // between the two genders.
        gender        = UnityEngine.Random.Range( 0, 2 ) == 0 ? Gender.Male : Gender.Female;

        RandomizeName();

        adventureAge = 0;
    }

    /// <summary>
    /// Writes through the name setter, so a custom name still wins in the getter.
    /// </summary>
    public void RandomizeName()
    {
        name = NameGeneratorManager.Instance.GetCharacterName(gender);
    }

	/// <summary>
	/// Fills from the current count up to the type's count. A captain with no traits gets two
	/// random ones, the first blocked if freeBlock is set; a crew member created with one given
	/// trait gets one more.
	/// </summary>
	void RandomizeTraits()
	{
		int traitCount = 0;

		if ( type == Type.Captain )
		{
			traitCount = captainTraitCount;
		}
		else if ( type == Type.CrewMember )
		{
            traitCount = crewMemberTraitCount;
		}

        for (int i = traits.Count; i < traitCount; i++)
		{
            bool blocked = freeBlock && i == 0;

            AddRandomTrait(blocked);
		} 
	}

    /// <summary>
    /// Keeps drawing until the candidate differs from every existing trait and passes
    /// ValidTypeCombination against each of them, then stores and registers it.
    /// </summary>
    void AddRandomTrait(bool blocked)
    {
        CharacterTrait.Type trait;
        bool valid;

        do
        {
            // Both manager members are read again on each loop pass, so every retry is a new draw.
            trait = blocked ? CharacterManager.instance.GetRandomBlockedTrait : CharacterManager.instance.GetRandomPossibleTrait;

            valid = true;

            for (int j = 0; j < traits.Count; j++)
            {
                CharacterTrait existingTrait = traits[j];

                if (existingTrait.type == trait || !CharacterTrait.ValidTypeCombination(existingTrait.type, trait))
                {
                    valid = false;
                    break;
                }
            }
        }

        while (!valid);

        traits.Add(new CharacterTrait(trait));

        CharacterManager.instance.RegisterUsedTrait(trait);
    }

    void SortTraits()
    {
        // The comparer compares t2 to t1, giving descending order by enum value; traits with
        // values 3 and 7 end up as [7, 3].
        traits.Sort((CharacterTrait t1, CharacterTrait t2) => { return t2.type.CompareTo(t1.type); });
    }

	/// <summary>
	/// Joins three parts: "you are" for the captain or the name plus "is" for anyone else, then
	/// wounded or well, then a suffix. The suffix is the wounded-but-healthy text when there are
	/// ailments but nothing can be healed (only permanent ailments at full health), else the
	/// poor-health text below 0.5 health, else a period. For example, a crew member at 0.4 health
	/// with a healable ailment reads name, is, wounded, poor health.
	/// </summary>
	public string GetHealthString
	{
		get
		{
			return string.Format( "{0} {1}{2}",
								  type  == Type.Captain ? LocalizationUtility.GetValueByKey( "CHARACTER_DESCRIPTION_YOUARE" ) : name + " " + LocalizationUtility.GetValueByKey( "IS" ),
                                  Wounded ? LocalizationUtility.GetValueByKey( "DETAILS_CHARACTER_CONDITION_WOUNDED" ) : LocalizationUtility.GetValueByKey( "DETAILS_CHARACTER_CONDITION_WELL" ),
                                  Wounded && !CanBeHealed ? LocalizationUtility.GetValueByKey("DETAILS_CHARACTER_CONDITION_WOUNDED_BUTHEALTHY") : Health < 0.5f ? LocalizationUtility.GetValueByKey( "DETAILS_CHARACTER_CONDITION_WOUNDED_POORHEALTH" ) : "." );
		}
	}


    /// <summary>
    /// Restores full health and removes only the healable ailments, so permanent ones stay.
    /// healCount grows on every call, even when nothing was removed.
    /// </summary>
    public void GetTreatmentForWounds()
    {
        Heal(1f);

        bool changed = false;
        for (int i = 0; i < ailments.Count; i++)
        {
            Ailment ail = ailments[i];
            if (ail.CanBeHealed)
            {
                // The i-- after RemoveAt keeps the index on the element that shifted into this
                // slot, so no ailment is skipped.
                ailments.RemoveAt(i--);
                changed = true;
            }
        }


        if (changed)
        {
            // Skill modifiers are rebuilt only when an ailment was actually removed.
            CalculateSkillMod();
        }

        healCount++;
        Achievements.AchievementHealSameRepeatedly.instance.SetHealCount(healCount);
    }

    /// <summary>
    /// The complete version forces false. Otherwise it sets true if any current trait is blocked,
    /// and it never resets the flag to false.
    /// </summary>
    void FreeBlockCheck()
    {
        if (Version.IsCompleteVersion)
        {
            freeBlock = false;
            return;
        }

        for (int i = 0; i < traits.Count; i++)
        {
            if (CharacterManager.instance.GetTraitIsBlocked(traits[i].type))
            {
                freeBlock = true;
            }
        }
    }

    /// <summary>
    /// Clears and re-sums every trait's and every ailment's modifier; call it after any change to
    /// either list.
    /// </summary>
    public void CalculateSkillMod()
    {
        skillMod.Clear();

        for (int i = 0; i < traits.Count; i++)
        {
            CharacterTrait trait = traits[i];
            skillMod.AddSkillMod(trait.skillMod);
        }

        for (int i = 0; i < ailments.Count; i++)
        {
            Ailment ail = ailments[i];
            skillMod.AddSkillMod(ail.SkillMod);
        }
    }

    /// <summary>
    /// Produces text such as "Name, Female, (A, B)", with trait types in list order.
    /// </summary>
    public override string ToString()
	{
		string str = name;
        
		str += string.Format( ", {0},", gender );
		str += " (";
		for ( int i = 0; i < traits.Count; i++ )
		{
			if ( i > 0 )
			{
				str += ", ";
			}

            str += traits[i].type.ToString();
        }
		str += ")";
		return str;
	}

    /// <summary>
    /// A single buffer shared by all characters and cleared at the start of each
    /// GetPersonalityDescription call.
    /// </summary>
    static StringBuilder sb = new StringBuilder();
    /// <summary>
    /// The prefix depends on state: the name or the capitalized gender word followed by "is", or
    /// "you are". Zero traits append fixed text. One trait appends its name, or its "little" form
    /// if it is not an adjective. With more than two traits, only the warning, the prefix and the
    /// final period are produced.
    /// </summary>
    public string GetPersonalityDescription(PersonalityDescriptionState state = PersonalityDescriptionState.Name)
    {
        if (traits.Count > 2)
        {
            Debug.LogWarning("character has more than two traits, this method does not support that");
        }

        sb.Length = 0;

        switch (state)
        {
            case PersonalityDescriptionState.Name:
            case PersonalityDescriptionState.Gender:
                if (state == PersonalityDescriptionState.Name)
                {
                    sb.Append(name);
                }
                else
                {
                    sb.Append(GetGenderInText(true));
                }

                sb.Append(" ");
                sb.Append(LocalizationUtility.GetValueByKey("IS"));
                sb.Append(" ");

                break;
            case PersonalityDescriptionState.You:
                sb.Append(LocalizationUtility.GetValueByKey("CHARACTER_DESCRIPTION_YOUARE"));
                sb.Append(" ");
                break;
        }

        if (traits.Count == 0)
        {
            sb.Append("no one");
        }
        else if (traits.Count == 1)
        {
            CharacterTrait trait = traits[0];

            sb.Append(trait.IsAdjective ? CharacterTrait.GetTraitNameToString(trait.type) : CharacterTrait.GetTraitNameWithLittleToString(trait.type));
        }

        if (traits.Count == 2)
        {
            CharacterTrait trait1 = traits[0];
            CharacterTrait trait2 = traits[1];

            // True when both traits have the same IsAdjective value, including when neither is an
            // adjective; both are then joined with the localized "and".
            bool bothAdjectives = trait1.IsAdjective == trait2.IsAdjective;

            if (bothAdjectives)
            {
                bool isAdjective = trait1.IsAdjective;

                sb.Append(isAdjective ? CharacterTrait.GetTraitNameToString(trait1.type) : CharacterTrait.GetTraitNameWithLittleToString(trait1.type));
                sb.Append(" ");
                sb.Append(LocalizationUtility.GetValueByKey("AND"));
                sb.Append(" ");
                sb.Append(isAdjective ? CharacterTrait.GetTraitNameToString(trait2.type) : CharacterTrait.GetTraitNameWithLittleToString(trait2.type));
            }
            else
            {
                // In the mixed case, the adjective trait comes first in its "little" form and the
                // noun trait follows in plain form, whatever their order in the list.
                CharacterTrait adjective = trait1.IsAdjective ? trait1 : trait2;
                CharacterTrait noun = trait1.IsAdjective ? trait2 : trait1;

                sb.Append(CharacterTrait.GetTraitNameWithLittleToString(adjective.type));
                sb.Append(" ");
                sb.Append(CharacterTrait.GetTraitNameToString(noun.type));
            }
        }

        sb.Append(".");

        return sb.ToString();
    }

    /// <summary>
    /// When capitalizing, only the first character is upper-cased, which needs a non-empty
    /// localized value because txt[0] is read.
    /// </summary>
    public string GetGenderInText(bool capitolFirstLetter = false)
    {
        string txt = gender == Gender.Male ? LocalizationUtility.GetValueByKey("CHARACTER_GENDER_MALE") : LocalizationUtility.GetValueByKey("CHARACTER_GENDER_FEMALE");

        return capitolFirstLetter ? txt[0].ToString().ToUpper() + txt.Substring(1) : txt;
    }
    /// <summary>
    /// Same pattern as GetGenderInText, using the possessive keys.
    /// </summary>
    public string GetGenderPossessiveInText(bool capitolFirstLetter = false)
    {
        string txt = gender == Gender.Male ? LocalizationUtility.GetValueByKey("CHARACTER_GENDER_MALE_POSSESSIVE") : LocalizationUtility.GetValueByKey("CHARACTER_GENDER_FEMALE_POSSESSIVE");

        return capitolFirstLetter ? txt[0].ToString().ToUpper() + txt.Substring(1) : txt;
    }
    /// <summary>
    /// Same pattern, using the objective keys.
    /// </summary>
    public string GetGenderObjectiveInText(bool capitolFirstLetter = false)
    {
        string txt = gender == Gender.Male ? LocalizationUtility.GetValueByKey("CHARACTER_GENDER_MALE_OBJECTIVE") : LocalizationUtility.GetValueByKey("CHARACTER_GENDER_FEMALE_OBJECTIVE");

        return capitolFirstLetter ? txt[0].ToString().ToUpper() + txt.Substring(1) : txt;
    }
    /// <summary>
    /// Same pattern, using the reflexive keys.
    /// </summary>
    public string GetGenderReflexiveInText(bool capitolFirstLetter = false)
    {
        string txt = gender == Gender.Male ? LocalizationUtility.GetValueByKey("CHARACTER_GENDER_MALE_REFLEXIVE") : LocalizationUtility.GetValueByKey("CHARACTER_GENDER_FEMALE_REFLEXIVE");

        return capitolFirstLetter ? txt[0].ToString().ToUpper() + txt.Substring(1) : txt;
    }

    /// <summary>
    /// A uniform pick among traits; it needs at least one trait, since an empty list makes index 0
    /// out of range.
    /// </summary>
    public CharacterTrait GetRandomTrait
    {
        get
        {
            return traits[UnityEngine.Random.Range(0, traits.Count)];
        }
    }

    public bool HasTrait(CharacterTrait.Type trait)
    {
        for (int i = 0; i < traits.Count; i++)
        {
            if (traits[i].type == trait)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Asks the manager on every read, so the result follows the manager's current blocked set.
    /// </summary>
    public bool HasBlockedTrait
    {
        get
        {
            for (int i = 0; i < traits.Count; i++)
            {
                if (CharacterManager.instance.GetTraitIsBlocked(traits[i].type))
                {
                    return true;
                }
            }

            return false;
        }
    }
    /// <summary>
    /// Returns the first blocked trait in list order, or Type.Count when none is blocked.
    /// </summary>
    public CharacterTrait.Type GetBlockedTrait
    {
        get
        {
            for (int i = 0; i < traits.Count; i++)
            {
                if (CharacterManager.instance.GetTraitIsBlocked(traits[i].type))
                {
                    return traits[i].type;
                }
            }

            return CharacterTrait.Type.Count;
        }
    }

    public void IncreaseAdventureAge()
    {
        // The guard stops at int.MaxValue instead of wrapping to a negative age.
        if (adventureAge < int.MaxValue)
        {
            adventureAge++;
        }
    }

    public bool IsKnown
    {
        get
        {
            // Both thresholds are inclusive and read from Balance on each access.
            return adventureAge >= Balance.values.knownCrewAge;
        }
    }
    public bool IsVeteran
    {
        get
        {
            return adventureAge >= Balance.values.veteranCrewAge;
        }
    }

    /// <summary>
    /// A captain always gets the captain title. A crew member gets the bare name when onlyIfCaptain
    /// is set, otherwise the crew title. bigFirstLetter upper-cases only the title's first
    /// character before the space and name.
    /// </summary>
    public string nameWithTitle(bool onlyIfCaptain = false, bool bigFirstLetter = true)
    {
        if (type == Type.Captain)
        {
            if (bigFirstLetter)
            {
                string title = LocalizationUtility.GetValueByKey("TITLE_CAPTAIN");
                return title[0].ToString().ToUpper() + title.Substring(1) + " " + name;
            }

            return LocalizationUtility.GetValueByKey("TITLE_CAPTAIN") + " " + name;
        }

        if (onlyIfCaptain)
        {
            return name;
        }

        if (bigFirstLetter)
        {
            string title = LocalizationUtility.GetValueByKey("TITLE_CREWMEMBER");
            return title[0].ToString().ToUpper() + title.Substring(1) + " " + name;
        }

        return LocalizationUtility.GetValueByKey("TITLE_CREWMEMBER") + " " + name;
    }

    public bool Wounded
    {
        get
        {
            // True for any ailment, healable or permanent, regardless of Health.
            return ailments.Count > 0;
        }
    }

    bool HasCustomName
    {
        get
        {
            return !string.IsNullOrEmpty(customName);
        }
    }

    /// <summary>
    /// Passing null or empty makes HasCustomName false, so the generated name shows again.
    /// </summary>
    public void SetCustomName( string name)
    {
        customName = name;
    }


    /// <summary>
    /// Moves one step toward Inspired; an Inspired mood stays unchanged. WorsenMood mirrors this
    /// toward Displeased.
    /// </summary>
    public void ImproveMood()
    {
        switch (mood)
        {
            case Mood.Displeased:
                mood = Mood.Calm;
                break;
            case Mood.Calm:
                mood = Mood.Inspired;
                break;
        }
    }
    public void WorsenMood()
    {
        switch (mood)
        {
            case Mood.Inspired:
                mood = Mood.Calm;
                break;
            case Mood.Calm:
                mood = Mood.Displeased;
                break;
        }
    }

    public bool MoodCanBeImproved
    {
        get
        {
            // Matches ImproveMood: false only when the mood is already Inspired.
            return mood == Mood.Calm || mood == Mood.Displeased;
        }
    }
    public bool MoodCanBeWorsened
    {
        get
        {
            return mood == Mood.Calm || mood == Mood.Inspired;
        }
    }

    /// <summary>
    /// Gives the mood ImproveMood would produce, without changing it; the final Calm applies only
    /// to values outside the enum.
    /// </summary>
    public Mood OneMoodBetter
    {
        get
        {
            switch (mood)
            {
                case Mood.Inspired:
                case Mood.Calm:
                    return Mood.Inspired;
                case Mood.Displeased:
                    return Mood.Calm;
            }

            return Mood.Calm;
        }
    }
    /// <summary>
    /// Gives the mood WorsenMood would produce, without changing it.
    /// </summary>
    public Mood OneMoodWorse
    {
        get
        {
            switch (mood)
            {
                case Mood.Calm:
                case Mood.Displeased:
                    return Mood.Displeased;
                case Mood.Inspired:
                    return Mood.Calm;
            }

            return Mood.Calm;
        }
    }

    public float Health
    {
        get
        {
            return health;
        }
    }
    public void SetHealth(float health)
    {
        // Clamp01 bounds every change. Damage(0.3) at 0.2 gives 0, and Heal(1) from any value
        // gives 1.
        this.health = Mathf.Clamp01(health);
    }
    public void Damage(float amount)
    {
        SetHealth(health - amount);
    }
    public void Heal(float amount)
    {
        SetHealth(health + amount);
    }

    /// <summary>
    /// True if at least one ailment can be healed; HasPermanentWound checks for at least one that
    /// cannot.
    /// </summary>
    public bool HasHealableWound
    {
        get
        {
            foreach (Ailment ailment in ailments)
            {
                if (ailment.CanBeHealed) return true;
            }

            return false;
        }
    }
    public bool HasPermanentWound
    {
        get
        {
            foreach (Ailment ailment in ailments)
            {
                if (!ailment.CanBeHealed) return true;
            }

            return false;
        }
    }
    public bool CanBeHealed
    {
        get
        {
            // A character with only permanent ailments at full health cannot be healed.
            return Health < 1f || HasHealableWound;
        }
    }

    /// <summary>
    /// Returns 1, enough to empty health, when the ailment cap is reached or the severity is
    /// InstantDeath. Otherwise it adds the severity's base damage, the current ailment count times
    /// the per-ailment extra, and the size of a negative Vigor times the per-vigor extra. For
    /// example, a severe wound with 2 ailments and Vigor -3 gives severe + 2·perAilment +
    /// 3·perVigor. Positive Vigor adds nothing, and the result is only clamped later by SetHealth.
    /// </summary>
    public float GetDamageOfNextWound(Ailment.AilmentSeverity severity)
    {
        if (ailments.Count >= Balance.values.maxAilments || severity == Ailment.AilmentSeverity.InstantDeath)
        {
            return 1f;
        }

        float amount;

        switch (severity)
        {
            case Ailment.AilmentSeverity.Minor:
                amount = Balance.values.minorWoundDamage;
                break;
            case Ailment.AilmentSeverity.Severe:
                amount = Balance.values.severeWoundDamage;
                break;
            case Ailment.AilmentSeverity.Extreme:
                amount = Balance.values.extremeWoundDamage;
                break;
            default:
                amount = 0;
                break;
        }

        amount += ailments.Count * Balance.values.extraDamagePerAilment;

        int vigor = skillMod[Skill.Vigor];

        if (vigor < 0)
        {
            amount += Mathf.Abs(vigor) * Balance.values.extraDamagePerVigor;
        }

        return amount;
    }

    public void SufferAilment(Ailment ailment, float damage)
    {
        // The None and Count types are rejected with a warning before any damage is applied.
        if (ailment.Type == Ailment.AilmentType.None || ailment.Type == Ailment.AilmentType.Count)
        {
            Debug.LogWarningFormat("Not adding ailment of type {0}. Not supported.", ailment.Type);
            return;
        }

        // Only positive damage is applied; the ailment is always added and the modifiers rebuilt.
        if (damage > 0)
        {
            Damage(damage);
        }

        ailments.Add(ailment);

        CalculateSkillMod();
    }

    //---ENUM---
    public enum Type
    {
        Captain,
        CrewMember
    }

    public enum Gender
    {
        Male,
        Female
    }

    public enum Mood
    {
        /// <summary>
        /// Mood changes go through the explicit switches above, not arithmetic on these values.
        /// </summary>
        Inspired,
        Calm,
        Displeased
    }

    public enum PersonalityDescriptionState
    {
        /// <summary>
        /// Selects the subject prefix used by GetPersonalityDescription.
        /// </summary>
        Name,
        Gender,
        You
    }

    public class Visual
    {
        /// <summary>
        /// Each field is an index into a body part or colour choice; -1 means none has been chosen
        /// yet.
        /// </summary>
        public int skinColorIndex;
        public int hairColorIndex;
        public int clothesTintIndex;
        public int faceIndex;
        public int eyesIndex;
        public int noseIndex;
        public int mouthIndex;
        public int hairIndex;
        public int neckIndex;
        public int armLeftIndex;
        public int armRightIndex;
        public int beltIndex;
        public int bootsIndex;
        public int accessory1Index;
        public int accessory2Index;

        public int Hash
        {
            get
            {
                // A plain order-independent sum of all fifteen indices: all -1 gives -15 and all 0
                // gives 0.
                return skinColorIndex + hairColorIndex + clothesTintIndex + faceIndex + eyesIndex + noseIndex + mouthIndex + hairIndex + neckIndex + armLeftIndex + armRightIndex + beltIndex + bootsIndex + accessory1Index + accessory2Index;
            }
        }

        public Visual(bool startsValid)
        {
            // startsValid true sets every index to 0, false sets every index to -1.
            skinColorIndex = startsValid ? 0 : -1;
            hairColorIndex = startsValid ? 0 : -1;
            clothesTintIndex = startsValid ? 0 : -1;
            faceIndex = startsValid ? 0 : -1;
            eyesIndex = startsValid ? 0 : -1;
            noseIndex = startsValid ? 0 : -1;
            mouthIndex = startsValid ? 0 : -1;
            hairIndex = startsValid ? 0 : -1;
            neckIndex = startsValid ? 0 : -1;
            armLeftIndex = startsValid ? 0 : -1;
            armRightIndex = startsValid ? 0 : -1;
            beltIndex = startsValid ? 0 : -1;
            bootsIndex = startsValid ? 0 : -1;
            accessory1Index = startsValid ? 0 : -1;
            accessory2Index = startsValid ? 0 : -1;
        }
    }
}
