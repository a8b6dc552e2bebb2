/*
 * Offers two newly made captains. OnAdd creates them and puts one on each choice together with an
 * effect that sets it as captain; Start then reads each choice's character for its title and text,
 * so OnAdd must run before Start.
 */
namespace CardMessages
{
    /// <summary>
    /// The first card of an adventure: two new captains to choose between.
    /// </summary>
    public class CaptainChoice : CardSituation
    {
        public override void OnAdd(PlayerState playerState)
        {
            base.OnAdd(playerState);

            showChanceIndicator = false;

            // Each side gets its own Character object, which is also the one its effect will set.
            SetChoice(leftChoice, new Character(Character.Type.Captain));
            SetChoice(rightChoice, new Character(Character.Type.Captain));
        }

        void SetChoice(MessageChoice choice, Character captain)
        {
            choice.difficulty = ChoiceDifficulty.AlwaysSuccess;
            choice.character = captain;
            // The set-captain effect only applies while no captain is set.
            choice.success.effects.Add(new AdventureEffects.AdventureEffectSetCaptain(captain));
        }

        public override void Start(PlayerState playerState)
        {
            int lang = (int)Localization.LocalizationManager.instance.currentLanguage;

            translatedTitle[lang] = LocalizationUtility.GetValueByKey("CARD_CAPTAINCHOICE_TITLE");
            translatedDescription[lang] = LocalizationUtility.GetValueByKey("CARD_CAPTAINCHOICE_DESCRIPTION");

            // Title and text come from the character itself rather than the table: its name and
            // its personality description.
            leftChoice.translatedTitle[lang] = leftChoice.character.name;
            leftChoice.translatedChoiceText[lang] = leftChoice.character.GetPersonalityDescription();
            rightChoice.translatedTitle[lang] = rightChoice.character.name;
            rightChoice.translatedChoiceText[lang] = rightChoice.character.GetPersonalityDescription();

            base.Start(playerState);
        }
    }
}
