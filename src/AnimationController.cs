/*
 * Wraps the Animator on this object: SetFade drives its "fade" bool, and isPlaying reports whether
 * a main-menu fade clip is still running on layer 0.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private Animator animator;

    private void GetAnimator()
    {
        // The Animator is fetched on first use, so either public method can be called before any
        // setup.
        if (animator == null )
        {
            animator = GetComponent<Animator>();
        }
    }

    public void SetFade(bool value)
    {
        GetAnimator();
        animator.SetBool("fade", value);
    }

    public bool isPlaying()
    {
        GetAnimator();
        bool value = false;
        string[] animationNames = new string[] { "mainmenu_window_fade_in", "mainmenu_window_fade_out" };
        
        for (int i = 0; i < animationNames.Length; i++)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animationNames[i]))
            {
                // A normalizedTime below 1 means the clip's first pass has not finished; any other
                // state gives false.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                {
                    value = true;
                    break;
                }
            }
            value = false;

        }

        return value;

    }
}
