/*
 * Keeps a newest-first history of finished games, capped in length, on a scene singleton, and
 * copies the latest game-over text to the Android clipboard through a Java class call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Graveyard : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before Awake runs and after
    /// destruction.
    /// </summary>
    public static Graveyard instance { get; private set; }

    [System.Serializable]
    public class RetiredGameState {
        public Character captain;
        public Ship ship;
        public string gameOverText;
    }

    [SerializeField]
    private int retiredCountLimit = 10;
    private List<RetiredGameState> retiredGames = new List<RetiredGameState>();

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    public void AddRetiredGame(RetiredGameState retGame) {
        retiredGames.Insert(0, retGame);

        // Entries are inserted at index 0, so removing the last element drops the oldest; with a
        // limit of 10, the 11th add removes one entry.
        if(retiredGames.Count > retiredCountLimit) {
            retiredGames.RemoveAt(retiredGames.Count-1);
        }
    }

    public void CopyLastEndingToSystemBuffer() {
        if(retiredGames.Count > 0) {
            string text = retiredGames[0].gameOverText;
            try {
                using AndroidJavaClass ucb = new AndroidJavaClass ("jp.ne.donuts.uniclipboard.Clipboard");
                ucb.CallStatic ("setText", text);
            } catch (System.Exception e) {
                Debug.LogErrorFormat("Could not copy text: {0}", e.Message);
            }
        }
    }
}
