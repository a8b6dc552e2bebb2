/*
 * Card that presents one adventure effect. Both choices are labelled with the same acknowledgement
 * text in two languages, so either swipe simply confirms it.
 */
using UnityEngine;

public class CardEffect : CardMessages.CardMessage
{
    public AdventureEffect effect;

    public CardEffect(AdventureEffect effect)
    {
        this.effect = effect;

        // Index positions in the translated text arrays, which CardMessage sizes by
        // Localization.Language.Count.
        int english = 0;
        int swedish = 1;

        // Setting choiceText directly as well gives the English label before SetToLanguage runs;
        // SetToLanguage later replaces it with the matching translated entry.
        leftChoice.choiceText = leftChoice.translatedChoiceText[english] = rightChoice.choiceText = rightChoice.translatedChoiceText[english] = "Okay";
        leftChoice.translatedChoiceText[swedish] = rightChoice.translatedChoiceText[swedish] = "Okej";
    }

    public override CardMessages.CardType GetCardType
    {
        get
        {
            return CardMessages.CardType.Effect;
        }
    }

    /// <summary>
    /// Prints the effect's type tag, not the card title as the base class does.
    /// </summary>
    public override string ToString()
    {
        return effect.GetEffectType().ToString();
    }
}
