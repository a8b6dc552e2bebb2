using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Xml;

/// <summary>
/// Definition of one situation, filled from XML by XmlSerializer. It has shared eligibility fields
/// and two mirrored branches, left and right, each with its own costs, texts, translations and
/// effects. A field added to one branch normally needs its twin on the other.
/// </summary>
public class PotentialSituation{

    //The name of this situation
    [XmlAttribute("name")]
    public string name;

    //The possible titles of this situation. One will be chosen at random when this situation occurs. Versions 2 and 3 will take up to one title each if available from the translatedTitle lists, or falling back onto this list.
    [XmlArray("titleStrings")]
    [XmlArrayItem("string")]
    public List<string> title = new List<string>();

    //The possible descriptions of this situation. One will be chosen at random when this situation occurs. Versions 2 and 3 will take up to one description each if available from the translatedDescription lists, or falling back onto this list.
    [XmlArray("descriptionStrings")]
    [XmlArrayItem("string")]
    public List<string> description = new List<string>();
    

    
    [XmlElement("mainCharacterGetter")]
    public CharacterGetter mainCharacterGetter;

    //Whether to show a character portrait in the situation
    [XmlElement("showMainCharacter")]
    public bool showMainCharacter;

    //Which ship to show
    [XmlElement("ship")]
    public ShipSelect ship;

    //Whether this situation is enabled in game or used internally
    [XmlAttribute("enabledInGame")]
    public bool enabledInGame = true;

    //How many situations the player has to have experienced in this game for this one to be eligible.
    [XmlElement("choicesNeeded")]
    public int choicesNeeded;

    //How many games the player has to have played before this situation can happen. GamesPlayed is saved between playthroughs.
    [XmlElement("gamesNeeded")]
    public int gamesNeeded;

    //How many nuggets you have to have to be eligible for this situation
    [XmlElement("nuggetRequirement")]
    public int nuggetRequirement;

    //Whether the nugget requirement should be adjusted based on the strongest business skill of the player (20% for each rank)
    [XmlElement("adjustNuggetReqByBusiness")]
    public bool adjustNuggetReqByBusiness;

    //Whether the nugget requirement should be adjusted based on the strongest diplomacy skill of the player (20% for each rank)
    [XmlElement("adjustNuggetReqByDiplomacy")]
    public bool adjustNuggetReqByDiplomacy;

    //How much fuel you have to have to be eligible for this situation
    [XmlElement("thunderRequirement")]
    public float thunderRequirement;

    //Whether to check the upper bound of nuggets
    [XmlElement("nuggetMaxCheck")]
    public bool nuggetMaxCheck;

    //Whether to check the upper bound of fuel
    [XmlElement("thunderMaxCheck")]
    public bool thunderMaxCheck;

    //The maximum amount of nuggets you can have and still be eligible for this situation
    [XmlElement("nuggetMax")]
    public int nuggetMax;

    //The maximum amount of fuel you can have and still be eligible for this situation
    [XmlElement("thunderMax")]
    public float thunderMax;

    //The type of situation this is, for controlling frequency of occurence
    [XmlElement("category")]
    public SituationCategory category;

    //How many versions this situation has in its situation folder. Versions 2 and 3 will be possible to occur.
    [XmlElement("versions")]
    public int variations;

    //Whether this situation is part of a quest
    [XmlElement("isQuest")]
    public bool isQuest;

    //Whether this situation can occur only once during the whole game
    [XmlElement("onlyOnce")]
    public bool onlyOnce;

    //Whether this situation can occur only once per session
    [XmlElement("onlyOnceSession")]
    public bool onlyOncePerSession;

    
    //General requirements
    [XmlArray("requirements")]
    [XmlArrayItem("requirement")]
    public List<SituationRequirement> requirements = new List<SituationRequirement>();

    //Character requirements
    [XmlArray("characterRequirements")]
    [XmlArrayItem("characterRequirement")]
    public List<CharacterRequirement> characterRequirements = new List<CharacterRequirement>();

    //Quest requirements
    [XmlArray("questRequirements")]
    [XmlArrayItem("questRequirement")]
    public List<QuestRequirement> questRequirements = new List<QuestRequirement>();

    //faction requirements
    [XmlArray("factionRequirements")]
    [XmlArrayItem("factionRequirement")]
    public List<FactionRequirement> factionRequirements = new List<FactionRequirement>();

    //Faction effects
    [XmlArray("affectedFactions")]
    [XmlArrayItem("faction")]
    public List<FactionName> affectedFactions = new List<FactionName>();


    //Translations of title
    [XmlArray("translatedTitleStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedTitle = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of description
    [XmlArray("translatedDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };


    #region left
    [XmlElement("leftCharacterGetter")]
    public CharacterGetter leftCharacterGetter;

    //Which ship will the left branch affect
    [XmlElement("leftShip")]
    public ShipSelect leftShip = ShipSelect.NoShip;

    //Title of the left branch. This floats in above the character and buttons
    [XmlArray("leftTitleStrings")]
    [XmlArrayItem("string")]
    public List<string> leftTitle = new List<string>();

    //Description of the left branch
    [XmlArray("leftDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string> leftDescription = new List<string>();

    //Translations of left title
    [XmlArray("translatedLeftTitleStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftTitle = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left description
    [XmlArray("translatedLeftDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left success description
    [XmlArray("translatedLeftSuccessDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftSuccessDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left fail description
    [XmlArray("translatedLeftFailDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftFailDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left success captain death reason
    [XmlArray("translatedLeftSuccessCaptainDeathReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftSuccessCaptainDeathReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left success ship destroyed reason
    [XmlArray("translatedLeftSuccessShipDestroyedReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftSuccessShipDestroyedReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left fail captain death reason
    [XmlArray("translatedLeftFailCaptainDeathReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftFailCaptainDeathReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of left fail ship destroyed reason
    [XmlArray("translatedLeftFailShipDestroyedReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedLeftFailShipDestroyedReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };
    

    //For continuing situations where the price won't change after each click because it is not a single click (Buying cargo bay for 5 nuggets, but paying 1 nugget each week at a time)
    [XmlElement("leftNuggetCostOnlySuccess")]
    public bool leftNuggetCostOnlySuccess = true;
    
    //For continuing situations where the price won't change after each click because it is not a single click (Buying cargo bay for 5 fuel, but paying 1 fuel each week at a time)
    [XmlElement("leftThunderCostOnlySuccess")]
    public bool leftThunderCostOnlySuccess = true;


    //Any immediate effects on the screen
    [XmlElement("leftScreenEffect")]
    public List<ScreenEffects.EffectType> leftScreenEffects = new List<ScreenEffects.EffectType>();

    //The cost of playing this branch in nuggets
    [XmlElement("leftNuggetCost")]
    public int leftNuggetCost;

    //The cost of playing this branch in thunder
    [XmlElement("leftThunderCost")]
    public float leftThunderCost;
    

    //The type of mini game presented in this branch
    [XmlElement("leftDifficulty")]
    public ChoiceDifficulty leftDifficulty;

    //The skills associated with this branch. Their ranks are adjusted based on the ship or crew member's level in those skills.
    [XmlArray("leftSkills")]
    [XmlArrayItem("skill")]
    public List<Skill> leftSkills = new List<Skill>();

    [XmlElement("leftSkillState")]
    public SkillState leftSkillState;


    [XmlElement("leftLightFail")]
    public bool leftLightFail = false;
    [XmlElement("leftToughFail")]
    public bool leftToughFail = false;

    //The text to be shown after completing this branch successfully
    [XmlArray("leftSuccessStrings")]
    [XmlArrayItem("string")]
    public List<string> leftSuccessText = new List<string>();

    //Text shown when the captain dies as a result of a successful choice
    [XmlArray("leftSuccessCaptainDeathReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> leftSuccessCaptainDeathReason = new List<string>();

    //Text shown when the ship is destroyed as a result of a successful choice
    [XmlArray("leftSuccessShipDestroyedReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> leftSuccessShipDestroyedReason = new List<string>();

    //The effects of completing this branch successfully
    [XmlArray("leftSuccessEffects")]
    [XmlArrayItem("effect")]
    public List<EffectSelect> leftSuccessEffects = new List<EffectSelect>();

    //The currency effects of completing this branch successfully
    [XmlArray("leftSuccessCurrencyEffects")]
    [XmlArrayItem("currencyEffect")]
    public List<PotentialCurrencyEffect> leftSuccessCurrencyEffects = new List<PotentialCurrencyEffect>();

    //The character effects of completing this branch successfully
    [XmlArray("leftSuccessCharacterEffects")]
    [XmlArrayItem("characterEffect")]
    public List<PotentialCharacterEffect> leftSuccessCharacterEffects = new List<PotentialCharacterEffect>();

    //Faction effects
    [XmlArray("leftSuccessFactionEffects")]
    [XmlArrayItem("factionEffect")]
    public List<PotentialFactionEffect> leftSuccessFactionEffects = new List<PotentialFactionEffect>();

    //Quest setters
    [XmlArray("leftSuccessQuestSetters")]
    [XmlArrayItem("questSetter")]
    public List<QuestSetter> leftSuccessQuestSetters = new List<QuestSetter>();


    //The text to be shown after failing this branch
    [XmlArray("leftFailStrings")]
    [XmlArrayItem("string")]
    public List<string> leftFailText = new List<string>();

    //Text shown when the captain dies as a result of a failed choice
    [XmlArray("leftFailCaptainDeathReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> leftFailCaptainDeathReason = new List<string>();

    //Text shown when the ship is destroyed as a result of a failed choice
    [XmlArray("leftFailShipDestroyedReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> leftFailShipDestroyedReason = new List<string>();

    //The effects of failing this branch
    [XmlArray("leftFailEffects")]
    [XmlArrayItem("effect")]
    public List<EffectSelect> leftFailEffects = new List<EffectSelect>();

    //The currency effects of failing this branch
    [XmlArray("leftFailCurrencyEffects")]
    [XmlArrayItem("currencyEffect")]
    public List<PotentialCurrencyEffect> leftFailCurrencyEffects = new List<PotentialCurrencyEffect>();

    //The character effects of failing this branch
    [XmlArray("leftFailCharacterEffects")]
    [XmlArrayItem("characterEffect")]
    public List<PotentialCharacterEffect> leftFailCharacterEffects = new List<PotentialCharacterEffect>();

    //Faction effects
    [XmlArray("leftFailFactionEffects")]
    [XmlArrayItem("factionEffect")]
    public List<PotentialFactionEffect> leftFailFactionEffects = new List<PotentialFactionEffect>();

    //Quest setters
    [XmlArray("leftFailQuestSetters")]
    [XmlArrayItem("questSetter")]
    public List<QuestSetter> leftFailQuestSetters = new List<QuestSetter>();


    //Names of successor situations to consider when the choice is made
    [XmlElement("leftSuccessNextSituationName")]
    public string leftSuccessNextSituationName;

    //Names of successor situations to consider when the choice fails
    [XmlElement("leftFailNextSituationName")]
    public string leftFailNextSituationName;

    #endregion

    #region right
    [XmlElement("rightCharacterGetter")]
    public CharacterGetter rightCharacterGetter;

    //Which ship will the right branch affect
    [XmlElement("rightShip")]
    public ShipSelect rightShip = ShipSelect.NoShip;

    //Title of right branch
    [XmlArray("rightTitleStrings")]
    [XmlArrayItem("string")]
    public List<string> rightTitle = new List<string>();

    //Description of right branch
    [XmlArray("rightDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string> rightDescription = new List<string>();

    //Translations of right title
    [XmlArray("translatedRightTitleStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightTitle = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right description
    [XmlArray("translatedRightDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right success description
    [XmlArray("translatedRightSuccessDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightSuccessDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right fail description
    [XmlArray("translatedRightFailDescriptionStrings")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightFailDescription = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right success captain death reason
    [XmlArray("translatedRightSuccessCaptainDeathReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightSuccessCaptainDeathReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right success ship destroyed reason
    [XmlArray("translatedRightSuccessShipDestroyedReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightSuccessShipDestroyedReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right fail captain death reason
    [XmlArray("translatedRightFailCaptainDeathReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightFailCaptainDeathReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };

    //Translations of right fail ship destroyed reason
    [XmlArray("translatedRightFailShipDestroyedReason")]
    [XmlArrayItem("string")]
    public List<string>[] translatedRightFailShipDestroyedReason = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };


    //For continuing situations where the price won't change after each click because it is not a single click (Buying cargo bay for 5 nuggets, but paying 1 nugget each week at a time)
    [XmlElement("rightNuggetCostOnlySuccess")]
    public bool rightNuggetCostOnlySuccess = true;

    //For continuing situations where the price won't change after each click because it is not a single click (Buying cargo bay for 5 fuel, but paying 1 fuel each week at a time)
    [XmlElement("rightThunderCostOnlySuccess")]
    public bool rightThunderCostOnlySuccess = true;


    //Any immediate effects on the screen
    [XmlElement("rightScreenEffect")]
    public List<ScreenEffects.EffectType> rightScreenEffects = new List<ScreenEffects.EffectType>();

    //The cost of playing this branch in nuggets
    [XmlElement("rightNuggetCost")]
    public int rightNuggetCost;

    //The cost of playing this branch in thunder
    [XmlElement("rightThunderCost")]
    public float rightThunderCost;


    //The type of mini game presented in this branch
    [XmlElement("rightDifficulty")]
    public ChoiceDifficulty rightDifficulty;

    //The skills associated with this branch. Their ranks are adjusted based on the ship or crew member's level in those skills.
    [XmlArray("rightSkills")]
    [XmlArrayItem("skill")]
    public List<Skill> rightSkills = new List<Skill>();

    [XmlElement("rightSkillState")]
    public SkillState rightSkillState;


    [XmlElement("rightLightFail")]
    public bool rightLightFail = false;
    [XmlElement("rightToughFail")]
    public bool rightToughFail = false;

    //The text to be shown after completing this branch successfully
    [XmlArray("rightSuccessStrings")]
    [XmlArrayItem("string")]
    public List<string> rightSuccessText = new List<string>();

    //Text shown when the captain dies as a result of a successful choice
    [XmlArray("rightSuccessCaptainDeathReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> rightSuccessCaptainDeathReason = new List<string>();

    //Text shown when the ship is destroyed as a result of a successful choice
    [XmlArray("rightSuccessShipDestroyedReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> rightSuccessShipDestroyedReason = new List<string>();

    //The effects of completing this branch successfully
    [XmlArray("rightSuccessEffects")]
    [XmlArrayItem("effect")]
    public List<EffectSelect> rightSuccessEffects = new List<EffectSelect>();

    //The currency effects of completing this branch successfully
    [XmlArray("rightSuccessCurrencyEffects")]
    [XmlArrayItem("currencyEffect")]
    public List<PotentialCurrencyEffect> rightSuccessCurrencyEffects = new List<PotentialCurrencyEffect>();

    //The character effects of completing this branch successfully
    [XmlArray("rightSuccessCharacterEffects")]
    [XmlArrayItem("characterEffect")]
    public List<PotentialCharacterEffect> rightSuccessCharacterEffects = new List<PotentialCharacterEffect>();

    //Faction effects
    [XmlArray("rightSuccessFactionEffects")]
    [XmlArrayItem("factionEffect")]
    public List<PotentialFactionEffect> rightSuccessFactionEffects = new List<PotentialFactionEffect>();

    //Quest setters
    [XmlArray("rightSuccessQuestSetters")]
    [XmlArrayItem("questSetter")]
    public List<QuestSetter> rightSuccessQuestSetters = new List<QuestSetter>();


    //The text to be shown after failing this branch
    [XmlArray("rightFailStrings")]
    [XmlArrayItem("string")]
    public List<string> rightFailText = new List<string>();

    //Text shown when the captain dies as a result of a failed choice
    [XmlArray("rightFailCaptainDeathReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> rightFailCaptainDeathReason = new List<string>();

    //Text shown when the ship is destroyed as a result of a failed choice
    [XmlArray("rightFailShipDestroyedReasonStrings")]
    [XmlArrayItem("string")]
    public List<string> rightFailShipDestroyedReason = new List<string>();

    //The effects of failing this branch
    [XmlArray("rightFailEffects")]
    [XmlArrayItem("effect")]
    public List<EffectSelect> rightFailEffects = new List<EffectSelect>();

    //The currency effects of failing this branch
    [XmlArray("rightFailCurrencyEffects")]
    [XmlArrayItem("currencyEffect")]
    public List<PotentialCurrencyEffect> rightFailCurrencyEffects = new List<PotentialCurrencyEffect>();

    //The character effects of failing this branch
    [XmlArray("rightFailCharacterEffects")]
    [XmlArrayItem("characterEffect")]
    public List<PotentialCharacterEffect> rightFailCharacterEffects = new List<PotentialCharacterEffect>();

    //Faction effects
    [XmlArray("rightFailFactionEffects")]
    [XmlArrayItem("factionEffect")]
    public List<PotentialFactionEffect> rightFailFactionEffects = new List<PotentialFactionEffect>();

    //Quest setters
    [XmlArray("rightFailQuestSetters")]
    [XmlArrayItem("questSetter")]
    public List<QuestSetter> rightFailQuestSetters = new List<QuestSetter>();


    //Names of successor situations to consider when the choice is made
    [XmlElement("rightSuccessNextSituationName")]
    public string rightSuccessNextSituationName;

    //Names of successor situations to consider when the choice fails
    [XmlElement("rightFailNextSituationName")]
    public string rightFailNextSituationName;

    #endregion

    /// <summary>
    /// This has no Xml attribute, but it is still a public field, so XmlSerializer reads and writes
    /// it under its own field name.
    /// </summary>
    public int canHappenCooldown;

    /// <summary>
    /// XmlSerializer stores enum members by name. Renaming a member breaks existing XML, but adding
    /// members does not. NoShip comes first, so it is also the value of ship when the XML omits it,
    /// since that field has no initializer.
    /// </summary>
    public enum ShipSelect
    {
        NoShip,
        PlayerShip,
        NewRandomShip,
    }

    /// <summary>
    /// Count sits last and is not a real effect. New effects go before it so that Count stays equal
    /// to the number of real members.
    /// </summary>
    public enum EffectSelect
    {
        NoEffect,
        DamagePlayerShip, //For trap situations that substitute themselves in
        DestroyPlayerShip,
        RepairPlayerShip,
        FullRepairPlayerShip, //For messing with the regen biome
        TravelUnlock,
        RateGame,
        Count,
    }

    /// <summary>
    /// NoCategory is first, so a situation whose XML lacks a category ends up with NoCategory.
    /// Count stays last, as in the other enums.
    /// </summary>
    public enum SituationCategory
    {
        NoCategory,
        FollowUp,
        Feeling,
        Opportunity,
        Danger,
        Count,
    }

    /// <summary>
    /// Each member other than NoRequirement and Count is handled in GeneralRequirementsMet. A
    /// member added here without a matching case only produces a warning there and counts as met.
    /// </summary>
    public enum SituationRequirement
    {
        NoRequirement,
        ShipDamaged,
        ShipNotDamaged,
        NoCrew,
        CrewCanJoin,
        SingleCrew,
        OneOrMoreCrew,
        TwoOrMoreCrew,
        FullCrew,
        TravelUnlocked,
        TravelNotUnlocked,
        HasRated,
        HasNotRated,
        CrewJoinCooledDown,
        HasTravelled,
        HasNotTravelled,
        Count,
    }

    /// <summary>
    /// All conditions must hold, and the first failing one returns false, so later checks never
    /// run. The checks on plain fields come before the list-based ones. Minimums are inclusive:
    /// holding exactly the required amount passes. Maximums are inclusive too: holding exactly
    /// nuggetMax or thunderMax still passes.
    /// </summary>
    public bool RequirementsMet(PlayerState state)
    {
        // With choicesNeeded 3, the situation becomes eligible once totalSituationCount reaches 3.
        if (state.tracker.totalSituationCount < choicesNeeded)
            return false;

        // This reads the static SaveData.GamesPlayed, not the passed-in state, so the result
        // depends on saved progress across playthroughs.
        if (SaveData.GamesPlayed < gamesNeeded)
            return false;

        // Any positive cooldown blocks the situation outright. Zero or a negative value lets it
        // through.
        if (canHappenCooldown > 0)
            return false;

        // The nugget minimum is compared after MessageConverter.ReduceCostBySkills adjusts it with
        // the two flags and state.skillMod. The raw nuggetRequirement is never compared directly.
        if (MessageConverter.ReduceCostBySkills(nuggetRequirement, adjustNuggetReqByBusiness, adjustNuggetReqByDiplomacy, state.skillMod) > state.nuggets)
            return false;

        if (thunderRequirement > state.fuel)
            return false;

        // nuggetMax is only read when nuggetMaxCheck is set. This way the default of 0 does not
        // exclude every player who has nuggets.
        if (nuggetMaxCheck && nuggetMax < state.nuggets)
            return false;

        // thunderMax is only read when thunderMaxCheck is set, for the same reason as nuggetMax.
        if (thunderMaxCheck && thunderMax < state.fuel)
            return false;

        if (!GeneralRequirementsMet(state))
            return false;

        if (!CharacterRequirementsMet(state))
            return false;

        if (!FactionRequirementsMet())
            return false;

        if (!QuestRequirementsMet())
            return false;

        return true;
    }

    /// <summary>
    /// Every listed requirement must hold, so the list works as an AND. An empty list returns true,
    /// and repeating a requirement only repeats the same check.
    /// </summary>
    private bool GeneralRequirementsMet(PlayerState state)
    {
        for (int i = 0; i < requirements.Count; i++)
        {
            switch (requirements[i])
            {
                case SituationRequirement.NoCrew:
                    //If player has crew
                    if (state.crew.Count > 0)
                        return false;
                    break;
                // Both conditions are needed here: a full crew fails, and so does a crew-join
                // cooldown that has not finished. CrewJoinCooledDown below checks only the second
                // of these.
                case SituationRequirement.CrewCanJoin:
                    //If crew is full or crew join is cooling down
                    if (state.CrewFull || !state.IsCrewJoinCooledDown)
                        return false;
                    break;
                case SituationRequirement.SingleCrew:
                    //If player doesn't have exactly 1 crew
                    if (state.crew.Count != 1)
                        return false;
                    break;
                case SituationRequirement.OneOrMoreCrew:
                    //If player doesn't have any crew
                    if (state.crew.Count < 1)
                        return false;
                    break;
                case SituationRequirement.TwoOrMoreCrew:
                    //If player has fewer than 2 crew
                    if (state.crew.Count < 2)
                        return false;
                    break;
                case SituationRequirement.FullCrew:
                    //If player doesn't have full crew
                    if (!state.CrewFull)
                        return false;
                    break;
                // Any condition other than Good counts as damaged, so ShipDamaged and
                // ShipNotDamaged always give opposite results for the same ship.
                case SituationRequirement.ShipDamaged:
                    //If player doesn't have damaged ship
                    if (state.ship.GetCondition() == Ship.Condition.Good)
                        return false;
                    break;
                case SituationRequirement.ShipNotDamaged:
                    //Not if ship is damaged
                    if (state.ship.GetCondition() != Ship.Condition.Good)
                        return false;
                    break;
                // Requiring that travel is unlocked keeps story situations available after travel
                // is discovered.
                case SituationRequirement.TravelUnlocked:
                    //To prevent story elements from going away after discovering travel
                    if (!state.TravelDiscovered)
                        return false;
                    break;
                // Requiring that travel is not unlocked keeps travel-offer situations from coming
                // back once the player has it.
                case SituationRequirement.TravelNotUnlocked:
                    //To prevent players from accidentally unlocking travel again after deciding not to
                    if (state.TravelDiscovered)
                        return false;
                    break;
                case SituationRequirement.HasRated:
                    // The rated flag comes from the global SaveData.data, not from the player
                    // state, so it holds across games rather than per session.
                    if (!SaveData.data.hasRated)
                        return false;
                    break;
                case SituationRequirement.HasNotRated:
                    if (SaveData.data.hasRated)
                        return false;
                    break;
                // This only checks the cooldown. Unlike CrewCanJoin, it ignores whether the crew
                // is full.
                case SituationRequirement.CrewJoinCooledDown:
                    if (!state.IsCrewJoinCooledDown)
                        return false;
                    break;

                // HasTravelled and HasNotTravelled read state.HasTravelled. TravelUnlocked and
                // TravelNotUnlocked read state.TravelDiscovered, which is a separate flag.
                case SituationRequirement.HasTravelled:
                    if (!state.HasTravelled)
                        return false;
                    break;
                case SituationRequirement.HasNotTravelled:
                    if (state.HasTravelled)
                        return false;
                    break;
                // NoRequirement, Count and any value without a case end up here. They log a
                // warning but do not block the situation, so an unhandled requirement behaves as
                // met.
                default:
                    Debug.LogWarningFormat("Situation requirement '{0}' not implemented.", requirements[i]);
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// qm is only used inside the loop. An empty questRequirements list therefore returns true even
    /// when QuestManager.instance is unset.
    /// </summary>
    private bool QuestRequirementsMet()
    {
        QuestManager qm = QuestManager.instance;
        for (int i = 0; i < questRequirements.Count; i++)
        {
            QuestRequirement requirt = questRequirements[i];
            bool requirementMet = qm.RequirementIsMet(requirt);
            if (!requirementMet)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Faction requirements get no player state. Each one decides from its own data through
    /// RequirementMet, and the first failure stops the loop.
    /// </summary>
    private bool FactionRequirementsMet()
    {
        for (int i = 0; i < factionRequirements.Count; i++)
        {
            FactionRequirement requirt = factionRequirements[i];
            if (!requirt.RequirementMet())
                return false;
        }

        return true;
    }

    //Returns false if any character requirement is not met
    private bool CharacterRequirementsMet(PlayerState playerState)
    {
        // Each requirement is checked against the passed-in player state, and the loop stops at
        // the first failure.
        for (int i = 0; i < characterRequirements.Count; i++)
        {
            CharacterRequirement requirt = characterRequirements[i];
            if (!requirt.RequirementMet(playerState))
                return false;
        }

        return true;
    }

    /// <summary>
    /// After this runs, every translated title, description, success/fail and
    /// death/destroyed-reason array has exactly languageCount slots. Any array whose length
    /// differed may now hold null slots. Each field is reassigned because the helper may return a
    /// new array. A translated field added later has to be added here too, or it keeps its default
    /// three slots.
    /// </summary>
    public void ValidateTranslationLists(int languageCount)
    {
        //Validate lists and resize them to the language count
        translatedTitle = ValidateAndFixTranslationList(translatedTitle, languageCount);
        // The remaining translated arrays go through the same resize. The order of these calls
        // does not matter, since each one touches only its own field.
        translatedDescription = ValidateAndFixTranslationList(translatedDescription, languageCount);
        translatedLeftTitle = ValidateAndFixTranslationList(translatedLeftTitle, languageCount);
        translatedLeftDescription = ValidateAndFixTranslationList(translatedLeftDescription, languageCount);
        translatedLeftSuccessDescription = ValidateAndFixTranslationList(translatedLeftSuccessDescription, languageCount);
        translatedLeftFailDescription = ValidateAndFixTranslationList(translatedLeftFailDescription, languageCount);
        translatedRightTitle = ValidateAndFixTranslationList(translatedRightTitle, languageCount);
        translatedRightDescription = ValidateAndFixTranslationList(translatedRightDescription, languageCount);
        translatedRightSuccessDescription = ValidateAndFixTranslationList(translatedRightSuccessDescription, languageCount);
        translatedRightFailDescription = ValidateAndFixTranslationList(translatedRightFailDescription, languageCount);

        // The captain-death reason arrays for both branches and both outcomes.
        translatedLeftSuccessCaptainDeathReason = ValidateAndFixTranslationList(translatedLeftSuccessCaptainDeathReason, languageCount);
        translatedLeftFailCaptainDeathReason = ValidateAndFixTranslationList(translatedLeftFailCaptainDeathReason, languageCount);
        translatedRightSuccessCaptainDeathReason = ValidateAndFixTranslationList(translatedRightSuccessCaptainDeathReason, languageCount);
        translatedRightFailCaptainDeathReason = ValidateAndFixTranslationList(translatedRightFailCaptainDeathReason, languageCount);

        // The ship-destroyed reason arrays for both branches and both outcomes.
        translatedLeftSuccessShipDestroyedReason = ValidateAndFixTranslationList(translatedLeftSuccessShipDestroyedReason, languageCount);
        translatedLeftFailShipDestroyedReason = ValidateAndFixTranslationList(translatedLeftFailShipDestroyedReason, languageCount);
        translatedRightSuccessShipDestroyedReason = ValidateAndFixTranslationList(translatedRightSuccessShipDestroyedReason, languageCount);
        translatedRightFailShipDestroyedReason = ValidateAndFixTranslationList(translatedRightFailShipDestroyedReason, languageCount);
}

/// <summary>
/// Resizes a translation array to exactly languageCount slots. If the length already matches, the
/// same array instance comes back untouched. Otherwise a new array is built: slots that existed
/// before keep their old list, and slots past the old length stay null rather than getting an empty
/// list. For example, an old length of 3 with languageCount 5 gives slots 0 to 2 copied and slots 3
/// and 4 null. With languageCount 2, slot 2 is dropped. A null array throws at the Length check,
/// and a negative languageCount throws when the array is created.
/// </summary>
private List<string>[] ValidateAndFixTranslationList(List<string>[] translationList, int languageCount)
    {
        // When the length already matches, nothing is copied and existing null slots are left as
        // they are.
        if (translationList.Length == languageCount)
            return translationList;

        // New slots start as null.
        List<string>[] validatedList = new List<string>[languageCount];
        if (translationList.Length > 0)
        {
            //Use old list
            for (int i = 0; i < translationList.Length && i < languageCount; i++)
            {
                // This copies the list reference, not its contents, so the old and new arrays
                // share the same list objects.
                validatedList[i] = translationList[i];
            }
        }

        return validatedList;
    }
}
