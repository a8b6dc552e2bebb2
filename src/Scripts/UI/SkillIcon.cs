/*
 * Holds the image, text and tooltip references of one skill icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour {
    public Image backgroundImage;
    public Image elementIconImage;
    public Text elementValueText;
    public SkillTooltip tooltip;
}
