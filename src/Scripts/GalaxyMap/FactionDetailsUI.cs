/*
 * Fills a faction details panel from one Faction in a single SetToFaction call: name, portrait,
 * home sector text and sprite, localized reputation and strength labels, and border colors.
 * Standing is grouped as good (Trusted, Friendly), bad (Hated, Unfriendly) or neutral, which picks
 * green, red or light blue borders for a living faction. A dead faction gets grey borders and the
 * death icon instead. Localized labels are looked up by keys built from uppercased enum names.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class FactionDetailsUI : MonoBehaviour {

    [Header("Texts")]
    [SerializeField] private Text name;
    [SerializeField] private Text homeSector;
    [SerializeField] private Text likedTitle;
    [SerializeField] private Text likedState;
    [SerializeField] private Text strength;

    [Header("Images")]
    [SerializeField] private Image portraitBorderImage;
    [SerializeField] private Image portrait;
    [SerializeField] private Image sectorImage;
    [SerializeField] private Image statusImage;

    [Header("Borders")]
    [SerializeField] private Image nameBorder;
    [SerializeField] private Image sectorBorderImage;

    [Header("Sprites")]
    [SerializeField] private Sprite goodStandingSprite;
    [SerializeField] private Sprite badStandingSprite;
    [SerializeField] private Sprite deathSprite;
    

    public void SetToFaction(Faction faction)
    {
        Faction.StandingLevel standingLevel = faction.currentStanding;
        Sector sector = faction.GetHomeSector;
        bool isGoodStanding = standingLevel == Faction.StandingLevel.Trusted || standingLevel == Faction.StandingLevel.Friendly;
        bool isBadStanding = standingLevel == Faction.StandingLevel.Hated || standingLevel == Faction.StandingLevel.Unfriendly;

        //primary
        name.text = GameUtilities.FactionNameToString(faction.factionName);
        portrait.sprite = faction.CurrentStandingSprite;
        homeSector.text = (sector == Sector.NoSector) ? LocalizationUtility.GetValueByKey("SECTOR_UNKNOWN") : GameUtilities.GalaxySectorToString(sector);

        //secondary
        likedState.text = LocalizationUtility.GetValueByKey(string.Format("DETAILS_REPUTATION_{0}", standingLevel.ToString().ToUpper()));
        // A dead faction ignores its health level and uses the fixed DEAD key.
        strength.text = faction.IsAlive ? LocalizationUtility.GetValueByKey(string.Format("DETAILS_HEALTHLEVEL_{0}", faction.CurrentHealthLevel.ToString().ToUpper())) : LocalizationUtility.GetValueByKey("DETAILS_HEALTHLEVEL_DEAD");
        sectorImage.sprite = GalaxyLibrary.instance.GetSectorSprite(sector);

        //borders     
        if (faction.IsAlive)
        {
            //Reputation colors
            likedTitle.color = portraitBorderImage.color = (isGoodStanding) ? ColorPicker.GetColor(FjordColor.GoodGreen) : (isBadStanding) ? ColorPicker.GetColor(FjordColor.BadRed) : ColorPicker.GetColor(FjordColor.LightBlue);
            // The name and sector borders copy the portrait border color so all three match.
            nameBorder.color = sectorBorderImage.color = portraitBorderImage.color;

            //Status icon is disabled, to enable, just turn the bool to true
            bool isStatusUsed = false;
            statusImage.gameObject.SetActive(isStatusUsed);

            // everythign below is not active
            if (isStatusUsed)
            {
                statusImage.sprite = (isGoodStanding) ? goodStandingSprite : badStandingSprite;
            }
        }
        else
        {
            // Death overrides the reputation colors: the borders go grey and the title goes
            // neutral light blue.
            nameBorder.color = sectorBorderImage.color = portraitBorderImage.color = ColorPicker.GetColor(FjordColor.LightGrey);
            likedTitle.color = ColorPicker.GetColor(FjordColor.LightBlue);
            // The living branch hides the status icon, so it is switched back on here for the
            // death sprite.
            statusImage.gameObject.SetActive(true);
            statusImage.sprite = deathSprite;
        }
    }
}
