/*
 * Shows one stage from stages at a time, starting from the index saved in PlayerPrefs and stepping
 * through them with Browse. Each change covers the screen with blackFrame, destroys the current
 * stage, saves the index and instantiates the new stage at the origin. busy blocks further
 * browsing until that finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StageLibrary : MonoBehaviour {

    public GameObject blackFrame;
	public StagePooler[] stages;
	[SerializeField]
	GameObject currentStage;
	int index = 0;

	bool busy = false;

	void Start () {
        // GetInt returns 0 when no index has been saved yet; ConfirmIndex wraps any stale value
        // into range.
        index = PlayerPrefs.GetInt("StageIndex");
        ConfirmIndex();
        busy = true;
		StartCoroutine (PreSelect ());
		
	}

	public void Browse(int dir){
		if (busy) {
			return;
		}
        busy = true;
		index += dir;
        ConfirmIndex();
        SoundManager.Instance.MenuClick();
        if (PoolManager.Instance != null)
        {
            PoolManager.Instance.Reset();
        }
        StartCoroutine (PreSelect ());
    }

    void ConfirmIndex()
    {

        // Wraps both ways: stepping past the last stage returns to 0, and going below 0 selects
        // the last.
        if (index >= stages.Length)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = stages.Length - 1;
        }
    }

    void Reset(){

		if (currentStage != null) {
			currentStage.GetComponent<StagePooler> ().DestroyStage ();
			currentStage =  null;
		}
	}

    IEnumerator PreSelect() {
        StartCoroutine(BlackFrame());
        yield return StartCoroutine(Select());
        StartCoroutine(RemoveBlackFrame());
    }

	IEnumerator Select() {
                
		if (currentStage != null) {
			Reset ();
        }

        PlayerPrefs.SetInt("StageIndex", index);

        currentStage = Instantiate (stages [index].gameObject, Vector3.zero, Quaternion.identity);

        Debug.Log("[" + PFData.mapNames[index] + "] is unlocked: " + TableManager.Instance.isUnlocked());

		busy = false;



        yield break;
    }

    IEnumerator BlackFrame() {
        blackFrame.SetActive(true);
        yield break;
    }

    IEnumerator RemoveBlackFrame() {
        blackFrame.SetActive(false);
        yield break;

    }
}
