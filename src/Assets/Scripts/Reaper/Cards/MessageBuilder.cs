/*
 * Builds the card messages shown to the player and passes them to the serialized
 * MessageProgression in the order each method adds them. Fixed cards, such as the adventure start
 * and the tutorial, are queued directly. The death card is built by four helpers that share one
 * pooled StringBuilder and read the live PlayerState: the game-over reason overwrites the
 * description first, then lost crew, quests and performance text are appended. The lay-off, travel
 * and worm-hole builders return a CardSituation to their caller instead of queuing it, and choose
 * their branches from character traits, tracker state and random rolls. Text goes into
 * per-language slots, English at index 0 and Swedish at index 1, and the plain title and
 * description fields copy one of those slots.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Utilities;

/// <summary>
/// To be placed in game in order to generate predefined message objects
/// </summary>
public class MessageBuilder : MonoBehaviour
{
	/// <summary>
	/// Source of the captain, ship, crew, sector, fuel and tracker data used by the death, lay-off,
	/// travel and worm-hole builders. It must be assigned in the inspector before any of those
	/// methods run.
	/// </summary>
	[SerializeField]
	PlayerState playerState;

	/// <summary>
	/// Every Add method pushes its finished cards into this queue. The Create methods return their
	/// card and leave queuing to the caller.
	/// </summary>
	[SerializeField]
	MessageProgression messageProgression;

	/// <summary>
	/// Static access point, set in Awake and cleared in OnDestroy, so it is null before any builder
	/// wakes and after one is destroyed. If several builders exist, the last one to wake is the one
	/// stored.
	/// </summary>
	public static MessageBuilder instance { get; private set; }
	/// <summary>
	/// Records whether the previous CreateTravelMessage call rolled a thunderstorm. It blocks a
	/// storm on the very next travel card, so two storm cards are never created back to back. It
	/// starts false on each new instance.
	/// </summary>
	bool lastWasStorm;

	private void Awake()
	{
		// Setting this in Awake lets other components use instance from their own Start onward,
		// because Unity runs Awake before Start.
		instance = this;
	}

	private void OnDestroy()
	{
		// Drops the static reference so callers cannot reach a destroyed component through
		// instance.
		instance = null;
	}

	/// <summary>
	/// Adding start messages: the captain choice, the ship choice, the adventure start and the Balderossa intro.
	/// </summary>
	public void AddAdventureStartMessages()
	{
		// The cards are added in the order they should run: captain choice, ship choice, adventure
		// start, then the intro card.
		messageProgression.AddMessage(new CardMessages.CaptainChoice());

		// Only versions that are not complete can offer the blocked ship, and because &&
		// short-circuits, the saved ShipCreationIndex is incremented only in that case. The
		// counter is incremented before the modulo: with shipBlockInterval 3 and the counter at 0,
		// three calls see 1, 2 and 3, and only the third includes the blocked ship.
		// shipBlockInterval must be nonzero, because integer modulo by zero throws.
		bool includeBlockedShip = !Version.IsCompleteVersion && (++SaveData.ShipCreationIndex % Balance.values.shipBlockInterval == 0);
		// The flag computed above is the only input to the ship choice card, so the counter update
		// must happen before this card is built.
		messageProgression.AddMessage(new CardMessages.ShipChoice(includeBlockedShip));

		messageProgression.AddMessage(new CardMessages.AdventureStart());
		messageProgression.AddMessage(new CardMessages.BalderossaIntro());
	}	

	/// <summary>
	/// Add various tutorial messages. This is a hardcoded list.
	/// </summary>
	public void AddTutorialMessages()
	{
		// Indexes into the translated arrays. Every write below assumes each of those arrays has
		// at least two slots.
		int englishIndex = 0;
		int swedishIndex = 1;

		// Every tutorial card follows the same pattern. Set the difficulties and the chance
		// indicator, then use chained assignments that fill the English slot and the plain field
		// in one statement, then fill the Swedish slot on its own.
		CardMessages.CardSituation dragging = new CardMessages.CardSituation();
		// The chance indicator is hidden on every tutorial card whose two choices are
		// AlwaysSuccess.
		dragging.showChanceIndicator = false;
		// With AlwaysSuccess on both sides, only success outcomes are filled in. No fail text is
		// written for this card.
		dragging.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		dragging.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		dragging.translatedTitle[englishIndex] = dragging.title = "Welcome";
		dragging.translatedDescription[englishIndex] = dragging.description = "Welcome to Fjord Star!\n\nTry to hold and drag left or right across the middle of the screen.";
		// Both choices use the same instruction text, so the card reads the same whichever way the
		// player drags.
		dragging.leftChoice.translatedChoiceText[englishIndex] = dragging.leftChoice.choiceText = "Drag it all the way, then let go.\n\nConfirm your choice by clicking the <color=#F6E68DFF>confirm button</color>.";
		dragging.leftChoice.success.translatedDescription[englishIndex] = dragging.leftChoice.success.description = "Well dragged.";
		dragging.rightChoice.translatedChoiceText[englishIndex] = dragging.rightChoice.choiceText = "Drag it all the way, then let go.\n\nConfirm your choice by clicking the <color=#F6E68DFF>confirm button</color>.";
		dragging.rightChoice.success.translatedDescription[englishIndex] = dragging.rightChoice.success.description = "Well dragged.";

		dragging.translatedTitle[swedishIndex] = "Välkommen";
		dragging.translatedDescription[swedishIndex] = "Välkommen till Fjord Star!\n\nTesta att hålla och dra ditt finger åt höger eller vänster över mitten av skärmen.";
		dragging.leftChoice.translatedChoiceText[swedishIndex] = "Dra hela vägen, sen släpp.\n\nBekräfta ditt val genom att trycka på <color=#F6E68DFF>bekräfta knappen</color>.";
		dragging.leftChoice.success.translatedDescription[swedishIndex] = "Väl draget.";
		dragging.rightChoice.translatedChoiceText[swedishIndex] = "Dra hela vägen, sen släpp.\n\nBekräfta ditt val genom att trycka på <color=#F6E68DFF>bekräfta knappen</color>.";
		dragging.rightChoice.success.translatedDescription[swedishIndex] = "Väl draget.";

		// Each card is added as soon as its text is complete, so the tutorial cards queue in the
		// order they are built here.
		messageProgression.AddMessage(dragging);

		// Second card. It uses the same always-succeeding setup, and its two choices differ only
		// in their text.
		CardMessages.CardSituation choices = new CardMessages.CardSituation();
		choices.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		choices.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		choices.showChanceIndicator = false;
		choices.translatedTitle[englishIndex] = choices.title = "Choices";
		choices.translatedDescription[englishIndex] = choices.description = "Your choices impact your story. There are always <color=#F6E68DFF>two choices</color> and they are most often different. Look at choices by dragging <color=#F6E68DFF>left</color> or <color=#F6E68DFF>right</color>.\n\nWhen you have decided what choice to make press the <color=#F6E68DFF>confirm button</color> on the one you choose.\n\nNow make your first choice.\nWhat kind of captain will you be?";
		choices.leftChoice.translatedChoiceText[englishIndex] = choices.leftChoice.choiceText = "The behaving kind";
		choices.leftChoice.success.translatedDescription[englishIndex] = choices.leftChoice.success.description = "Interesting. Good people are hard to come by in the Fjord Star galaxy.";
		choices.rightChoice.translatedChoiceText[englishIndex] = choices.rightChoice.choiceText = "The misbehaving kind";
		choices.rightChoice.success.translatedDescription[englishIndex] = choices.rightChoice.success.description = "Good, then you will do fine.";

		choices.translatedTitle[swedishIndex] = "Vägval";
		choices.translatedDescription[swedishIndex] = "Dina val påverkar ditt äventyr. Det finns alltid <color=#F6E68DFF>två val</color> och dem är oftast olika. Titta på val genom att dra till <color=#F6E68DFF>vänster</color> eller <color=#F6E68DFF>höger</color>.\n\nNär du har bestämt dig för vilket val du vill göra, tryck på <color=#F6E68DFF>bekräfta knappen</color> på det valet du har bestämt.\n\nNu får du göra ditt första val, vilken typ av kapten kommer du vara?";
		choices.leftChoice.translatedChoiceText[swedishIndex] = "Den pålitliga sorten";
		choices.leftChoice.success.translatedDescription[swedishIndex] = "Intressant. Pålitligt folk är svårt att hitta i Fjord Star galaxen.";
		choices.rightChoice.translatedChoiceText[swedishIndex] = "Den opålitliga sorten";
		choices.rightChoice.success.translatedDescription[swedishIndex] = "Bra, det bådar gott för dig.";

		messageProgression.AddMessage(choices);

		// Third card. Some outcome descriptions are set to an empty string in both languages,
		// while others get a reply.
		CardMessages.CardSituation galaxy = new CardMessages.CardSituation();
		galaxy.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		galaxy.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		galaxy.showChanceIndicator = false;
		galaxy.translatedTitle[englishIndex] = galaxy.title = "Travelling the universe";
		galaxy.translatedDescription[englishIndex] = galaxy.description = "Ahead of you are countless adventures through the universe. It is a rough and cold place, full of danger and exitement.";
		galaxy.leftChoice.translatedChoiceText[englishIndex] = galaxy.leftChoice.choiceText = "Danger is my middle name";
		galaxy.leftChoice.success.translatedDescription[englishIndex] = galaxy.leftChoice.success.description = "";
		galaxy.rightChoice.translatedChoiceText[englishIndex] = galaxy.rightChoice.choiceText = "How cold is it?";
		galaxy.rightChoice.success.translatedDescription[englishIndex] = galaxy.rightChoice.success.description = "Colder than you can ever imagine.";

		galaxy.translatedTitle[swedishIndex] = "En farlig plats";
		galaxy.translatedDescription[swedishIndex] = "Du har otaliga äventyr framför dig genom galaxen. Det är en tuff och kall plats, full av fara och spänning.";
		galaxy.leftChoice.translatedChoiceText[swedishIndex] = "\"Fara\" är mitt mellannamn";
		galaxy.leftChoice.success.translatedDescription[swedishIndex] = "";
		galaxy.rightChoice.translatedChoiceText[swedishIndex] = "Hur kallt är det?";
		galaxy.rightChoice.success.translatedDescription[swedishIndex] = "Kallare än du någonsin kan föreställa dig.";

		messageProgression.AddMessage(galaxy);

		// This card does not set showChanceIndicator, so it keeps the CardSituation default, even
		// though both choices still always succeed.
		CardMessages.CardSituation results = new CardMessages.CardSituation();
		results.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		results.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		results.translatedTitle[englishIndex] = results.title = "Choice Results";
		results.translatedDescription[englishIndex] = results.description = "A choice you make can either <color=#85E27BFF>Succeed</color>, <color=#E87474FF>Fail</color> or result in a <color=#F6E68DFF>Mixed Success</color>. The result then affects your adventure.";
		results.leftChoice.translatedChoiceText[englishIndex] = results.leftChoice.choiceText = "Some choices always succeed";
		results.leftChoice.success.translatedDescription[englishIndex] = results.leftChoice.success.description = "";
		results.rightChoice.translatedChoiceText[englishIndex] = results.rightChoice.choiceText = "Some choices always succeed";
		results.rightChoice.success.translatedDescription[englishIndex] = results.rightChoice.success.description = "";

		results.translatedTitle[swedishIndex] = "Resultat av val";
		results.translatedDescription[swedishIndex] = "Ett val du gör kan resultera i att <color=#85E27BFF>lyckas</color>, att <color=#E87474FF>misslyckas</color> eller en <color=#F6E68DFF>blandad framgång</color>. Resultatet påverkar sedan ditt äventyr.";
		results.leftChoice.translatedChoiceText[swedishIndex] = "Vissa val lyckas alltid";
		results.leftChoice.success.translatedDescription[swedishIndex] = "";
		results.rightChoice.translatedChoiceText[swedishIndex] = "Vissa val lyckas alltid";
		results.rightChoice.success.translatedDescription[swedishIndex] = "";


		messageProgression.AddMessage(results);

		// The only tutorial card with real odds: Easy on the left and Hard on the right. For that
		// reason, both success and fail text are filled for each choice. The chance indicator is
		// left at its default.
		CardMessages.CardSituation likelihoods = new CardMessages.CardSituation();
		likelihoods.leftChoice.difficulty = ChoiceDifficulty.Easy;
		likelihoods.rightChoice.difficulty = ChoiceDifficulty.Hard;
		likelihoods.translatedTitle[englishIndex] = likelihoods.title = "Likelihoods";
		likelihoods.translatedDescription[englishIndex] = likelihoods.description = "Below the <color=#F6E68DFF>confirm button</color> of each choice you can see the likelihood of success at a glance. Click that text to get a breakdown of what affects your likelihood.\n\nAll likelihood information can be turned off by enabling the <color=#F6E68DFF>roleplay mode</color> in the settings menu, accessed via the <color=#F6E68DFF>cogwheel</color> at the top of the screen.";
		// Among the tutorial cards, only this one gives its choices their own titles, in both
		// languages.
		likelihoods.leftChoice.translatedTitle[englishIndex] = likelihoods.leftChoice.title = "An easy choice";
		likelihoods.leftChoice.translatedChoiceText[englishIndex] = likelihoods.leftChoice.choiceText = "You can click the \"Likely Success\" text below to view details";
		likelihoods.leftChoice.success.translatedDescription[englishIndex] = likelihoods.leftChoice.success.description = "This is what success looks like. This time you had a higher chance to succeed than to fail. That does not mean that such a choice is a guaranteed success.";
		likelihoods.leftChoice.fail.translatedDescription[englishIndex] = likelihoods.leftChoice.fail.description = "This is what failure looks like. You don't always get the most likely result. A failure in the tutorial means nothing but during an adventure a failure most often cause you some sort of harm.";
		likelihoods.rightChoice.translatedTitle[englishIndex] = likelihoods.rightChoice.title = "A difficult choice";
		likelihoods.rightChoice.translatedChoiceText[englishIndex] = likelihoods.rightChoice.choiceText = "You can click the \"Likely Failure\" text below to view details";
		likelihoods.rightChoice.success.translatedDescription[englishIndex] = likelihoods.rightChoice.success.description = "This is what success looks like. You don't always get the most likely result.";
		likelihoods.rightChoice.fail.translatedDescription[englishIndex] = likelihoods.rightChoice.fail.description = "This is what failure looks like. This time you had a higher chance to fail than to succeed. That does not mean that such a choice is a guaranteed failure. A failure in the tutorial means nothing but during an adventure a failure most often cause you some sort of harm.";

		likelihoods.translatedTitle[swedishIndex] = "Sannolikhet";
		// The Swedish description is set separately from the English one and does not have to
		// match it sentence for sentence.
		likelihoods.translatedDescription[swedishIndex] = "Under <color=#F6E68DFF>bekräfta knappen</color> vid varje val kan du se sannolikheten för framgång. Klicka på den texten för att få en analys av vad som påverkar dina chanser.";
		likelihoods.leftChoice.translatedTitle[swedishIndex] = "Ett enkelt val";
		likelihoods.leftChoice.translatedChoiceText[swedishIndex] = "Du kan trycka på \"Trolig framgång\"-texten för detaljer";
		likelihoods.leftChoice.success.translatedDescription[swedishIndex] = "Så här ser framgång ut. Den här gången hade du en högre chans att lyckas än att misslyckas. Det betyder inte att sådana val alltid lyckas.";
		likelihoods.leftChoice.fail.translatedDescription[swedishIndex] = "Så här ser misslyckande ut. Du får inte alltid det mest troliga resultatet. Ett misslyckande i handledningen betyder ingenting men under ett äventyr resulterar oftast ett misslyckade i någon form av olycka.";
		likelihoods.rightChoice.translatedTitle[swedishIndex] = "Ett svårt val";
		likelihoods.rightChoice.translatedChoiceText[swedishIndex] = "Du kan trycka på \"Troligt misslyckande\"-texten för detaljer";
		likelihoods.rightChoice.success.translatedDescription[swedishIndex] = "Så här ser framgång ut. Du får inte alltid det mest troliga resultatet.";
		likelihoods.rightChoice.fail.translatedDescription[swedishIndex] = "Så här ser misslyckande ut. Den här gången hade du en högre chans att misslyckas än att lyckas. Det betyder inte att sådana val alltid misslyckas. Ett misslyckande i handledningen betyder ingenting men under ett äventyr resulterar oftast ett misslyckade i någon form av olycka.";

		messageProgression.AddMessage(likelihoods);

		// Skills card. Only the right choice's success outcome carries a follow-up explanation.
		CardMessages.CardSituation skills = new CardMessages.CardSituation();
		skills.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		skills.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		skills.showChanceIndicator = false;
		skills.translatedTitle[englishIndex] = skills.title = "Skills";
		skills.translatedDescription[englishIndex] = skills.description = "<color=#F6E68DFF>You</color>, <color=#F6E68DFF>your ship</color> and <color=#F6E68DFF>your crew</color> have skills that affect your chances of <color=#85E27BFF>success</color> and <color=#E87474FF>failure</color>.\n\nThere are many different skills, such as <color=#F6E68DFF>Perception</color>, <color=#F6E68DFF>Diplomacy</color> and <color=#F6E68DFF>Gunfighting</color>.";
		skills.leftChoice.translatedChoiceText[englishIndex] = skills.leftChoice.choiceText = "I understand";
		skills.leftChoice.success.translatedDescription[englishIndex] = skills.leftChoice.success.description = "";
		skills.rightChoice.translatedChoiceText[englishIndex] = skills.rightChoice.choiceText = "Tell me more";
		skills.rightChoice.success.translatedDescription[englishIndex] = skills.rightChoice.success.description = "Skills that affect your success chances are added together and results in a skill sum. A <color=#85E27BFF>positive</color> skill sum will increase your success chances and a <color=#E87474FF>negative</color> sum will decrease your success chances. You never get the exact percentage chance, that is determined by a hidden algorithm.";

		skills.translatedTitle[swedishIndex] = "Färdigheter";
		skills.translatedDescription[swedishIndex] = "<color=#F6E68DFF>Du</color>, <color=#F6E68DFF>ditt skepp</color> och <color=#F6E68DFF>din besättning</color> har förmågor som påverkar dina chanser för att <color=#85E27BFF>lyckas</color> och <color=#E87474FF>misslyckas</color>.\n\nDet finns många olika förmågor, så som <color=#F6E68DFF>Uppfattning</color>, <color=#F6E68DFF>Diplomati</color> och <color=#F6E68DFF>Eldstridande</color>.";
		skills.leftChoice.translatedChoiceText[swedishIndex] = "Jag förstår";
		skills.leftChoice.success.translatedDescription[swedishIndex] = "";
		skills.rightChoice.translatedChoiceText[swedishIndex] = "Berätta mer";
		skills.rightChoice.success.translatedDescription[swedishIndex] = "Förmågor som påverkar dina chanser att lyckas adderas ihop och resulterar i en summa. En <color=#85E27BFF>positiv</color> summa ökar dina chanser att lyckas och en <color=#E87474FF>negativ</color> summa försämrar dina chanser. Du får aldrig reda på din exaka procentchans att lyckas, det avgörs av en hemlig uträkning.";

		messageProgression.AddMessage(skills);

		// Achievements card, built with the same always-succeeding pattern.
		CardMessages.CardSituation achievements = new CardMessages.CardSituation();
		achievements.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		achievements.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		achievements.showChanceIndicator = false;
		achievements.translatedTitle[englishIndex] = achievements.title = "Progress";
		achievements.translatedDescription[englishIndex] = achievements.description = "Completing achievements unlocks <color=#85E27BFF>Achievement Rewards</color>.\n\nRewards include:\n<color=#85E27BFF>Improved global success chances</color>\n<color=#85E27BFF>Bonus starting nuggets</color>\n<color=#85E27BFF>Unlock of character personalities</color>\n...and more\n\nView your achievements progress from the settings menu, accessed via the <color=#F6E68DFF>cogwheel</color> at the top of the screen.";
		achievements.leftChoice.translatedChoiceText[englishIndex] = achievements.leftChoice.choiceText = "I got it";
		achievements.leftChoice.success.translatedDescription[englishIndex] = achievements.leftChoice.success.description = "";
		achievements.rightChoice.translatedChoiceText[englishIndex] = achievements.rightChoice.choiceText = "I will complete all achievements!";
		achievements.rightChoice.success.translatedDescription[englishIndex] = achievements.rightChoice.success.description = "That is a mighty fine goal.";

		achievements.translatedTitle[swedishIndex] = "Framsteg";
		achievements.translatedDescription[swedishIndex] = "Genomförda prestationer låser upp <color=#85E27BFF>Prestationsbelöningar</color>.\n\nBelöningar inkluderar:\n<color=#85E27BFF>Förbättrade chanser att lyckas</color>\n<color=#85E27BFF>Extra klimp vid påbörjat äventyr</color>\n<color=#85E27BFF>Upplåsning av karaktärspersonligheter</color>\n...och mer\n\nSe dina prestationsframgångar i inställningsmenyn, som du kommer åt via <color=#F6E68DFF>kugghjulet</color> längst upp på skärmen.";
		achievements.leftChoice.translatedChoiceText[swedishIndex] = "Det är uppfattat";
		achievements.leftChoice.success.translatedDescription[swedishIndex] = "";
		achievements.rightChoice.translatedChoiceText[swedishIndex] = "Jag ska genomföra alla prestationer!";
		achievements.rightChoice.success.translatedDescription[swedishIndex] = "Det är ett mycket bra mål.";

		messageProgression.AddMessage(achievements);

		// Death card of the tutorial. It lists the game-over causes that the reason helpers
		// further down describe.
		CardMessages.CardSituation death = new CardMessages.CardSituation();
		death.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		death.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		death.showChanceIndicator = false;
		death.translatedTitle[englishIndex] = death.title = "Death is common";
		death.translatedDescription[englishIndex] = death.description = "If one of these happen:\n<color=#F6E68DFF>Your ship is destroyed</color>\n<color=#F6E68DFF>You run out of thunder (fuel)</color>\n<color=#F6E68DFF>Your captain dies</color>\n<color=#F6E68DFF>You retire</color>\nThat marks the end of your journey. Ending one adventure and starting a new one is a good thing, it is needed to gain certain <color=#85E27BFF>Achievement Rewards</color>.";
		death.leftChoice.translatedChoiceText[englishIndex] = death.leftChoice.choiceText = "I'm not afraid to lose";
		death.leftChoice.success.translatedDescription[englishIndex] = death.leftChoice.success.description = "";
		death.rightChoice.translatedChoiceText[englishIndex] = death.rightChoice.choiceText = "Don't tell me how to play";
		death.rightChoice.success.translatedDescription[englishIndex] = death.rightChoice.success.description = "Okay! Soon you will be unleashed into your first adventure and all your choices are yours to make.";

		death.translatedTitle[swedishIndex] = "Att dö är vanligt";
		death.translatedDescription[swedishIndex] = "Om något av följande händer\n<color=#F6E68DFF>Ditt skepp går sönder</color>\n<color=#F6E68DFF>Du får slut på åska (bränsle)</color>\n<color=#F6E68DFF>Din kapten dör</color>\n<color=#F6E68DFF>Du avgår</color>\nDå tar ditt nuvarande äventyr slut.\nAtt avsluta ett äventyr och påbörja ett nytt är en bra sak, det behövs för att låsa upp vissa <color=#85E27BFF>Prestationsbelöningar</color>.";
		death.leftChoice.translatedChoiceText[swedishIndex] = "Jag är inte rädd att förlora";
		death.leftChoice.success.translatedDescription[swedishIndex] = "";
		death.rightChoice.translatedChoiceText[swedishIndex] = "Berätta inte för mig hur jag ska spela";
		death.rightChoice.success.translatedDescription[swedishIndex] = "Okej! Snart släpps du fri i ditt första äventyr där alla val är dina egna.";

		messageProgression.AddMessage(death);

		// Last tutorial card. Both choices have the same text and the same result, so either swipe
		// ends the sequence the same way.
		CardMessages.CardSituation explanation = new CardMessages.CardSituation();
		explanation.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		explanation.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		explanation.showChanceIndicator = false;
		explanation.translatedTitle[englishIndex] = explanation.title = "Details";
		explanation.translatedDescription[englishIndex] = explanation.description = "<color=#F6E68DFF>You</color> (the captain), <color=#F6E68DFF>your crew</color> and <color=#F6E68DFF>your ship</color> will appear at the bottom of the screen during your adventure. Click them to view details about them.";
		explanation.leftChoice.translatedChoiceText[englishIndex] = explanation.leftChoice.choiceText = "Start a new adventure!";
		explanation.leftChoice.success.translatedDescription[englishIndex] = explanation.leftChoice.success.description = "Good luck!\n\nYou will need it. It's a chance based game.";
		explanation.rightChoice.translatedChoiceText[englishIndex] = explanation.rightChoice.choiceText = "Start a new adventure!";
		explanation.rightChoice.success.translatedDescription[englishIndex] = explanation.rightChoice.success.description = "Good luck!\n\nYou will need it. It's a chance based game.";

		explanation.translatedTitle[swedishIndex] = "Detaljer";
		explanation.translatedDescription[swedishIndex] = "<color=#F6E68DFF>Du</color> (kaptenen), <color=#F6E68DFF>din besättning</color> och <color=#F6E68DFF>ditt skepp</color> kommer dyka upp längst ner på skärmen under ditt äventyr. Klicka på dem för att få detaljerad information om dem.";
		explanation.leftChoice.translatedChoiceText[swedishIndex] = "Starta ett nytt äventyr!";
		explanation.leftChoice.success.translatedDescription[swedishIndex] = "Lycka till!\n\nDu kommer behöva det. Det är ett chansbaserat spel.";
		explanation.rightChoice.translatedChoiceText[swedishIndex] = "Starta ett nytt äventyr!";
		explanation.rightChoice.success.translatedDescription[swedishIndex] = "Lycka till!\n\nDu kommer behöva det. Det är ett chansbaserat spel.";

		messageProgression.AddMessage(explanation);
	}

	/// <summary>
	/// Add a message that occurs when the player dies.
	/// </summary>
	public void AddDeathMessage()
	{
		// Casts the current language enum to an index into the translated arrays. Only this slot
		// receives the generated description. The fixed title and choice texts are written for
		// English and Swedish explicitly.
		int currentLanguageIndex = (int)Localization.LocalizationManager.instance.currentLanguage;

		CardMessages.CardSituation death = new CardMessages.CardSituation();
		death.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		death.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		// Both choices always succeed and the indicator is hidden, so the death card just leads on
		// to a new adventure.
		death.showChanceIndicator = false;
		const int english = 0;
		death.translatedTitle[english] = death.title = "Well played";
		// One chained statement gives both choices the same English title and the same plain
		// title.
		death.leftChoice.translatedTitle[english] = death.rightChoice.translatedTitle[english] = death.leftChoice.title = death.rightChoice.title = "New adventure";
		// The choice text is set the same way, so left and right are indistinguishable.
		death.leftChoice.translatedChoiceText[english] = death.rightChoice.translatedChoiceText[english] = death.leftChoice.choiceText = death.rightChoice.choiceText = "Start a new adventure";

		// Swedish fills only the translated slots. The plain fields keep the English text.
		const int swedish = 1;
		death.translatedTitle[swedish] = "Bra spelat";
		death.leftChoice.translatedTitle[swedish] = death.rightChoice.translatedTitle[swedish] = "Nytt äventyr";
		death.leftChoice.translatedChoiceText[swedish] = death.rightChoice.translatedChoiceText[swedish] = "Starta ett nytt äventyr";

		// One pooled builder serves all four helpers. Each helper clears it by setting Length to 0
		// before writing, so no content carries over from one helper to the next.
		var stringBuilder = Utilities.GameUtilities.StringBuilderPool.Borrow();
		// The order matters. The reason helper assigns the description outright, and the three
		// helpers after it append with +=. Running any of them before the reason helper would lose
		// its text.
		AddGameOverReasonToDeathMessage(stringBuilder, playerState.GetWhyAdventureIsOver(), death, currentLanguageIndex);
		AddLostCrewToDeathMessage(stringBuilder, death, currentLanguageIndex);
		AddQuestMessagesToDeathMessage(stringBuilder, death, currentLanguageIndex);
		AddPerformanceToDeathMessage(stringBuilder, death, currentLanguageIndex);

		// The graveyard record is created only after all four helpers have run, so it captures the
		// complete text in the current language.
		Graveyard.instance.AddRetiredGame(new Graveyard.RetiredGameState { captain = playerState.captain, ship = playerState.ship, gameOverText = death.translatedDescription[currentLanguageIndex] });

		// The builder is returned only after the last helper has finished with it, so nothing uses
		// it once it is back in the pool.
		Utilities.GameUtilities.StringBuilderPool.Return(stringBuilder);

		messageProgression.AddMessage(death);
	}

	/// <summary>
	/// Determines the reason of why the adventure is over and appends to the death message.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="reason">The reason.</param>
	/// <param name="message">The message.</param>
	/// <param name="languageIndex">Index of the language.</param>
	private void AddGameOverReasonToDeathMessage(System.Text.StringBuilder sb, GameOverReason reason, CardMessages.CardMessage message, int languageIndex)
	{
		// Clears whatever a previous user left in the pooled builder.
		sb.Length = 0;
		// The opening clause comes from GetGameOverReasonInText. Each case below continues that
		// clause, which is why most appends start with a period or " in ".
		sb.Append(GetGameOverReasonInText(reason));
		// Any reason outside these four cases keeps only the opening clause.
		switch (reason)
		{
		case GameOverReason.CaptainDead:
			// No crew: the ship is described as left abandoned in the current sector.
			if (playerState.crew.Count == 0)
			{
				sb.Append(". After your death, ");
				sb.Append(playerState.ship.name);
				sb.Append(" was left abandoned in ");
				sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
				sb.Append(".");
			}
			else if(playerState.crew.Count == 1)
			{
				// A single survivor takes over the ship if they are Treacherous, or otherwise on a
				// coin flip. If neither applies, the survivor sells the ship and settles in the
				// current sector.
				var lastCrewMember = playerState.crew[0];
				// The trait is checked first, so FiftyFifty is only rolled for crew who are not
				// treacherous.
				bool isTreacherous = lastCrewMember.HasTrait(CharacterTrait.Type.Treacherous) || Utilities.GameUtilities.FiftyFifty();
				if (isTreacherous)
				{
					AddLastCrewMemberContinued(sb, lastCrewMember);
				}
				else
				{
					sb.Append(". After your death, ");
					sb.Append(lastCrewMember.name);
					sb.Append(" sold ");
					sb.Append(playerState.ship.name);
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(" and then settled down there.");
				}
			}
			else
			{
				// Two or more crew: the first Treacherous member in crew order becomes the one who
				// takes over, and the loop stops at that first match.
				Character whoTakesOver = null;
				bool isTraitorPresent = false;
				for (int i = 0; i < playerState.crew.Count; i++)
				{
					var member = playerState.crew[i];
					if (member.HasTrait(CharacterTrait.Type.Treacherous))
					{
						whoTakesOver = member;
						isTraitorPresent = true;
						break;
					}
				}

				// A traitor always keeps the crew together. Without a traitor, it is a coin flip.
				bool everyoneStaysTogether = isTraitorPresent || Utilities.GameUtilities.FiftyFifty();
				if (everyoneStaysTogether)
				{
					// Random.Range with int bounds excludes the upper bound, so with 3 crew the
					// index is 0, 1 or 2, each equally likely.
					Character newCaptain = isTraitorPresent ? whoTakesOver : playerState.crew[UnityEngine.Random.Range(0, playerState.crew.Count)];
					AddNewCaptainAndCrewMemberContinued(sb, newCaptain, playerState.crew);
				}
				else
				{
					// Otherwise the crew break up, and every crew name is listed.
					sb.Append(". After your death in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(", ");
					sb.Append(GetListOfNames(playerState.crew));
					sb.Append(" went seperate ways since they didn't have you around to unite them any longer.");
				}
			}
			break;
		// Ship destroyed: the opening clause continues with the sector. If there is crew, they are
		// named as dying in the same explosion.
		case GameOverReason.ShipDestroyed:
			
			if (playerState.crew.Count == 0)
			{
				// The text for zero crew and for one or more crew differs only in whether names
				// are listed.
				sb.Append(" in ");
				sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
				sb.Append(". You died in the explosion. No one could have survived that.");
			}
			else
			{
				sb.Append(" in ");
				sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
				sb.Append(". You died in the explosion and so did ");
				sb.Append(GetListOfNames(playerState.crew));
				sb.Append(". No one could have survived that.");
			}
			break;
		// Out of fuel: with no crew, only the captain is described drifting away in the ship.
		case GameOverReason.NoFuel:
			if (playerState.crew.Count == 0)
			{
				sb.Append(". You were last seen drifting into the cold dark nothingness of space in ");
				sb.Append(playerState.ship.name);
				sb.Append(", just outside ");
				sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
				sb.Append(".");
			}
			else
			{
				sb.Append(". You");
				// With one crew member, the separator is the localized "and" text, giving "You",
				// then that separator, then the name. With more crew it is a comma, and
				// GetListOfNames adds its own "and" before the last name: "You, A, B", then the
				// separator, then "C".
				sb.Append(playerState.crew.Count == 1 ? LocalizationUtility.GetValueByKey("SEPARATOR_AND") : ", ");
				sb.Append(GetListOfNames(playerState.crew));
				sb.Append(" were last seen drifting into the cold dark nothingness of space in ");
				sb.Append(playerState.ship.name);
				sb.Append(", just outisde ");
				sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
				sb.Append(".");
			}
			break;
		// Retirement branches on crew size and on whether the captain is Greedy or Generous.
		case GameOverReason.Retirement:
			if (playerState.crew.Count == 0)
			{
				// With no crew, the ship may be null. That case is described as retiring before
				// the journey started.
				bool hadShip = playerState.ship != null;
				if (hadShip)
				{
					// Both traits can be present together. Generous picks "giving away" over
					// "selling", and Greedy still adds the overprice phrase.
					bool isGreedy = playerState.captain.HasTrait(CharacterTrait.Type.Greedy);
					bool isGenerous = playerState.captain.HasTrait(CharacterTrait.Type.Generous);
					sb.Append(" after ");
					sb.Append(isGenerous ? "giving away " : "selling ");
					sb.Append(playerState.ship.name);
					if (isGreedy)
					{
						sb.Append(" for a huge overprice");
					}
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(" to a ");
					// Range(0, 2) returns 0 or 1, so the buyer's description is chosen on an even
					// coin flip.
					sb.Append(UnityEngine.Random.Range(0, 2) == 0 ? "man" : "woman");
					sb.Append(" eager for an adventure.");
				}
				else
				{
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(" before even starting your journey.");
				}
			}
			else if (playerState.crew.Count == 1)
			{
				// Exactly one crew member remains. Their name and pronoun drive the endings below.
				var lastCrewMember = playerState.crew[0];

				bool isGreedy = playerState.captain.HasTrait(CharacterTrait.Type.Greedy);
				// A Greedy captain always does something with the ship. For other captains it is a
				// coin flip.
				bool didSomethingWithShip = isGreedy || Utilities.GameUtilities.FiftyFifty();
				if (didSomethingWithShip)
				{
					bool isGenerous = playerState.captain.HasTrait(CharacterTrait.Type.Generous);
					// Generous only changes the verb here. The ending is chosen below.
					sb.Append(isGenerous ? ". You gave away " : ". You sold ");
					sb.Append(playerState.ship.name);
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(" to a ");
					sb.Append(UnityEngine.Random.Range(0, 2) == 0 ? "man" : "woman");
					// Greedy is checked before Generous, so a captain with both traits gets the
					// greedy ending after the "gave away" verb.
					if (isGreedy)
					{
						sb.Append(" eager for an adventure, for a huge overprice. You took the largest cut and handed the rest of the nuggets to ");
						sb.Append(lastCrewMember.name);
						sb.Append(".");
					}
					else if (isGenerous)
					{
						sb.Append(" eager for an adventure. ");
						sb.Append(lastCrewMember.name);
						sb.Append(" also quit adventuring and settled down in ");
						sb.Append(GetRandomSectorName());
						sb.Append(".");
					}
					else
					{
						// Neither trait: the proceeds are split, and the crew member settles in a
						// random sector from GetRandomSectorName.
						sb.Append(" eager for an adventure, as you once were. You divided the nuggets between you and ");
						sb.Append(lastCrewMember.name);
						sb.Append(". ");
						sb.Append(lastCrewMember.GetGenderInText(true));
						sb.Append(" also quit adventuring and settled down in ");
						sb.Append(GetRandomSectorName());
						sb.Append(".");
					}
				}
				else
				{
					// If the ship was not sold, it is left in the last crew member's hands, and
					// their story continues in AddLastCrewMemberContinued.
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(". You left ");
					sb.Append(playerState.ship.name);
					sb.Append(" in ");
					sb.Append(lastCrewMember.name);
					sb.Append(" hands");
					AddLastCrewMemberContinued(sb, lastCrewMember);
				}
			}
			else
			{
				// Two or more crew: on a coin flip, a random member becomes captain and the whole
				// crew carries on. Otherwise the ship is sold or given away and the crew split up.
				bool didSomethingWithShip = Utilities.GameUtilities.FiftyFifty();
				if (didSomethingWithShip)
				{
					// Unlike the CaptainDead case, traits are not checked here. Any crew member
					// can be picked with equal chance.
					Character whoTakesOver = playerState.crew[UnityEngine.Random.Range(0, playerState.crew.Count)];
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					AddNewCaptainAndCrewMemberContinued(sb, whoTakesOver, playerState.crew);
				}
				else
				{
					bool isGreedy = playerState.captain.HasTrait(CharacterTrait.Type.Greedy);
					bool isGenerous = playerState.captain.HasTrait(CharacterTrait.Type.Generous);
					sb.Append(". ");
					sb.Append(isGenerous ? "You gave away " : "You sold ");
					sb.Append(playerState.ship.name);
					sb.Append(" in ");
					sb.Append(Utilities.GameUtilities.GalaxySectorToString(playerState.currentSectorData.sector));
					sb.Append(" to a ");
					sb.Append(UnityEngine.Random.Range(0, 2) == 0 ? "man" : "woman");
					if (isGreedy)
					{
						// Greedy and Generous pick the middle sentence. The closing line that
						// names every crew member is shared by all three variants.
						sb.Append(" eager for an adventure, for a huge overprice. From the nuggets you got for selling the ship you took the largest cut and divided the rest of among the crew. ");
					}
					else if (isGenerous)
					{
						sb.Append(" eager for an adventure. ");
					}
					else
					{
						sb.Append(" eager for an adventure, as you once were. You divided the nuggets from the sale of the ship equally among you and your crew. ");
					}
					sb.Append(GetListOfNames(playerState.crew));
					sb.Append(" went out seperate ways after that.");
				}
			}
			break;
		}

		// This is an assignment, not an append. It replaces any earlier description in both the
		// language slot and the plain field, which is why AddDeathMessage calls this helper first.
		message.description = message.translatedDescription[languageIndex] = sb.ToString();
	}

	/// <summary>
	/// Adds text to the death message a sentence about what happened after the captain was gone.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="lastCrewMember">The last crew member.</param>
	private void AddLastCrewMemberContinued(System.Text.StringBuilder sb, Character lastCrewMember)
	{
		// Continues a sentence the caller left open, so it starts with a period. Reads the ship's
		// name, so the ship must not be null here.
		sb.Append(". After that ");
		sb.Append(lastCrewMember.name);
		sb.Append(" stepped up as captain of ");
		sb.Append(playerState.ship.name);
		sb.Append(" for a while. ");

		// On a coin flip the successor quits. Otherwise one of three death endings is told.
		bool sellAndRetire = Utilities.GameUtilities.FiftyFifty();
		if (sellAndRetire)
		{
			sb.Append("It didn't really work out and after a few weeks ");
			// Pronouns come from the crew member's gender helpers, so the sentence matches that
			// character.
			sb.Append(lastCrewMember.GetGenderInText(false));
			sb.Append(" sold the ship and quit adventuring.");
		}
		else
		{
			var enemies = new string[]
				{
					"a bandit",
					"a pirate",
					"an outlaw"
				};

			// All three endings are built before one is picked. Every random enemy and sector draw
			// inside them happens even for the endings that are not used.
			var causeOfDeath = new string[]
				{
					"at the hands of " + enemies[UnityEngine.Random.Range(0, enemies.Length)] + ". Gunned down in cold blood in " + GetRandomSectorName() + ".",
					"driving " + playerState.ship.name + " into a thunder storm. Nothing survived the explosion that occurred.",
					"having engaged " + enemies[UnityEngine.Random.Range(0, enemies.Length)] + " ship in " + GetRandomSectorName() + ". " + playerState.ship.name + " exploded into a million pieces taking " + lastCrewMember.name + " with it."
				};

			// The chosen ending completes "met ... fate" with a cause that starts with "at",
			// "driving" or "having".
			sb.Append("Unfortunately, ");
			sb.Append(lastCrewMember.GetGenderInText(false));
			sb.Append(" met ");
			sb.Append(lastCrewMember.GetGenderPossessiveInText(false));
			sb.Append(" fate ");
			// Int Range excludes its upper bound, so each of the three endings has an equal
			// chance.
			sb.Append(causeOfDeath[UnityEngine.Random.Range(0,causeOfDeath.Length)]);
		}
	}

	/// <summary>
	/// Adds text to the death message a sentence about what happened after the captain was gone.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="newCaptain">The new captain.</param>
	/// <param name="crew">The crew.</param>
	private void AddNewCaptainAndCrewMemberContinued(System.Text.StringBuilder sb, Character newCaptain, List<Character> crew)
	{
		// Pooled list, returned at the end of the method. It is filled with every current crew
		// member except the new captain, compared by reference.
		var crewExceptNewCaptain = Utilities.ListPool<Character>.instance.Borrow();
		for (int i = 0; i < playerState.crew.Count; i++)
		{
			var member = playerState.crew[i];
			if (member != newCaptain)
			{
				crewExceptNewCaptain.Add(member);
			}
		}
		sb.Append(". After that ");
		sb.Append(newCaptain.name);
		sb.Append(" stepped up as captain of ");
		sb.Append(playerState.ship.name);
		sb.Append(" for a while and ");
		// The callers only get here with two or more crew, so this list holds at least one name.
		// An empty list would produce an empty string.
		sb.Append(GetListOfNames(crewExceptNewCaptain));
		sb.Append(" followed ");
		sb.Append(newCaptain.GetGenderObjectiveInText(false));
		sb.Append(". ");
		// Same coin flip as the single-successor version, but with plural wording.
		bool sellAndRetire = Utilities.GameUtilities.FiftyFifty();
		if (sellAndRetire)
		{
			sb.Append("It didn't really work out and after a few weeks they sold the ship and went seperate ways.");
		}
		else
		{
			var enemies = new string[]
				{
					"bandits",
					"pirates",
					"outlaws",
				};

			// As in the single-successor version, all three endings are built first, so all of
			// their random draws run.
			var causeOfDeath = new string[]
				{
					"at a hands of a group of " + enemies[UnityEngine.Random.Range(0, enemies.Length)] + ". They were gunned down in cold blood in " + GetRandomSectorName() + ".",
					"driving " + playerState.ship.name + " into a thunder storm. Nothing survived the explosion that occurred.",
					"having engaged " + enemies[UnityEngine.Random.Range(0, enemies.Length)] + " in a space conflict in " + GetRandomSectorName() + ". " + playerState.ship.name + " exploded into a million pieces taking everybody with it."
				};

			// Plural pronouns are hard-coded, so no gender helper is needed here.
			sb.Append("Unfortunately, they met their fate ");
			sb.Append(causeOfDeath[UnityEngine.Random.Range(0, causeOfDeath.Length)]);
		}
		// The list is returned after its last use in GetListOfNames, whose result is already a
		// separate string.
		Utilities.ListPool<Character>.instance.Return(crewExceptNewCaptain);
	}

	/// <summary>
	/// Gets the game over reason in text.
	/// </summary>
	/// <param name="reason">The reason.</param>
	/// <returns>the player's reason why game is over</returns>
	private string GetGameOverReasonInText(GameOverReason reason)
	{
		// Each case first checks that the player state matches the reason. If it does not, control
		// falls through to the backup text.
		switch (reason)
		{
			case GameOverReason.CaptainDead:
				if (playerState.captain != null && playerState.captain.dead)
				{
					// A detailed reason recorded by the tracker takes priority. A null or empty
					// reason falls back to the localized default.
					string captainDeathReason = !string.IsNullOrEmpty(playerState.tracker.detailedCaptainDeathReason) ? playerState.tracker.detailedCaptainDeathReason : LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_CAPTAINDEAD_DEFAULTREASON");
					// Combines the localized "you", the captain's name with title, and the
					// localized "died" text with the reason.
					return LocalizationUtility.GetValueByKey("YOU") + ", " + playerState.captain.nameWithTitle(false, true) + ", " + LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_CAPTAINDEAD_DIED") + captainDeathReason;
				}
				break;
			case GameOverReason.NoFuel:
				// Requires a ship and fuel of exactly zero.
				if (playerState.ship != null && playerState.fuel == 0)
				{
					return LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_NOFUEL");
				}
				break;
			case GameOverReason.ShipDestroyed:
				if (playerState.ship != null && playerState.ship.destroyed)
				{
					// Same priority rule as the captain case: the tracker's detailed destruction
					// reason first, then the localized default.
					string shipDestructionReason = !string.IsNullOrEmpty(playerState.tracker.detailedShipDestructionReason) ? playerState.tracker.detailedShipDestructionReason : LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_SHIPDESTROYED_DEFAULTREASON");
					return playerState.ship.name + LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_SHIPDESTROYED_DESTROYED") + shipDestructionReason;
				}
				break;
			case GameOverReason.Retirement:
				// Requires a captain and the retired flag.
				if (playerState.captain != null && playerState.retired)
				{
					return LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_RETIRED");
				}
				break;
		}
		// Fallback text for just in case, though shouldn't show
		return LocalizationUtility.GetValueByKey("GAMEOVERMESSAGE_BACKUPREASON");
	}

	/// <summary>
	/// Adds lost crew messages to the death message either saying if they left you or died.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="newMessage">The new message.</param>
	/// <param name="languageIndex">Index of the language.</param>
	private void AddLostCrewToDeathMessage(System.Text.StringBuilder sb, CardMessages.CardMessage newMessage, int languageIndex)
	{
		// Clears the text left by the reason helper before building this section.
		sb.Length = 0;
		// The tracker keeps three separate name lists: crew who died, crew who left, and crew who
		// were laid off.
		ReadOnlyCollection<string> deadCharacters = playerState.tracker.GetDeadCharacterNames();
		ReadOnlyCollection<string> leavingCharacters = playerState.tracker.GetLeavingCharacterNames();
		ReadOnlyCollection<string> layedOffCharacters = playerState.tracker.GetLayedOffCharacterNames();

		bool hasDead = deadCharacters.Count > 0;
		bool hasLeaving = leavingCharacters.Count > 0;
		bool hasLayedOff = layedOffCharacters.Count > 0;

		// Counts how many of the lists are non-empty, from 0 to 3. That count decides between one
		// combined paragraph and a single-category sentence.
		int listNameCount = 0;
		if (hasDead)
		{
			listNameCount++;
		}
		if (hasLeaving)
		{
			listNameCount++;
		}
		if (hasLayedOff)
		{
			listNameCount++;
		}

		// With two or more categories, a summary sentence comes first, followed by one sentence
		// per category, always in the order left, died, fired.
		if (listNameCount >= 2)
		{
			// Two newlines start a new paragraph after the reason text.
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append("You lost some crew members during your travels.");
			if (hasLeaving)
			{
				sb.Append(" ");
				sb.Append(GetListOfNames(leavingCharacters));
				sb.Append(" left your crew.");
			}
			if (hasDead)
			{
				sb.Append(" ");
				sb.Append(GetListOfNames(deadCharacters));
				sb.Append(" died under your command.");
			}
			if (hasLayedOff)
			{
				sb.Append(" ");
				sb.Append(GetListOfNames(layedOffCharacters));
				sb.Append(layedOffCharacters.Count > 1 ? " were " : " was ");
				sb.Append("fired from your crew.");
			}
		}
		else if (hasDead)
		{
			// Single category. For example, dead names A and B give "A", the localized "and", "B
			// were once a part of your crew but they died under your command." A single name uses
			// "was" and drops "they".
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append(GetListOfNames(deadCharacters));
			sb.Append(deadCharacters.Count > 1 ? " were " : " was ");
			sb.Append("once a part of your crew but");
			if (deadCharacters.Count > 1)
			{
				sb.Append(" they");
			}
			sb.Append(" died under your command.");
		}
		else if (hasLeaving)
		{
			// The leaving-only sentence follows the same pattern, ending with "left.".
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append(GetListOfNames(leavingCharacters));
			sb.Append(leavingCharacters.Count > 1 ? " were " : " was ");
			sb.Append("once a part of your crew but");
			if (leavingCharacters.Count > 1)
			{
				sb.Append(" they");
			}
			sb.Append(" left.");
		}
		else if (hasLayedOff)
		{
			// The laid-off-only sentence follows the same pattern, ending with "fired.".
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append(GetListOfNames(layedOffCharacters));
			sb.Append(layedOffCharacters.Count > 1 ? " were " : " was ");
			sb.Append("once a part of your crew but");
			if (layedOffCharacters.Count > 1)
			{
				sb.Append(" they");
			}
			sb.Append(layedOffCharacters.Count > 1 ? " were " : " was ");
			sb.Append("fired.");
		}
		// Appends only when some list had names, so a run with no lost crew adds nothing.
		if (listNameCount > 0)
		{
			// Appends with += to the language slot, then copies the result to the plain
			// description so the two stay equal.
			newMessage.description = newMessage.translatedDescription[languageIndex] += sb.ToString();
		}
	}

	/// <summary>
	/// Adds the quest text to the death message based on what quests the player had and/or completed.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="newMessage">The new message.</param>
	/// <param name="languageIndex">Index of the language.</param>
	private void AddQuestMessagesToDeathMessage(System.Text.StringBuilder sb, CardMessages.CardMessage newMessage, int languageIndex)
	{
		// Clears the lost-crew text before building the quest section.
		sb.Length = 0;
		// Main Progression quests. The inner if-statements with booleans ensures that when one quest is active, the others are false.
		bool helpedEbenFihtStormworld = QuestManager.instance.IsQuestOn("MainFightVictory");
		// Betrayal and fleeing each exclude only the victory ending, so both can be reported
		// together.
		bool betrayedEbenAfterFindEben = !helpedEbenFihtStormworld && QuestManager.instance.IsQuestOn("MainBetrayal");
		bool fledFromStormworld = !helpedEbenFihtStormworld && QuestManager.instance.IsQuestOn("MainFightFlee");
		// The in-progress sentence is used only when none of the three main endings applies.
		bool startedHelpingEBen = !helpedEbenFihtStormworld && !betrayedEbenAfterFindEben && !fledFromStormworld && QuestManager.instance.IsQuestOn("MainFindEben");

		// Chantarello family. The inner if-statements with booleans ensures that when one quest is active, the others are false.
		// For example: once you become a member of the family, the disrespected quest will be false.
		bool becameChantarellosMember = QuestManager.instance.IsQuestOn("ChantarelloMember");
		// Being a member outranks having disrespected the family, which outranks having only been
		// introduced.
		bool disrespectedChantarellos = !becameChantarellosMember && QuestManager.instance.IsQuestOn("ChantarelloDisrespected");
		bool metDonChantarello = !becameChantarellosMember && !disrespectedChantarellos && QuestManager.instance.IsQuestOn("ChantarelloIntroduced");

		// Rosetta Morello vs Don Chantarello. Joining only counts while neither of the endings has been reached.
		bool killedChantarellos = QuestManager.instance.IsQuestOn("MorelloFinalBlow");
		// Read on its own. It only adds a clause inside the killed branch below.
		bool performedKindnessForChantarellos = QuestManager.instance.IsQuestOn("MorelloWinDonLives");
		bool joinedRosettaMorelo = !killedChantarellos && !performedKindnessForChantarellos && QuestManager.instance.IsQuestOn("MorelloJoin");

		// Uses IsQuestComplete rather than IsQuestOn, unlike the other checks in this method.
		bool killedBlackWhale = QuestManager.instance.IsQuestComplete("AssassinFound");

		// Counts the sentences already written, so AddPreQuestText can pick the right connector
		// for each one.
		int index = 0;
		// The sentences appear in the order the checks are written: main story, family, rival,
		// then the assassin.
		if (helpedEbenFihtStormworld)
		{
			AddPreQuestText(sb, index);
			sb.Append("helped the Ebenfrost and the Elderwise save the world from certain doom.");
			++index;
		}
		if (betrayedEbenAfterFindEben)
		{
			AddPreQuestText(sb, index);
			sb.Append("began out helping the Elderwise save the world but then betrayed them during an interrogation in the Julian Star.");
			++index;
		}
		if (fledFromStormworld)
		{
			AddPreQuestText(sb, index);
			sb.Append("fled from the most important space battle of all time and let loose the monster Nidhogg on the universe.");
			++index;
		}
		if (startedHelpingEBen)
		{
			AddPreQuestText(sb, index);
			sb.Append("began helping the Elderwise save the world but didn't get to see it all the way through.");
			++index;
		}

		if (becameChantarellosMember)
		{
			AddPreQuestText(sb, index);
			sb.Append("started working for Don Georgios of the Chantarello family. You took out their opposition, made them the true leaders of the Omega Outpost and became a member of their family.");
			++index;
		}
		if (disrespectedChantarellos)
		{
			AddPreQuestText(sb, index);
			sb.Append("disrespected Don Georgios of the Chantarello family and made them your enemy.");
			++index;
		}
		if (metDonChantarello)
		{
			AddPreQuestText(sb, index);
			sb.Append("started working for Don Georgios of the Chantarello family but didn't get to see your plans come to fruition.");
			++index;
		}

		if (killedChantarellos)
		{
			AddPreQuestText(sb, index);
			sb.Append("helped Rosetta Morello take back control of the Omega Outpost from the Chantarello family.");
			// The spared-life clause is added only when the killed ending also holds.
			if (performedKindnessForChantarellos)
			{
				sb.Append(" You had the choice of letting Don Georgios of the Chantarellos live and you spared his life.");
			}
			++index;
		}
		if (joinedRosettaMorelo)
		{
			AddPreQuestText(sb, index);
			sb.Append("started helpeing Rosetta Morello take back control of the Omega Outpost but didn't get to see it through.");
			++index;
		}

		if (killedBlackWhale)
		{
			AddPreQuestText(sb, index);
			sb.Append("got hunted by the legendary assassin Blackwhale. He attempted to take your life but you took his instead.");
			++index;
		}

		// Appends even when no quest applied. In that case the builder is empty and the text is
		// unchanged.
		newMessage.description = newMessage.translatedDescription[languageIndex] += sb.ToString();
	}

	/// <summary>
	/// Used when adding a quest summary to a death message. This text is put once before all quest endings and between each of those endings. This makes sure there is a space between each of the sentences.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="index">The index.</param>
	private void AddPreQuestText(System.Text.StringBuilder sb, int index)
	{
		// Index 0 opens a new paragraph with "During your adventure you ", index 1 adds " You also
		// ", and 2 or more add " And ". Three quests read "During your adventure you X. You also
		// Y. And Z."
		if (index == 0)
		{
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append("During your adventure you ");
		}
		else if (index == 1)
		{
			sb.Append(" You also ");
		}
		else
		{
			sb.Append(" And ");
		}
	}

	/// <summary>
	/// Adds additional optional performance text to the death message based on how well or bad the player did.
	/// </summary>
	/// <param name="sb">The sb.</param>
	/// <param name="newMessage">The new message.</param>
	/// <param name="languageIndex">Index of the language.</param>
	private void AddPerformanceToDeathMessage(System.Text.StringBuilder sb, CardMessages.CardMessage newMessage, int languageIndex)
	{
		sb.Length = 0;
		// Without a ship, nothing is appended at all.
		if (playerState.ship != null)
		{
			// A newline is added whenever a ship exists, even if no sentence follows it.
			sb.Append(System.Environment.NewLine);
			// Both journey-length checks compare the tracker's total situation count against
			// Balance thresholds, and both include the threshold value.
			bool isShortJourney = playerState.tracker.totalSituationCount <= Balance.values.shortJourneySitCount;
			bool isLongJourney = playerState.tracker.totalSituationCount >= Balance.values.longJourneySitCount;
			// The visited-sector count drives both the normal-travel check and the all-sectors
			// check.
			var visitedSectors = playerState.tracker.GetVisitedSectors();
			bool haveTravelledNormally = visitedSectors.Count >= Balance.values.sectorsVisitedForConsideredSomeTravel;
			// Six or more visited sectors count as all sectors.
			bool visitedAllSectors = visitedSectors.Count >= 6;
			bool survivedPortalStorm = playerState.tracker.portalTravelStormSurvivor;
			var completedMajorQuestKeys = playerState.tracker.GetCompletedMajorQuestKeys();
			// visitedAllSectors is not part of this condition, so the all-sectors sentence only
			// appears if another condition opens the block.
			bool hasUsedPerformanceText = isLongJourney || haveTravelledNormally || survivedPortalStorm || completedMajorQuestKeys.Count > 0;
			// The short-journey line is written independently of the block below.
			if (isShortJourney)
			{
				sb.Append(Environment.NewLine);
				sb.Append("Your journey was very short and you did not have time to see or do much.");
			}
			if (hasUsedPerformanceText)
			{
				sb.Append(Environment.NewLine);
				// The long-journey sentence takes priority. Visiting all sectors only adds a
				// trailing clause to it.
				if (isLongJourney)
				{
					sb.Append("You had a long and eventful journey through the galaxy");
					if (visitedAllSectors)
					{
						sb.Append(Environment.NewLine);
						sb.Append(" and you visited all sectors.");
					}
					else
					{
						sb.Append(".");
					}
				}
				else if (visitedAllSectors)
				{
					sb.Append(Environment.NewLine);
					sb.Append("You travelled a lot and visited all sectors of the galaxy.");
				}
				if (survivedPortalStorm)
				{
					sb.Append(Environment.NewLine);
					// "And you" links to an earlier long-journey or all-sectors sentence.
					// Otherwise the sentence starts with "You".
					sb.Append(isLongJourney || visitedAllSectors ? "And you " : "You ");
					sb.Append("survived a portal jump through a thunder storm, which is unheard of! ");
				}
				if (completedMajorQuestKeys.Count > 0)
				{
					sb.Append(Environment.NewLine);
					// Each completed major quest key is looked up as a localization key and placed
					// on its own line, in the order the tracker returns them.
					for (int i = 0; i < completedMajorQuestKeys.Count; i++)
					{
						string questKey = completedMajorQuestKeys[i];
						sb.Append(Environment.NewLine);
						sb.Append(LocalizationUtility.GetValueByKey(questKey));
					}
				}
			}
			// Appends with += to the language slot and copies the result to the plain description,
			// like the other appending helpers.
			newMessage.description = newMessage.translatedDescription[languageIndex] += sb.ToString();
		}
	}

	/// <summary>
	/// Gets the list of names for multiple names separated by either a comma or "and".
	/// </summary>
	/// <param name="characterList">The character list.</param>
	/// <returns>a list of names for crew</returns>
	private string GetListOfNames(List<Character> characterList)
	{
		// Borrows a pooled list, collects each character's name in order, delegates the joining,
		// then returns the list once the string is built.
		var stringList = Utilities.ListPool<string>.instance.Borrow();
		for (int i = 0; i < characterList.Count; i++)
		{
			Character character = characterList[i];
			stringList.Add(character.name);
		}
		// Returns the joined string, which stays valid after the pooled list is returned.
		var listOfNames = this.GetListOfNames(stringList.AsReadOnly());
		Utilities.ListPool<string>.instance.Return(stringList);
		return listOfNames;
	}

	/// <summary>
	/// Gets the list of names for multiple names separated by either a comma or "and".
	/// </summary>
	/// <param name="stringList">The string list.</param>
	/// <returns>a list of names for crew members with the correct names</returns>
	private string GetListOfNames(ReadOnlyCollection<string> stringList)
	{
		// Zero names give an empty string. One name gives that name alone.
		if (stringList.Count == 1)
		{
			return stringList[0];
		}
		else if (stringList.Count > 1)
		{
			string combinedName = string.Empty;
			for (int i = 0; i < stringList.Count; i++)
			{
				combinedName += stringList[i];
				// previousWasLast is true at the second-to-last index, where the localized "and"
				// separator goes. Earlier names are followed by ", ". For A, B and C the result is
				// "A, B", the separator, then "C".
				bool previousWasLast = i == stringList.Count - 2;
				bool isLast = i == stringList.Count - 1;
				if (!isLast)
				{
					combinedName += previousWasLast ? LocalizationUtility.GetValueByKey("SEPARATOR_AND") : ", ";
				}
			}
			return combinedName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Creates new situation about having to lay off a crew member. Can have variety of outcomes.
	/// </summary>
	/// <param name="crewMember">The crew member.</param>
	/// <returns>a card situation</returns>
	public CardMessages.CardSituation CreateLayOffMessage(Character crewMember)
	{
		var message = new CardMessages.CardSituation();
		const int english = 0;
		const int swedish = 1;

		// Turns off simple touch and shows the crew member as the card's main character.
		message.simpleTouchEnabled = false;
		message.mainCharacter = crewMember;
		message.showMainCharacter = true;

		// A Loyal trait or an Inspired mood rules out both treacherous branches.
		bool isExceptionallyLoyal = crewMember.HasTrait(CharacterTrait.Type.Loyal) || crewMember.mood == Character.Mood.Inspired;
		// A Treacherous or Outlaw trait always qualifies. A Crazy trait qualifies on a coin flip,
		// rolled only if the earlier checks failed.
		bool isExtremelyTreacherous = !isExceptionallyLoyal && (crewMember.HasTrait(CharacterTrait.Type.Treacherous) || crewMember.HasTrait(CharacterTrait.Type.Outlaw) || (crewMember.HasTrait(CharacterTrait.Type.Crazy) && Utilities.GameUtilities.FiftyFifty()));
		// Crazy crew who missed the first flip get a second, independent one here. Range(0, 101)
		// gives 0 to 100, and "<= 10" holds for 11 of those 101 values, about an 11% chance for
		// anyone not otherwise flagged. Each roll only runs if the checks before it are false.
		bool isMildlyTreacherous = !isExceptionallyLoyal && !isExtremelyTreacherous && (crewMember.mood == Character.Mood.Displeased || crewMember.HasTrait(CharacterTrait.Type.Ambitious) || (crewMember.HasTrait(CharacterTrait.Type.Crazy) && Utilities.GameUtilities.FiftyFifty()) || (UnityEngine.Random.Range(0, 101) <= 10));
		if (isExtremelyTreacherous)
		{
			// Talking them down is Hard, captain-only Diplomacy. Success lays them off. Failure
			// kills them and gives the captain a major gunshot wound.
			message.leftChoice.difficulty = ChoiceDifficulty.Hard;
			message.leftChoice.skillState = SkillState.CaptainOnly;
			message.leftChoice.skills.Add(Skill.Diplomacy);
			message.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectCrewLayedOff(crewMember));
			message.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectCharacterDeath(crewMember));
			message.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectApplyWound(playerState.captain, Ailment.AilmentCategory.GunshotMajor));

			// Drawing uses captain-only Gunfight and Vigor with a gunshot screen effect, and its
			// difficulty is not set here. Both outcomes kill the crew member and grant a medium
			// nugget amount. Failure also wounds the captain.
			message.rightChoice.skillState = SkillState.CaptainOnly;
			message.rightChoice.skills.Add(Skill.Gunfight);
			message.rightChoice.skills.Add(Skill.Vigor);
			message.rightChoice.screenEffects.Add(ScreenEffects.EffectType.Gunshot);
			message.rightChoice.success.effects.Add(new AdventureEffects.AdventureEffectCharacterDeath(crewMember));
			message.rightChoice.success.effects.Add(new AdventureEffects.AdventureEffectNuggetChange(Balance.values.nuggetAmountMedium.RandomValue, false));
			message.rightChoice.fail.effects.Add(new AdventureEffects.AdventureEffectCharacterDeath(crewMember));
			message.rightChoice.fail.effects.Add(new AdventureEffects.AdventureEffectApplyWound(playerState.captain, Ailment.AilmentCategory.GunshotMajor));
			message.rightChoice.fail.effects.Add(new AdventureEffects.AdventureEffectNuggetChange(Balance.values.nuggetAmountMedium.RandomValue, false));

			message.translatedTitle[english] = message.title = "A talk with " + crewMember.name;
			message.translatedDescription[english] = message.description = "You ask " + crewMember.name + " for a talk in the captains quarters. You tell " + crewMember.GetGenderObjectiveInText(false) + " that " + crewMember.GetGenderInText(false) + " is fired. " + crewMember.GetGenderInText(true) + " frowns, reaches for " + crewMember.GetGenderPossessiveInText(false) + " weapon belt and says \"Actually, I think it's you who are fired... captain.\"";
			message.leftChoice.translatedTitle[english] = message.leftChoice.title = "Make " + crewMember.GetGenderObjectiveInText(false) + " understand";
			message.leftChoice.translatedChoiceText[english] = message.leftChoice.choiceText = "Talk " + crewMember.name + " into leaving without making a fuss";
			message.leftChoice.success.translatedDescription[english] = message.leftChoice.success.description = "After a lengthy talk you manage to make " + crewMember.name + " calm down and understand that a fight is meaningless. " + crewMember.GetGenderInText(true) + " storms off, packs " + crewMember.GetGenderPossessiveInText(false) + " things and leaves " + playerState.ship.name + " without looking back.";
			message.leftChoice.fail.translatedDescription[english] = message.leftChoice.fail.description = "You try to convince " + crewMember.name + " to calm down but to no avail. " + crewMember.GetGenderInText(true) + " draws " + crewMember.GetGenderPossessiveInText(false) + " Thorvolver and takes a shot at you. " + crewMember.GetGenderInText(true) + " hits you in the shoulder. Pain soars through your body as you draw weapon as well. You shoot back and get a good shot in. " + crewMember.name + " drops dead before you. You freeze for a while taking it all in. " + crewMember.GetGenderPossessiveInText(true) + " belongings are yours now.";
			// Each outcome that wounds the captain also stores a captain death reason naming the
			// crew member.
			message.leftChoice.fail.translatedCaptainDeathReason[english] = message.leftChoice.fail.captainDeathReason = "by a gunshot wound in the shoulder from " + crewMember.name;
			message.rightChoice.translatedTitle[english] = message.rightChoice.title = "Draw your Thorvolver";
			message.rightChoice.translatedChoiceText[english] = message.rightChoice.choiceText = "Draw your weapon and take on " + crewMember.name + " in a gunfight";
			message.rightChoice.success.translatedDescription[english] = message.rightChoice.success.description = "You draw your weapon before " + crewMember.name + " even has the time to react and gun " + crewMember.GetGenderObjectiveInText(false) + " down. " + crewMember.GetGenderInText(true) + " drops dead before you. " + crewMember.GetGenderPossessiveInText(true) + " belongings are yours now.";
			message.rightChoice.fail.translatedDescription[english] = message.rightChoice.fail.description = crewMember.name + " notices that you are going for your gun and takes a shot at you. " + crewMember.GetGenderInText(true) + " hits you in the ribs. You hunch down and you draw weapon as well. You shoot back, get a good shot in and " + crewMember.name + " drops dead before you. You freeze for a while taking it all in. " + crewMember.GetGenderPossessiveInText(true) + " belongings are yours now.";
			message.rightChoice.fail.translatedCaptainDeathReason[english] = message.rightChoice.fail.captainDeathReason = "by a gunshot wound in the ribs from " + crewMember.name;

			message.translatedTitle[swedish] = "Ett snack med " + crewMember.name;
			message.translatedDescription[swedish] = "Du ber " + crewMember.name + " att träffa dig för ett snack i kaptenshytten. Du berättar för " + crewMember.GetGenderObjectiveInText(false) + " att " + crewMember.GetGenderInText(false) + " är avskedad. " + crewMember.GetGenderInText(true) + " blänger på dig, räcker efter " + crewMember.GetGenderPossessiveInText(false) + " vapenbälte och säger \"Jag skulle säga att det är du som är avskedad... kapten.\"";
			message.leftChoice.translatedTitle[swedish] = "Få " + crewMember.GetGenderObjectiveInText(false) + " att förstå";
			message.leftChoice.translatedChoiceText[swedish] = "Övertala " + crewMember.name + " att lämna din besättning utan att bråka";
			message.leftChoice.success.translatedDescription[swedish] = "Efter en lång diskussion lyckas du få " + crewMember.name + " att lugna ner sig och förstå att ett bråk är meningslöst. " + crewMember.GetGenderInText(true) + " stormar iväg, packar ihop sina saker och lämnar " + playerState.ship.name + " utan att titta tillbaks.";
			message.leftChoice.fail.translatedDescription[swedish] = "Du försöker övertala " + crewMember.name + " att lugna ner sig utan att lyckas. " + crewMember.GetGenderInText(true) + " drar sin Thorvolver och skjuter mot dig. " + crewMember.GetGenderInText(true) + " träffar dig i axeln. Smärta strålar genom din kropp medans du drar ditt vapen. Du skjuter tillbaks och får in en bra träff. " + crewMember.name + " faller ihop framför dig, död. Du andas ut av lättnad. " + crewMember.GetGenderPossessiveInText(true) + " ägodelar är dina nu.";
			message.leftChoice.fail.translatedCaptainDeathReason[swedish] = "av ett skott i axeln från " + crewMember.name;
			message.rightChoice.translatedTitle[swedish] = "Dra din Thorvolver";
			message.rightChoice.translatedChoiceText[swedish] = "Dra ditt vapen och skjut mot " + crewMember.name;
			message.rightChoice.success.translatedDescription[swedish] = "Du drar ditt vapen innan " + crewMember.name + " ens hinner reagera och skjuter ner " + crewMember.GetGenderObjectiveInText(false) + ". " + crewMember.GetGenderInText(true) + " faller ner död framför dig. " + crewMember.GetGenderPossessiveInText(true) + " ägodelar är dina nu.";
			message.rightChoice.fail.translatedDescription[swedish] = crewMember.name + " märker att du räcker dig efter ditt vapen och får iväg ett skott mot dig. " + crewMember.GetGenderInText(true) + " träffar dig i revbenen. Du hukar dig och får upp ditt vapen. Du skjuter tillbaks, får in ett bra skott och " + crewMember.name + " fallen ner död framför dig. Du sätter dig med ryggen mot en vägg och andas ut. " + crewMember.GetGenderPossessiveInText(true) + " ägodelar är dina nu.";
			message.rightChoice.fail.translatedCaptainDeathReason[swedish] = "av ett skott i revbenen från " + crewMember.name;
		}
		else if (isMildlyTreacherous)
		{
			// Mild branch: letting them go always succeeds and lays them off. Trying to keep them
			// is captain-only Diplomacy, where failure makes them leave and success adds no
			// effect, so they stay.
			message.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
			message.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectCrewLayedOff(crewMember));
			message.rightChoice.skillState = SkillState.CaptainOnly;
			message.rightChoice.skills.Add(Skill.Diplomacy);
			message.rightChoice.fail.effects.Add(new AdventureEffects.AdventureEffectCrewLeaves(crewMember));

			message.translatedTitle[english] = message.title = "A talk with " + crewMember.name;
			message.translatedDescription[english] = message.description = "You ask " + crewMember.name + " for a talk in the captains quarters. You tell " + crewMember.GetGenderObjectiveInText(false) + " that " + crewMember.GetGenderInText(false) + " is fired. " + crewMember.GetGenderInText(true) + " says that " + crewMember.GetGenderInText(false) + " was thinking of quitting anyway. " + crewMember.name + " leaves the captains quarters and begins packing.";
			message.leftChoice.translatedTitle[english] = message.leftChoice.title = "Watch " + crewMember.GetGenderObjectiveInText(false) + " leave";
			message.leftChoice.translatedChoiceText[english] = message.leftChoice.choiceText = "Simply watch as " + crewMember.name + " leaves the ship";
			message.leftChoice.success.translatedDescription[english] = message.leftChoice.success.description = crewMember.name + " packs " + crewMember.GetGenderPossessiveInText(false) + " things quickly, says \"Goodbye\" and leaves " + playerState.ship.name + " without looking back.";
			message.rightChoice.translatedTitle[english] = message.rightChoice.title = "Convince to stay";
			message.rightChoice.translatedChoiceText[english] = message.rightChoice.choiceText = "Change your mind and try to convince " + crewMember.GetGenderObjectiveInText(false) + " to stay on your crew";
			message.rightChoice.success.translatedDescription[english] = message.rightChoice.success.description = crewMember.name + " hesitates but you manage to convince " + crewMember.GetGenderObjectiveInText(false) + " to stay.";
			// The failure line uses the captain's own possessive pronoun rather than the crew
			// member's.
			message.rightChoice.fail.translatedDescription[english] = message.rightChoice.fail.description = crewMember.name + " shrugs you off and says \"I can't follow a captain who can't make up " + playerState.captain.GetGenderPossessiveInText(false) + " mind.\" " + crewMember.GetGenderInText(true) + " finished packing quickly and leaves " + playerState.ship.name + " without looking back.";

			message.translatedTitle[swedish] = "Ett snack med " + crewMember.name;
			message.translatedDescription[swedish] = "Du ber " + crewMember.name + " att komma och prata med dig i kaptenshytten. Du berättar för " + crewMember.GetGenderObjectiveInText(false) + " att " + crewMember.GetGenderInText(false) + " är avskedad. " + crewMember.GetGenderInText(true) + " säger att " + crewMember.GetGenderInText(false) + " funderade på att sluta i alla fall. " + crewMember.name + " lämnar kaptenshytten och börjar packa.";
			message.leftChoice.translatedTitle[swedish] = "Se på";
			message.leftChoice.translatedChoiceText[swedish] = "Se helt enkelt på medans " + crewMember.name + " lämnar skeppet";
			message.leftChoice.success.translatedDescription[swedish] = crewMember.name + " packar ihop sina saker ganska fort, säger \"Hej då\" och lämnar sedan " + playerState.ship.name + " utan att se sig om.";
			message.rightChoice.translatedTitle[swedish] = "Övertala " + crewMember.GetGenderObjectiveInText(false) + " att stanna";
			message.rightChoice.translatedChoiceText[swedish] = "Ändra dig och försök övertala " + crewMember.name + " att stanna i din besättning";
			message.rightChoice.success.translatedDescription[swedish] = crewMember.name + " tvekar men du lyckas övertala " + crewMember.GetGenderObjectiveInText(false) + " att stanna.";
			message.rightChoice.fail.translatedDescription[swedish] = crewMember.name + " rycker på axlarna och säger \"Jag kan inte följa en kapten som inte kan bestämma sig.\" " + crewMember.GetGenderInText(true) + " packar klart fort och lämnar " + playerState.ship.name + " utan att se sig om.";
		}
		else
		{
			// Loyal or unflagged crew: both choices always succeed. Firing lays them off.
			// Relenting adds no effect, so they stay.
			message.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
			message.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectCrewLayedOff(crewMember));

			message.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
			string[] reTalkStrings = new string[]
				{
					"I don't see where this is coming from, captain. Please, I want to stay.",
					"I don't know what I did to anger you but I can do better. Please let me stay, captain.",
					"I respect you wishes, captain. But please, I really want to stay with you a while longer.",
				};
			// The English and Swedish pleas each draw their own index from three lines.
			string reTalkString = reTalkStrings[UnityEngine.Random.Range(0, reTalkStrings.Length)];

			string[] reTalkStringsSwedish = new string[]
				{
					"Jag förstår inte varför jag inte kan stanna. Snälla, jag vill så gärna vara kvar.",
					"Jag vet inte vad jag har gjort för fel men jag kan bättra mig. Snälla, kan jag inte få stanna, kapten?",
					"Jag respekterar din vilja, kapten. Men snälla, jag skulle väldigt gärna vilja stanna ett tag till.",
				};
			string reTalkStringSwedish = reTalkStringsSwedish[UnityEngine.Random.Range(0, reTalkStringsSwedish.Length)];

			message.translatedTitle[english] = message.title = "A talk with " + crewMember.name;
			message.translatedDescription[english] = message.description = "You ask " + crewMember.name + " for a talk in the captains quarters. You tell " + crewMember.GetGenderObjectiveInText(false) + " that " + crewMember.GetGenderInText(false) + " is fired. " + crewMember.GetGenderInText(true) + " asks you to please reconsider. \"" + reTalkString + "\"";
			message.leftChoice.translatedTitle[english] = message.leftChoice.title = "Fire " + crewMember.GetGenderObjectiveInText(false);
			message.leftChoice.translatedChoiceText[english] = message.leftChoice.choiceText = "Fire " + crewMember.name + " from the crew";
			message.leftChoice.success.translatedDescription[english] = message.leftChoice.success.description = crewMember.name + " looks down at the floor and packs " + crewMember.GetGenderPossessiveInText(false) + " things in silence then leaves you and " + playerState.ship.name + ".";
			message.rightChoice.translatedTitle[english] = message.rightChoice.title = "Let " + crewMember.GetGenderObjectiveInText(false) + " stay";
			message.rightChoice.translatedChoiceText[english] = message.rightChoice.choiceText = "Change your mind and let " + crewMember.name + " stay on the crew";
			message.rightChoice.success.translatedDescription[english] = message.rightChoice.success.description = crewMember.name + " smiles and says \"Thank you so much! You will not be dissapointed!\"";

			message.translatedTitle[swedish] = "Ett snack med " + crewMember.name;
			message.translatedDescription[swedish] = "Du ber " + crewMember.name + " att komma och prata med dig i kaptenshytten. Du berättar för " + crewMember.GetGenderObjectiveInText(false) + " att " + crewMember.GetGenderInText(false) + " är avskedad. " + crewMember.GetGenderInText(true) + " frågar om du skulle kunna vara snäll att tänka om. \"" + reTalkStringSwedish + "\"";
			message.leftChoice.translatedTitle[swedish] = "Avskeda " + crewMember.GetGenderObjectiveInText(false);
			message.leftChoice.translatedChoiceText[swedish] = "Avskeda " + crewMember.name + " från besättningen";
			message.leftChoice.success.translatedDescription[swedish] = crewMember.name + " tittar ner i marken och börjar packa ihop sina saker i tystnad och lämnar sedan dig och " + playerState.ship.name + ".";
			message.rightChoice.translatedTitle[swedish] = "Låt " + crewMember.GetGenderObjectiveInText(false) + " stanna";
			message.rightChoice.translatedChoiceText[swedish] = "Ändra dig och låt " + crewMember.name + " stanna i din besättning";
			message.rightChoice.success.translatedDescription[swedish] = crewMember.name + " ler och säger \"Tack så mycket! Du kommer inte ångra dig!\"";
		}

		// Returned without being queued. The caller decides when to add it.
		return message;
	}

	/// <summary>
	/// Creates a new message when moving between sectors.
	/// </summary>
	/// <param name="toSector">To sector.</param>
	/// <returns>a card situation</returns>
	public CardMessages.CardSituation CreateTravelMessage(Sector toSector)
	{
		// Names of the current and destination sectors, used in the titles and in the turn-back
		// text.
		string fromString = Utilities.GameUtilities.GalaxySectorToString(this.playerState.currentSectorData.sector);
		string toString = Utilities.GameUtilities.GalaxySectorToString(toSector);

		// No storm is possible before the save records any travel, or right after a storm card.
		// Otherwise Random.value is compared with stormProbability, so a value of 0.2 gives about
		// a one-in-five chance.
		bool thunderstorm = SaveData.data.hasTravelled && !lastWasStorm && UnityEngine.Random.value < Balance.values.stormProbability;

		CardMessages.CardSituation travelMessage = new CardMessages.CardSituation();
		// Entering the portal costs 0.1 thunder, with or without a storm.
		travelMessage.leftChoice.thunderCost = 0.1f;
		// The travel effect is added to success before any storm effects. In a storm, the success
		// list therefore holds the trip first and then the ship damage.
		travelMessage.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectTravelToSector(toSector, thunderstorm, false));
		// Turning back always succeeds and has no effects, so the player stays in the current
		// sector.
		travelMessage.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		// A successful entry leads on to the situation named "Welcome".
		travelMessage.leftChoice.success.nextSituationName = "Welcome";

		if (thunderstorm)
		{
			// The flag is written on every call, storm or not, so the storm block applies to the
			// very next travel card created.
			this.lastWasStorm = true;
			travelMessage.leftChoice.difficulty = ChoiceDifficulty.ExtremelyHard;
			travelMessage.leftChoice.skills.Add(Skill.Piloting);
			travelMessage.leftChoice.skills.Add(Skill.ShipProtection);
			// In a storm, failure carries only the ship-destroyed effect, with no travel, and
			// toughFail is set.
			travelMessage.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectShipDestroyed(playerState.ship));
			travelMessage.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectShipDamaged(playerState.ship));
			travelMessage.leftChoice.toughFail = true;
		}
		else
		{
			this.lastWasStorm = false;
			// Without a storm, the trip can't fail, and only the travel effect applies.
			travelMessage.leftChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;
		}

		const int english = 0;
		const int swedish = 1;
		travelMessage.translatedTitle[english] = travelMessage.title = "Portal to " + toString;
		travelMessage.leftChoice.translatedTitle[english] = travelMessage.leftChoice.title = "Enter the portal";
		travelMessage.rightChoice.translatedTitle[english] = travelMessage.rightChoice.title = "Go back";
		travelMessage.rightChoice.translatedChoiceText[english] = travelMessage.rightChoice.choiceText = "Turn " + this.playerState.ship.name + " around and continue your journey in " + fromString;

		if (thunderstorm)
		{
			travelMessage.translatedDescription[english] = travelMessage.description = "You approach the portal to " + toString + ". A warning message turns up on your sensory display which reads \"A thunderstorm is currently along the portal path. Be advised, do not use the portal at this time\". Do you take " + this.playerState.ship.name + " into the portal?";
			travelMessage.leftChoice.translatedChoiceText[english] = travelMessage.leftChoice.choiceText = "Despite the warning message, steer " + this.playerState.ship.name + " into the portal. This is extremely dangerous";
			travelMessage.leftChoice.fail.translatedDescription[english] = travelMessage.leftChoice.fail.description = "A few minutes after entering the portal things start to shake so hard that the vibration regulators begin to malfunction. From all sides of your ship, you see powerful lightning flashes. A lightning bolt strikes directly into your fuel tanks and a terrible explosion occures.";
			travelMessage.leftChoice.success.translatedDescription[english] = travelMessage.leftChoice.success.description = "A few minutes after entering the portal things start to shake very hard, even through the vibration regulators. You enter clouds of lightning and even though you manage to narrowly avoid most lightning bolts one of them hits your ship just as you exit the thunderstorm.";
			// Both storm outcomes get the destruction reason, since both carry a ship effect.
			travelMessage.leftChoice.fail.translatedShipDestroyedReason[english] = travelMessage.leftChoice.success.translatedShipDestroyedReason[english] = "in a reckless attempt at travelling through a rainbow portal with a storm present along the path";
		}
		else
		{
			travelMessage.translatedDescription[english] = travelMessage.description = "You approach the portal to " + toString + ". Travelling through the portal requires full engine power and costs thunder. Do you take " + this.playerState.ship.name + " into the portal?";
			travelMessage.leftChoice.translatedChoiceText[english] = travelMessage.leftChoice.choiceText = "Fire up your vibration regulators and steer " + this.playerState.ship.name + " into the portal";
		}

		// Swedish texts fill only the language slots. The plain fields keep the English text.
		travelMessage.translatedTitle[swedish] = "Portal mot " + toString;
		travelMessage.leftChoice.translatedTitle[swedish] = "Åk in";
		travelMessage.rightChoice.translatedTitle[swedish] = "Vänd tillbaks";
		travelMessage.rightChoice.translatedChoiceText[swedish] = "Styr runt och fortsätt din resa i " + fromString;

		if (thunderstorm)
		{
			travelMessage.translatedDescription[swedish] = "Du närmar dig portalen mot " + toString + ". Ett varningsmeddelande dyker upp på din sensorskärm \"En åskstorm ligger längs portalens bana. Använd inte portalen i nuläget\". Tar du " + this.playerState.ship.name + " genom portalen?";
			travelMessage.leftChoice.translatedChoiceText[swedish] = "Styr in " + this.playerState.ship.name + " mot portalen trots varningsmeddelandet. Det här är extremt farligt";
			travelMessage.leftChoice.fail.translatedDescription[swedish] = "Några få minuter efter att ha åkt in i portalen börjar det skaka så fruktansvärt att dina vibrationsregulatorer börjar krångla. Du ser kraftfulla blixtar från alla sidor av skeppet. En ljusblixt träffar rakt i dina bränsletankar och resulterar i en gigantisk explosion.";
			travelMessage.leftChoice.success.translatedDescription[swedish] = "Några få minuter efter att ha åkt in i portalen börjar det skaka så fruktansvärt, även att dina vibrationsregulatorer jobbar för full kraft. Du åker in i blixtrande mörka moln och lyckas just undvika de flesta ljusblixtar. En av dem träffar dig på vägen ur molnet dock.";
			travelMessage.leftChoice.fail.translatedShipDestroyedReason[swedish] = travelMessage.leftChoice.success.translatedShipDestroyedReason[swedish] = "i ett vårdslöst försök att åka genom en regnbågsportal med en storm längs vägen";
		}
		else
		{
			travelMessage.translatedDescription[swedish] = "Du närmar dig portalen. Att resa genom den kräver full motorkraft och kostar åska. Tar du " + this.playerState.ship.name + " genom portalen?";
			travelMessage.leftChoice.translatedChoiceText[swedish] = "Starta upp dina vibrationsregulatorer och styr in " + this.playerState.ship.name + " genom portalen";
		}
		return travelMessage;
	}

	/// <summary>
	/// Creates a wormhole message.
	/// </summary>
	/// <returns>a card situation</returns>
	public CardMessages.CardSituation CreateWormMessage()
	{
		// A coin flip picks the left or right neighbour of the current sector as the destination.
		bool goLeft = Utilities.GameUtilities.FiftyFifty();

		var doorSector = goLeft ? this.playerState.currentSectorData.neighborSectorLeft : this.playerState.currentSectorData.neighborSectorRight;

		string currentSectorString = Utilities.GameUtilities.GalaxySectorToString(this.playerState.currentSectorData.sector);

		string doorString = Utilities.GameUtilities.GalaxySectorToString(doorSector);

		CardMessages.CardSituation wormSituation = new CardMessages.CardSituation();

		// Entering is Hard, with Piloting and ShipProtection and lightFail set. Both outcomes
		// travel to the chosen sector and lead to WelcomeWormHole, so a failure still makes the
		// jump.
		wormSituation.leftChoice.difficulty = ChoiceDifficulty.Hard;
		wormSituation.leftChoice.lightFail = true;
		wormSituation.leftChoice.skills.Add(Skill.Piloting);
		wormSituation.leftChoice.skills.Add(Skill.ShipProtection);
		wormSituation.leftChoice.success.effects.Add(new AdventureEffects.AdventureEffectTravelToSector(doorSector, false, true));
		wormSituation.leftChoice.success.nextSituationName = "WelcomeWormHole";

		// On failure, the ship damage comes before the travel effect in the list.
		wormSituation.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectShipDamaged(playerState.ship));
		wormSituation.leftChoice.fail.effects.Add(new AdventureEffects.AdventureEffectTravelToSector(doorSector, false, true));
		wormSituation.leftChoice.fail.nextSituationName = "WelcomeWormHole";

		// Staying always succeeds and has no effects.
		wormSituation.rightChoice.difficulty = ChoiceDifficulty.AlwaysSuccess;

		// Only the English slot and the plain fields are written for this card.
		const int english = 0;

		wormSituation.title = wormSituation.translatedTitle[english] = "A worm hole";
		wormSituation.description = wormSituation.translatedDescription[english] = "In the far distance you see the tail of an enormous space worm slithering into a crack in space, a worm hole. You judge that it is facing " + doorString + ". The hole should only be open for a few minutes and you have a chance to enter through it. Travelling through a worm hole is unpredictable and dangerous.";
		wormSituation.leftChoice.title = wormSituation.leftChoice.translatedTitle[english] = "Enter the wormhole";
		wormSituation.leftChoice.choiceText = wormSituation.leftChoice.translatedChoiceText[english] = "Take your chances by entering and trying to navigate the worm hole towards " + doorString;
		wormSituation.leftChoice.success.description = wormSituation.leftChoice.success.translatedDescription[english] = "You take " + this.playerState.ship.name + " into the worm hole and blinding light envelopes you. Your ship begins shaking and your vibration regulators have a hard time holding the ship steady.";
		wormSituation.leftChoice.fail.description = wormSituation.leftChoice.fail.translatedDescription[english] = "You take " + this.playerState.ship.name + " into the worm hole and blinding light envelopes you. Your ship starts shaking and waves of black energy hits the ship from all sides. You hear a loud creaking noise throughout the ship. The noise gets worse until it seems like something breaks.";
		wormSituation.leftChoice.fail.shipDestroyedReason = wormSituation.leftChoice.fail.translatedShipDestroyedReason[english] = "getting torn apart inside a worm hole";
		wormSituation.rightChoice.title = wormSituation.rightChoice.translatedTitle[english] = "Don't enter";
		wormSituation.rightChoice.choiceText = wormSituation.rightChoice.translatedChoiceText[english] = "Don't take any chances and stay in " + currentSectorString;

		return wormSituation;
	}

	/// <summary>
	/// Gets the name of a random sector.
	/// </summary>
	/// <returns>the name of a random sector from the game</returns>
	private string GetRandomSectorName()
	{
		// Int Range excludes its upper bound, so indices run from 1 to Count - 1. Enum value 0 and
		// the Count entry itself are never chosen. With Count = 7, the result is one of 1 to 6.
		int sectorIndex = UnityEngine.Random.Range(1, (int)Sector.Count);
		return Utilities.GameUtilities.GalaxySectorToString((Sector)sectorIndex);
	}
}
