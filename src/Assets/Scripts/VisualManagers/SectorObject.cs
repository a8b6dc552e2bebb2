/*
 * Drives one animated object of a sector scene through its Animator parameters. Awake sets the
 * travel direction once. Each time the object is enabled, it triggers the warp-in with a random
 * speed. An instant transition also jumps straight to showing at a fixed start offset; otherwise
 * the start offset is random.
 */
using UnityEngine;

public class SectorObject : MonoBehaviour
{
    [SerializeField]
    private float instantPosition;
    [SerializeField]
    private bool leftToRight = true;
    [SerializeField]
    private MinMaxFloat travelSpeed = new MinMaxFloat(0.01f, 0.02f);
    [SerializeField]
    private MinMaxFloat positionOffset = new MinMaxFloat();
    public Animator animator;
    public bool instantTransition;

    void Awake()
    {
        animator.SetBool("LeftToRight", leftToRight);
        animator.SetBool("RightToLeft", !leftToRight);
    }

    void OnEnable()
    {
        animator.SetTrigger("WarpIn");
        animator.SetFloat("Speed", travelSpeed.randomValue);
        if (instantTransition)
        {
            animator.SetTrigger("InstantShow");
            animator.SetFloat("StartOffset", instantPosition);
        }
        else
        {
            animator.SetFloat("StartOffset", positionOffset.randomValue);
        }
    }
}
