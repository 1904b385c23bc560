// GeneralManager's unlock rules and progress lines, CarManager's presets, and the car save read by a second start.
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives GeneralManager's rules through play: it sets up progress, runs or browses, then
/// checks unlock state, specs text or presets.
/// </summary>
public class CarRules
{
    // Earlier progress: "time|dist|games|odo CAR v" (or a count N: the first N cars), "pref KEY v", "best MAP v",
    // "stage i"; this run's own: "crash n", "item n". Then the run ends and the unlock rules run.
    [Theory]
    [InlineData("time OG 20", "MUSCLE", true)]
    [InlineData("time OG 19.9", "MUSCLE", false)]
    [InlineData("time 2 30", "HEARSE", true)]
    [InlineData("time 1 30", "HEARSE", false)]
    [InlineData("dist OG 1000", "GROOVEBUS", true)]
    [InlineData("dist OG 999.9", "GROOVEBUS", false)]
    [InlineData("time OG 90", "RICKSHAW", true)]
    [InlineData("time OG 89.9", "RICKSHAW", false)]
    [InlineData("time HEARSE 45", "SEDAN", true)]
    [InlineData("time HEARSE 44.9", "SEDAN", false)]
    [InlineData("time 5 45", "COUPE", true)]
    [InlineData("time 4 45", "COUPE", false)]
    [InlineData("games OG 999", "BEAST", true)]
    [InlineData("games OG 998", "BEAST", false)]
    [InlineData("time 10 60", "SUPER", true)]
    [InlineData("time 9 60", "SUPER", false)]
    [InlineData("dist OG 2000", "TRUCK", true)]
    [InlineData("dist OG 1999.9", "TRUCK", false)]
    [InlineData("time 15 60", "TAXI", true)]
    [InlineData("time 14 60", "TAXI", false)]
    [InlineData("time 3 90", "POLICE", true)]
    [InlineData("time 2 90", "POLICE", false)]
    [InlineData("games OG 1499", "BULLDOZER", true)]
    [InlineData("games OG 1498", "BULLDOZER", false)]
    [InlineData("pref MedkitsFound 10", "AMBULANCE", true)]
    [InlineData("pref MedkitsFound 9", "AMBULANCE", false)]
    [InlineData("time 20 45", "FROG", true)]
    [InlineData("time 19 45", "FROG", false)]
    [InlineData("odo OG 1000000", "CLASSIC", true)]
    [InlineData("odo OG 999000", "CLASSIC", false)]
    [InlineData("pref SnowmanCount 30", "SAFARI", true)]
    [InlineData("pref SnowmanCount 29", "SAFARI", false)]
    [InlineData("time LOWRIDER 60", "ROD", true)]
    [InlineData("time LOWRIDER 59.9", "ROD", false)]
    [InlineData("pref MissilesLaunched 50", "BUGSIE", true)]
    [InlineData("pref MissilesLaunched 49", "BUGSIE", false)]
    [InlineData("time BULLDOZER 90", "GATO", true)]
    [InlineData("time BULLDOZER 89.9", "GATO", false)]
    [InlineData("time 30 60", "TYYNE", true)]
    [InlineData("time 29 60", "TYYNE", false)]
    [InlineData("best woods 90", "LOWRIDER", true)]
    [InlineData("best woods 89.9", "LOWRIDER", false)]
    [InlineData("best desert 90", "OTO", true)]
    [InlineData("best desert 89.9", "OTO", false)]
    [InlineData("best carshop 90", "SCREAM", true)]
    [InlineData("best carshop 89.9", "SCREAM", false)]
    [InlineData("best ruins 90", "EXPLORER", true)]
    [InlineData("best ruins 89.9", "EXPLORER", false)]
    [InlineData("crash 150", "RALLY", true)]
    [InlineData("crash 149", "RALLY", false)]
    [InlineData("item 10", "PICKUP", true)]
    [InlineData("item 9", "PICKUP", false)]
    [InlineData("item 10", "COUNTRYMAN", false)]
    [InlineData("stage 2;item 10", "COUNTRYMAN", true)]
    [InlineData("stage 2;item 9", "COUNTRYMAN", false)]
    [InlineData("stage 2;time OG 90", "LOWRIDER", false)]
    public void UnlockRuleAfterARun(string progress, string car, bool unlocked)
    {
        Play.Run();
        Play.God();
        // Parts separated by ';' are applied in order, so "stage 2;item 10" sets StageIndex before
        // the ten pickups happen.
        foreach (string part in progress.Split(';'))
        {
            string[] w = part.Split(' ');
            // The last word is parsed with the invariant culture, so "19.9" reads as nineteen
            // point nine even where the current culture uses a decimal comma.
            float v = float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture);
            int n;
            if (w[0] == "pref") PlayerPrefs.SetInt(w[1], (int)v);
            else if (w[0] == "best") PlayerPrefs.SetFloat("BestTime_" + w[1], v);
            else if (w[0] == "stage") PlayerPrefs.SetInt("StageIndex", (int)v);
            else if (w[0] == "crash") for (int i = 0; i < v; i++) Play.Gm.CarCrash();
            else if (w[0] == "item") for (int i = 0; i < v; i++) Play.Gm.ItemPicked(Play.Gm.player.position);
            else foreach (CarData c in Play.Cars.cars.Values)
            {
                // A numeric second word selects cars by index: "time 2 30" sets a 30 s record on
                // the cars with index 0 and 1. Otherwise the car is matched by name.
                if (!(int.TryParse(w[1], out n) ? c.index < n : c.myName == w[1])) continue;
                if (w[0] == "time") c.timeRecord = v;
                else if (w[0] == "dist") c.distanceRecord = v;
                else if (w[0] == "games") c.games = (int)v;
                else c.odometer = (int)v;
            }
        }
        // Ending the run is what makes the unlock rules run, so the unlock check comes only after
        // Kill.
        Play.Kill();
        Assert.Equal(unlocked, Play.Cars.isUnlocked(car));
    }

    // In-run events (as IcicleCount, CountGhost and CountUfo report them) unlock their car once, with one notice.
    [Theory]
    [InlineData("ufo", 2, "SUV")]
    [InlineData("icicle", 10, "SNOWCAT")]
    [InlineData("ghost", 6, "RV")]
    public void EventUnlockIsAnnouncedOnce(string what, int needed, string car)
    {
        Play.Run();
        Play.God();
        // The icicle case also enters "CEMETERY", because only the ufo case gets "UFO ZONE".
        Play.Gm.SpecialEncounter(what == "ufo" ? "UFO ZONE" : "CEMETERY");
        System.Action happen = what == "ufo" ? Play.Gm.UfoCrash : what == "ghost" ? Play.Gm.GhostBirth : Play.Gm.IcicleSurvived;
        // The event is fired one time fewer than needed, and the car must still be locked after a
        // frame: 1 for the UFO, 9 for icicles, 5 for ghosts.
        for (int i = 1; i < needed; i++) happen();
        Play.Do("frames 1");
        Assert.False(Play.Cars.isUnlocked(car));
        happen();
        Play.Do("frames 1");
        // The needed-th event puts the unlock notice in ItemNameTitle.
        Assert.Equal(car + " UNLOCKED", Play.Text("ItemNameTitle"));
        Play.Do("wait 1.5");
        // One more event after the notice has had 1.5 s must leave the title empty. This shows an
        // event past the count does not announce again.
        happen();
        Play.Do("frames 1");
        Assert.True(Play.Cars.isUnlocked(car));
        Assert.Equal("", Play.Text("ItemNameTitle"));
    }

    // The locked car's specs end with its progress; clicks < 0 browse backwards.
    [Theory]
    [InlineData(0, "", 0f, "OG")]
    [InlineData(2, "", 0f, "0 车已经生存了 30 秒")]
    [InlineData(3, "", 0f, "LOCKED\n\nSURVIVE 45 SECONDS\nWITH HEARSE\n\n<color=#BBBBBB>当前状态\n听说已经生存了: 0 秒")]
    [InlineData(6, "BestCrashCount", 7f, "最大损坏次数: 7")]
    [InlineData(7, "BestItemCount", 4f, "最大能源: 4")]
    [InlineData(21, "MedkitsFound", 3f, "发现医疗工具包: 3")]
    [InlineData(25, "SnowmanCount", 12f, "雪人损坏: 12")]
    [InlineData(28, "", 0f, "全部行驶距离: 0.00 km")]
    [InlineData(30, "BestTime_woods", 75.5f, "木之世界记录\n01:15.50")]
    [InlineData(-8, "BestTime_desert", 61f, "沙之世界记录\n01:01.00")]
    [InlineData(-5, "MissilesLaunched", 9f, "导弹发射: 9/50")]
    [InlineData(-1, "", 0f, "0 车已经生存了 60 秒")]
    public void LockedCarSpecsShowProgress(int clicks, string pref, float value, string line)
    {
        Play.Title();
        // BestTime_ keys are stored as floats and the rest as ints. An empty pref sets nothing, so
        // the row shows progress at zero.
        if (pref.StartsWith("BestTime")) PlayerPrefs.SetFloat(pref, value);
        else if (pref != "") PlayerPrefs.SetInt(pref, (int)value);
        Play.Do("click CarsButton");
        // A positive count presses NextCarButton and a negative one presses PrevCarButton, each
        // |clicks| times, starting from the first car (OG at 0 clicks).
        for (int i = 0; i < System.Math.Abs(clicks); i++) Play.Do(clicks > 0 ? "click NextCarButton" : "click PrevCarButton");
        Play.Do("frames 1");
        // Best times print as minutes:seconds with two decimals: 75.5 s gives "01:15.50" and 61 s
        // gives "01:01.00". Distance prints with two decimals in km.
        Assert.Contains(line, Play.Text("CarSpecs"));
    }

    /// <summary>
    /// Browsing alone, with no start, must load the car's preset into CarManager and its cop start
    /// speed into GameManager. Values are compared exactly as floats.
    /// </summary>
    [Theory]
    [InlineData(0, 11.3f, 4.65f, 11.31f, 17)]
    [InlineData(1, 12.9f, 5f, 13f, 17)]
    [InlineData(2, 10f, 4.15f, 9.32f, 12)]
    [InlineData(4, 12f, 7f, 12.5f, 16)]
    [InlineData(6, 13f, 4.8f, 13f, 17)]
    [InlineData(16, 11f, 4.7f, 10.2f, 14)]
    [InlineData(-5, 12.9f, 5f, 13f, 20)]
    [InlineData(-1, 10.5f, 4.67f, 9.8f, 20)]
    public void BrowsedCarGetsItsPreset(int clicks, float speed, float turn, float copSpeed, int specialRate)
    {
        Play.Title();
        Play.Do("click CarsButton");
        for (int i = 0; i < System.Math.Abs(clicks); i++) Play.Do(clicks > 0 ? "click NextCarButton" : "click PrevCarButton");
        CarManager cm = CarManager.Instance;
        // Rows 1 and -5 share speed, turn and cop speed but differ in specialTileRate (17 and 20),
        // so each field is checked on its own.
        Assert.Equal(speed, cm.speed);
        Assert.Equal(turn, cm.turnSpeed);
        Assert.Equal(copSpeed, Play.Gm.getEnemyInitSpeed());
        Assert.Equal(specialRate, cm.specialTileRate);
    }

    [Fact]
    public void UnlockedCarPlayedLastIsTheCarOfTheNextStart()
    {
        Play.Run();
        Play.God();
        // A 20.5 s survival with OG crosses MUSCLE's 20 s rule from the unlock theory, so Kill
        // shows the unlock screen.
        Play.Do("wait 20.5");
        Play.Kill();
        Assert.Equal("\"MUSCLE\"\n解锁!", Play.Text("UnlockName"));
        // Submit on the unlock screen opens the car menu already at the new car.
        Play.Do("press Submit", "frames 2");
        Assert.Equal("MUSCLE", Play.Text("CarName"));
        Assert.Equal(GameManager.MenuPhase.Car, Play.Gm.menuPhase);
        // Cancel here only closes the car menu and must not request a quit, unlike Cancel on the
        // title in J03.
        Play.Do("press Cancel");
        Assert.False(Play.Gm.carsMenu.activeSelf);
        Assert.False(Engine.quitRequested);
        Play.Do("click CarsButton", "click StartButton", "wait 0.5");
        Play.Kill();
        // After a restart on the same folder the player is spawned from the last car played. That
        // car counts one game because the unlock run was played with OG.
        Play.Title(Play.Dir);
        Assert.Equal("MUSCLE(Clone)", Play.Gm.player.name);
        Assert.True(Play.Cars.isUnlocked("MUSCLE"));
        Assert.Equal(1, Play.Cars.cars["MUSCLE"].games);
    }
}
