/*
 * Switches between a car menu and a stage menu, one shown and the other hidden, and tells
 * GameManager which phase is active. On enable it opens the stage menu once when the UnlockedStage
 * preference is present, otherwise the car menu; moving on from the car menu is refused with a
 * honk while the selected car is locked.
 */
using UnityEngine;
using System.Collections;

public class CarsSubMenu : MonoBehaviour
{
	public GameObject blackFrame;
	public GameObject carsMenu;
	public GameObject stagesMenu;		
		
	private void OnEnable()
	{
		// The key is deleted so the next enable opens the car menu, and StageIndex is pointed at
		// the highest unlocked stage.
		if(PlayerPrefs.HasKey("UnlockedStage"))  //Did we exit level to choose car?
		{			
			PlayerPrefs.DeleteKey("UnlockedStage");
			PlayerPrefs.SetInt("StageIndex", TableManager.Instance.getHighestStageUnlocked());			
			carsMenu.SetActive(false);
			stagesMenu.SetActive(true);
			if(GameManager.Instance != null) GameManager.Instance.SetLevelSelectPhase(true);
		}
		else{
		carsMenu.SetActive(true);
		stagesMenu.SetActive(false);
		if(GameManager.Instance != null) GameManager.Instance.SetLevelSelectPhase(false);
		}
	}

	public void SwitchMenu()
	{
		if(!GeneralManager.Instance.isCurrentUnlocked()) //Is selected car locked?
		{
			SoundManager.Instance.Honk();
			GeneralManager.Instance.ClickLocked();
			return;
		}
		AMenu.mInstance.hideVideo();
		AMenu.isRunning = true;
		// Both toggles flip together, so the menus stay opposite as long as exactly one was
		// active.
		carsMenu.SetActive(!carsMenu.activeSelf);
		stagesMenu.SetActive(!stagesMenu.activeSelf);
		if(SoundManager.Instance != null) SoundManager.Instance.MenuClick();
		if(GameManager.Instance != null) GameManager.Instance.SetLevelSelectPhase(stagesMenu.activeSelf);
	}

	/// <summary>
	/// Same switch as SwitchMenu but behind a black frame shown for half a second; the frame is
	/// removed on both the locked and unlocked path.
	/// </summary>
	private IEnumerator PreSelect()
	{
		StartCoroutine(BlackFrame());
		yield return new WaitForSeconds(0.5f);

		if(!GeneralManager.Instance.isCurrentUnlocked()) //Is selected car locked?
		{
			SoundManager.Instance.Honk();
			GeneralManager.Instance.ClickLocked();
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			carsMenu.SetActive(!carsMenu.activeSelf);
			stagesMenu.SetActive(!stagesMenu.activeSelf);
			if(GameManager.Instance != null) GameManager.Instance.SetLevelSelectPhase(stagesMenu.activeSelf);
		}
		StartCoroutine(RemoveBlackFrame());
	}

	private IEnumerator BlackFrame()
	{
		blackFrame.SetActive(true);
		yield return null;
	}

	private IEnumerator RemoveBlackFrame()
	{
		blackFrame.SetActive(false);
		yield return null;
	}
}
