/*
 * Holds the shared tooltip window behind a static instance that is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;

public class TooltipManager : MonoBehaviour
{
    public static TooltipManager instance { get; private set; }
    public TooltipWindow window;
    // Use this for initialization
    void Awake () {
        instance = this;
	}

    void OnDestroy()
    {
        instance = null;
    }
}
