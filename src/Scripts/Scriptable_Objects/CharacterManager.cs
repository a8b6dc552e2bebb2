/*
 * Acts as a scene-wide singleton that rolls and resolves how characters look and hands out random
 * traits. RandomizeCharacterVisual fills a character's visual indexes from the color and sprite
 * pickers below and sends some parts to fixed special indexes based on the character's traits. The
 * UI getters later turn those indexes back into sprites, using a special index whenever it is not
 * -1. Indexes and traits listed as locked in the Inspector stay out of random picks until the
 * matching Unlock call adds them to a runtime unlocked list. Trait draws skip the last two
 * registered traits, locked traits and temporarily blocked traits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities;
using Random = UnityEngine.Random;

public class CharacterManager : MonoBehaviour {
    /// <summary>
    /// The order of these values matters only to the switches below; the values are never used
    /// directly as array indexes.
    /// </summary>
    public enum HeadPart { Face, Eyes, Nose, Mouth, Hair }
    public enum ClothesPart { Neck, LeftArm, RightArm, Belt, Boots, Accessory1, Accessory2 }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so instance is null before any manager wakes and
    /// after it is destroyed; a second manager that wakes overwrites the first.
    /// </summary>
    private static CharacterManager _instance;

    [Header("Colors")]
    public Color[] skinColors;

    /// <summary>
    /// GetRandomHairColorIndex never returns the last entry, so that color is reached only through
    /// oldColorIndex.
    /// </summary>
    [Tooltip("the last one is reserved for old color")] 
    public Color[] hairColors;

    public Color[] clothesTints;
    /// <summary>
    /// Computed in Awake as the last hairColors index rather than read from the Inspector; with an
    /// empty array it becomes -1, which GetHairColorByIndex turns into white.
    /// </summary>
    [NonSerialized]
    public int oldColorIndex;

    [Space(10)]

    public Sprite woundSprite;
    
    public Sprite deathSprite;

    [Header("Standard Sprites")]
    public HeadSprites maleHeadSprites = new HeadSprites();

    public HeadSprites femaleHeadSprites = new HeadSprites();
    public ClothesSprites clothesSprites = new ClothesSprites();

    /// <summary>
    /// Special head sprites are shared by both genders: any non -1 index in a character's
    /// specialVisual is looked up here instead of in the gender's set.
    /// </summary>
    [Header("Special Sprites")]
    public HeadSprites specialHeadSprites = new HeadSprites();
    public ClothesSprites specialClothesSprites = new ClothesSprites();

    [Header("Locked")]
    [SerializeField] private List<int> lockedClothingTintIndexes = new List<int>();
    private List<int> unlockedClothingTintIndexes = new List<int>();
    [SerializeField] private List<int> lockedShoulderIndexes = new List<int>();
    private List<int> unlockedShoulderIndexes = new List<int>();
    [SerializeField] private List<int> lockedBeltIndexes = new List<int>();
    private List<int> unlockedBeltIndexes = new List<int>();
    [SerializeField] private List<int> lockedBootsIndexes = new List<int>();
    private List<int> unlockedBootsIndexes = new List<int>();
    /// <summary>
    /// A locked trait is excluded from both random trait getters until UnlockCharacterTrait adds it
    /// to unlockedCharacterTraits.
    /// </summary>
    [SerializeField] private List<CharacterTrait.Type> lockedCharacterTraits = new List<CharacterTrait.Type>();
    private List<CharacterTrait.Type> unlockedCharacterTraits = new List<CharacterTrait.Type>();
    [Space(10)]
    /// <summary>
    /// The traits available in this version
    /// </summary>
    private List<CharacterTrait.Type> possibleTraits = new List<CharacterTrait.Type>();
    /// <summary>
    /// The last two obtained traits, which cant be obtained again
    /// </summary>
    private List<CharacterTrait.Type> lastTwoTraits = new List<CharacterTrait.Type>();

    /// <summary>
    /// The traits that are temporarily blocked
    /// </summary>
    private List<CharacterTrait.Type> temporaryBlockedTraits = new List<CharacterTrait.Type>();

    public static CharacterManager instance {
        get { return _instance; }
    }

    /// <summary>
    /// Must run before any pick, because the Old trait depends on oldColorIndex and everything else
    /// reaches this object through instance.
    /// </summary>
    private void Awake() {
        _instance = this;
        oldColorIndex = hairColors.Length - 1;
    }

    private void OnDestroy() {
        _instance = null;
    }

    /// <summary>
    /// Casts each integer from 0 to 32 to a trait type and keeps it unless this is not the complete
    /// version and the balance values block it.
    /// </summary>
    private void Start() {
        for (int i = 0; i < 33; i++) {
            CharacterTrait.Type t = (CharacterTrait.Type) i;
            if (Version.IsCompleteVersion || !Balance.values.blockedCharacterTraits.Contains(t)) {
                possibleTraits.Add(t);
            }
        }
    }

    /// <summary>
    /// Writes random indexes into character.visual; where a trait forces a look, it writes into
    /// character.specialVisual and leaves that visual field unassigned. The traits must already be
    /// on the character, because every branch reads them.
    /// </summary>
    public void RandomizeCharacterVisual(Character character) {
        var gender = character.gender;

        // Standard
        character.visual.skinColorIndex = GetRandomSkinColorIndex();
        // Old characters always get the reserved last hair color; everyone else gets one of the
        // others.
        character.visual.hairColorIndex = character.HasTrait(CharacterTrait.Type.Old) ? oldColorIndex : GetRandomHairColorIndex();
        character.visual.clothesTintIndex = GetRandomClothesTintIndex();
        character.visual.faceIndex = GetRandomHeadPartIndex(gender, HeadPart.Face);
        // Earlier checks win. A character who is both Shy and Outlaw gets special eyes 3, and the
        // Outlaw eyes 2 are never set.
        if (character.HasTrait(CharacterTrait.Type.Crazy))
            character.specialVisual.eyesIndex = 1;
        else if (character.HasTrait(CharacterTrait.Type.Shy))
            character.specialVisual.eyesIndex = 3;
        else if (character.HasTrait(CharacterTrait.Type.Mysterious))
            character.specialVisual.eyesIndex = 0;
        else if (character.HasTrait(CharacterTrait.Type.Outlaw))
            character.specialVisual.eyesIndex = 2;
        else if (character.HasTrait(CharacterTrait.Type.Treacherous))
            character.specialVisual.eyesIndex = 4;
        else
            character.visual.eyesIndex = GetRandomHeadPartIndex(gender, HeadPart.Eyes);
        character.visual.noseIndex = GetRandomHeadPartIndex(gender, HeadPart.Nose);
        // Mysterious and Outlaw also force a special mouth here, so a character with both traits
        // ends up with special eyes 0 and special mouth 0.
        if (character.HasTrait(CharacterTrait.Type.Oppressor))
            character.specialVisual.mouthIndex = 1;
        else if (character.HasTrait(CharacterTrait.Type.Mysterious))
            character.specialVisual.mouthIndex = 0;
        else if (character.HasTrait(CharacterTrait.Type.Outlaw))
            character.specialVisual.mouthIndex = 2;
        else
            character.visual.mouthIndex = GetRandomHeadPartIndex(gender, HeadPart.Mouth);
        character.visual.hairIndex = GetRandomHeadPartIndex(gender, HeadPart.Hair);
        character.visual.neckIndex = GetRandomClothesPartIndex(ClothesPart.Neck);
        // Greedy takes the left arm before Brawler does. A Greedy Brawler gets special left arm 1
        // and, below, special right arm 0.
        if (character.HasTrait(CharacterTrait.Type.Greedy))
            character.specialVisual.armLeftIndex = 1;
        else if (character.HasTrait(CharacterTrait.Type.Brawler))
            character.specialVisual.armLeftIndex = 0;
        else
            character.visual.armLeftIndex = GetRandomClothesPartIndex(ClothesPart.LeftArm);
        if (character.HasTrait(CharacterTrait.Type.Brawler))
            character.specialVisual.armRightIndex = 0;
        else
            character.visual.armRightIndex = GetRandomClothesPartIndex(ClothesPart.RightArm);
        character.visual.beltIndex = GetRandomClothesPartIndex(ClothesPart.Belt);
        character.visual.bootsIndex = GetRandomClothesPartIndex(ClothesPart.Boots);
        // Only the first two traits can add accessories. A trait that is missing or has no mapping
        // gives -1, and GetSpriteByIndex later turns that into a null sprite.
        character.visual.accessory1Index = character.traits.Count > 0 ? GetAccessoryIndexByTrait(character.traits[0].type) : -1;
        character.visual.accessory2Index = character.traits.Count > 1 ? GetAccessoryIndexByTrait(character.traits[1].type) : -1;
    }
    
    public int GetRandomSkinColorIndex() {
        // Unity's integer Random.Range excludes the upper bound, so every skin color can be
        // chosen.
        return Random.Range(0, skinColors.Length);
    }

    public int GetRandomClothesTintIndex() {
        // The borrowed list is returned to the pool once the pick has been read, so nothing may
        // hold on to it afterwards.
        List<int> available = ListPool<int>.instance.Borrow();
        for (int i = 0; i < clothesTints.Length; i++) {
            // Example: with 6 tints, locked {2, 5} and unlocked {5}, the candidates are {0, 1, 3,
            // 4, 5}.
            if (lockedClothingTintIndexes.Contains(i)) {
                if (unlockedClothingTintIndexes.Contains(i)) {
                    available.Add(i);
                }
            }
            else {
                available.Add(i);
            }
        }
        // Needs at least one eligible tint; with none, Random.Range(0, 0) gives 0 and indexing the
        // empty list throws.
        int index = available[Random.Range(0, available.Count)];
        ListPool<int>.instance.Return(available);
        return index;
    }
    
    public int GetRandomHairColorIndex() {
        // The upper bound is exclusive and one below the length. With 5 hair colors this gives 0
        // to 3, and index 4 stays reserved for the Old trait.
        return Random.Range(0, hairColors.Length-1);
    }

    /// <summary>
    /// The three color getters return white for an index outside the array, which includes the -1
    /// used for unset values.
    /// </summary>
    public Color GetSkinColorByIndex(int index) {
        if (index < 0 || index >= skinColors.Length) {
            return Color.white;
        }
        return skinColors[index];
    }

    public Color GetHairColorByIndex(int index) {
        if (index < 0 || index >= hairColors.Length) {
            return Color.white;
        }

        return hairColors[index];
    }

    public Color GetClothesTintByIndex(int index) {
        if (index < 0 || index >= clothesTints.Length) {
            return Color.white;
        }

        return clothesTints[index];
    }

    public int GetRandomHeadPartIndex(Character.Gender gender, HeadPart part) {
        // Any gender other than Male uses the female sprite set.
        var headSprites = gender == Character.Gender.Male ? maleHeadSprites : femaleHeadSprites;
        return headSprites.GetCollectionByPart(part).GetRandomIndex();
    }

    public int GetRandomClothesPartIndex(ClothesPart part) {
        // Only neck, belt and boots have lock lists; the other parts are picked evenly from their
        // whole collection.
        bool hasExceptions = part == ClothesPart.Neck || part == ClothesPart.Belt || part == ClothesPart.Boots;
        if (hasExceptions) {
            List<int> available = ListPool<int>.instance.Borrow();
            var spriteCollection = clothesSprites.GetCollectionByPart(part);
            List<int> lockedIndexes = null;
            List<int> unlockedIndexes = null;
            switch (part) {
                case ClothesPart.Neck:
                    // Neck sprites are gated by the shoulder lists, the same lists
                    // UnlockShouldersIndex and ShouldersIndexIsLocked use.
                    lockedIndexes = lockedShoulderIndexes;
                    unlockedIndexes = unlockedShoulderIndexes;
                    break;
                case ClothesPart.Belt:
                    lockedIndexes = lockedBeltIndexes;
                    unlockedIndexes = unlockedBeltIndexes;
                    break;
                case ClothesPart.Boots:
                    lockedIndexes = lockedBootsIndexes;
                    unlockedIndexes = unlockedBootsIndexes;
                    break;
            }
            // The loop runs over the sprite count, so locked indexes beyond the end of the
            // collection have no effect.
            for (int i = 0; i < spriteCollection.sprites.Length; i++) {
                if (lockedIndexes != null && lockedIndexes.Contains(i)) {
                    if (unlockedIndexes.Contains(i)) {
                        available.Add(i);
                    }
                }
                else {
                    available.Add(i);
                }
            }
            // As with tints, at least one eligible index must exist, or indexing the empty list
            // throws.
            int index = available[Random.Range(0, available.Count)];
            ListPool<int>.instance.Return(available);
            return index;
        }
        else {
            var spriteCollection = clothesSprites.GetCollectionByPart(part);
            return spriteCollection.GetRandomIndex();
        }
    }

    /// <summary>
    /// Returns the index of the accessory sprite in the accessories category that matches the given trait
    /// </summary>
    public int GetAccessoryIndexByTrait(CharacterTrait.Type traitType) {
        // Some traits share one accessory sprite: Gunslinger and BountyHunter both give 0, and
        // Learned and Diplomat both give 1.
        switch (traitType) {
            case CharacterTrait.Type.Gunslinger:
            case CharacterTrait.Type.BountyHunter: return 0;

            case CharacterTrait.Type.Learned:
            case CharacterTrait.Type.Diplomat: return 1;

            case CharacterTrait.Type.Mysterious: return 2;

            case CharacterTrait.Type.Scraphead: return 3;

            case CharacterTrait.Type.Gunner:
                return 4;

            case CharacterTrait.Type.Outlaw:
                return 5;

            case CharacterTrait.Type.Nurse:
                return 6;

            case CharacterTrait.Type.Priest:
                return 7;

            case CharacterTrait.Type.BusinessMinded:
                return 8;

            case CharacterTrait.Type.Doctor:
                return 9;

            case CharacterTrait.Type.Pilot:
                return 10;

            case CharacterTrait.Type.WeakBody:
                return 11;

            case CharacterTrait.Type.Hacker:
                return 12;

            case CharacterTrait.Type.SensoryOperator:
                return 13;

            case CharacterTrait.Type.Greedy:
                return 14;
        }

        // Every trait not listed has no accessory; -1 means no sprite.
        return -1;
    }

    #region UI Icons Getters

    /// <summary>
    /// Picks the special index when it is set and looks it up in specialHeadSprites; otherwise it
    /// looks up the character's own index in the gender's set. An index outside the collection
    /// gives null.
    /// </summary>
    public Sprite GetHeadPartSprite(Character character, HeadPart part) {
        HeadSprites headSprites = character.gender == Character.Gender.Male ? maleHeadSprites : femaleHeadSprites;
        bool hasSpecial = false;
        int index = -1;
        switch (part) {
            case HeadPart.Face:
                hasSpecial = character.specialVisual.faceIndex != -1;
                index = hasSpecial ? character.specialVisual.faceIndex : character.visual.faceIndex;
                break;
            case HeadPart.Eyes:
                hasSpecial = character.specialVisual.eyesIndex != -1;
                index = hasSpecial ? character.specialVisual.eyesIndex : character.visual.eyesIndex;
                break;
            case HeadPart.Nose:
                hasSpecial = character.specialVisual.noseIndex != -1;
                index = hasSpecial ? character.specialVisual.noseIndex : character.visual.noseIndex;
                break;
            case HeadPart.Mouth:
                // A displeased mood overrides everything and shows special mouth 3 from the shared
                // special set, whatever mouth was rolled.
                if (character.mood == Character.Mood.Displeased) {
                    hasSpecial = true;
                    index = 3;
                }
                else {
                    hasSpecial = character.specialVisual.mouthIndex != -1;
                    index = hasSpecial ? character.specialVisual.mouthIndex : character.visual.mouthIndex;
                }
                break;
            case HeadPart.Hair:
                hasSpecial = character.specialVisual.hairIndex != -1;
                index = hasSpecial ? character.specialVisual.hairIndex : character.visual.hairIndex;
                break;
        }
        return hasSpecial ? specialHeadSprites.GetCollectionByPart(part).GetSpriteByIndex(index) : headSprites.GetCollectionByPart(part).GetSpriteByIndex(index);
    }

    /// <summary>
    /// Same resolution as the head parts, but special clothes come from specialClothesSprites with
    /// no gender split; both accessory slots read the one accessories collection.
    /// </summary>
    public Sprite GetClothesPartSprite(Character character, ClothesPart part) {
        bool hasSpecial = false;
        int index = -1;
        switch (part) {
            case ClothesPart.Neck:
                hasSpecial = character.specialVisual.neckIndex != -1;
                index = hasSpecial ? character.specialVisual.neckIndex : character.visual.neckIndex;
                break;
            case ClothesPart.LeftArm:
                hasSpecial = character.specialVisual.armLeftIndex != -1;
                index = hasSpecial ? character.specialVisual.armLeftIndex : character.visual.armLeftIndex;
                break;
            case ClothesPart.RightArm:
                hasSpecial = character.specialVisual.armRightIndex != -1;
                index = hasSpecial ? character.specialVisual.armRightIndex : character.visual.armRightIndex;
                break;
            case ClothesPart.Belt:
                hasSpecial = character.specialVisual.beltIndex != -1;
                index = hasSpecial ? character.specialVisual.beltIndex : character.visual.beltIndex;
                break;
            case ClothesPart.Boots:
                hasSpecial = character.specialVisual.bootsIndex != -1;
                index = hasSpecial ? character.specialVisual.bootsIndex : character.visual.bootsIndex;
                break;
            case ClothesPart.Accessory1:
                hasSpecial = character.specialVisual.accessory1Index != -1;
                index = hasSpecial ? character.specialVisual.accessory1Index : character.visual.accessory1Index;
                break;
            case ClothesPart.Accessory2:
                hasSpecial = character.specialVisual.accessory2Index != -1;
                index = hasSpecial ? character.specialVisual.accessory2Index : character.visual.accessory2Index;
                break;
        }
        return hasSpecial ? specialClothesSprites.GetCollectionByPart(part).GetSpriteByIndex(index) : clothesSprites.GetCollectionByPart(part).GetSpriteByIndex(index);
    }

    #endregion

    #region Blocked and Locked Traits

    /// <summary>
    /// In the complete version no trait counts as blocked; otherwise a trait is blocked if the
    /// balance values list it.
    /// </summary>
    public bool GetTraitIsBlocked(CharacterTrait.Type trait) {
        return Version.IsCompleteVersion ? false : Balance.values.blockedCharacterTraits.Contains(trait);
    }

    public CharacterTrait.Type GetRandomPossibleTrait {
        get
        {
            // This local list shadows the field of the same name, which is why the loop reads the
            // field through this.
            List<CharacterTrait.Type> possibleTraits = ListPool<CharacterTrait.Type>.instance.Borrow();
            for (int i = 0; i < this.possibleTraits.Count; i++) {
                CharacterTrait.Type trait = this.possibleTraits[i];
                if (!TraitIsSomehowBlocked(trait)) {
                    possibleTraits.Add(trait);
                }
            }
            // Needs at least one trait left after filtering; if every possible trait is recent,
            // locked or temporarily blocked, the empty list cannot be indexed.
            var result = possibleTraits[Random.Range(0, possibleTraits.Count)];
            ListPool<CharacterTrait.Type>.instance.Return(possibleTraits);
            return result;
        }
    }

    public CharacterTrait.Type GetRandomBlockedTrait {
        get {
            List<CharacterTrait.Type> possibleTraits = ListPool<CharacterTrait.Type>.instance.Borrow();
            // Draws only from the balance values' blocked traits and does not check the version,
            // applying the same recent, locked and temporary filters as the other getter.
            for (int i = 0; i < Balance.values.blockedCharacterTraits.Count; i++) {
                CharacterTrait.Type trait = Balance.values.blockedCharacterTraits[i];
                if (!TraitIsSomehowBlocked(trait)) {
                    possibleTraits.Add(trait);
                }
            }
        
            var result = possibleTraits[Random.Range(0, possibleTraits.Count)];
            ListPool<CharacterTrait.Type>.instance.Return(possibleTraits);
            return result;
        }
    }

    /// <summary>
    /// A trait counts as blocked here if it is one of the last two registered, still locked, or
    /// temporarily blocked; the version block is handled separately when possibleTraits is built.
    /// </summary>
    private bool TraitIsSomehowBlocked(CharacterTrait.Type trait) {
        return lastTwoTraits.Contains(trait) || IsCharacterTraitLocked(trait) || IsCharacterTraitTemporaryBlocked(trait);
    }

    /// <summary>
    /// Drops the oldest entry first. Registering A, B and then C leaves [B, C], so A can be drawn
    /// again. Registering the same trait twice fills both slots with it.
    /// </summary>
    public void RegisterUsedTrait(CharacterTrait.Type trait) {
        if (lastTwoTraits.Count >= 2) {
            lastTwoTraits.RemoveAt(0);
        }
        lastTwoTraits.Add(trait);
    }

    /// <summary>
    /// Unlocking is idempotent: adding an index twice stores it once.
    /// </summary>
    public void UnlockClothingTintIndex(int index) {
        if (!unlockedClothingTintIndexes.Contains(index)) {
            unlockedClothingTintIndexes.Add(index);
        }
    }

    /// <summary>
    /// True only for an index that is listed as locked and not yet unlocked; an index that was
    /// never locked reports false.
    /// </summary>
    public bool ClothingTintIndexIsLocked(int index) {
        return lockedClothingTintIndexes.Contains(index) && !unlockedClothingTintIndexes.Contains(index);
    }

    /// <summary>
    /// Reports only runtime unlocks, so an index that was never locked returns false here even
    /// though it is always eligible.
    /// </summary>
    public bool ClothingTintIndexIsUnocked(int index) {
        return unlockedClothingTintIndexes.Contains(index);
    }

    public void UnlockShouldersIndex(int index) {
        if (!unlockedShoulderIndexes.Contains(index)) {
            unlockedShoulderIndexes.Add(index);    
        }
    }

    public bool ShouldersIndexIsLocked(int index) {
        return lockedShoulderIndexes.Contains(index) && !unlockedShoulderIndexes.Contains(index);
    }

    public bool ShouldersIndexIsUnlocked(int index) {
        return unlockedShoulderIndexes.Contains(index);
    }

    public void UnlockBeltIndex(int index) {
        if (!unlockedBeltIndexes.Contains(index)) {
            unlockedBeltIndexes.Add(index);    
        }
    }

    public bool BeltIndexIsLocked(int index) {
        return lockedBeltIndexes.Contains(index) && !unlockedBeltIndexes.Contains(index);
    }

    public bool BeltIndexIsUnlocked(int index) {
        return unlockedBeltIndexes.Contains(index);
    }

    public void UnlockBootsIndex(int index) {
        if (!unlockedBootsIndexes.Contains(index)) {
            unlockedBootsIndexes.Add(index);    
        }
    }

    public bool BootsIndexIsLocked(int index) {
        return lockedBootsIndexes.Contains(index) && !unlockedBootsIndexes.Contains(index);
    }

    public bool BootsIndexIsUnlocked(int index) {
        return unlockedBootsIndexes.Contains(index);
    }

    public bool IsCharacterTraitLocked(CharacterTrait.Type trait) {
        return lockedCharacterTraits.Contains(trait) && !unlockedCharacterTraits.Contains(trait);
    }

    public bool IsCharacterTraitUnlocked(CharacterTrait.Type trait) {
        return unlockedCharacterTraits.Contains(trait);
    }

    public void UnlockCharacterTrait(CharacterTrait.Type trait) {
        if (!unlockedCharacterTraits.Contains(trait)) {
            unlockedCharacterTraits.Add(trait);
        }
    }

    /// <summary>
    /// Resets only the runtime unlock lists; the Inspector locked lists, the last two traits and
    /// the temporary blocks are kept.
    /// </summary>
    public void ClearUnlocks() {
        unlockedClothingTintIndexes.Clear();
        unlockedShoulderIndexes.Clear();
        unlockedBeltIndexes.Clear();
        unlockedBootsIndexes.Clear();
        unlockedCharacterTraits.Clear();
    }

    public bool AnythingIsUnlocked {
        get {
            return unlockedClothingTintIndexes.Count > 0 
                   || unlockedShoulderIndexes.Count > 0 
                   || unlockedBeltIndexes.Count > 0 
                   || unlockedBootsIndexes.Count > 0
                   || unlockedCharacterTraits.Count > 0;
        }
    }

    public bool IsCharacterTraitTemporaryBlocked(CharacterTrait.Type trait) {
        return temporaryBlockedTraits.Contains(trait);
    }

    /// <summary>
    /// Does not check for duplicates, but the Contains lookup and the clear behave the same either
    /// way.
    /// </summary>
    public void AddTemporaryBlockedTrait(CharacterTrait.Type trait) {
        temporaryBlockedTraits.Add(trait);
    }

    public void ClearTemporaryTraitBlocks() {
        temporaryBlockedTraits.Clear();
    }

    #endregion

    #region Internal Types

    /// <summary>
    /// An index outside the sprite array gives null rather than throwing. GetRandomIndex needs a
    /// non-empty array to return a valid index.
    /// </summary>
    [Serializable]
    public class SpriteCollection {
        public Sprite[] sprites;

        public int GetRandomIndex() {
            return Random.Range(0, sprites.Length);
        }

        public Sprite GetSpriteByIndex(int index) {
            if (index < 0 || index >= sprites.Length) {
                return null;
            }

            return sprites[index];
        }
    }

    [Serializable]
    public class HeadSprites {
        public SpriteCollection faces = new SpriteCollection();
        public SpriteCollection eyes = new SpriteCollection();
        public SpriteCollection noses = new SpriteCollection();
        public SpriteCollection mouths = new SpriteCollection();
        public SpriteCollection hairs = new SpriteCollection();

        /// <summary>
        /// Returns null for a value outside the five head parts.
        /// </summary>
        public SpriteCollection GetCollectionByPart(HeadPart part) {
            switch (part) {
                case HeadPart.Face: return faces;
                case HeadPart.Eyes: return eyes;
                case HeadPart.Nose: return noses;
                case HeadPart.Mouth: return mouths;
                case HeadPart.Hair: return hairs;
            }

            return null;
        }
    }

    [Serializable]
    public class ClothesSprites {
        public SpriteCollection neck = new SpriteCollection();
        public SpriteCollection leftArm = new SpriteCollection();
        public SpriteCollection rightArm = new SpriteCollection();
        public SpriteCollection belt = new SpriteCollection();
        public SpriteCollection boots = new SpriteCollection();
        public SpriteCollection accessories = new SpriteCollection();

        public SpriteCollection GetCollectionByPart(ClothesPart part) {
            switch (part) {
                case ClothesPart.Neck: return neck;
                case ClothesPart.LeftArm: return leftArm;
                case ClothesPart.RightArm: return rightArm;
                case ClothesPart.Belt: return belt;
                case ClothesPart.Boots: return boots;
                // Both accessory slots share one collection, so the accessory indexes from
                // GetAccessoryIndexByTrait are valid for either slot.
                case ClothesPart.Accessory1:
                case ClothesPart.Accessory2:
                    return accessories;
            }

            return null;
        }
    }

    #endregion
}
