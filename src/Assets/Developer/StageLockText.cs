using UnityEngine;
using UnityEngine.UI;

public class StageLockText : MonoBehaviour 
{
    public Text myText;

	// Update is called once per frame
	void Update () 
    {
        myText.text = TableManager.Instance.getCurrentMedalLock() + string.Empty;
	}
}
