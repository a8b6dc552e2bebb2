/*
 * The start card works in two stages: OnAdd turns both choices into sure successes that carry the
 * rewarded start resources, and Start writes the texts for the current language before handing
 * over to the base class. Both choices use the same setup and text, so they lead to the same
 * outcome.
 */
namespace CardMessages
{
    /// <summary>
    /// The third card of an adventure: sets off and hands out the start nuggets and thunder that achievements reward.
    /// </summary>
    public class AdventureStart : CardSituation
    {
        public override void OnAdd(PlayerState playerState)
        {
            base.OnAdd(playerState);

            // Hidden because neither choice can fail.
            showChanceIndicator = false;

            SetChoice(leftChoice);
            SetChoice(rightChoice);
        }

        void SetChoice(MessageChoice choice)
        {
            choice.difficulty = ChoiceDifficulty.AlwaysSuccess;

            // The reward amounts come from MessageProgression; a zero amount adds no effect for
            // that resource.
            int rewardedNuggets = MessageProgression.instance.GetRewardedStartNuggets();
            if (rewardedNuggets > 0)
            {
                choice.success.effects.Add(new AdventureEffects.AdventureEffectNuggetChange(rewardedNuggets, true));
            }

            float rewardedThunder = MessageProgression.instance.GetRewardedStartThunder();
            // Same rule for thunder: only a positive amount adds a fuel change.
            if (rewardedThunder > 0f)
            {
                choice.success.effects.Add(new AdventureEffects.AdventureEffectFuelChange(rewardedThunder, true));
            }
        }

        public override void Start(PlayerState playerState)
        {
            // The enum value is cast to an index, and only that language's slot is written.
            int lang = (int)Localization.LocalizationManager.instance.currentLanguage;

            translatedTitle[lang] = LocalizationUtility.GetValueByKey("CARD_ADVENTURESTART_TITLE");
            translatedDescription[lang] = LocalizationUtility.GetValueByKey("CARD_ADVENTURESTART_DESCRIPTION");

            leftChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_ADVENTURESTART_CHOICE");
            rightChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_ADVENTURESTART_CHOICE");

            base.Start(playerState);
        }
    }
}
