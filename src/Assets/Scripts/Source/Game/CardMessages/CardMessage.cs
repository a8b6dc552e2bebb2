/*
 * Base model for a card shown to the player: a title, a description and a left and a right
 * MessageChoice, each with a success Result and a fail Result that hold adventure effects and
 * quest setters. Texts are kept in arrays indexed by Localization.Language. Start calls
 * SetToLanguage, which copies the current language's entries into the plain display fields.
 * Subclasses override GetCardType to tell card kinds apart. Choices and results also scan their
 * effects for content locked outside the complete version: characters with a blocked trait,
 * blocked ship models, and wormhole sectors missing from the free list. CardSituation uses this to
 * refuse a choice.
 */
using System.Collections.Generic;
using ScreenEffects;


namespace CardMessages
{
    public class CardMessage
    {
        public string title;
        public string description;
        
        public int version = 0;
        public Character mainCharacter;
        public bool showMainCharacter;

        public Ship ship;

        public TitleColor titleColor = TitleColor.Blue;
        /// <summary>
        /// Changed only through IsComplete's protected setter or SetToComplete.
        /// </summary>
        private bool _isComplete = false;

        public List<FactionName> affectedFactions = new List<FactionName>();

        public bool isQuest;
        public bool simpleTouchEnabled = true;

        public MessageChoice leftChoice = new MessageChoice();
        public MessageChoice rightChoice = new MessageChoice();

        public bool showChanceIndicator = true;

        public bool IsComplete
        {
            get
            {
                return _isComplete;
            }
            protected set
            {
                _isComplete = value;
            }
        }

        /// <summary>
        /// CardEffect and CardSituation override this to report Effect and Situation.
        /// </summary>
        public virtual CardType GetCardType
        {
            get
            {
                return CardType.SimpleMessage;
            }
        }

        public bool IsCardType(CardType type)
        {
            return GetCardType == type;
        }

        /// <summary>
        /// Subclasses that override Start need this call, or another way to fill the display
        /// strings from the translated arrays.
        /// </summary>
        public virtual void Start(PlayerState playerState)
        {
            SetToLanguage(Localization.LocalizationManager.instance.currentLanguage);
        }

        /// <summary>
        /// With no argument the card is marked complete; passing false clears it.
        /// </summary>
        public void SetToComplete(bool complete = true)
        {
            IsComplete = complete;
        }

        public override string ToString()
        {
            return title;
        }

        /// <summary>
        /// One slot per language, all null until filled, so valid indices run from 0 to
        /// Language.Count minus 1.
        /// </summary>
        public string[] translatedTitle = new string[(int)Localization.Language.Count];
        public string[] translatedDescription = new string[(int)Localization.Language.Count];

        /// <summary>
        /// Every display string is overwritten, including a null from an unfilled slot. For
        /// example, CardEffect fills translatedChoiceText[0] with "Okay" and [1] with "Okej", so
        /// calling this with language index 1 makes choiceText "Okej".
        /// </summary>
        public void SetToLanguage(Localization.Language language)
        {
            int lang = (int)language;

            title = translatedTitle[lang];

            description = translatedDescription[lang];

            // Each choice and each of its two Results keeps its own translated arrays, so all of
            // them are copied here.
            leftChoice.title = leftChoice.translatedTitle[lang];
            leftChoice.choiceText = leftChoice.translatedChoiceText[lang];

            leftChoice.success.description = leftChoice.success.translatedDescription[lang];
            leftChoice.fail.description = leftChoice.fail.translatedDescription[lang];

            leftChoice.success.captainDeathReason = leftChoice.success.translatedCaptainDeathReason[lang];
            leftChoice.fail.captainDeathReason = leftChoice.fail.translatedCaptainDeathReason[lang];


            leftChoice.success.shipDestroyedReason = leftChoice.success.translatedShipDestroyedReason[lang];
            leftChoice.fail.shipDestroyedReason = leftChoice.fail.translatedShipDestroyedReason[lang];

            rightChoice.title = rightChoice.translatedTitle[lang];
            rightChoice.choiceText = rightChoice.translatedChoiceText[lang];

            rightChoice.success.description = rightChoice.success.translatedDescription[lang];
            rightChoice.fail.description = rightChoice.fail.translatedDescription[lang];

            rightChoice.success.captainDeathReason = rightChoice.success.translatedCaptainDeathReason[lang];
            rightChoice.fail.captainDeathReason = rightChoice.fail.translatedCaptainDeathReason[lang];


            rightChoice.success.shipDestroyedReason = rightChoice.success.translatedShipDestroyedReason[lang];
            rightChoice.fail.shipDestroyedReason = rightChoice.fail.translatedShipDestroyedReason[lang];
        }

        /// <summary>
        /// One swipe option: its label, required skills and costs, and the Result used on success
        /// and on fail.
        /// </summary>
        public class MessageChoice
        {
            public ChoiceDifficulty difficulty;

            /// <summary>
            /// Holds "Okay" only until SetToLanguage replaces it with the translated entry.
            /// </summary>
            public string choiceText = "Okay";
            public string title;

            public Character character;

            public Ship ship;

            public List<Skill> skills = new List<Skill>();

            /// <summary>
            /// CardSituation.IsBlocked compares nuggetCost with the player's nuggets and
            /// thunderCost with the player's fuel.
            /// </summary>
            public int nuggetCost = 0;
            public bool nuggetCostOnlyOnSuccess = false;
            public float thunderCost = 0;
            public bool thunderCostOnlyOnSuccess = false;

            public bool locked;

            public SkillState skillState;

            public bool lightFail;
            public bool toughFail;

            public Result success = new Result();

            public Result fail = new Result();

            public List<EffectType> screenEffects = new List<EffectType>();

            public string[] translatedTitle = new string[(int)Localization.Language.Count];
            public string[] translatedChoiceText = new string[(int)Localization.Language.Count];

            /// <summary>
            /// Returns null in the complete version. Otherwise the success Result is checked before
            /// the fail Result, so a blocked character in success wins.
            /// </summary>
            public Character GetBlockedCharacter
            {
                get
                {
                    if(Version.IsCompleteVersion)
                    {
                        return null;
                    }

                    Character result = success.GetBlockedCharacter;

                    if(result != null)
                    {
                        return result;
                    }

                    return fail.GetBlockedCharacter;
                }
            }


            public Ship GetBlockedShip
            {
                get
                {
                    if (Version.IsCompleteVersion)
                    {
                        return null;
                    }

                    Ship result = success.GetBlockedShip;

                    if (result != null)
                    {
                        return result;
                    }

                    return fail.GetBlockedShip;
                }
            }

            public Sector GetBlockedSector
            {
                get
                {
                    // Sector locks are also lifted by the unlocked-travel version, unlike
                    // character and ship locks.
                    if (Version.IsCompleteVersion || Version.IsUnlockedTravelVersion)
                    {
                        return Sector.NoSector;
                    }

                    Sector result = success.GetBlockedSector;

                    if (result != Sector.NoSector)
                    {
                        return result;
                    }

                    return fail.GetBlockedSector;
                }
            }
        }

        /// <summary>
        /// Outcome of one branch of a choice: localized texts, an optional follow-up situation
        /// name, and the effects and quest setters it carries.
        /// </summary>
        public class Result
        {
            public string description;
            public string captainDeathReason;
            public string shipDestroyedReason;
            public string nextSituationName;
            /// <summary>
            /// True for any non-null, non-empty name.
            /// </summary>
            public bool HasNextSituation
            {
                get
                {
                    return string.IsNullOrEmpty(nextSituationName) == false;
                }
            }



            public List<AdventureEffect> effects = new List<AdventureEffect>();
            public List<QuestSetter> questSetters = new List<QuestSetter>();
            
            public string[] translatedDescription = new string[(int)Localization.Language.Count];
            public string[] translatedCaptainDeathReason = new string[(int)Localization.Language.Count];
            public string[] translatedShipDestroyedReason = new string[(int)Localization.Language.Count];


            /// <summary>
            /// Scans the effects in order and returns the character of the first AddCrew or
            /// SetCaptain effect whose character has a blocked trait. The cast is chosen by the
            /// type tag, so each tag must belong to its matching class. No version check happens
            /// here; MessageChoice does that.
            /// </summary>
            public Character GetBlockedCharacter
            {
                get
                {
                    if(effects == null)
                    {
                        return null;
                    }

                    for (int i = 0; i < effects.Count; i++)
                    {
                        AdventureEffect effect = effects[i];

                        if(effect.GetEffectType() == AdventureEffectType.AddCrew)
                        {
                            AdventureEffects.AdventureEffectAddCrew crewUpEffect = (AdventureEffects.AdventureEffectAddCrew)effect;

                            if(crewUpEffect.character.HasBlockedTrait)
                            {
                                return crewUpEffect.character;
                            }
                        }
                        else if (effect.GetEffectType() == AdventureEffectType.SetCaptain)
                        {
                            AdventureEffects.AdventureEffectSetCaptain captainEffect = (AdventureEffects.AdventureEffectSetCaptain)effect;

                            if (captainEffect.character.HasBlockedTrait)
                            {
                                return captainEffect.character;
                            }
                        }
                    }

                    return null;
                }
            }

            /// <summary>
            /// Returns the ship of the first SetShip effect whose model ShipYard reports as
            /// blocked, or null.
            /// </summary>
            public Ship GetBlockedShip
            {
                get
                {
                    if (effects == null)
                    {
                        return null;
                    }

                    for (int i = 0; i < effects.Count; i++)
                    {
                        AdventureEffect effect = effects[i];

                        if (effect.GetEffectType() == AdventureEffectType.SetShip)
                        {
                            AdventureEffects.AdventureEffectSetShip shipEffect = (AdventureEffects.AdventureEffectSetShip)effect;

                            if (ShipYard.instance.IsModelBlocked(shipEffect.ship.model))
                            {
                                return shipEffect.ship;
                            }
                        }
                    }

                    return null;
                }
            }

            public Sector GetBlockedSector
            {
                get
                {
                    if (effects == null)
                    {
                        return Sector.NoSector;
                    }

                    for (int i = 0; i < effects.Count; i++)
                    {
                        AdventureEffect effect = effects[i];

                        if (effect.GetEffectType() == AdventureEffectType.SectorChange)
                        {
                            AdventureEffects.AdventureEffectTravelToSector sectorEffect = (AdventureEffects.AdventureEffectTravelToSector)effect;

                            if (sectorEffect.isWormHole && Balance.values.sectorsAvailableInFree.Contains(sectorEffect.selectedSector) == false)
                            {
                                return sectorEffect.selectedSector;
                            }
                        }
                    }

                    return Sector.NoSector;
                }
            }
        }

        /// <summary>
        /// Colour choice for the card title; cards start as Blue.
        /// </summary>
        public enum TitleColor
        {
            Blue,
            Green,
            Red,
            Yellow
        }
    }
}
