// TableManager: medals by time, the table's order and top ten, and the medal locks on stages.
using UnityEngine;
using Xunit;

public class TableRules
{
    /// <summary>
    /// These are the column objects in medal order, bronze first, so index i holds medal i + 1.
    /// </summary>
    static readonly string[] medals = { "BronzeText", "SilverText", "GoldText", "PlatinumText", "DiamondText" };

    static void OpenTable()
    {
        Play.Do("click TableButton", "frames 2", "wait 0.5");
        Assert.Equal("table", Play.Scene);
    }

    // An old best time is synced into the table as an "UNKNOWN" car with the medal that time earns.
    [Theory]
    [InlineData(29.9f, 0)]
    [InlineData(30f, 1)]
    [InlineData(50f, 2)]
    [InlineData(69.9f, 2)]
    [InlineData(70f, 3)]
    [InlineData(89.9f, 3)]
    [InlineData(90f, 4)]
    [InlineData(119.9f, 4)]
    [InlineData(120f, 5)]
    public void BestTimeEarnsItsMedal(float best, int medal)
    {
        // The thresholds come from the data: below 30 s no medal, then bronze at 30, silver at 50,
        // gold at 70, platinum at 90 and diamond at 120. Each medal column ends in 1 for the medal
        // earned and 0 for the others, so 69.9 s gives 1 only under SilverText.
        Play.Title(null, () => PlayerPrefs.SetFloat("BestTime_mall", best));
        OpenTable();
        Assert.Equal("汽车\n\nUNKNOWN\n", Play.Text("CarText"));
        Assert.Equal("最佳\n\n" + MyUtils.floatToTimecodeString(best) + "\n", Play.Text("BestText"));
        for (int i = 0; i < 5; i++) Assert.EndsWith("\n\n" + (i + 1 == medal ? 1 : 0) + "\n", Play.Text(medals[i]));
    }

    // Entries added as GameOver adds them (12 runs of 10..55 s would take long to play).
    [Fact]
    public void TableSortsByMedalsThenTimeAndShowsTopTen()
    {
        Play.Title();
        TableManager t = TableManager.Instance;
        // Car A's two bronze runs make one row with two bronze and a best of 32 s. That row ranks
        // above B's single bronze at 45 s, so more medals outrank a longer time, while C's silver
        // and D's diamond rank above both.
        t.AddEntry("MALL", "A", 31f);
        t.AddEntry("MALL", "A", 32f);
        t.AddEntry("MALL", "B", 45f);
        t.AddEntry("MALL", "C", 55f);
        t.AddEntry("MALL", "D", 125f);
        // The WINTER entry must not appear among the rows shown.
        t.AddEntry("WINTER", "W", 99f);
        // F0 to F8 run 10 to 18 s, below any medal, so they sort by time descending and only F8
        // down to F3 fit in the ten rows.
        for (int i = 0; i < 9; i++) t.AddEntry("MALL", "F" + i, 10f + i);
        OpenTable();
        Assert.Equal("汽车\n\nD\nC\nA\nB\nF8\nF7\nF6\nF5\nF4\nF3\n", Play.Text("CarText"));
        Assert.StartsWith("<color=#FFAA00>1*</color>\n\n0\n0\n2\n1\n0\n", Play.Text("BronzeText"));
        Assert.EndsWith("\n10\n", Play.Text("RankText"));
        Assert.StartsWith("最佳\n\n02:05.00\n00:55.00\n00:32.00\n", Play.Text("BestText"));
    }

    [Fact]
    public void ResetProgressEmptiesTheTableAndLocksCars()
    {
        Play.Title(null, () => PlayerPrefs.SetFloat("BestTime_mall", 95f));
        Play.Cars.Unlock("MUSCLE");
        // The reset comes before the run, so the only row left is the one this run adds, under car
        // OG.
        Play.Do("click OptionsButton", "click ResetButton", "click OptionsBackButton", "click CarsButton", "click StartButton");
        Play.Die();
        Play.Title(Play.Dir);
        OpenTable();
        Assert.Equal("汽车\n\nOG\n", Play.Text("CarText"));
        Assert.False(Play.Cars.isUnlocked("MUSCLE"));
    }

    // Earlier best times per map (mall, winter, woods) give medals; stage i starts only when unlocked.
    [Theory]
    [InlineData(1, 30f, 0f, 0f, true)]
    [InlineData(1, 0f, 5f, 0f, true)]
    [InlineData(2, 50f, 0f, 0f, false)]
    [InlineData(2, 70f, 0f, 0f, true)]
    [InlineData(2, 0f, 0f, 5f, true)]
    [InlineData(3, 90f, 0f, 0f, false)]
    [InlineData(3, 120f, 0f, 0f, true)]
    [InlineData(4, 120f, 70f, 0f, false)]
    [InlineData(4, 120f, 90f, 0f, true)]
    [InlineData(5, 120f, 120f, 90f, false)]
    [InlineData(5, 120f, 120f, 120f, true)]
    public void StageStartsOnlyWithEnoughMedals(int stage, float mall, float winter, float woods, bool starts)
    {
        // By the data, medals on earlier maps unlock stages: mall bronze opens stage 1, mall gold
        // opens stage 2, and stage 4 needs winter at 90 s. A time on the next map alone also
        // unlocks, as winter 5 s does for stage 1. The stage index is stored whether or not the
        // stage starts.
        Play.Title(null, () =>
        {
            PlayerPrefs.SetFloat("BestTime_mall", mall);
            PlayerPrefs.SetFloat("BestTime_winter", winter);
            PlayerPrefs.SetFloat("BestTime_woods", woods);
        });
        Play.StartStage(stage);
        Assert.Equal(stage, PlayerPrefs.GetInt("StageIndex"));
        Assert.Equal(starts, Play.Gm.isGameStarted());
    }
}
