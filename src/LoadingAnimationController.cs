/*
 * Starts the loading animation by setting the Animator's DoAnimation flag; nothing here clears it.
 */
using UnityEngine;

public class LoadingAnimationController : MonoBehaviour 
{
    public Animator loadingAnimator;

    public void StartLoadingAnimation()
    {
        loadingAnimator.SetBool("DoAnimation", true);
    }

}
