using UnityEngine;

public class StageModelMenu : MonoBehaviour {
    public GameObject canvasMenu;
    public GameObject stagesMenu;
    public GameObject stageModels;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        stageModels.SetActive(canvasMenu.activeSelf && stagesMenu.activeSelf);
    }
}
