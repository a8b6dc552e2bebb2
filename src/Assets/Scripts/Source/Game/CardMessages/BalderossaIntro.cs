/*
 * Intro card for the first sector. OnAdd makes both choices sure successes with no chance
 * indicator, and Start writes the title, description and choice texts for the current language,
 * with a result text only on the left choice.
 */
namespace CardMessages
{
    /// <summary>
    /// The fourth card of an adventure: welcomes the player to Balderossa, the first sector.
    /// </summary>
    public class BalderossaIntro : CardSituation
    {
        public override void OnAdd(PlayerState playerState)
        {
            base.OnAdd(playerState);

            showChanceIndicator = false;
            leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
            rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
        }

        public override void Start(PlayerState playerState)
        {
            int lang = (int)Localization.LocalizationManager.instance.currentLanguage;

            // The key's text and the sector's name are joined directly, so any space or
            // punctuation between them must be part of the table text.
            translatedTitle[lang] = LocalizationUtility.GetValueByKey("CARD_BALDEROSSAINTRO_TITLE") + Utilities.GameUtilities.GalaxySectorToString(Sector.Balderossa);
            translatedDescription[lang] = LocalizationUtility.GetValueByKey("CARD_BALDEROSSAINTRO_DESCRIPTION");

            leftChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_BALDEROSSAINTRO_LEFT");
            // Only the left choice gets a success description; the right one keeps whatever it
            // already had.
            leftChoice.success.translatedDescription[lang] = LocalizationUtility.GetValueByKey("CARD_BALDEROSSAINTRO_LEFT_RESULT");
            rightChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_BALDEROSSAINTRO_RIGHT");

            base.Start(playerState);
        }
    }
}
