/*
 * Shows a character's health text and one AilmentVisual per ailment, reusing instances created by
 * earlier calls. It destroys extra visuals from the end of the list or instantiates missing ones,
 * then binds them to ailments by index.
 */
using System.Collections.Generic;
using FjordUI;
using UnityEngine;
using UnityEngine.UI;

public class CharacterHealthWindow : MonoBehaviour
{
    [SerializeField]
    private Text characterHealthText = default;
    [SerializeField]
    private GameObject noAilmentsObject = default;
    [SerializeField]
    private Transform ailmentsParent = default;
    [SerializeField]
    private GameObject ailmentsPrefab = default;

    /// <summary>
    /// Grows and shrinks across Show calls and is never cleared, so visuals persist while the
    /// window is hidden.
    /// </summary>
    private List<AilmentVisual> ailmentVisuals = new List<AilmentVisual>();

    public bool IsShown { get; private set; }

    public void Hide()
    {
        gameObject.SetActive(false);
        IsShown = false;
    }

    public void Show(Character character)
    {
        gameObject.SetActive(true);
        IsShown = true;
        characterHealthText.text = character.GetHealthString;

        var currentVisibleAilments = ailmentVisuals.Count;
        var currentAilmentCount = character.ailments.Count;

        // A positive value counts surplus visuals and a negative one counts missing visuals. With
        // 3 visuals and 1 ailment it is 2, so two are destroyed; with 0 visuals and 2 ailments it
        // is -2, so two are created.
        var requiredChangeToMatch = currentVisibleAilments - currentAilmentCount;

        //Remove unused visuals
        for (; requiredChangeToMatch > 0; requiredChangeToMatch--)
        {
            var index = ailmentVisuals.Count - 1;
            // Destroy is deferred until the end of the frame, but the list entry is removed at
            // once, so the indices used below stay in step with the ailments.
            Destroy(ailmentVisuals[index].gameObject);

            ailmentVisuals.RemoveAt(index);
        }

        //Show more visuals
        for (; requiredChangeToMatch < 0; requiredChangeToMatch++)
        {
            var newVisObject = Instantiate(ailmentsPrefab, ailmentsParent);
            var visualScript = newVisObject.GetComponent<AilmentVisual>();
            ailmentVisuals.Add(visualScript);
        }

        // By now the list has exactly currentAilmentCount entries, so ailment i always binds to
        // visual i.
        for (int i = 0; i < currentAilmentCount; i++)
        {
            var cAilment = character.ailments[i];
            var visual = ailmentVisuals[i];
            visual.SetToAilment(cAilment);
        }

        noAilmentsObject.SetActive(currentAilmentCount == 0);
    }
}
