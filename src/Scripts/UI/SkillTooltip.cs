/*
 * Shows a tooltip for a skill through the shared TooltipManager window, choosing the variant by
 * which context is set.
 */
using UnityEngine;

public class SkillTooltip : MonoBehaviour {
    /// <summary>
    /// NonSerialized, so these are set from code at runtime rather than in the inspector.
    /// </summary>
    [System.NonSerialized]
    public Character character;
    [System.NonSerialized]
    public Ship ship;
    [System.NonSerialized]
    public Ailment ailment;
    [SerializeField]
    private PlayerState playerState;
    public Skill skill = Skill.Count;
    [SerializeField]
    private bool summary = false;

    [SerializeField]
    private float heightOffset = 0;

    public void ShowTooltip()
    {
        // Summary mode takes precedence over any context. Otherwise the first non-null of ship,
        // character and ailment picks the variant, and with none set the plain skill tooltip is
        // shown.
        if (summary)
        {
            TooltipManager.instance.window.ShowBySkillSummary(skill, playerState, transform, heightOffset);
            return;
        }

        if (ship != null)
        {
            TooltipManager.instance.window.ShowBySkillShip(skill, ship, transform, heightOffset);
        }
        else if (character != null)
        {
            TooltipManager.instance.window.ShowBySkillAndCharacter(skill, character, transform, heightOffset);
        }
        else if (ailment != null)
        {
            TooltipManager.instance.window.ShowBySkillAndAilment(skill, ailment, transform, heightOffset);
        }
        else
        {
            TooltipManager.instance.window.ShowBySkill(skill, transform, heightOffset);
        }
    }
}
