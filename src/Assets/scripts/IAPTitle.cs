using UnityEngine;
using UnityEngine.UI;

public class IAPTitle : MonoBehaviour {
	public string IAPKey = "pakoforever_remove_ads";
	public string prefix = "REMOVE ADS";
	private Text myText;
	
	// Use this for initialization
	void Start () {
		myText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		//keep shown price up to date
		myText.text = prefix + " " + GameManager.Instance.getIAPPrice( IAPKey );
	}
}
