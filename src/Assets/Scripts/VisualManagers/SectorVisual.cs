/*
 * Groups the animated objects and skybox settings of one sector and switches them on and off.
 * WarpIn enables the objects at once. WarpOut either disables them immediately or plays exit
 * animations and starts a timer, after which Update disables them. WarpIn marks the timer
 * complete, so a delayed disable still pending from an earlier WarpOut cannot switch the objects
 * off again.
 */
using UnityEngine;

[System.Serializable]
public class SkyboxMod
{
    public Color tint;
    public float exposure;
}

public class SectorVisual : MonoBehaviour
{
    public Sector sector;
    [SerializeField]
    private SectorObject[] sectorObjects;
    public SkyboxMod skyboxMod = new SkyboxMod();
    [SerializeField]
    private float disableDelay = 2.0f;
    private IxvenixTimer disableTimer = new IxvenixTimer();

    public void WarpIn(bool instant = false)
    {
        // Set before enabling, because SectorObject.OnEnable reads instantTransition to choose its
        // start offset.
        SetInstantTransition(instant);
        EnableObjects();
        disableTimer.SetToComplete();
    }

    public void WarpOut(bool instant = false)
    {
        if (instant)
        {
            EnableObjects(false);
        }
        else if (sectorObjects != null)
        {
            for (int i = 0; i < sectorObjects.Length; i++)
            {
                SectorObject sectorObject = sectorObjects[i];
                // The exit direction follows the pivot: a pivot x of 0.2 plays WarpOutLeft, and a
                // pivot x of 0.5 or more plays WarpOutRight. Each object's transform must be a
                // RectTransform for this read.
                bool hasLeftPivot = (sectorObject.transform as RectTransform).pivot.x < 0.5f;
                sectorObject.animator.SetTrigger(hasLeftPivot ? "WarpOutLeft" : "WarpOutRight");
            }
        }
        disableTimer.StartTimerBySeconds(disableDelay);
    }

    void Update()
    {
        // The timer advances only while it is incomplete, so the disable fires once per WarpOut.
        if (!disableTimer.IsComplete)
        {
            disableTimer.Update();
            if (disableTimer.IsComplete)
            {
                EnableObjects(false);
            }
        }
    }

    private void EnableObjects(bool enable = true)
    {
        if (sectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < sectorObjects.Length; i++)
        {
            sectorObjects[i].gameObject.SetActive(enable);
        }
    }

    private void SetAnimatorsTrigger(string varName)
    {
        if (sectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < sectorObjects.Length; i++)
        {
            sectorObjects[i].animator.SetTrigger(varName);
        }
    }

    private void SetInstantTransition(bool instant)
    {
        if (sectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < sectorObjects.Length; i++)
        {
            sectorObjects[i].instantTransition = instant;
        }
    }
}
