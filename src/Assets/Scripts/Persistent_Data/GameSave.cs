/*
 * Converts live adventure effects, characters and factions into serializable snapshot objects and
 * rebuilds them again when a save is loaded. Each snapshot class pairs a static Set, which reads a
 * live object into plain fields, with a Dump or DumpTo that turns those fields back into game
 * objects. Characters and ships named by an effect are stored as a selection relative to the
 * player state, and a full copy is kept only when no selection matches. Factions are stored by
 * name and looked up through the FactionManager during Dump. Dump therefore resolves references
 * against whatever the player state and faction manager hold when it is called, so those need to
 * be restored before effects are rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace GameSave
{
    #region Effects

    /// <summary>
    /// A single snapshot type covers every effect kind: it carries the union of all the fields any
    /// effect needs, and only the fields belonging to the stored type are filled in and read back.
    /// </summary>
    [Serializable]
    public class AdventureEffectSnapshot
    {
        /// <summary>
        /// Chooses which of the fields below are meaningful; Dump switches on it to pick both the
        /// effect class to construct and the fields to pass.
        /// </summary>
        AdventureEffectType type;

        // effects data
        int intAmount;
        /// <summary>
        /// intAmount is reused across effect kinds: nugget amount, standing score, number of
        /// standing levels and faction health change. floatAmount is used only by FuelChange.
        /// </summary>
        float floatAmount;
        /// <summary>
        /// Shared by NuggetChange and FuelChange and passed back unchanged to their constructors.
        /// </summary>
        bool isBonus;

        // set captain crew/ set ship ship
        CharacterSelect characterSelect;
        /// <summary>
        /// Filled only when characterSelect is None; otherwise it stays null and the character is
        /// found again through the player state on load.
        /// </summary>
        CharacterSnapshot newCharacter;
        /// <summary>
        /// Same scheme as the character pair: newShip holds a full copy only when shipSelect is
        /// None.
        /// </summary>
        ShipSelect shipSelect;
        ShipSnapshot newShip;

        // repair part, for saving
        Ship.ShipPart selectedPart;

        // wormhole sectors and thunder storms need a sector
        Sector selectedSector;
        /// <summary>
        /// These two flags are recorded and restored only for SectorChange, alongside
        /// selectedSector.
        /// </summary>
        bool thunderStormAlongPath;
        bool isWormHole;

        // custom event messages needs a faction
        // warring faction makes a quest, requires a faction
        FactionName faction;
        /// <summary>
        /// Direction flag for FactionStandingScore and FactionStandingLevelModify; the amount
        /// itself sits in intAmount.
        /// </summary>
        bool positive;

        // faction standing
        Faction.StandingLevel standingLevel;

        // the ailment category, start at blunt category because when it's set to a blunt type via their category then that's more intuitive than starting with
        // body, but electric or robo ails is pretty rare
        Ailment.AilmentCategory ailmentCategory = Ailment.AilmentCategory.BluntRandom;

        /// <summary>
        /// Reads a live effect into a new snapshot. It records the effect type, then casts the
        /// effect to its concrete class and copies only the data that type needs. Character and
        /// ship references go through SnapshotUtilities. Effects that need no data store nothing
        /// beyond their type. The factionManager parameter is not read here.
        /// </summary>
        public static AdventureEffectSnapshot Set(AdventureEffect effect, PlayerState playerState, FactionManager factionManager)
        {
            AdventureEffectSnapshot snapshot = new AdventureEffectSnapshot();

            // The type is written before the switch, so a snapshot of an unrecognised type still
            // carries it and Dump can log it.
            snapshot.type = effect.GetEffectType();

            switch (snapshot.type)
            {
                case AdventureEffectType.SetCaptain:

                    // The `as` cast relies on GetEffectType matching the concrete class; a
                    // mismatch yields null, and reading .character on the next line would throw.
                    var effectCaptain = effect as AdventureEffects.AdventureEffectSetCaptain;
                    // For example, if the effect's character is one the player state can select,
                    // characterSelect gets that value and newCharacter becomes null. If it does
                    // not, the result is None and the character is copied in full.
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectCaptain.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectCaptain.character) : null;

                    break;

                case AdventureEffectType.SetShip:

                    var effectShip = effect as AdventureEffects.AdventureEffectSetShip;
                    snapshot.shipSelect = SnapshotUtilities.GetShipSelection(effectShip.ship, playerState);
                    snapshot.newShip = snapshot.shipSelect == ShipSelect.None ? ShipSnapshot.Set(effectShip.ship) : null;

                    break;

                case AdventureEffectType.NuggetChange:

                    var effectNugget = effect as AdventureEffects.AdventureEffectNuggetChange;
                    snapshot.intAmount = effectNugget.amount;
                    snapshot.isBonus = effectNugget.isBonus;

                    break;

                case AdventureEffectType.FuelChange:

                    var effectFuel = effect as AdventureEffects.AdventureEffectFuelChange;
                    snapshot.floatAmount = effectFuel.amount;
                    snapshot.isBonus = effectFuel.isBonus;

                    break;

                case AdventureEffectType.ApplyWound:

                    var effectWound = effect as AdventureEffects.AdventureEffectApplyWound;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectWound.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectWound.character) : null;
                    // ApplyWound is the only character effect that also keeps its ailment
                    // category, which Dump passes back to the constructor.
                    snapshot.ailmentCategory = effectWound.ailmentCategory;

                    break;

                case AdventureEffectType.HealWound:

                    var effectHeal = effect as AdventureEffects.AdventureEffectHealWound;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectHeal.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectHeal.character) : null;
                    break;

                case AdventureEffectType.AddCrew:

                    var effectAddCrew = effect as AdventureEffects.AdventureEffectAddCrew;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectAddCrew.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectAddCrew.character) : null;
                    break;

                case AdventureEffectType.CharacterDeath:

                    var effectDeath = effect as AdventureEffects.AdventureEffectCharacterDeath;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectDeath.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectDeath.character) : null;

                    break;

                case AdventureEffectType.CrewLeaves:

                    var effectLeave = effect as AdventureEffects.AdventureEffectCrewLeaves;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectLeave.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectLeave.character) : null;
                    break;

                case AdventureEffectType.CrewLayedOff:

                    var effectLayOff = effect as AdventureEffects.AdventureEffectCrewLayedOff;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectLayOff.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectLayOff.character) : null;
                    break;

                // all the effects below will have issues, but ship damage will have the biggest issues, and the safest thing to do is just damage the system completely

                case AdventureEffectType.ShipDamaged:

                    var effectShipDamage = effect as AdventureEffects.AdventureEffectShipDamaged;
                    snapshot.shipSelect = SnapshotUtilities.GetShipSelection(effectShipDamage.ship, playerState);
                    snapshot.newShip = snapshot.shipSelect == ShipSelect.None ? ShipSnapshot.Set(effectShipDamage.ship) : null;
                    break;

                case AdventureEffectType.ShipDestroyed:

                    var effectShipDestroyed = effect as AdventureEffects.AdventureEffectShipDestroyed;
                    snapshot.shipSelect = SnapshotUtilities.GetShipSelection(effectShipDestroyed.ship, playerState);
                    snapshot.newShip = snapshot.shipSelect == ShipSelect.None ? ShipSnapshot.Set(effectShipDestroyed.ship) : null;
                    break;

                case AdventureEffectType.ShipRepaired:

                    var effectShipRepaired = effect as AdventureEffects.AdventureEffectShipRepaired;
                    snapshot.shipSelect = SnapshotUtilities.GetShipSelection(effectShipRepaired.ship, playerState);
                    snapshot.newShip = snapshot.shipSelect == ShipSelect.None ? ShipSnapshot.Set(effectShipRepaired.ship) : null;
                    // ShipRepaired is the only case in this method that copies selectedPart from
                    // the effect.
                    snapshot.selectedPart = effectShipRepaired.selectedPart;

                    break;

                case AdventureEffectType.ShipFullyRepaired:

                    var effectShipFixed = effect as AdventureEffects.AdventureEffectShipFullyRepaired;
                    snapshot.shipSelect = SnapshotUtilities.GetShipSelection(effectShipFixed.ship, playerState);
                    snapshot.newShip = snapshot.shipSelect == ShipSelect.None ? ShipSnapshot.Set(effectShipFixed.ship) : null;
                    break;

                case AdventureEffectType.SectorChange:

                    var effectSector = effect as AdventureEffects.AdventureEffectTravelToSector;
                    snapshot.selectedSector = effectSector.selectedSector;
                    snapshot.thunderStormAlongPath = effectSector.thunderStormAlongPath;
                    snapshot.isWormHole = effectSector.isWormHole;

                    break;

                case AdventureEffectType.FactionFound:

                    var effectFaction = effect as AdventureEffects.AdventureEffectFoundFaction;
                    // Only the faction's name is stored, not the live Faction object; Dump
                    // resolves it again with GetFactionByName.
                    snapshot.faction = effectFaction.faction.factionName;

                    break;

                case AdventureEffectType.FactionStandingScore:

                    var effectFactionStanding = effect as AdventureEffects.AdventureEffectFactionStandingScore;
                    snapshot.faction = effectFactionStanding.faction.factionName;
                    snapshot.positive = effectFactionStanding.positive;
                    // Here intAmount is the standing score, with positive giving its direction.
                    snapshot.intAmount = effectFactionStanding.score;

                    break;

                case AdventureEffectType.FactionStandingLevelModify:

                    var effectFactionLevel = effect as AdventureEffects.AdventureEffectFactionStandingModifyLevel;
                    snapshot.faction = effectFactionLevel.faction.factionName;
                    snapshot.positive = effectFactionLevel.positive;
                    // Here intAmount is the number of standing levels to move.
                    snapshot.intAmount = effectFactionLevel.levels;

                    break;

                case AdventureEffectType.FactionStandingLevelSet:

                    var effectFactionSetLevel = effect as AdventureEffects.AdventureEffectFactionStandingSetLevel;
                    snapshot.faction = effectFactionSetLevel.faction.factionName;
                    // The target level goes into standingLevel rather than intAmount.
                    snapshot.standingLevel = effectFactionSetLevel.level;

                    break;

                case AdventureEffectType.FactionHealthChange:

                    var effectFactionHealth = effect as AdventureEffects.AdventureEffectFactionHealthChange;
                    snapshot.faction = effectFactionHealth.faction.factionName;
                    // Here intAmount is the faction's health change.
                    snapshot.intAmount = effectFactionHealth.healthChange;

                    break;

                case AdventureEffectType.FactionDeath:

                    var effectFactionDeath = effect as AdventureEffects.AdventureEffectFactionDeath;
                    snapshot.faction = effectFactionDeath.faction.factionName;

                    break;

                case AdventureEffectType.CrewImproveMood:

                    var effectImproveMood = effect as AdventureEffects.AdventureEffectCrewImproveMood;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectImproveMood.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectImproveMood.character) : null;

                    break;

                case AdventureEffectType.CrewWorsenMood:

                    var effectWorsenMood = effect as AdventureEffects.AdventureEffectCrewWorsenMood;
                    snapshot.characterSelect = SnapshotUtilities.GetCharacterSelection(effectWorsenMood.character, playerState);
                    snapshot.newCharacter = snapshot.characterSelect == CharacterSelect.None ? CharacterSnapshot.Set(effectWorsenMood.character) : null;

                    break;

                // when these are hit, it's too late, so do nothing

                case AdventureEffectType.NoFuel:
                    // NoFuel, TravelEnable, QuestChanged and RateGame keep only their type; Dump
                    // rebuilds them with parameterless constructors.
                    break;

                case AdventureEffectType.TravelEnable:
                    break;

                case AdventureEffectType.QuestChanged:
                    break;

                case AdventureEffectType.RateGame:
                    break;

                case AdventureEffectType.Count:
                // Count and any value not listed land here: an error is logged, and the snapshot
                // is still returned with only its type set.
                default:
                    Debug.LogErrorFormat("Adventure effect has bad type: {0}", snapshot.type);
                    break;
            }

            // The snapshot is returned in every case, including the error case.
            return snapshot;
        }

        /// <summary>
        /// Rebuilds a live effect from the stored fields. Characters and ships are resolved through
        /// SnapshotUtilities against the given player state, and factions by name through the
        /// faction manager. For Count, and for any type without a case, it returns null.
        /// </summary>
        public AdventureEffect Dump(PlayerState playerState, FactionManager factionManager)
        {
            switch (type)
            {
                case AdventureEffectType.SetCaptain:
                    // GetCharacterFromSnapshot takes the pair stored by Set: a selection to look
                    // up in playerState, or the full newCharacter copy when the selection is None.
                    return new AdventureEffects.AdventureEffectSetCaptain(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.SetShip:
                    return new AdventureEffects.AdventureEffectSetShip(SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState));

                case AdventureEffectType.NuggetChange:

                    return new AdventureEffects.AdventureEffectNuggetChange(intAmount, isBonus);

                case AdventureEffectType.FuelChange:

                    return new AdventureEffects.AdventureEffectFuelChange(floatAmount, isBonus);

                case AdventureEffectType.ApplyWound:
                    return new AdventureEffects.AdventureEffectApplyWound(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState), ailmentCategory);

                case AdventureEffectType.HealWound:
                    return new AdventureEffects.AdventureEffectHealWound(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.AddCrew:
                    return new AdventureEffects.AdventureEffectAddCrew(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.CharacterDeath:
                    return new AdventureEffects.AdventureEffectCharacterDeath(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.CrewLeaves:
                    return new AdventureEffects.AdventureEffectCrewLeaves(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.CrewLayedOff:
                    return new AdventureEffects.AdventureEffectCrewLayedOff(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                // all the effects below will have issues, but ship damage will have the biggest issues, and the safest thing to do is just damage the system completely

                case AdventureEffectType.ShipDamaged:
                    // The ship part is applied with SetShipPart after construction rather than
                    // through the constructor.
                    var effectShipDamaged = new AdventureEffects.AdventureEffectShipDamaged(SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState));
                    effectShipDamaged.SetShipPart(selectedPart);
                    return effectShipDamaged;

                case AdventureEffectType.ShipDestroyed:
                    return new AdventureEffects.AdventureEffectShipDestroyed(SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState));

                case AdventureEffectType.ShipRepaired:
                    // ShipRepaired gets its part in the same way as ShipDamaged, from the stored
                    // selectedPart.
                    var effectShipFixed = new AdventureEffects.AdventureEffectShipRepaired(SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState));
                    effectShipFixed.SetShipPart(selectedPart);
                    return effectShipFixed;

                case AdventureEffectType.ShipFullyRepaired:
                    return new AdventureEffects.AdventureEffectShipFullyRepaired(SnapshotUtilities.GetShipFromSnapshot(shipSelect, newShip, playerState));

                case AdventureEffectType.NoFuel:
                    // These effects carry no stored data, so they are rebuilt from their type
                    // alone.
                    return new AdventureEffects.AdventureEffectNoFuel();

                case AdventureEffectType.SectorChange:
                    // The sector and the two travel flags are passed back in the same order they
                    // were read.
                    return new AdventureEffects.AdventureEffectTravelToSector(selectedSector, thunderStormAlongPath, isWormHole);

                case AdventureEffectType.TravelEnable:
                    return new AdventureEffects.AdventureEffectTravelActivated();

                case AdventureEffectType.QuestChanged:
                    return new AdventureEffects.AdventureEffectQuestChanged();

                case AdventureEffectType.FactionFound:
                    // Each faction case resolves the stored FactionName through factionManager
                    // when Dump is called, so the result depends on the manager's current
                    // factions.
                    return new AdventureEffects.AdventureEffectFoundFaction(factionManager.GetFactionByName(faction));

                case AdventureEffectType.FactionStandingScore:
                    return new AdventureEffects.AdventureEffectFactionStandingScore(factionManager.GetFactionByName(faction), positive, intAmount);

                case AdventureEffectType.FactionStandingLevelModify:
                    return new AdventureEffects.AdventureEffectFactionStandingModifyLevel(factionManager.GetFactionByName(faction), positive, intAmount);

                case AdventureEffectType.FactionStandingLevelSet:
                    return new AdventureEffects.AdventureEffectFactionStandingSetLevel(factionManager.GetFactionByName(faction), standingLevel);

                case AdventureEffectType.FactionHealthChange:
                    return new AdventureEffects.AdventureEffectFactionHealthChange(factionManager.GetFactionByName(faction), intAmount);

                case AdventureEffectType.FactionDeath:
                    return new AdventureEffects.AdventureEffectFactionDeath(factionManager.GetFactionByName(faction));

                case AdventureEffectType.CrewImproveMood:
                    return new AdventureEffects.AdventureEffectCrewImproveMood(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.CrewWorsenMood:
                    return new AdventureEffects.AdventureEffectCrewWorsenMood(SnapshotUtilities.GetCharacterFromSnapshot(characterSelect, newCharacter, playerState));

                case AdventureEffectType.RateGame:
                    return new AdventureEffects.AdventureEffectRateGame();

                // Only Count logs an error; other unlisted values leave the switch silently, and
                // both paths reach the null return below.
                case AdventureEffectType.Count:

                    Debug.LogErrorFormat("Adventure effect has bad type: {0}", type);
                    break;
            }

            // Callers receive null for Count and for any unmatched type.
            return null;
        }

    }

    #endregion

    #region Characters

    /// <summary>
    /// Stores a character as plain serializable data: its type, gender, name, mood, traits, two
    /// visual sets, heal count, ailments and health.
    /// </summary>
    [Serializable]
    public class CharacterSnapshot
    {
        // this is all visual data, huzzah
        [Serializable]
        public class CharacterVisualSnapshot
        {
            /// <summary>
            /// Every visual choice is kept as an int index, so restoring one reproduces the same
            /// look only if the indexed lists are unchanged.
            /// </summary>
            public int skinColorIndex, hairColorIndex, clothesTintIndex;
            public int faceIndex, eyesIndex, noseIndex, mouthIndex, hairIndex, neckIndex;
            public int armLeftIndex, armRightIndex, beltIndex, bootsIndex, accessory1Index, accessory2Index;

            /// <summary>
            /// Copies all fifteen indices from a live Visual into a new snapshot; Dump below copies
            /// them back one to one.
            /// </summary>
            public static CharacterVisualSnapshot Set(Character.Visual visual)
            {
                CharacterVisualSnapshot snap = new CharacterVisualSnapshot();

                snap.skinColorIndex = visual.skinColorIndex;
                snap.hairColorIndex = visual.hairColorIndex;
                snap.clothesTintIndex = visual.clothesTintIndex;

                snap.faceIndex = visual.faceIndex;
                snap.eyesIndex = visual.eyesIndex;
                snap.noseIndex = visual.noseIndex;
                snap.mouthIndex = visual.mouthIndex;
                snap.hairIndex = visual.hairIndex;
                snap.neckIndex = visual.neckIndex;

                snap.armLeftIndex = visual.armLeftIndex;
                snap.armRightIndex = visual.armRightIndex;
                snap.beltIndex = visual.beltIndex;
                snap.bootsIndex = visual.bootsIndex;
                snap.accessory1Index = visual.accessory1Index;
                snap.accessory2Index = visual.accessory2Index;

                return snap;
            }

            public Character.Visual Dump()
            {
                // A fresh Visual is built with the argument false, and then every index is
                // overwritten from the snapshot.
                Character.Visual visual = new Character.Visual(false);

                visual.skinColorIndex = skinColorIndex;
                visual.hairColorIndex = hairColorIndex;
                visual.clothesTintIndex = clothesTintIndex;

                visual.faceIndex = faceIndex;
                visual.eyesIndex = eyesIndex;
                visual.noseIndex = noseIndex;
                visual.mouthIndex = mouthIndex;
                visual.hairIndex = hairIndex;
                visual.neckIndex = neckIndex;

                visual.armLeftIndex = armLeftIndex;
                visual.armRightIndex = armRightIndex;
                visual.beltIndex = beltIndex;
                visual.bootsIndex = bootsIndex;
                visual.accessory1Index = accessory1Index;
                visual.accessory2Index = accessory2Index;
                
                    return visual;
            }
        }

        /// <summary>
        /// Set always fills both fields, and Dump calls Dump on both of them.
        /// </summary>
        public CharacterVisualSnapshot visual, specialVisual;   // visual data, this is for completely custom characters, whether player or not
        public string name; // easier to save directly rather than generate from data we don't have
        public Character.Type type;
        public Character.Gender gender;
        public Character.Mood mood;
        /// <summary>
        /// Traits are kept only as their type enums; the list is handed straight to the Character
        /// constructor in Dump.
        /// </summary>
        public List<CharacterTrait.Type> traits = new List<CharacterTrait.Type>();
        public int adventureAge;
        public int healCount;
        public bool wounded;
        /// <summary>
        /// OptionalField lets save data that lacks this field still deserialize instead of failing.
        /// </summary>
        [OptionalField]
        public List<Ailment.AilmentType> ailments = new List<Ailment.AilmentType>();   // makes life easier, no need to track ailment severity since it doesn't ever change when wounded
        [OptionalField]
        public float health = 1f;

        /// <summary>
        /// Copies a character into a new snapshot. A null character yields null, which is what
        /// AdventureEffectSnapshot stores in newCharacter when nothing needs copying.
        /// </summary>
        public static CharacterSnapshot Set(Character character)
        {
            if (character == null)
                return null;

            CharacterSnapshot snap = new CharacterSnapshot();

            snap.type = character.type;
            snap.gender = character.gender;
            snap.name = character.name;
            snap.mood = character.mood;
            // Health is read through the Health property and written back in Dump through
            // SetHealth.
            snap.health = character.Health;

            foreach(CharacterTrait trait in character.traits)
            {
                snap.traits.Add(trait.type);
            }
            
            snap.visual = CharacterVisualSnapshot.Set(character.visual);     // being separate structs, neither need to worry about being null when either set function is called
            
            snap.specialVisual = CharacterVisualSnapshot.Set(character.specialVisual);
            snap.healCount = character.healCount;

            // Only each ailment's Type is kept; Dump creates a new Ailment from each type.
            foreach(Ailment ailment in character.ailments)
            {
                snap.ailments.Add(ailment.Type);
            }

            return snap;
        }
        
        /// <summary>
        /// Rebuilds a new Character: it constructs it from type, traits and mood, assigns the plain
        /// fields and both visuals, then re-applies the ailments and finally sets health.
        /// </summary>
        public Character Dump()
        {
            // Gender, name and visuals are not constructor arguments, so they are assigned after
            // construction.
            Character character = new Character(type, traits, mood);

            character.name = name;
            character.gender = gender;
            character.visual = visual.Dump();
            character.specialVisual = specialVisual.Dump();
            character.healCount = healCount;

            // Guards against a null ailments list before enumerating, so a character with no
            // ailments data still loads.
            if (ailments != null)
                foreach (Ailment.AilmentType ailmentType in ailments)
                    character.SufferAilment(new Ailment(ailmentType), 0);   // wound them directly due to save data

            // Health is set after the ailments are re-applied, so the stored value is the last one
            // written.
            character.SetHealth(health);

            return character;
        }
    }


    #endregion

    #region Factions

    /// <summary>
    /// Records a faction's state so it can be applied back onto an existing Faction object rather
    /// than creating a new one.
    /// </summary>
    [Serializable]
    public class FactionSnapshot
    {
        /// <summary>
        /// Only the name is public, and the other fields stay private. The name is what identifies
        /// the faction to restore onto.
        /// </summary>
        public FactionName name;

        bool dead;
        Faction.StandingLevel standing;
        int currentStandingScore;
        int currentHealth;

        /// <summary>
        /// Reads name, alive state, standing level, standing score and health from a live faction.
        /// </summary>
        public static FactionSnapshot Set(Faction faction)
        {
            FactionSnapshot snapshot = new FactionSnapshot();
            snapshot.name = faction.factionName;
            // The snapshot stores dead, the inverse of IsAlive.
            snapshot.dead = !faction.IsAlive;
            snapshot.standing = faction.currentStanding;
            snapshot.currentStandingScore = faction.GetCurrentStandingScore;
            snapshot.currentHealth = faction.GetCurrentHealth;
            return snapshot;
        }

        /// <summary>
        /// Applies the saved state to a faction that already exists, which the caller must supply,
        /// in this order: discover, then life or health, then standing level, then standing score.
        /// </summary>
        public void DumpTo(Faction faction)
        {
            // Discover runs first, so every restored faction counts as discovered, dead or alive.
            faction.Discover();

            // A dead faction is killed and its saved health is not applied; a living one gets its
            // health forced to the saved value.
            if (dead)
                faction.Kill();
            else
                faction.ForceSetHealth(currentHealth);

            // The standing level is set before the score is applied.
            faction.SetStandingLevel(standing);

            // There is no direct setter for the score here, so its sign picks the call: 5 becomes
            // ImproveStandingScore(5), -3 becomes WorsenStandingScore(3), and 0 calls neither.
            if (currentStandingScore > 0)
                faction.ImproveStandingScore(currentStandingScore);
            else if (currentStandingScore < 0)
                faction.WorsenStandingScore(-currentStandingScore);
        }
    }

    #endregion
}
