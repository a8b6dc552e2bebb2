/*
 * Visual state of one language entry: SetSelected toggles all highlight objects together, and
 * SetAvailable disables the button and shows a not-available marker when that language cannot be
 * picked.
 */
using UnityEngine;
using UnityEngine.UI;

using Localization;

public class LanguageChoiceButton : MonoBehaviour
{
    [SerializeField] private GameObject[] selectedGameObjects;
    [SerializeField] private GameObject notAvailableObject;

    [SerializeField] private Button button;

    public void SetSelected(bool selected)
    {
        for (int i = 0; i < selectedGameObjects.Length; i++)
        {
            selectedGameObjects[i].SetActive(selected);
        }
    }

    public void SetAvailable(bool available)
    {
        button.interactable = available;
        notAvailableObject.SetActive(!available);
    }
}
