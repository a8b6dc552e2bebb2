/*
 * Fills one popup panel with either a narrative situation or the result of a single adventure
 * effect, turning game data into localized text, tinted titles and sprites. SetSituation and
 * SetToEffect both start with DisableAll, so only the groups the current call turns back on stay
 * visible, and the last call decides what the panel shows. SetToEffect switches on the effect
 * type, casts the effect to its concrete class and fills that type's group. Character results also
 * get a health-bar or death-marker state from the private status helpers. The ship damage and
 * repair cases write a chosen part back onto the effect, so showing those effects changes them.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using CardMessages;

public class MainMessageUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    TouchHelper touchHelper;
    [SerializeField]
    PlayerState playerState;

    [Header( "Situation general" )]
    [SerializeField]
    GameObject regularTextParent;
    [SerializeField]
    GameObject questTitleParent;
    [SerializeField]
    Text regularTitleText;   //Also used for quest title
    [SerializeField]
    Text regularDescriptionText;//Also used for quest description
    [SerializeField]
    ScrollRect descriptionScrollbar;
    [SerializeField]
    GameObject regularOkayButtonParent;   //Reset case when simple touch on off

    [Header( "Situation: Text and character" )]
    [SerializeField]
    GameObject eventCharacterParent;
    [SerializeField]
    CharacterVisual eventCharacter;

    [Header( "Effects general" )]
    [SerializeField]
    GameObject effectsOkayButtonParent;

    [Header( "Effects: Only Text" )]
    [SerializeField]
    Text effectsText;

    [Header("Effect: Nuggets/Thunder bonus")]
    [SerializeField]
    GameObject bonusObject;

    [Header("Effect: Nuggets")]
    [SerializeField]
    GameObject nuggetsObject;
    [SerializeField]
    Text nuggetsText;

    [Header("Effect: Fuel")]
    [SerializeField]
    GameObject fuelObject;
    [SerializeField]
    Text fuelText;

    [Header("Effect: Character")]
    [SerializeField]
    GameObject characterObject;
    [SerializeField]
    Text characterText;
    [SerializeField]
    CharacterVisual characterVisual;   //Can't use the same visual as character event

    [Space(10f)]
    [SerializeField]
    GameObject healthChangeParent; //Introduce wounds or heal wounds has the health change
    [SerializeField]
    GameObject deathObject;//CharacterDeath as a separate object, there is no health change
    [SerializeField]
    Image healthBeforeMeter;
    [SerializeField]
    Image healthAfterMeter;
    [SerializeField]
    GameObject healthAfterObject;
    [SerializeField]
    GameObject deathAfterObject;

    [Header("Effect: Ship")]
    [SerializeField]
    GameObject shipObject;
    [SerializeField]
    Text shipText;
    [SerializeField]
    Image shipImage;    //Not used for the moment, we are using ship basics because they are spare

    [Header("Effect: Sector")]
    [SerializeField]
    GameObject sectorObject;
    [SerializeField]
    Text sectorText;
    [SerializeField]
    Image sectorImage;


    [Header("Effect: Faction")]
    [SerializeField]
    GameObject factionObject;
    [SerializeField]
    Text factionText;
    [SerializeField]
    Image factionImage;
    [SerializeField]
    Image factionBorder;
    [SerializeField]
    Image factionExtraImage;    //Arrows, cross, shield or skull
    [SerializeField]
    Sprite factionDeathSprite;  //Only available sprite from separated assets, handled in code
    [SerializeField]
    Sprite positiveRepSprite;   //Separated reputation sprites, also will be handled in code
    [SerializeField]
    Sprite negativeRepSprite;
    [SerializeField]
    Sprite positiveHealthSprite;//Health sprite and code
    [SerializeField]
    Sprite negativeHealthSprite;


    /// <summary>
    /// Both branches show the regular text group and set the same title and description, and the
    /// okay button follows simpleTouchOn either way. Only the character branch shows the portrait,
    /// and only the other branch scrolls the description back to the top.
    /// </summary>
    public void SetSituation( string title, CardMessage.TitleColor titleColor, string description, bool simpleTouchOn = false, Character character = null, bool questSituation = false )  //if no character, situation general
    {
        DisableAll();

        if( character != null )
        {
            regularTextParent.SetActive( true );
            regularTitleText.text = title;
            regularDescriptionText.text = description;

            eventCharacterParent.SetActive( true );
            eventCharacter.SetToCharacter( character );

            regularOkayButtonParent.SetActive( simpleTouchOn );
        }
        else
        {
            regularTextParent.SetActive( true );
            regularOkayButtonParent.SetActive( simpleTouchOn );
            regularTitleText.text = title;
            regularDescriptionText.text = description;
            // A vertical scrollbar value of 1 is the top in Unity UI, so a long description left
            // over from an earlier message does not open scrolled down. The character branch keeps
            // the scroll position as it was.
            descriptionScrollbar.verticalScrollbar.value = 1f;
        }

        // Green maps to GoodGreen, Red to BadRed and Yellow to LightYellow; any other TitleColor
        // value falls through to LightBlue.
        regularTitleText.color = titleColor == CardMessage.TitleColor.Green ? ColorPicker.GetColor( FjordColor.GoodGreen ) :
                                     titleColor == CardMessage.TitleColor.Red ? ColorPicker.GetColor( FjordColor.BadRed ) :
                                                                                titleColor == CardMessage.TitleColor.Yellow ? ColorPicker.GetColor( FjordColor.LightYellow ) : ColorPicker.GetColor( FjordColor.LightBlue );

        // DisableAll does not touch the quest banner, so this line is what clears it for non-quest
        // situations; SetToEffect never changes it.
        questTitleParent.SetActive( questSituation );
    }

    /// <summary>
    /// Turns the pulse and the arrow hints on or off together; passing false hides both.
    /// </summary>
    public void ShowTouchHelp( bool show = true )
    {
        touchHelper.ActivatePulse( show );
        touchHelper.ActivateArrows( show );
    }

    /// <summary>
    /// Only the effects okay button and the group for this effect's type end up visible, and an
    /// effect type without a case here leaves just the okay button. GetEffectType must match the
    /// effect's concrete class, because the explicit cast in each case throws InvalidCastException
    /// when it does not.
    /// </summary>
    public void SetToEffect( AdventureEffect effect )
    {
        DisableAll();

        effectsOkayButtonParent.SetActive( true );

        switch( effect.GetEffectType() )
        {
            case AdventureEffectType.NuggetChange:
                nuggetsObject.SetActive( true );
                AdventureEffects.AdventureEffectNuggetChange nugEffect = ( AdventureEffects.AdventureEffectNuggetChange )effect;
                // The bonus marker is shared with the fuel case and reset by DisableAll, so only
                // bonus effects show it.
                bonusObject.SetActive( nugEffect.isBonus );
                // Example: an amount of -5 with playerState.nuggets at 3 gives amount 5 and lose
                // true, then 3 after the cap, so the text reports a loss of 3, not 5. Gains are
                // never capped.
                int amount = Mathf.Abs( nugEffect.amount );
                bool lose = nugEffect.amount < 0;
                if( lose)
                {
                    amount = Mathf.Min( playerState.nuggets, amount );
                }

                // Gain or lose is picked from the raw sign, so an amount of 0 uses the lose text.
                // The plural key is used only above 1, so 0 and 1 both take the singular key.
                nuggetsText.text = ( nugEffect.amount > 0 ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_YOUGAIN" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_YOULOSE" ) ) + amount.ToString()
                    + ( amount > 1 ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_NUGGETS_PLURAL" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_NUGGETS_SINGULAR" ) );
                break;

            case AdventureEffectType.FuelChange:
                fuelObject.SetActive( true );
                AdventureEffects.AdventureEffectFuelChange fuelEffect = (AdventureEffects.AdventureEffectFuelChange)effect;
                bonusObject.SetActive( fuelEffect.isBonus );
                
                // The sign picks the gain or lose text, so zero reads as a loss just as it does
                // for nuggets. The magnitude goes through GameUtilities.PercentToInt before it is
                // printed.
                fuelText.text = ( fuelEffect.amount > 0f ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_YOUGAIN" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_YOULOSE" ) ) + GameUtilities.PercentToInt( Mathf.Abs( fuelEffect.amount ) ).ToString()
                    + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_THUNDER" );
                break;

            // NoFuel shows the fuel group with a fixed message and no bonus marker.
            case AdventureEffectType.NoFuel:
                fuelObject.SetActive( true );
                fuelText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_THUNDER_EMPTY" );
                break;

            case AdventureEffectType.ApplyWound:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectApplyWound woundEffect = (AdventureEffects.AdventureEffectApplyWound)effect;
                bool isCaptain = woundEffect.character.type == Character.Type.Captain;
                // The second key is built from the target and the ailment's enum name in upper
                // case. For a crew member it is MAIN_MESSAGE_APPLYWOUND_AILMENT_CREW_ followed by
                // that name, so each ailment value needs both a YOU key and a CREW key.
                characterText.text = ( isCaptain ? LocalizationUtility.GetValueByKey( "SITUATION_YOUALONE" ) : woundEffect.character.name ) +  //AilmentType value
                    LocalizationUtility.GetValueByKey( string.Format( "MAIN_MESSAGE_APPLYWOUND_AILMENT_{0}_{1}", isCaptain ? "YOU" : "CREW", woundEffect.ailmentType.ToString().ToUpper() ) );
                characterVisual.SetToCharacter( woundEffect.character );
                // The after value is the current health minus the damage. For example, 0.5 health
                // and 0.75 damage give -0.25, which SetCharacterStatusToHealthChange shows as the
                // death marker instead of an after bar.
                SetCharacterStatusToHealthChange( woundEffect.character.Health, woundEffect.character.Health - woundEffect.damage );//Reduce health 
                break;

            case AdventureEffectType.HealWound:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectHealWound healEffect = (AdventureEffects.AdventureEffectHealWound)effect;
                // The permanent-wound suffix is added only when the character still has a
                // permanent wound.
                characterText.text = ( healEffect.character.type == Character.Type.Captain ? LocalizationUtility.GetValueByKey( "CHARACTER_DESCRIPTION_YOUARE" ) : healEffect.character.name + " " + LocalizationUtility.GetValueByKey( "IS" ) ) +
                                        " " + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_HEALWOUND" ) + (healEffect.character.HasPermanentWound ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_HEALWOUND_PERMANENT" ) : string.Empty);
                characterVisual.SetToCharacter( healEffect.character );
                SetCharacterStatusToHealthChange( healEffect.character.Health, 1f );//1 as not a wound, full health, health portrait bar full
                break;

            // AddCrew, CrewLeaves, CrewLayedOff and SetCaptain differ only in the key added after
            // the name. CrewLayedOff also uses the plain name instead of nameWithTitle.
            case AdventureEffectType.AddCrew:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectAddCrew addEffect = ( AdventureEffects.AdventureEffectAddCrew )effect;
                characterText.text = addEffect.character.nameWithTitle() + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_ADDCREW" );
                characterVisual.SetToCharacter( addEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.CrewLeaves:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectCrewLeaves leavesEffect = (AdventureEffects.AdventureEffectCrewLeaves)effect;
                characterText.text = leavesEffect.character.nameWithTitle() + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWLEAVES" );
                characterVisual.SetToCharacter( leavesEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.CharacterDeath:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectCharacterDeath deathEffect = ( AdventureEffects.AdventureEffectCharacterDeath )effect;
                // The captain gets a fixed second-person line; anyone else gets the titled name
                // followed by the death text.
                characterText.text = deathEffect.character.type == Character.Type.Captain ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_DEATH_YOU" ) : deathEffect.character.nameWithTitle() + " " + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_DEATH_NAME" );
                characterVisual.SetToCharacter( deathEffect.character );//Using characterObject even its a separated one, we can specialize later
                // Shows the death object and hides the health bars, the reverse of what the wound
                // and heal cases do.
                SetCharacterStatusToDeath();
                break;

            case AdventureEffectType.CrewLayedOff:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectCrewLayedOff layOffEffect = (AdventureEffects.AdventureEffectCrewLayedOff)effect;
                characterText.text = layOffEffect.character.name + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWLAYEDOFF" );
                characterVisual.SetToCharacter( layOffEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.CrewImproveMood:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectCrewImproveMood moodBetterEffect = ( AdventureEffects.AdventureEffectCrewImproveMood )effect;
                // The last key is MAIN_MESSAGE_CREWMOOD_ plus the upper-cased name of the
                // character's OneMoodBetter value, so each mood value needs its own key.
                characterText.text = ( moodBetterEffect.character.type == Character.Type.Captain ? LocalizationUtility.GetValueByKey( "CHARACTER_DESCRIPTION_YOUARE" ) : moodBetterEffect.character.name + " " + LocalizationUtility.GetValueByKey( "IS" ) )
                                     + " " + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWMOOD_GENERAL" ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWMOOD_" + moodBetterEffect.character.OneMoodBetter.ToString().ToUpper() );
                characterVisual.SetToCharacter( moodBetterEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.CrewWorsenMood:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectCrewWorsenMood moodWorseEffect = ( AdventureEffects.AdventureEffectCrewWorsenMood )effect;
                // Mirrors the improve case but reads OneMoodWorse for the key suffix.
                characterText.text = ( moodWorseEffect.character.type == Character.Type.Captain ? LocalizationUtility.GetValueByKey( "CHARACTER_DESCRIPTION_YOUARE" ) : moodWorseEffect.character.name + " " + LocalizationUtility.GetValueByKey( "IS" ) )
                                     + " " + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWMOOD_GENERAL" ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_CREWMOOD_" + moodWorseEffect.character.OneMoodWorse.ToString().ToUpper() );
                characterVisual.SetToCharacter( moodWorseEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.SetCaptain:
                characterObject.SetActive( true );
                AdventureEffects.AdventureEffectSetCaptain titleEffect = (AdventureEffects.AdventureEffectSetCaptain)effect;
                characterText.text = titleEffect.character.nameWithTitle() + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SETCAPTAIN" );
                characterVisual.SetToCharacter( titleEffect.character );
                DisableCharacterStatusObjects();    //health as character status not used
                break;

            case AdventureEffectType.SetShip:
                shipObject.SetActive( true );
                AdventureEffects.AdventureEffectSetShip newShipEffect = ( AdventureEffects.AdventureEffectSetShip )effect;
                shipText.text = newShipEffect.ship.name + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SETSHIP" );
                // The sprite is looked up by ship model on the ShipYard singleton, so
                // ShipYard.instance must exist whenever a ship effect is shown.
                shipImage.sprite = ShipYard.instance.GetSpriteByShipModel( newShipEffect.ship.model );
                break;

            case AdventureEffectType.ShipDamaged:
                shipObject.SetActive( true );
                AdventureEffects.AdventureEffectShipDamaged damEffect = (AdventureEffects.AdventureEffectShipDamaged)effect;
                Ship damagedShip = damEffect.ship;  //In the effect already has the part selected
                Ship.ShipPart damShipPart = damagedShip.GetRandomPartByDamaged(false); //But we need to say to the effect what ship part is damaged, as is parameterized in text text
                // The part chosen here is stored on the effect itself, so each call for the same
                // effect runs the pick again and overwrites the stored part.
                damEffect.SetShipPart( damShipPart );
                shipText.text = damagedShip.name + "'s " + Ship.GetShipPartToString( damShipPart ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SHIPDAMAGED" );
                shipImage.sprite = ShipYard.instance.GetSpriteByShipModel( damEffect.ship.model );
                break;

            case AdventureEffectType.ShipRepaired:
                shipObject.SetActive( true );
                AdventureEffects.AdventureEffectShipRepaired repEffect = (AdventureEffects.AdventureEffectShipRepaired)effect;
                Ship repairedShip = repEffect.ship;  //In the effect already has the part selected
                // Repair picks with damaged: true, the opposite filter from the ShipDamaged case.
                Ship.ShipPart repShipPart = repairedShip.GetRandomPartByDamaged(damaged: true);
                repEffect.SetShipPart( repShipPart );  //It will add the reference to apply the limit correctly
                shipText.text = repairedShip.name + "'s " + Ship.GetShipPartToString( repShipPart ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SHIPREPAIRED" );
                shipImage.sprite = ShipYard.instance.GetSpriteByShipModel( repEffect.ship.model );
                break;

            case AdventureEffectType.ShipDestroyed:
                shipObject.SetActive( true );
                AdventureEffects.AdventureEffectShipDestroyed desEffect = (AdventureEffects.AdventureEffectShipDestroyed)effect;
                shipText.text = desEffect.ship.name + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SHIPDESTROYED" );
                shipImage.sprite = ShipYard.instance.GetSpriteByShipModel( desEffect.ship.model );
                break;

            case AdventureEffectType.ShipFullyRepaired:
                shipObject.SetActive( true );
                AdventureEffects.AdventureEffectShipFullyRepaired fullEffect = (AdventureEffects.AdventureEffectShipFullyRepaired)effect;
                shipText.text = fullEffect.ship.name + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SHIPFULLREPAIR" );
                shipImage.sprite = ShipYard.instance.GetSpriteByShipModel( fullEffect.ship.model );
                break;

            case AdventureEffectType.SectorChange:
                sectorObject.SetActive( true );
                AdventureEffects.AdventureEffectTravelToSector travelEffect = (AdventureEffects.AdventureEffectTravelToSector)effect;
                // Wormhole travel changes only the lead-in key. The sector name and sprite come
                // from the selected sector either way, with the sprite taken from the
                // GalaxyLibrary singleton.
                sectorText.text = ( travelEffect.isWormHole ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SECTORCHANGE_WORMHOLE" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_SECTORCHANGE" ) ) + GameUtilities.GalaxySectorToString( travelEffect.selectedSector );
                sectorImage.sprite = GalaxyLibrary.instance.GetSectorSprite( travelEffect.selectedSector );
                break;

            case AdventureEffectType.TravelEnable:
                effectsText.gameObject.SetActive( true );
                effectsText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_TRAVELENABLE" );
                break;

            case AdventureEffectType.FactionFound:
                factionObject.SetActive( true );
                AdventureEffects.AdventureEffectFoundFaction findEffect = (AdventureEffects.AdventureEffectFoundFaction)effect;
                factionImage.sprite = findEffect.faction.neutralPicture;
                factionText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_FOUND_1" ) + GameUtilities.FactionNameToString( findEffect.faction.factionName ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_FOUND_2" );
                // Found is the only faction case that hides the extra marker. DisableAll does not
                // reset that marker, so every faction case sets it itself.
                factionExtraImage.gameObject.SetActive( false );
                break;

            case AdventureEffectType.FactionStandingScore:
                factionObject.SetActive( true );
                AdventureEffects.AdventureEffectFactionStandingScore scoreRepEffect = ( AdventureEffects.AdventureEffectFactionStandingScore )effect;
                // positive is declared in this case, but all switch sections share one scope, so
                // the level and health cases below assign and reuse it. Moving or removing this
                // case breaks them.
                bool positive = scoreRepEffect.positive;//Change in score will change the sprite only when other level is jumped as score... so is the note sprite
                // The picture depends only on the direction: pleased shows the Friendly sprite and
                // angered shows the Unfriendly one, whatever the faction's real standing is.
                factionImage.sprite = scoreRepEffect.faction.GetSpriteByStanding( positive ? Faction.StandingLevel.Friendly : Faction.StandingLevel.Unfriendly );//Force sprite to change
                factionText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGSCORE_1" ) + (positive ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGSCORE_PLEASED" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGSCORE_ANGERED" ))
                    + GameUtilities.FactionNameToString( scoreRepEffect.faction.factionName );
                factionExtraImage.gameObject.SetActive( true );
                factionExtraImage.sprite = positive ? positiveRepSprite : negativeRepSprite;    //The score reputation change only affect its own status
                factionExtraImage.color = positive ? ColorPicker.GetColor( FjordColor.GoodGreen ) : ColorPicker.GetColor( FjordColor.BadRed );
                break;

            case AdventureEffectType.FactionStandingLevelSet:
                factionObject.SetActive( true );
                AdventureEffects.AdventureEffectFactionStandingSetLevel setRepEffect = (AdventureEffects.AdventureEffectFactionStandingSetLevel)effect;
                // Compares StandingLevel enum values. positive is true only when the new level is
                // above the current standing, so setting the same or a lower level shows the red
                // negative arrow.
                positive = setRepEffect.faction.currentStanding < setRepEffect.level;
                factionImage.sprite = setRepEffect.faction.GetSpriteByStanding( setRepEffect.level );
                // The level's enum name in upper case completes the key, so each StandingLevel
                // value needs its own MAIN_MESSAGE_FACTION_STANDINGLEVEL_ entry.
                factionText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGLEVEL_1" ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGLEVEL_" + setRepEffect.level.ToString().ToUpper() ) 
                    + " " + GameUtilities.FactionNameToString( setRepEffect.faction.factionName );
                factionExtraImage.gameObject.SetActive( true );
                factionExtraImage.sprite = positive ? positiveRepSprite : negativeRepSprite;
                factionExtraImage.color = positive ? ColorPicker.GetColor( FjordColor.GoodGreen ) : ColorPicker.GetColor( FjordColor.BadRed );
                break;

            case AdventureEffectType.FactionHealthChange:
                factionObject.SetActive( true );
                AdventureEffects.AdventureEffectFactionHealthChange healthRepEffect = ( AdventureEffects.AdventureEffectFactionHealthChange )effect;
                // A change of zero counts as negative and reads as weaker.
                positive = healthRepEffect.healthChange > 0;
                factionImage.sprite = healthRepEffect.faction.GetSpriteByStanding( positive ? Faction.StandingLevel.Friendly : Faction.StandingLevel.Unfriendly ); //Force sprite to change 
                factionText.text = GameUtilities.FactionNameToString( healthRepEffect.faction.factionName ) 
                    + ( positive ? LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGHEALTH_STRONGER" ) : LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTION_STANDINGHEALTH_WEAKER" ) );//Change in health only change regarding other health limit, score doesn't apply
                factionExtraImage.gameObject.SetActive( true );
                // Health changes use the health marker sprites, not the reputation arrows.
                factionExtraImage.sprite = positive ? positiveHealthSprite : negativeHealthSprite;
                factionExtraImage.color = positive ? ColorPicker.GetColor( FjordColor.GoodGreen ) : ColorPicker.GetColor( FjordColor.BadRed );
                break;

            case AdventureEffectType.FactionDeath:
                factionObject.SetActive( true );
                AdventureEffects.AdventureEffectFactionDeath deathRepEffect = (AdventureEffects.AdventureEffectFactionDeath)effect;
                factionImage.sprite = deathRepEffect.faction.CurrentStandingSprite; //Forcing sprite change to see it death
                factionText.text = GameUtilities.FactionNameToString( deathRepEffect.faction.factionName ) + LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_FACTIONDEATH" );
                factionExtraImage.gameObject.SetActive( true );
                // Death has no direction, so the marker is the dedicated death sprite instead of a
                // green or red arrow.
                factionExtraImage.sprite = factionDeathSprite;
                factionExtraImage.color = Color.white; //Sprite in full white
                break;

            case AdventureEffectType.QuestChanged:
                effectsText.gameObject.SetActive( true );
                effectsText.text = LocalizationUtility.GetValueByKey( "MAIN_MESSAGE_QUESTCHANGED" );
                break;
        }

    }

    /// <summary>
    /// Used by the character cases that show no health, so the group does not keep bars or a death
    /// marker from an earlier wound or death popup.
    /// </summary>
    void DisableCharacterStatusObjects()    //For some events that used to apply health change 
    {
        healthChangeParent.SetActive( false );
        deathObject.SetActive( false );
    }

    /// <summary>
    /// The values are fill fractions for Image.fillAmount, which Unity clamps to the 0 to 1 range.
    /// From 0.8 to 0.3 shows both bars. From 0.3 to 0 or below hides the after bar and shows the
    /// after-death marker instead, and the after meter keeps its old fill.
    /// </summary>
    void SetCharacterStatusToHealthChange( float fromHealth, float toHealth )   //Wounds applied or healed
    {
        deathObject.SetActive( false );
        healthChangeParent.SetActive( true );
        healthBeforeMeter.fillAmount = fromHealth;

        bool alive = toHealth > 0f;
        if( alive )
        {
            healthAfterMeter.fillAmount = toHealth;
        }
        healthAfterObject.SetActive( alive );
        deathAfterObject.SetActive( !alive );
    }

    /// <summary>
    /// Wound and heal use the healthChange group and death uses deathObject. Each helper turns the
    /// other group off so that only one state shows.
    /// </summary>
    void SetCharacterStatusToDeath()
    {
        deathObject.SetActive( true );
        healthChangeParent.SetActive( false );
    }

    /// <summary>
    /// Hides every top-level group that either entry point may turn on. It leaves questTitleParent,
    /// regularOkayButtonParent, the health and death objects and factionExtraImage alone; the code
    /// that uses those sets them explicitly.
    /// </summary>
    void DisableAll()   //Will help to maintain the list of objects as pop contents become more complex
    {
        effectsOkayButtonParent.SetActive( false );
        regularTextParent.SetActive( false );

        bonusObject.SetActive( false );
        nuggetsObject.SetActive( false );
        fuelObject.SetActive( false );

        characterObject.SetActive( false );
        eventCharacterParent.SetActive( false );
        shipObject.SetActive( false );
        sectorObject.SetActive( false );

        effectsText.gameObject.SetActive( false );
        factionObject.SetActive( false );
    }
}
