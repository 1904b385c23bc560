/*
 * Gives the post-process its own copy of the settings at start, so SetVignette changes that copy
 * and not the shared asset.
 */
using SleekRender;
using UnityEngine;

[RequireComponent(typeof(SleekRenderPostProcess))]
public class SleekUserSettings : MonoBehaviour
{
    public SleekRenderPostProcess behaviour;

    private SleekRenderSettings m_Profile;


    void Start()
    {
        DoSetup();
    }

    void DoSetup()
    {

        if (behaviour == null) { behaviour = GetComponent<SleekRenderPostProcess>(); }

        if (behaviour.settings == null)
        {
            // Without settings the component disables itself and m_Profile stays null, so
            // SetVignette does nothing.
            enabled = false;
            return;
        }

        m_Profile = Instantiate(behaviour.settings);
        behaviour.settings = m_Profile;
    }

    public void SetVignette(bool status)
    {
        if (m_Profile != null) {
            m_Profile.vignetteEnabled = status;
        }
    }
}
