/*
 * Base for UI windows that open or close through an assigned effect or by toggling their
 * GameObject, and keep a static open flag in step with enable, disable and destroy.
 */
using UnityEngine;

public abstract class Window<T> : MonoBehaviour
{
    [SerializeField]
    private OpenCloseEffect openCloseEffect;

    private void OnEnable()
    {
        windowIsOpen = true;
    }

    private void OnDisable()
    {
        windowIsOpen = false;
    }

    private void OnDestroy()
    {
        windowIsOpen = false;
    }

    /// <summary>
    /// Static per closed type, so all windows sharing the same T share one flag.
    /// </summary>
    public static bool windowIsOpen = false;

    public virtual void OpenWindow(bool open = true)
    {
        windowIsOpen = open;

        if (openCloseEffect != null)
        {
            if (open)
            {
                openCloseEffect.StartOpenEffect();
            }
            else
            {
                openCloseEffect.StartCloseEffect();
            }
        }
        else
        {
            gameObject.SetActive(open);
        }
    }
}
