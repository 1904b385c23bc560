// GameManager during and after a run: records per stage, stars, the medal notice, combos and the 17 item effects.
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RunRules
{
    /// <summary>
    /// Evaluates Play.Gm on every access, so each test reaches the manager of the run that is
    /// current at that moment.
    /// </summary>
    static GameManager Gm { get { return Play.Gm; } }

    /// <summary>
    /// Counts objects whose name matches exactly and that are active in the hierarchy, so spawned
    /// prefabs are matched by their "(Clone)" name and inactive copies are left out.
    /// </summary>
    static int Count(string name)
    {
        return Engine.SceneObjects().FindAll(g => g.name == name && g.activeInHierarchy).Count;
    }

    /// <summary>
    /// Buys the unlock-everything product and restores purchases so that any stage can start. It
    /// then dies after about a second of invincible play and checks the stored time under the
    /// overall key, under the stage's map key and in the table's highest score. Pressing Submit
    /// afterwards must leave the game not over, since a new run has begun.
    /// </summary>
    [Theory]
    [InlineData(1, "winter")]
    [InlineData(2, "woods")]
    [InlineData(3, "desert")]
    [InlineData(4, "carshop")]
    [InlineData(5, "ruins")]
    public void RunTimeIsTheRecordOfItsStageAndARestartPlaysOn(int stage, string map)
    {
        Play.Title();
        Play.Do("click ShopButton", "frames 2");
        Store.SetPaid("pakoforever_unlock_everything", true);
        Play.Do("click RestoreButton", "click BackButton", "frames 2");
        Play.StartStage(stage);
        Play.God();
        Play.Do("wait 1");
        Play.Kill();
        float best = PlayerPrefs.GetFloat("BestTime");
        Assert.True(best > 1f);
        float sum = 0f;
        // All six map keys are summed: a positive time stored under any other map would make this
        // sum larger than best, and the next assertion would fail.
        foreach (string m in new[] { "mall", "winter", "woods", "desert", "carshop", "ruins" }) sum += PlayerPrefs.GetFloat("BestTime_" + m);
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime_" + map));
        Assert.Equal(best, sum);
        // The table is looked up by PFData.mapNames[stage], so stage numbers index that array
        // directly.
        Assert.Equal(best, TableManager.Instance.getHighestScore(PFData.mapNames[stage]));
        Play.Do("press Submit", "wait 1");
        Assert.False(Gm.isGameOver());
    }

    /// <summary>
    /// The data brackets each medal time. 29 s lights no star, 30.5 and 49.5 s light one, 50.5 and
    /// 69.5 s light two, and 70.5 s lights three, so the thresholds lie at 30, 50 and 70 s. All
    /// three stars are always enabled; the lit ones take the orange colour.
    /// </summary>
    [Theory]
    [InlineData(29f, 0)]
    [InlineData(30.5f, 1)]
    [InlineData(49.5f, 1)]
    [InlineData(50.5f, 2)]
    [InlineData(69.5f, 2)]
    [InlineData(70.5f, 3)]
    public void BustedScreenLightsAStarPerMedalTime(float seconds, int lit)
    {
        Play.Run();
        Play.God();
        // Invariant culture keeps the decimal point a dot, as in "30.5", whatever the machine's
        // locale.
        Play.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
        Play.Kill();
        Color on = new Color(1f, 0.7f, 0f, 1f);
        for (int i = 0; i < 3; i++)
        {
            Assert.True(Gm.stars[i].enabled);
            // For lit = 2, stars 0 and 1 must equal the lit colour and star 2 must not.
            Assert.Equal(i < lit, Gm.stars[i].color.Equals(on));
        }
    }

    [Fact]
    public void FirstMedalAnnouncesTheNextStage()
    {
        // Passing 30 s mid-run shows "30 SEC!", and dying afterwards shows the unlock notice.
        // Submit then stores stage index 1 and opens the stages menu in the Stage phase.
        Play.Run();
        Play.God();
        Play.Do("wait 30.5");
        Assert.Equal("30 SEC!", Play.Text("TimeStepTitle"));
        Play.Kill();
        Assert.Equal("阶段解锁!", Play.Text("UnlockName"));
        Play.Do("press Submit", "frames 2");
        Assert.Equal(1, PlayerPrefs.GetInt("StageIndex"));
        Assert.True(Gm.carsSubMenu.stagesMenu.activeInHierarchy);
        Assert.Equal(GameManager.MenuPhase.Stage, Gm.menuPhase);
    }

    // Three cop wrecks next to the player, stopped with no cop near, gap apart along its side, each after the given frames (1/30 s).
    [Theory]
    [InlineData(2f, 3, "3X 连击!")]
    [InlineData(9f, 3, "")]
    [InlineData(2f, 25, "3X 连击!")]
    [InlineData(2f, 30, "")]
    public void ThreeCloseQuickWrecksShowACombo(float gap, int frames, string text)
    {
        Play.Run();
        Play.God();
        Play.Do("wait 0.5");
        // Disabling the controller and zeroing the velocity keep the player fixed, so the three
        // crash points stay relative to one spot.
        Gm.player.GetComponent<CarCtrl>().enabled = false;
        Gm.player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        GameObject.Find("FirstEnemy").SetActive(false);
        // i runs through -1, 0 and 1, placing the wrecks at -gap, 0 and +gap along the player's
        // right. By the data, the time window lies between 25 and 30 frames (about 0.83 to 1 s)
        // and the spacing limit lies between 2 and 9 units.
        for (int i = -1; i <= 1; i++)
        {
            Play.Do("frames " + frames);
            Gm.CarCrash();
            Gm.CarCrash(Gm.player.position + Gm.player.right * gap * i);
        }
        Play.Do("frames 1");
        Assert.Equal(text, Play.Text("ComboText"));
        // The check is at least three rather than exactly three, since the loop makes six CarCrash
        // calls.
        Assert.True(int.Parse(Play.Text("CrashesText")) >= 3);
    }

    // Started with the named item, the item button fires it 2.5 s in (cops are solid by then); timed ones wear off.
    // The giant and amok items turn the props that block cars ghost (layer 15) while they last.
    [Theory]
    [InlineData(0, "巨人", 4.65f)]
    [InlineData(1, "空袭", 0f)]
    [InlineData(2, "冻结!", 0f)]
    [InlineData(3, "懒惰者", 0f)]
    [InlineData(4, "收缩他们！", 0f)]
    [InlineData(5, "破碎球", 0f)]
    [InlineData(7, "油", 0f)]
    [InlineData(8, "慢动作", 4f)]
    [InlineData(9, "激光", 4f)]
    [InlineData(10, "狂乱", 3f)]
    [InlineData(11, "幽灵", 3f)]
    [InlineData(12, "格子", 2.6f)]
    [InlineData(13, "火焰喷射器", 3.9f)]
    [InlineData(14, "雷达", 4.9f)]
    [InlineData(15, "束起来", 0f)]
    [InlineData(16, "粘合", 0f)]
    public void ItemButtonFiresTheHeldItem(int index, string item, float lasts)
    {
        // The table skips index 6. A lasts value of zero marks an instant item, so lasts > 0 must
        // match both isItemActive and the vignette right after firing.
        Play.PickItem(item);
        Play.Do("click RewardButton", "wait 2.5");
        if (index != 11) Play.God();
        // cops is counted before firing so that the air strike case can require at least that many
        // crashes.
        int cops = Gm.activeEnemies.FindAll(c => c.activeInHierarchy).Count;
        Assert.True(cops > 0);
        // The first active cop is kept as the target for the freeze, shrink and laser checks.
        GameObject cop = Gm.activeEnemies.Find(c => c.activeInHierarchy);
        Play.Do("click ItemButton");
        // The announcer clip is named "item" plus the index, as in item13 for index 13.
        Assert.Equal("item" + index, SoundManager.Instance.announcerSource.clip.name);
        Assert.Equal(lasts > 0f, Gm.isItemActive(index));
        Assert.Equal(lasts > 0f, Gm.cameraPostProcess.behaviour.settings.vignetteEnabled);
        switch (index)
        {
            case 0: Assert.Equal(2.6f, Gm.player.localScale.x); break;
            case 1: Assert.True(int.Parse(Play.Text("CrashesText")) >= cops); break;
            case 2:
                Assert.False(cop.GetComponent<CopAI>().enabled);
                Play.Do("wait 1.1");
                Assert.False(cop.activeSelf);
                break;
            case 3: Assert.True(Gm.drone.gameObject.activeSelf); break;
            case 4: Assert.Equal(11, cop.layer); break;
            case 5: Assert.Equal(1, Count("wreckingBall(Clone)")); break;
            case 7: case 16:
                Play.Do("wait 1");
                Assert.True(Count(index == 7 ? "oil(Clone)" : "glue(Clone)") >= 3);
                break;
            case 8: Assert.Equal(0.3f, Time.timeScale); break;
            case 9:
                Transform beam = GameObject.Find("laser(Clone)").transform;
                // Placing the cop 10 units along the beam's forward direction puts it in the
                // beam's path, and two frames later it must be gone.
                cop.transform.position = beam.position + beam.forward * 10f;
                Play.Do("frames 2");
                Assert.False(cop.activeSelf);
                break;
            case 10: Assert.True(Gm.isAmok()); break;
            case 11:
                Assert.Equal(17, Gm.player.gameObject.layer);
                Assert.Equal("ghostMat", Gm.player.GetComponentsInChildren<Renderer>()[0].material.name);
                break;
            case 12: Assert.Equal(1, Count("laserGrid(Clone)")); break;
            case 13: Assert.Equal(1, Count("flamer(Clone)")); break;
            case 14: Assert.True(Count("radar(Clone)") >= 1); break;
            case 15: Assert.True(Count("beam(Clone)") >= 1); break;
        }
        if (index == 0 || index == 10) Assert.Equal(15, Play.Find<GhostLayer>().gameObject.layer);
        if (lasts <= 0f) return;
        // Waiting 0.2 s past lasts lets the effect end. The checks after this line are the same
        // for every timed item, so each item must leave time scale, layer, scale, ghost layer,
        // vignette and material as they were before any item ran.
        Play.Do("wait " + (lasts + 0.2f).ToString(CultureInfo.InvariantCulture));
        Assert.False(Gm.isItemActive(index));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(9, Gm.player.gameObject.layer);
        Assert.Equal(1f, Gm.player.localScale.x);
        Assert.NotEqual(15, Play.Find<GhostLayer>().gameObject.layer);
        Assert.Equal(1, Count("itemWearOff(Clone)"));
        Assert.False(Gm.cameraPostProcess.behaviour.settings.vignetteEnabled);
        Assert.NotEqual("ghostMat", Gm.player.GetComponentsInChildren<Renderer>()[0].material.name);
    }

    // SWAT called while the player's car stands still comes from the spawn circle, not from on top of the car.
    [Fact]
    public void SwatCalledWhileTheCarStandsStillComesFromAfar()
    {
        Play.Run();
        Play.God();
        Play.Do("wait 0.5");
        // This is the same stop as in the combo test: the car stays in place while eleven crashes
        // are made.
        Gm.player.GetComponent<CarCtrl>().enabled = false;
        Gm.player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        for (int i = 0; i < 11; i++) Gm.CarCrash();
        Play.Do("wait 1");
        // GameObject.Find returns only active objects, so this line also requires SWAT_0 to be
        // active one second after the crashes.
        Assert.True((GameObject.Find("SWAT_0").transform.position - Gm.player.position).magnitude > 50f);
    }

    // A cop beamed up comes back from the pool with gravity, driving on the ground again.
    [Fact]
    public void BeamedUpCopComesBackWithGravity()
    {
        Play.Run();
        Play.God();
        Play.Do("wait 1");
        // Only cops whose names start with "ENEMY_" are picked.
        GameObject cop = Gm.activeEnemies.Find(c => c.activeInHierarchy && c.name.StartsWith("ENEMY_"));
        cop.GetComponent<BeamUp>().BeamMeUp();
        Play.Do("wait 2.1");
        Assert.False(cop.activeSelf);
        // The cop is polled every 0.5 s, at most 40 times (20 s), until it is reused.
        for (int i = 0; i < 40 && !cop.activeSelf; i++) Play.Do("wait 0.5");
        Assert.True(cop.activeSelf);
        Assert.True(cop.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void RewardPanelWithoutARewardStartsHoldingNothing()
    {
        // Skipping past one item and then declining the reward must still start the game at normal
        // speed with an empty item text.
        Play.RewardPanel();
        Play.Do("click NextItemButton", "click NoRewardButton", "wait 1");
        Assert.Equal(GameManager.MenuPhase.Game, Gm.menuPhase);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("", Play.Text("ItemText"));
    }

    // The first cop drives over the oil item's puddles and slides: after 1 s it is away from where it is without oil.
    [Fact]
    public void CopsSlideOnTheOilPuddles()
    {
        Vector3[] at = new Vector3[2];
        for (int oil = 0; oil < 2; oil++)
        {
            Play.PickItem("油");
            Play.Do("click RewardButton", "wait 2.5");
            // Run 0 waits a frame instead of firing the item, while run 1 fires it. The first
            // cop's positions one second later are then compared.
            Play.Do(oil == 1 ? "click ItemButton" : "frames 1", "wait 1");
            at[oil] = GameObject.Find("FirstEnemy").transform.position;
        }
        Assert.True((at[1] - at[0]).magnitude > 1f);
    }
}
