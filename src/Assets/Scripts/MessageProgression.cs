/*
 * Runs the adventure's card flow: it holds one active card and three queues (simple messages,
 * effect cards and situations). Each frame, once the active card is complete, it shows the next
 * card in that order of priority. In the Adventure state it creates a new situation when the
 * situation queue runs dry. A swipe highlights a left or right choice, and a button confirms it.
 * Resolving a situation rolls success from a skill modifier plus a rewarded bonus. It then queues
 * a result message and effect cards for costs, newly met factions, quest changes and the result's
 * own effects. The class also keeps rewarded unlock bonuses and a static instance that Awake sets
 * and OnDestroy clears.
 */
using UnityEngine;
using AdventureEffects;
using System.Collections.Generic;
using Localization;
using System.Linq;

public class MessageProgression : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private ChoiceBlockWindow choiceBlockWindow = null;
    [SerializeField]
    private PlayerState playerState = null;
    [SerializeField]
    private GameToHUD gameToHUD = null;
    [SerializeField]
    private MessageBuilder messageBuilder = null;
    [SerializeField]
    private ChancesBreakdownWindow breakdown = null;
    [SerializeField]
    private DetailsWindow detailsWindow = null;

    [Header("Fade between messages")]
    [SerializeField]
    private CanvasGroupController messageCanvasControl = null;
    [SerializeField]
    private float messageFadeIn = .3f;

    /// <summary>
    /// Assigned in Awake and reset to null in OnDestroy.
    /// </summary>
    public static MessageProgression instance { get; private set; }

    /// <summary>
    /// Center means no choice is highlighted. The two highlight states mean a side is waiting for
    /// the confirm button.
    /// </summary>
    public enum State
    {
        Center = 0,
        LeftHighlight,
        RightHighlight
    }

    public State currentState { get; private set; }

    /// <summary>
    /// The card on screen. A completed card stays here until SetMessage replaces it or
    /// ClearAllMessages sets it to null.
    /// </summary>
    private CardMessages.CardMessage activeCardMessage = null;

    /// <summary>
    /// A follow-up situation named by a result. AddSituationIfQueued looks it up for the current
    /// sector and clears it.
    /// </summary>
    private string nextSituationName = null;
    /// <summary>
    /// The rewarded values add up through the Reward methods until ClearUnlocks resets them. The
    /// success chance bonus is added to every rolled choice.
    /// </summary>
    private float rewardedSuccessChance;
    private int rewardedStartNuggets;
    private float rewardedStartThunder;

    /// <summary>
    /// Set by a touch-down that happens after the current card was shown, because SetMessage clears
    /// it. A touch still held from the previous card therefore cannot complete a new effect card
    /// when it is released.
    /// </summary>
    private bool newMessagePressed = false;

    private int Counter = 0;

    public CardMessages.CardMessage CurrentMessage { get { return activeCardMessage; } }
    /// <summary>
    /// Casts only when the active card's type matches; otherwise returns null.
    /// </summary>
    public CardMessages.CardSituation CurrentSituation { get { return activeCardMessage.GetCardType == CardMessages.CardType.Situation ? (CardMessages.CardSituation)activeCardMessage : null; } }
    public CardEffect CurrentEffect { get { return activeCardMessage.GetCardType == CardMessages.CardType.Effect ? (CardEffect)activeCardMessage : null; } }
    /// <summary>
    /// ToArray returns copies, so changing the returned arrays leaves the queues untouched.
    /// </summary>
    public CardMessages.CardMessage[] GetQueuedMessages { get { return queuedSimpleMessages.ToArray(); } }
    public CardEffect[] GetQueuedEffects { get { return queuedEffects.ToArray(); } }
    public CardMessages.CardSituation[] GetQueuedSituations { get { return queuedSituations.ToArray(); } }
    public string GetNextSituationName { get { return nextSituationName; } }

    /// <summary>
    /// Localization keys for the time-passage text. ShowRandomTimeMessage picks one at random each
    /// time.
    /// </summary>
    [Header("Time Passage Messages")]
    [SerializeField]
    private string[] possibleKeys = new string[]
    {
        "TIMEPASS_1",
        "TIMEPASS_2",
        "TIMEPASS_3",
        "TIMEPASS_4",
        "TIMEPASS_5"
    };

    [SerializeField]
    private float messageTime = 2.0f;

    /// <summary>
    /// Awake runs before any Start, so the instance and the choice window are set up before Start
    /// subscribes to input and language events.
    /// </summary>
    private void Awake()
    {
        instance = this;
        currentState = State.Center;
        choiceBlockWindow.Init();
    }

    /// <summary>
    /// These subscriptions are removed again in OnDestroy.
    /// </summary>
    private void Start()
    {
        TouchControl.OnSwipeComplete += OnSwipeComplete;
        TouchControl.OnSwipe += OnSwipe;
        LocalizationManager.instance.onLanguageChange += OnLanguageChange;
        choiceBlockWindow.InitLocalization();
    }

    /// <summary>
    /// Updates the localized ship names on the card and both choices, then SetMessage redraws the
    /// card. This also resets any highlight and calls the card's Start again.
    /// </summary>
    private void OnLanguageChange()
    {
        if (activeCardMessage != null)
        {
            if (activeCardMessage.ship != null)
            {
                activeCardMessage.ship.UpdateNameToLocalization();
            }
            if (activeCardMessage.leftChoice.ship != null)
            {
                activeCardMessage.leftChoice.ship.UpdateNameToLocalization();
            }
            if (activeCardMessage.rightChoice.ship != null)
            {
                activeCardMessage.rightChoice.ship.UpdateNameToLocalization();
            }
            SetMessage(activeCardMessage);
        }
    }

    private void OnDestroy()
    {
        instance = null;
        TouchControl.OnSwipeComplete -= OnSwipeComplete;
        TouchControl.OnSwipe -= OnSwipe;

        // Unity's bool check on the object skips the unsubscribe when the localization manager is
        // already destroyed during teardown.
        if (LocalizationManager.instance)
        {
            LocalizationManager.instance.onLanguageChange -= OnLanguageChange;
        }
    }

    private void Update()
    {
        // Escape clears a highlighted choice only when no settings, achievements or details window
        // is open.
        if (!SettingsWindow.windowIsOpen && !AchievementsDetailsWindow.windowIsOpen && !DetailsWindow.windowIsOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            TurnOffChoiceHighlight();
        }
        CheckSimpleTouch();
        CheckProgression();
    }

    private void CheckSimpleTouch()
    {
        // Only effect cards with simpleTouchEnabled complete on a plain release. Left is passed
        // because effect cards ignore the direction.
        if (newMessagePressed && activeCardMessage != null && activeCardMessage.GetCardType == CardMessages.CardType.Effect && activeCardMessage.simpleTouchEnabled && TouchControl.instance.touchUp)
        {
            CompleteActiveMessage(TouchControl.Direction.Left);
        }
    }

    private void CheckProgression()
    {
        // Records a press that started after the current card appeared.
        if (!newMessagePressed && !TouchControl.SkipAdventureInput && TouchControl.instance.touchDown)
        {
            newMessagePressed = true;
        }

        // While adventure input is skipped, a recorded press is dropped so it cannot complete a
        // card later.
        if (newMessagePressed && TouchControl.SkipAdventureInput)
        {
            newMessagePressed = false;
        }

        // Nothing new is shown until the active card is complete. At most one card is shown per
        // frame, in the order simple message, then effect, then situation.
        if (activeCardMessage != null && !activeCardMessage.IsComplete)
        {
            return;
        }
        if (AddSimpleMessageIfQueued())
        {
            return;
        }
        if (AddEffectMessageIfQueued())
        {
            return;
        }
        AddSituationIfQueued();
    }

    public void SetNewMessagePressed(bool pressed)
    {
        newMessagePressed = pressed;
    }

    /// <summary>
    /// Simple messages are shown first in, first out.
    /// </summary>
    private bool AddSimpleMessageIfQueued()
    {
        bool addedAMessage = queuedSimpleMessages.Count > 0;
        if (addedAMessage)
        {
            SetMessage(queuedSimpleMessages[0]);
            queuedSimpleMessages.RemoveAt(0);
        }
        return addedAMessage;
    }

    /// <summary>
    /// Walks the effects in order, shows the first one that can be applied and discards every one
    /// before it that cannot. After a discard, `i--` keeps the index on the element that moved into
    /// the freed slot. Example: with [A (refused), B (allowed)], A is removed, i returns to 0, and
    /// B is shown.
    /// </summary>
    private bool AddEffectMessageIfQueued()
    {
        bool addedAMessage = false;
        for (int i = 0; i < queuedEffects.Count; i++)
        {
            if (queuedEffects[i].effect.CanBeApplied(playerState))
            {
                SetMessage(queuedEffects[i]);
                queuedEffects.RemoveAt(i);
                addedAMessage = true;
                break;
            }
            else // Should not show
            {
                Debug.Log("effect could not be applied: " + queuedEffects[i].effect.GetEffectType());
                queuedEffects.RemoveAt(i--);
            }
        }

        return addedAMessage;
    }

    /// <summary>
    /// A pending follow-up goes into the situation queue first. Because of that, the empty-queue
    /// check below sees it and no new situation is generated in the same frame.
    /// </summary>
    private void AddSituationIfQueued()
    {
        if (!string.IsNullOrEmpty(nextSituationName))
        {
            AddMessage(GalaxyLibrary.instance.GetSituationByNameAndSector(nextSituationName, playerState.currentSectorData.sector));
            nextSituationName = null;
        }

        if (GameProgression.instance.GetCurrentState == GameProgression.GameState.Adventure)
        {
            // Game over drops every queued situation, including a follow-up that was just added.
            if (playerState.GetAdventureGameOver)
            {
                queuedSituations.Clear();
            }
            else
            {
                bool isFirstSituation = queuedSituations.Count == 0;

                // A new situation is generated only when none is queued. Lay-offs come first, then
                // planned travel, then the wormhole threshold, and otherwise a random situation.
                if (isFirstSituation)
                {
                    if (playerState.ThereAreLayOffs)
                    {
                        AddMessage(messageBuilder.CreateLayOffMessage(playerState.TakeLayedOffCrew()));
                    }
                    else if (playerState.TravelIsPlanned)
                    {
                        AddMessage(messageBuilder.CreateTravelMessage(playerState.GetPlannedTravelSector));

                        // The plan is reset after its message is queued, so the travel card
                        // appears only once.
                        playerState.ResetPlannedTravelSector();
                    }
                    else if (playerState.tracker.WormHoleThresholdReached)
                    {
                        ShowRandomTimeMessage();
                        AddMessage(messageBuilder.CreateWormMessage());
                        // The counter is reset so the wormhole card does not come again at once.
                        playerState.tracker.ResetWormHoleCounter();
                    }
                    else
                    {
                        ShowRandomTimeMessage();

                        AddRandomSituation();


                        // Adventure age grows only when a random situation is drawn. Follow-ups,
                        // travel, lay-offs and wormholes leave it unchanged.
                        playerState.IncreaseAdventureAge();
                    }

                }
            }
        }

        // Outside the Adventure state only this step runs, showing situations that were queued
        // explicitly.
        if (queuedSituations.Count > 0)
        {
            SetMessage(queuedSituations[0]);
            queuedSituations.RemoveAt(0);
        }
    }

    private void ShowRandomTimeMessage()
    {
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be picked.
        string key = possibleKeys[Random.Range(0, possibleKeys.Length)];
        MidMessageWindow.instance.ShowMessage(LocalizationUtility.GetValueByKey(key),messageTime);
    }

    public bool IsDone { get { return Counter == 0; } }

    private void AddRandomSituation()
    {
        AddMessage(GalaxyLibrary.instance.GetRandomSituation(playerState.currentSectorData.sector));
    }

    /// <summary>
    /// Cancels a highlight when the swipe amount passes 0.2 on the matching sign. A left highlight
    /// is cancelled below -0.2 and a right highlight above 0.2.
    /// </summary>
    private void OnSwipe(float swipeAmount)
    {
        if(TouchControl.SkipAdventureInput)
        {
            return;
        }
        if (currentState == State.LeftHighlight && swipeAmount < -0.2f)
        {
            TurnOffChoiceHighlight();
        }
        else if (currentState == State.RightHighlight && swipeAmount > 0.2f)
        {
            TurnOffChoiceHighlight();
        }
    }

    /// <summary>
    /// On a situation card a finished swipe only highlights a side, and only from Center; the
    /// confirm button then resolves it. Any other incomplete card completes on any swipe.
    /// </summary>
    private void OnSwipeComplete(TouchControl.Direction direction)
    {
        if (activeCardMessage == null || TouchControl.SkipAdventureInput)
        {
            return;
        }

        if (!activeCardMessage.IsComplete)
        {
            if (activeCardMessage.IsCardType(CardMessages.CardType.Situation))
            {
                if (currentState == State.Center)
                {
                    HighlightChoice(direction);
                }
            }
            else // IF IS NOT CardSituation
            {
                CompleteActiveMessage(TouchControl.Direction.Left);
            }
        }
    }

    /// <summary>
    /// Only the highlighted side is made interactive.
    /// </summary>
    private void HighlightChoice(TouchControl.Direction direction)
    {
        bool toLeft = direction == TouchControl.Direction.Left;
        currentState = toLeft ? State.LeftHighlight : State.RightHighlight;

        gameToHUD.SetChoiceInteractive(TouchControl.Direction.Left, toLeft);
        gameToHUD.SetChoiceInteractive(TouchControl.Direction.Right, !toLeft);
    }

    /// <summary>
    /// Clears both sides, resets the sway and re-evaluates whether the choice buttons should be
    /// enabled.
    /// </summary>
    private void TurnOffChoiceHighlight()
    {
        currentState = State.Center;

        gameToHUD.SetChoiceInteractive(TouchControl.Direction.Left, false);
        gameToHUD.SetChoiceInteractive(TouchControl.Direction.Right, false);

        gameToHUD.ResetSway(true);

        UpdateChoiceButtonAvailable();
    }

    /// <summary>
    /// Returns false when there is nothing to complete or when a situation choice was blocked. The
    /// card then stays incomplete and on screen. On success the HUD message is cleared, and the
    /// next card is shown by CheckProgression.
    /// </summary>
    private bool CompleteActiveMessage(TouchControl.Direction choiceDirection)
    {
        if (activeCardMessage == null || activeCardMessage.IsComplete)
        {
            return false;
        }

        bool complete = true;

        switch (activeCardMessage.GetCardType)
        {
            case CardMessages.CardType.SimpleMessage:
                // DO NOTHING 
                break;

            case CardMessages.CardType.Effect:
                ((CardEffect)activeCardMessage).effect.ApplyEffect(playerState);
                break;

            case CardMessages.CardType.Situation:
                complete = ApplySituationChoice((CardMessages.CardSituation)activeCardMessage, choiceDirection);
                break;
        }

        if (complete)
        {
            activeCardMessage.SetToComplete(true);
            gameToHUD.SetMessage(null);
        }

        return complete;
    }

    /// <summary>
    /// A situation needs a chosen side, so the okay button ignores it.
    /// </summary>
    public void CompleteActiveMessageByOkayButton()
    {
        if (activeCardMessage != null)
        {
            if (activeCardMessage.GetCardType == CardMessages.CardType.Situation)
            {
                return;
            }
            CompleteActiveMessage(TouchControl.Direction.Left);
        }
    }

    /// <summary>
    /// Needs a highlighted side, which then picks the direction. If the choice is blocked, complete
    /// is false and the highlight stays on.
    /// </summary>
    public void CompleteActiveMessageByConfirmButton()
    {
        MessageProgression.State state = currentState;
        if (state == State.Center)
        {
            return;
        }
        bool complete = CompleteActiveMessage(state == State.LeftHighlight ? TouchControl.Direction.Left : TouchControl.Direction.Right);
        // Simple and effect cards play their sound here. Situations play theirs inside
        // ApplySituationChoice.
        switch (activeCardMessage.GetCardType)
        {
            case CardMessages.CardType.SimpleMessage:
            case CardMessages.CardType.Effect:
                AudioManager.PlaySound(AudioManager.SoundEffect.ChoiceSimple);
                break;
        }
        if (complete)
        {
            TurnOffChoiceHighlight();
        }
    }

    /// <summary>
    /// Checks for blocks only in the Adventure state. A FullVersion block uses up the one-time
    /// unlock when one exists and carries on; otherwise it shows the block window. Nugget and
    /// thunder blocks always stop the choice and return false.
    /// </summary>
    private bool ApplySituationChoice(CardMessages.CardSituation cardSituation, TouchControl.Direction direction)
    {
        TouchHelper.instance.EndSwipeHelp();

        CardMessages.CardMessage.MessageChoice messageChoice = direction == TouchControl.Direction.Left ? cardSituation.leftChoice : cardSituation.rightChoice;

        if (GameProgression.instance.GetCurrentState == GameProgression.GameState.Adventure)
        {
            CardMessages.CardSituation.BlockReason blockReason = cardSituation.IsBlocked(playerState, direction);

            if (blockReason == CardMessages.CardSituation.BlockReason.FullVersion)
            {
                if (AdvertisementController.HasUnlockOnce)
                {
                    AdvertisementController.RegisterUseOfUnlock(false);
                }
                else
                {
                    ChoiceBlockWindow.instance.ShowFullVersion(cardSituation.GetFullVersionBlockReasonKeys(direction));
                    return false;
                }
            }

            if (blockReason == CardMessages.CardSituation.BlockReason.NuggetRequirement)
            {
                ChoiceBlockWindow.instance.ShowNuggetBlock(messageChoice.nuggetCost, playerState.nuggets);
                return false;
            }
            if (blockReason == CardMessages.CardSituation.BlockReason.ThunderRequirement)
            {
                ChoiceBlockWindow.instance.ShowThunderBlock(messageChoice.thunderCost, playerState.fuel);
                return false;
            }
        }

        float successChance = 0f;
        // AlwaysSuccess and Impossible choices skip the roll, the tracker and the result title.
        bool skipDevelopmentCalculations = messageChoice.difficulty == ChoiceDifficulty.AlwaysSuccess || messageChoice.difficulty == ChoiceDifficulty.Impossible;
        if (!skipDevelopmentCalculations)
        {
            // The skill source depends on skillState. The character cases read activeCardMessage,
            // which is the same card as cardSituation when the call comes from
            // CompleteActiveMessage.
            SkillMod skillMod = null;
            switch (messageChoice.skillState)
            {
                case SkillState.All:
                    skillMod = playerState.skillMod;
                    break;
                case SkillState.AllNoShip:
                    skillMod = playerState.skillModNoShip;
                    break;
                case SkillState.CaptainOnly:
                    skillMod = playerState.captain.skillMod;
                    break;
                case SkillState.CrewOnly:
                    skillMod = playerState.skillModCrew;
                    break;
                case SkillState.LeftCharacterOnly:
                    skillMod = activeCardMessage.leftChoice.character.skillMod;
                    break;
                case SkillState.MainCharacterOnly:
                    skillMod = activeCardMessage.mainCharacter.skillMod;
                    break;
                case SkillState.RightCharacterOnly:
                    skillMod = activeCardMessage.rightChoice.character.skillMod;
                    break;
                case SkillState.ShipOnly:
                    skillMod = playerState.ship.skillMod;
                    break;
            }
            // The rewarded bonus is added without a cap. Example: skills 0.55 plus bonus 0.1 gives
            // 0.65, so a roll of 0.7 fails.
            successChance = skillMod.GetSuccessBySkills(messageChoice.difficulty, messageChoice.skills);
            successChance += GetRewardedSuccessChance();
        }
        // A locked choice succeeds without a roll unless it is Impossible. Random.Range(0f, 1f)
        // can return 1, so only a chance above 1 is certain to succeed.
        bool success = messageChoice.difficulty == ChoiceDifficulty.AlwaysSuccess || (messageChoice.difficulty != ChoiceDifficulty.Impossible && (messageChoice.locked || Random.Range(0f, 1f) < successChance));
        CardMessages.CardMessage.Result result = success ? messageChoice.success : messageChoice.fail;

        if (!skipDevelopmentCalculations)
        {
            if (success)
            {
                playerState.tracker.RegisterSuccess();
            }
            else
            {
                playerState.tracker.RegisterFailure();
            }
        }

        // Indexes into the translated text arrays. The English entry is also copied into the plain
        // choiceText and title fields.
        const int englishIndex = 0;
        const int swedishIndex = 1;

        // A result card is queued only when the result has a description; without one, just the
        // simple sound plays.
        bool showResult = !string.IsNullOrEmpty(result.description);
        if (showResult)
        {
            CardMessages.CardMessage resultMessage = new CardMessages.CardMessage();
            // Result message choices
            resultMessage.leftChoice.choiceText = resultMessage.leftChoice.translatedChoiceText[englishIndex] =        resultMessage.rightChoice.choiceText = resultMessage.rightChoice.translatedChoiceText[englishIndex] = "Okay";
            resultMessage.leftChoice.translatedChoiceText[swedishIndex] = resultMessage.rightChoice.translatedChoiceText[swedishIndex] = "Okej";

            // The title and color are set only for rolled choices. A tough fail is checked before
            // a light fail, and a plain failure is the last case.
            if (!skipDevelopmentCalculations)
            {
                if (success)
                {
                    resultMessage.title = resultMessage.translatedTitle[englishIndex] = "Success";
                    resultMessage.translatedTitle[swedishIndex] = "Framgång";
                    resultMessage.titleColor = CardMessages.CardMessage.TitleColor.Green;
                }
                else if (messageChoice.toughFail)
                {
                    resultMessage.title = resultMessage.translatedTitle[englishIndex] = "Catastrophic Failure";
                    resultMessage.translatedTitle[swedishIndex] = "Katastrofalt Misslyckande";
                    resultMessage.titleColor = CardMessages.CardMessage.TitleColor.Red;
                }
                else if (messageChoice.lightFail)
                {
                    resultMessage.title = resultMessage.translatedTitle[englishIndex] = "Mixed Success";
                    resultMessage.translatedTitle[swedishIndex] = "Blandad Framgång";
                    resultMessage.titleColor = CardMessages.CardMessage.TitleColor.Yellow;
                }
                else
                {
                    resultMessage.title = resultMessage.translatedTitle[englishIndex] = "Failure";
                    resultMessage.translatedTitle[swedishIndex] = "Misslyckande";
                    resultMessage.titleColor = CardMessages.CardMessage.TitleColor.Red;
                }

                if (success)
                {
                    AudioManager.PlaySound(AudioManager.SoundEffect.ChoiceSuccess);
                }
                else
                {
                    AudioManager.PlaySound(AudioManager.SoundEffect.ChoiceFail);
                }
            }
            else
            {
                AudioManager.PlaySound(AudioManager.SoundEffect.ChoiceSimple);
            }

            // All translations are copied so a later language change can pick another one. The
            // description is then set for the current language.
            for (int i = 0; i < (int)Language.Count; i++)
            {
                resultMessage.translatedDescription[i] = result.translatedDescription[i];
            }
            resultMessage.description = resultMessage.translatedDescription[(int)LocalizationManager.instance.currentLanguage];
            AddMessage(resultMessage);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.SoundEffect.ChoiceSimple);
        }

        // Copies the result's effect list, so the inserts below do not change the result asset.
        List<AdventureEffect> effects = result.effects == null ? null : new List<AdventureEffect>(result.effects);

        // Each Insert(0) goes to the front. The final order is the quest-changed card, then the
        // nugget cost, the fuel cost, the new factions in reverse order, and then the result's own
        // effects.
        if (cardSituation.affectedFactions.Count > 0)
        {
            for (int i = 0; i < cardSituation.affectedFactions.Count; i++)
            {
                FactionName factionName = cardSituation.affectedFactions[i];
                Faction faction = FactionManager.instance.GetFactionByName(factionName);
                if (!faction.IsKnown)
                {
                    if (effects == null)
                    {
                        effects = new List<AdventureEffect>();
                    }

                    effects.Insert(0,new AdventureEffectFoundFaction(faction));
                }
            }
        }

        if (messageChoice.thunderCost != 0)
        {
            // The cost applies unless it is charged only on success and the roll failed. The cost
            // is negated into a fuel change.
            if (!messageChoice.thunderCostOnlyOnSuccess || success)
            { 
                if (effects != null)
                {
                    effects.Insert(0,new AdventureEffectFuelChange(-messageChoice.thunderCost));
                }
                else
                {
                    effects = new List<AdventureEffect>();
                    effects.Add(new AdventureEffectFuelChange(-messageChoice.thunderCost));
                }
            }
        }

        if (messageChoice.nuggetCost != 0)
        {
            // Same rule as the thunder cost, applied to nuggets.
            if (!messageChoice.nuggetCostOnlyOnSuccess || success)
            {
                if (effects != null)
                {
                    effects.Insert(0,new AdventureEffectNuggetChange(-messageChoice.nuggetCost));
                }
                else
                {
                    effects = new List<AdventureEffect>();
                    effects.Add(new AdventureEffectNuggetChange(-messageChoice.nuggetCost));
                }
            }
        }

        foreach (QuestSetter questSetter in result.questSetters)
        {
            QuestManager.instance.RunQuestSetter(questSetter);
        }

        // Taken after the setters run but before CheckAllStatuses. The quest-changed card is added
        // only when the status check switches the flag from unchanged to changed.
        bool shouldCheckForChangedQuest = !QuestLog.instance.HasAnyQuestStateBeenChanged();

        if (result.questSetters.Count > 0)
        {
            QuestLog.instance.CheckAllStatuses();
        }

        if (shouldCheckForChangedQuest && QuestLog.instance.HasAnyQuestStateBeenChanged())
        {
            if (effects != null)
            {
                effects.Insert(0,new AdventureEffectQuestChanged());
            }
            else
            {
                effects = new List<AdventureEffect>();
                effects.Add(new AdventureEffectQuestChanged());
            }
        }

        if (messageChoice.screenEffects.Count > 0)
        {
            foreach (ScreenEffects.EffectType effect in messageChoice.screenEffects)
            {
                // NoEffect entries are skipped, not passed to the screen effects manager.
                if (effect == ScreenEffects.EffectType.NoEffect)
                {
                    continue;
                }

                ScreenEffectsManager.instance.ShowEffect(effect, true);
            }
        }

        // Effects with a visual become queued cards and are applied when completed. Effects
        // without one apply right away, ahead of any visual effect listed before them.
        if (effects != null)
        {
            foreach (AdventureEffect effect in effects)
            {
                if (effect.ShowVisual())
                {
                    AddMessage(new CardEffect(effect));
                }
                else // No visual, so skip card effect and just apply
                {
                    effect.ApplyEffect(playerState);
                }
            }
        }


        // Both reasons are passed on every resolved choice, whatever the result holds.
        playerState.tracker.SetDetailedCaptainDeathReason(result.captainDeathReason);
        playerState.tracker.SetDetailedShipDestructionReason(result.shipDestroyedReason);

        // The follow-up is picked up by AddSituationIfQueued once no simple or effect card is
        // waiting.
        if (result.HasNextSituation)
        {
            SetNextSituationName(result.nextSituationName);
        }

        playerState.OnChoiceMade();

        return true;
    }

    /// <summary>
    /// Sends the message to the end of the queue for its card type. Situations get OnAdd when they
    /// are queued, not when they are shown. Card types without a case are ignored.
    /// </summary>
    public void AddMessage(CardMessages.CardMessage message)
    {
        if (message == null)
        {
            Debug.LogError("Attempted to add a null message to queue");
            return;
        }

        switch (message.GetCardType)
        {
            case CardMessages.CardType.SimpleMessage:
                queuedSimpleMessages.Add(message);
                break;
            case CardMessages.CardType.Effect:
                queuedEffects.Add((CardEffect)message);
                break;
            case CardMessages.CardType.Situation:
                                
                CardMessages.CardSituation situation = (CardMessages.CardSituation)message;
                situation.OnAdd(playerState);
                queuedSituations.Add(situation);
                break;
        }
    }

    /// <summary>
    /// Queue order is the order of display within each type. The three queues are emptied in the
    /// priority set by CheckProgression.
    /// </summary>
    private List<CardMessages.CardMessage> queuedSimpleMessages = new List<CardMessages.CardMessage>();
    private List<CardEffect> queuedEffects = new List<CardEffect>();
    private List<CardMessages.CardSituation> queuedSituations = new List<CardMessages.CardSituation>();

    /// <summary>
    /// Same routing as AddMessage, but the message goes to the front of its queue.
    /// </summary>
    public void PriorityAddMessage(CardMessages.CardMessage message)
    {
        if (message == null)
        {
            Debug.LogError("Attempted to add a null message to queue");
            return;
        }
        switch (message.GetCardType)
        {
            case CardMessages.CardType.SimpleMessage:
                queuedSimpleMessages.Insert(0, message);
                break;
            case CardMessages.CardType.Effect:
                queuedEffects.Insert(0, (CardEffect)message);
                break;
            case CardMessages.CardType.Situation:
                CardMessages.CardSituation situation = (CardMessages.CardSituation)message;
                situation.OnAdd(playerState);
                queuedSituations.Insert(0, situation);
                break;
        }
    }

    /// <summary>
    /// Only situations are dropped; queued simple messages and effects stay.
    /// </summary>
    public void ClearSituationQueue()
    {
        queuedSituations.Clear();
    }

    public void RefreshCurrentMessage()
    {
        if (activeCardMessage != null)
        {
            SetMessage(activeCardMessage);
        }
    }

    /// <summary>
    /// The press and highlight are reset before the swap, so no input aimed at the old card carries
    /// over. Start runs each time a card is set, including redraws. A null message leaves the HUD
    /// as it is and disables the choice buttons.
    /// </summary>
    private void SetMessage(CardMessages.CardMessage message)
    {
        newMessagePressed = false;

        TurnOffChoiceHighlight();

        activeCardMessage = message;

        if (message != null)
        {
            activeCardMessage.Start(playerState);
            gameToHUD.SetMessage(activeCardMessage);
            messageCanvasControl.Show(messageFadeIn);
        }

        UpdateChoiceButtonAvailable();
    }

    /// <summary>
    /// Redraws the current card without calling Start or resetting the highlight.
    /// </summary>
    public void UpdateAdWatch()
    {
        gameToHUD.SetMessage(activeCardMessage);
        newMessagePressed = false;
        UpdateChoiceButtonAvailable();
    }

    /// <summary>
    /// The choice buttons are enabled only for situation cards.
    /// </summary>
    private void UpdateChoiceButtonAvailable()
    {
        gameToHUD.SetChoiceButtonsEnabled(activeCardMessage != null && activeCardMessage.GetCardType == CardMessages.CardType.Situation);
    }

    /// <summary>
    /// In the Adventure state this needs game over and no pending simple or effect cards. Queued
    /// situations are ignored because game over clears them. In any other state every queue must be
    /// empty.
    /// </summary>
    public bool IsReadyForNextGameState
    {
        get
        {
            if (GameProgression.instance.GetCurrentState == GameProgression.GameState.Adventure)
            {
                return playerState.GetAdventureGameOver && (activeCardMessage == null || activeCardMessage.IsComplete) && queuedEffects.Count == 0 && queuedSimpleMessages.Count == 0;
            }
            else
            {
                return (activeCardMessage == null || activeCardMessage.IsComplete) && queuedSituations.Count == 0 && queuedEffects.Count == 0 && queuedSimpleMessages.Count == 0;
            }
        }
    }

    /// <summary>
    /// Drops the active card without touching the HUD.
    /// </summary>
    public void ClearAllMessages()
    {
        activeCardMessage = null;
        ClearAllMessageQueues();
    }

    public void ClearAllMessageQueues()
    {
        queuedSimpleMessages.Clear();
        queuedEffects.Clear();
        queuedSituations.Clear();
    }

    public void ClearUnlocks()
    {
        rewardedSuccessChance = 0f;
        rewardedStartNuggets = 0;
        rewardedStartThunder = 0f;
    }

    public void RewardSuccessChance(float chance)
    {
        rewardedSuccessChance += chance;
    }

    public float GetRewardedSuccessChance()
    {
        return rewardedSuccessChance;
    }

    public void RewardStartNuggets(int amount)
    {
        rewardedStartNuggets += amount;
    }

    public int GetRewardedStartNuggets()
    {
        return rewardedStartNuggets;
    }

    public void RewardStartThunder(float amount)
    {
        rewardedStartThunder += amount;
    }

    public float GetRewardedStartThunder()
    {
        return rewardedStartThunder;
    }

    /// <summary>
    /// True only when some bonus is positive.
    /// </summary>
    public bool AnythingIsUnlocked
    {
        get
        {
            return rewardedSuccessChance > 0f || rewardedStartNuggets > 0 || rewardedStartThunder > 0f;
        }
    }

    /// <summary>
    /// Closes the breakdown if it is open; otherwise shows it for the active card's left or right
    /// choice.
    /// </summary>
    public void ToggleBreakdown(bool left)
    {
        if (ChancesBreakdownWindow.windowIsOpen)
        {
            breakdown.Hide();
        }
        else
        {
            breakdown.SetAndShow(activeCardMessage, left);
        }
    }

    /// <summary>
    /// Does nothing when there is no active card or it has no main character.
    /// </summary>
    public void ShowMainCharacterDetails()
    {
        if (activeCardMessage != null && activeCardMessage.mainCharacter != null)
        {
            detailsWindow.ShowCharacter(activeCardMessage.mainCharacter);
        }
    }

    public void ShowLeftCharacterDetails()
    {
        if (activeCardMessage != null && activeCardMessage.leftChoice.character != null)
        {
            detailsWindow.ShowCharacter(activeCardMessage.leftChoice.character);
        }
    }

    public void ShowRightCharacterDetails()
    {
        if (activeCardMessage != null && activeCardMessage.rightChoice.character != null)
        {
            detailsWindow.ShowCharacter(activeCardMessage.rightChoice.character);
        }
    }

    /// <summary>
    /// Shows the ship only when the left choice carries one.
    /// </summary>
    public void ShowLeftShip()
    {
        if (activeCardMessage != null && activeCardMessage.leftChoice.ship != null)
        {
            detailsWindow.ShowShip(activeCardMessage.leftChoice.ship);
        }
    }

    public void ShowRightShip()
    {
        if (activeCardMessage != null && activeCardMessage.rightChoice.ship != null)
        {
            detailsWindow.ShowShip(activeCardMessage.rightChoice.ship);
        }
    }

    /// <summary>
    /// Replaces any pending follow-up name.
    /// </summary>
    public void SetNextSituationName(string name)
    {
        nextSituationName = name;
    }
}
