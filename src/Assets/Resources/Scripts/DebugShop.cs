/*
 * Holds a purchaser reference and button layout sizes, with no behavior.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class DebugShop : MonoBehaviour {
	public Purchaser myPurchase;
	int padding = 10;
	int buttonHeight = 100;
	int buttonWidth = 150;
}
