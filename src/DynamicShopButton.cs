/*
 * Each frame, shows the purchase button for the current car or stage only while that item is still
 * locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicShopButton : MonoBehaviour {

	public ShopCategory shopCategory;
	public Image myImage;
	public Button myButton;

	private void Update () {
		switch(shopCategory){
			case ShopCategory.Car:
				SetEnabled(!GeneralManager.Instance.isCurrentUnlocked());
				break;
			case ShopCategory.Stage:
				SetEnabled(!TableManager.Instance.isUnlocked());
				break;
		}

	}

	private void SetEnabled (bool status) {
		myImage.enabled = status;
		// Turning off the Button component stops clicks without deactivating the GameObject.
		myButton.enabled = status;
	}
	
	public enum ShopCategory{
		Car,
		Stage
	}
}
