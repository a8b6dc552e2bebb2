/*
 * Awake wires both buttons to Answer. Answer takes the stored callback, hides the window (clearing
 * the field) and only then calls it. The callback therefore runs at most once, and one that
 * reopens the window keeps its new callback. Hide on its own drops the callback without an answer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Asks the player to confirm or cancel, and calls back with the answer
public class ConfirmWindow : MonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Button confirmButton;
    [SerializeField]
    private Button cancelButton;

    private Action<bool> callback;

    private void Awake()
    {
        confirmButton.onClick.AddListener(Confirm);
        cancelButton.onClick.AddListener(Cancel);
    }

    public void SetAndShow(string text, Action<bool> callback)
    {
        // The one-argument form shows an empty title.
        SetAndShow(string.Empty, text, callback);
    }

    public void SetAndShow(string title, string text, Action<bool> callback)
    {
        titleText.text = title;
        this.text.text = text;
        this.callback = callback;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        callback = null;
        gameObject.SetActive(false);
    }

    public void Confirm()
    {
        Answer(true);
    }

    public void Cancel()
    {
        Answer(false);
    }

    private void Answer(bool confirmed)
    {
        Action<bool> answerCallback = callback;
        Hide();
        if (answerCallback != null)
        {
            answerCallback(confirmed);
        }
    }
}
