// Stand-in for the Unity IAP purchase script: asks the billing stand-in (UnityEngine.Purchasing.Store) and applies paid products.
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    /// <summary>
    /// These ids are walked by RestorePurchases, and Scenes.Shop builds one button per entry.
    /// </summary>
    public static string[] products = {
        "pakoforever_remove_ads", "pakoforever_unlock_everything",
        "pakoforever_car_pack_1", "pakoforever_car_pack_2", "pakoforever_car_pack_3", "pakoforever_car_pack_4", "pakoforever_car_pack_5",
        "pakoforever_stage_1", "pakoforever_stage_2", "pakoforever_stage_3", "pakoforever_stage_4", "pakoforever_stage_5"
    };

    public void BuyNonConsumable(string productId)
    {
        // Apply runs only when Store.Buy returns true; a false result is only logged.
        if (Store.Buy(productId))
            Apply(productId);
        else
            MyDebug.Log("Purchase not completed: " + productId);
    }

    public void RestorePurchases()
    {
        // Each id that Store.Restore returns true for is applied again through the same
        // GeneralManager call a purchase would make.
        foreach (string id in products)
        {
            if (Store.Restore(id))
                Apply(id);
        }
    }

    public string getPriceString(string productId)
    {
        return Store.Price(productId);
    }

    public string getNameString(string productId)
    {
        return Store.Title(productId);
    }

    private void Apply(string productId)
    {
        GeneralManager gm = GeneralManager.Instance;
        switch (productId)
        {
            case "pakoforever_remove_ads": gm.RestoreRemoveAds(); break;
            case "pakoforever_unlock_everything": gm.RestoreUnlockEverything(); break;
            case "pakoforever_car_pack_1": gm.RestoreCarPackOne(); break;
            case "pakoforever_car_pack_2": gm.RestoreCarPackTwo(); break;
            case "pakoforever_car_pack_3": gm.RestoreCarPackThree(); break;
            case "pakoforever_car_pack_4": gm.RestoreCarPackFour(); break;
            case "pakoforever_car_pack_5": gm.RestoreCarPackFive(); break;
            default:
                // pakoforever_stage_ is 18 characters, so pakoforever_stage_3 gives "3" and
                // RestoreStage(2), a zero-based index. A non-numeric suffix makes int.Parse throw,
                // and ids matching no case or prefix are ignored.
                if (productId.StartsWith("pakoforever_stage_"))
                    gm.RestoreStage(int.Parse(productId.Substring(18)) - 1);
                break;
        }
    }
}
