/*
 * Holds game-tuning numbers edited in the Unity inspector and publishes them through one static
 * field so other code can read them without a scene reference. Awake copies the serialized
 * BalanceValues object into the static field, so code reading Balance.values before any Balance
 * component has awoken sees null. Because BalanceValues is a class, the static field and the
 * component share one object, and inspector edits made while playing show up at once. With several
 * Balance components, whichever ran SetValues last decides the shared values.
 */
using System.Collections.Generic;
using UnityEngine;

public class Balance : MonoBehaviour
{
    /// <summary>
    /// Global access point for every tuning value; null until SetValues has run on some Balance
    /// instance.
    /// </summary>
    public static BalanceValues values;
    [SerializeField]
    private BalanceValues balanceValues = new BalanceValues();

    private void Awake()
    {
        SetValues();
    }

    /// <summary>
    /// Public so the shared values can be re-pointed at this component's instance again after
    /// another Balance component has replaced them.
    /// </summary>
    public void SetValues()
    {
        // Assigns the reference, not a copy, so both fields name the same object.
        values = balanceValues;
    }

    /// <summary>
    /// Serializable so Unity can show and save its fields inside the Balance component.
    /// </summary>
    [System.Serializable]
    public class BalanceValues
    {
        [Header("Currency Amounts")]
        public MinMaxInt nuggetAmountSmall;
        public MinMaxInt nuggetAmountMedium;
        public MinMaxInt nuggetAmountBig;

        [Space(10)]
        public MinMaxFloat fuelAmountSmall;
        public MinMaxFloat fuelAmountMedium;
        public MinMaxFloat fuelAmountBig;

        [Header("Situations")]
        [Tooltip("The number of situations that needs to pass before a situation can happen again")]
        public int situationCooldown;
        [Tooltip("The number of situations that needs to pass before giving the player a chance at getting a starmap (Don't fire if player has Starmap)")]
        public int forceStarmapCount;
        [Tooltip("Get StarMapSituationNames (Only in Balderossa)")]
        public string[] starmapSituationNames;
        [Tooltip("The number of situations that needs to pass between crew join situations can happen")]
        public int crewJoinCooldown;

        /// <summary>
        /// Defaults apply only to new components; values saved in a scene or prefab override them.
        /// </summary>
        [Header("Situation possibilities")]
        public float generalMessageChance = 0.1f;
        public MinMaxInt generalMessageCooldown = new MinMaxInt(5, 10);

        [Header("Situation success chances")]
        public float extremelyEasySuccessChance = 0.95f;
        public float veryEasySuccessChance = 0.85f;
        public float easySuccessChance = 0.75f;
        public float normalSuccessChance = 0.5f;
        public float hardSuccessChance = 0.25f;
        public float veryHardSuccessChance = 0.15f;
        public float extremelyHardSuccessChance = 0.05f;

        [Header("Success chance thresholds")]
        public float veryLikelySuccess = 0.75f;
        public float veryLikelyFailure = 0.25f;

        [Space(10)]
        [Tooltip("Determines how success chances are modified by skills. (+1 = multiplies success chance by 1 + value")]
        public float skillModification = 0.3f;

        [Space(10)]
        [Header("Currency Skill Effect")]
        public float maxCostEffectBySkills = 0.5f;

        [Header("Travel")]
        public int travelCooldown = 5;
        public int travelCooldownAtReset = 7;
        public MinMaxInt wormHoleThreshold = new MinMaxInt(6,20);
        public float stormProbability = 0.1f;
        /// <summary>
        /// Initialised to an empty list so code reading it before the inspector fills it does not
        /// meet null.
        /// </summary>
        public List<Sector> sectorsAvailableInFree = new List<Sector>();

        [Header("More")]
        [Tooltip("The chance that the captin is hit by an attack when looking for best target and crew count is 1 or more (0.0 = 0%, 1.0 = 100%)")]
        public float captainIsBestTargetPercent = 0.1f;
        public float fuelWarningPercent = 0.2f;

        [Header("Free Version Blocks")]
        [Tooltip("At what interval is a character created with a trait that is blocked? This check happens at every character creation, captain & potential crew. (1 = every one, 2 = every other, 3 = every third)")]
        public int characterBlockInterval = 4;
        [Tooltip("At what interval is one of the ships blocked at adventure start? (1 = every one, 2 = every other, 3 = every third)")]
        public int shipBlockInterval = 2;
        /// <summary>
        /// Both block lists start empty, so nothing is blocked until entries are added in the
        /// inspector.
        /// </summary>
        public List<CharacterTrait.Type> blockedCharacterTraits = new List<CharacterTrait.Type>();
        public List<Ship.Model> blockedShipModels = new List<Ship.Model>();

        [Header("Characters")]
        public int knownCrewAge = 10;
        public int veteranCrewAge = 30;

        [Header("Reputation")]
        public int factionsKnownForMediumRep = 3;
        public int factionsKnownForHighRep = 5;

        [Header("Wounds")]
        [Range(0f, 1f), Tooltip("How much damage does a minor wound deal (base)?")]
        public float minorWoundDamage = 0.2f;
        [Range(0f, 1f), Tooltip("How much damage does a severe wound deal (base)?")]
        public float severeWoundDamage = 0.4f;
        [Range(0f, 1f), Tooltip("How much damage does an extreme wound deal (base)?")]
        public float extremeWoundDamage = 0.6f;
        [Range(0f, 1f), Tooltip("How much extra damage is dealt for each wound already present?")]
        public float extraDamagePerAilment = 0.1f;
        [Range(0f, 1f), Tooltip("How much extra damage is dealt for each negative vigor stat?")]
        public float extraDamagePerVigor = 0.1f;
        /// <summary>
        /// Plain int with no Range attribute, so the inspector accepts any value, zero and
        /// negatives included.
        /// </summary>
        [Tooltip("What is the maximum amount of ailments a character can have before they instantly die?")]
        public int maxAilments = 6;

        [Header("Game Over Tracker")]
        [Tooltip("Sectors visited for having \"travelled some\"")]
        public int sectorsVisitedForConsideredSomeTravel = 3;
        [Tooltip("Below what amount of choices / ecountered situations is it considered a short journey?")]
        public int shortJourneySitCount = 30;
        [Tooltip("How many choices / ecountered situations are required for it to be considered a long journey?")]
        public int longJourneySitCount = 60;
    }
}
