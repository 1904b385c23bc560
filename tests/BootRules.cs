// FirstBootSettings' scene routing, and the shop with the billing stand-in answering paid (a test's own answer).
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each case starts a fresh boot or title through Play, writes the saved state it needs into
/// PlayerPrefs, advances frames, and then reads where the start went and what it saved.
/// </summary>
public class BootRules
{
    // Saved before this start: agreement done, boot count, rating done; where the start goes.
    [Theory]
    [InlineData(true, 0, false, "game")]
    [InlineData(true, 3, false, "game")]
    [InlineData(true, 4, false, "rate")]
    [InlineData(true, 4, true, "game")]
    [InlineData(false, 4, false, "agreement")]
    [InlineData(true, 997, false, "rate")]
    [InlineData(true, 998, false, "game")]
    [InlineData(true, 999, false, "game")]
    public void StartGoesWhereTheSaveSays(bool agreed, int boots, bool rated, string scene)
    {
        // The prefs are written after Boot and before any frame runs, so the start reads them as
        // if an earlier session had left them.
        Play.Boot();
        if (agreed) PlayerPrefs.SetInt("AgreementDone", 1);
        if (rated) PlayerPrefs.SetInt("RatingDone", 1);
        // With these rows, the rate prompt appears for a saved count of 4 and 997 but not for 3,
        // 998 or 999. It never appears when RatingDone is set, and a missing agreement sends the
        // start to "agreement" even at count 4.
        PlayerPrefs.SetInt("BootCount", boots);
        PlayerPrefs.SetInt("FirstBootDone", 1);
        Play.Do("frames 3");
        Assert.Equal(scene, Play.Scene);
        // Each start adds one to the count but never lets it pass 999: 4 becomes 5, 998 becomes
        // 999, and 999 stays 999 because Math.Min(1000, 999) is 999.
        Assert.Equal(System.Math.Min(boots + 1, 999), PlayerPrefs.GetInt("BootCount"));
        Assert.False(PlayerPrefs.HasKey("FirstBootDone"));
        // VideoFX is never set here, yet every row expects it to be 1 once the start has run.
        Assert.Equal(1, PlayerPrefs.GetInt("VideoFX"));
    }

    // A carInfo.dat that can't be read: the start goes on with the cars from the copy in the prefs.
    [Fact]
    public void UnreadableCarFileStartsFromThePrefsCopy()
    {
        Play.Run();
        Play.Do("wait 1");
        Play.Kill();
        // The record is read before the file is spoiled, so the comparison below has a real value
        // to match.
        float best = Play.Cars.TimeRecord("OG");
        System.IO.File.WriteAllText(System.IO.Path.Combine(Play.Dir, "carInfo.dat"), "not a save");
        // Passing Play.Dir restarts on the same save folder, so the spoiled carInfo.dat is the one
        // that gets read.
        Play.Title(Play.Dir);
        Assert.Equal(GameManager.MenuPhase.Title, Play.Gm.menuPhase);
        Assert.True(best > 0f);
        // The file now holds no record, so an equal value shows the cars were loaded from another
        // store (J02 shows "MySaves" is filled after a run).
        Assert.Equal(best, Play.Cars.TimeRecord("OG"));
    }

    /// <summary>
    /// A count of 4 brings up the rate scene. One RateButton click reaches the game and also stops
    /// the prompt on the next start, and the count is 6 because each of the two starts adds one.
    /// </summary>
    [Fact]
    public void RatingOnceStopsTheRatePrompt()
    {
        Play.Boot();
        PlayerPrefs.SetInt("AgreementDone", 1);
        PlayerPrefs.SetInt("BootCount", 4);
        Play.Do("frames 3");
        Assert.Equal("rate", Play.Scene);
        Play.Do("click RateButton", "frames 2");
        Assert.Equal("game", Play.Scene);
        Play.Title(Play.Dir);
        Assert.Equal("game", Play.Scene);
        Assert.Equal(6, PlayerPrefs.GetInt("BootCount"));
    }

    // A paid product, bought (or restored) in the shop: the cars it unlocks (first, last) and one it leaves locked.
    [Theory]
    [InlineData("car_pack_1", false, "TAXI", "BULLDOZER", "FEST VAN")]
    [InlineData("car_pack_2", false, "FEST VAN", "CLASSIC", "TAXI")]
    [InlineData("car_pack_3", false, "COUNTRYMAN", "ROD", "TAXI")]
    [InlineData("car_pack_4", true, "EXPLORER", "HARM", "TAXI")]
    [InlineData("car_pack_5", false, "BUGSIE", "TYYNE", "TAXI")]
    [InlineData("unlock_everything", false, "MUSCLE", "TYYNE", null)]
    [InlineData("remove_ads", false, null, null, "MUSCLE")]
    [InlineData("stage_3", false, null, null, "MUSCLE")]
    public void PaidProductIsApplied(string product, bool restore, string first, string last, string locked)
    {
        Play.Title();
        Play.Do("click ShopButton", "frames 2");
        Store.SetPaid("pakoforever_" + product, true);
        string button = "Buy";
        // The button name is built from the product: "car_pack_1" splits into car, pack and 1,
        // giving "BuyCarPack1Button". char.ToUpper leaves the digit as it is.
        foreach (string part in product.Split('_')) button += char.ToUpper(part[0]) + part.Substring(1);
        // Only the car_pack_4 row goes through RestoreButton, which must unlock the same cars as
        // buying.
        Play.Do(restore ? "click RestoreButton" : "click " + button + "Button");
        // A null first/last skips the unlock check, and a null locked skips the still-locked
        // check. This lets "unlock_everything" and the non-car products share the same theory.
        if (first != null)
        {
            Assert.True(Play.Cars.isUnlocked(first));
            Assert.True(Play.Cars.isUnlocked(last));
        }
        if (locked != null) Assert.False(Play.Cars.isUnlocked(locked));
        if (product == "remove_ads")
        {
            Assert.True(Play.Cars.isRemoveAdsPurchased());
            Assert.True(MainosManager.Instance.isAlreadyPurchased());
        }
        if (product == "stage_3")
        {
            Play.Do("click BackButton", "frames 2");
            // Leaving the shop and starting stage 3 must begin a run. Without the purchase, a
            // stage with no medal refuses to start (see J06).
            Play.StartStage(3);
            Assert.True(Play.Gm.isGameStarted());
        }
    }
}
