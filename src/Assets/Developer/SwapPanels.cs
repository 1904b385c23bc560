/*
 * Keeps exactly one of two panels active: the portrait one when GeneralManager reports portrait,
 * and the landscape one otherwise.
 */
using UnityEngine;

public class SwapPanels : MonoBehaviour 
{
    public GameObject landscape;
    public GameObject portrait;
	
	// Use this for initialization
	void Start () 
    {
        landscape.SetActive(false);
        portrait.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Until GeneralManager exists, both panels stay hidden, because Start turned them off.
        if (GeneralManager.Instance == null)
            return;
        if(GeneralManager.Instance.isPortrait())
        {
            Landscape(false);
        }
        else
        {
            Landscape(true);
        }
	}

    void Landscape(bool status)
    {
        landscape.SetActive(status);
        portrait.SetActive(!status);
    }
}
