/*
 * Passes buy and restore presses to GeneralManager.Instance; Back loads the game scene.
 */
using UnityEngine;

public class ShopScene : MonoBehaviour
{
    public void Buy(string productId)
    {
        GeneralManager.Instance.BuyNonConsumable(productId);
    }

    public void Restore()
    {
        GeneralManager.Instance.RestorePurchases();
    }

    public void Back()
    {
        MySceneLoader.LoadLevel("game");
    }
}
