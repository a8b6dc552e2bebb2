/*
 * Offers two new ships, built in OnAdd, each on a choice whose success sets that ship and adds the
 * start thunder; Start then names the choices after their ships, so OnAdd must come first. With
 * includeBlockedShip, one of the two, picked at random, is built as blocked.
 */
namespace CardMessages
{
    /// <summary>
    /// The second card of an adventure: two new ships to choose between, one of them maybe a full version ship that stays blocked.
    /// The chosen ship comes with the thunder the adventure starts with.
    /// </summary>
    public class ShipChoice : CardSituation
    {
        /// <summary>
        /// Either choice adds this same amount, so the pick of ship does not change the starting
        /// thunder.
        /// </summary>
        const float startThunder = 0.5f;

        bool includeBlockedShip;

        public ShipChoice(bool includeBlockedShip)
        {
            this.includeBlockedShip = includeBlockedShip;
        }

        public override void OnAdd(PlayerState playerState)
        {
            base.OnAdd(playerState);

            showChanceIndicator = false;

            // Integer Random.Range leaves out its upper bound, so this gives 0 or 1: a coin toss
            // for the left side.
            bool blockedOnLeft = includeBlockedShip && UnityEngine.Random.Range(0, 2) == 0;
            // At most one side is blocked: both false without includeBlockedShip, otherwise
            // exactly one true.
            bool blockedOnRight = includeBlockedShip && !blockedOnLeft;

            SetChoice(leftChoice, new Ship(blockedOnLeft));
            SetChoice(rightChoice, new Ship(blockedOnRight));
        }

        void SetChoice(MessageChoice choice, Ship ship)
        {
            choice.difficulty = ChoiceDifficulty.AlwaysSuccess;
            choice.ship = ship;
            choice.success.effects.Add(new AdventureEffects.AdventureEffectSetShip(ship));
            choice.success.effects.Add(new AdventureEffects.AdventureEffectFuelChange(startThunder));
        }

        public override void Start(PlayerState playerState)
        {
            int lang = (int)Localization.LocalizationManager.instance.currentLanguage;

            translatedTitle[lang] = LocalizationUtility.GetValueByKey("CARD_SHIPCHOICE_TITLE");
            translatedDescription[lang] = LocalizationUtility.GetValueByKey("CARD_SHIPCHOICE_DESCRIPTION");

            // The ship's own name is the title; only the choice text comes from the table.
            leftChoice.translatedTitle[lang] = leftChoice.ship.name;
            leftChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_SHIPCHOICE_CHOICE");
            rightChoice.translatedTitle[lang] = rightChoice.ship.name;
            rightChoice.translatedChoiceText[lang] = LocalizationUtility.GetValueByKey("CARD_SHIPCHOICE_CHOICE");

            base.Start(playerState);
        }
    }
}
