/*
 * Runs a trap that fires once per entry. When a collider on layer 9 enters the trigger, the
 * trigger and spear movers play with an optional sound. 2.4 seconds later the spears play
 * backwards and the trap re-arms. Enabling or disabling the object rewinds, pauses and disables
 * the movers, and disabling also cancels any pending re-arm.
 */
using UnityEngine;

public class SpearTrap : MonoBehaviour {
    /// <summary>
    /// Blocks re-triggering while the spears are out; only ResetTrigger or OnEnable clears it.
    /// </summary>
    bool isDone = false;

    public AnimMover triggerAnim;
    public AnimMover[] spears;
    public AudioSource myAudio;

    private void OnEnable()
    {
        isDone = false;
        ResetAnim();

    }

    private void OnDisable()
    {
        // Stops a queued ResetTrigger from running after the movers have been reset.
        CancelInvoke();
        ResetAnim();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (isDone == false)
        {
            if (other.gameObject.layer == 9)
            {
                isDone = true;
                PlayAnim();
                if (myAudio)
                {
                    myAudio.Play();
                }
                Invoke("ResetTrigger", 2.4f);
            }
        }

    }

    void ResetTrigger()
    {
        foreach (AnimMover spear in spears) {

            spear.PlayBackwards();
            triggerAnim.Rewind();
        }
        isDone = false;
        
    }

    void PlayAnim()
    {
        foreach (AnimMover spear in spears)
        {
            spear.enabled = true;
            triggerAnim.enabled = true;
            spear.Play();
            triggerAnim.Play();
        }

    }

    void ResetAnim()
    {
        foreach (AnimMover spear in spears)
        {
            spear.Rewind();
            triggerAnim.Rewind();

            spear.Pause();
            triggerAnim.Pause();
            
            spear.enabled = false;
            triggerAnim.enabled = false;
        }
    }

    void KillAnim()
    {
        foreach (AnimMover spear in spears)
        {
            triggerAnim.Kill();
            spear.Kill();
        }
    }
}
