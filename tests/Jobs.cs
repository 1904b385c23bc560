// One short test for each of the 24 jobs in PLAN.md, played from the start as a player would.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job test starts from Play's boot, title or run helpers and sends input as command strings.
/// Saved state carries between starts when Play.Dir is passed back in.
/// </summary>
public class Jobs
{
    /// <summary>
    /// Gm is read through Play each time, so it follows the GameManager of the current start.
    /// </summary>
    static GameManager Gm { get { return Play.Gm; } }

    [Fact]
    public void J01_FirstBootAsksAgreementThenTitle()
    {
        Play.Boot();
        Play.Do("frames 3");
        Assert.Equal("agreement", Play.Scene);
        Play.Do("click AcceptButton", "frames 2");
        Assert.Equal("game", Play.Scene);
        Assert.Equal(GameManager.MenuPhase.Title, Gm.menuPhase);
        Assert.True(Gm.mainMenu.activeSelf);
        Assert.NotNull(GeneralManager.Instance);
        Assert.NotNull(TableManager.Instance);
        // A second boot on the same folder must skip the agreement, because the accept was saved.
        Play.Boot(Play.Dir);
        Play.Do("frames 3");
        Assert.Equal("game", Play.Scene);
    }

    [Fact]
    public void J02_CarRecordsSavedAndShownAfterNextStart()
    {
        Play.Run();
        Play.Die();
        float best = Play.Cars.TimeRecord("OG");
        Assert.True(best > 0f);
        Assert.True(File.Exists(Path.Combine(Play.Dir, "carInfo.dat")));
        // After one run "MySaves" holds more than a single character. This is the prefs copy of
        // the car records that BootRules falls back to.
        Assert.True(PlayerPrefs.GetString("MySaves").Length > 1);
        Play.Title(Play.Dir);
        Play.Do("click CarsButton", "click NextCarButton");
        Assert.Contains("最佳时间: " + best + " 秒", Play.Text("CarSpecs"));
    }

    [Fact]
    public void J03_SubmitOpensCarsCancelStepsBackThenExits()
    {
        Play.Title();
        Play.Do("press Submit");
        Assert.True(Gm.carsMenu.activeSelf);
        // Cancel steps back one menu at a time: from stage to car, from car to title, from options
        // to title. Only Cancel on the title leads to "exit" and a quit request.
        Play.Do("click NextButton", "press Cancel");
        Assert.Equal(GameManager.MenuPhase.Car, Gm.menuPhase);
        Play.Do("press Cancel");
        Assert.True(Gm.mainMenu.activeSelf);
        Assert.False(Gm.carsMenu.activeSelf);
        Play.Do("click OptionsButton", "press Cancel");
        Assert.True(Gm.mainMenu.activeSelf);
        Play.Do("press Cancel", "frames 2");
        Assert.Equal("exit", Play.Scene);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void J04_LockedCarRefusesToStart()
    {
        Play.Title();
        Play.Do("click CarsButton", "click NextCarButton");
        Assert.Equal("MUSCLE", Play.Text("CarName"));
        // The browsed car is shown as 2 of 44, drawn with the naMat material. Trying to start it
        // honks, turns the specs text orange and changes the preview's scale.
        Assert.Equal("2/44", Play.Text("CarIndex"));
        Assert.Equal("naMat", Gm.player.GetComponentsInChildren<Renderer>()[0].material.name);
        Play.Do("click StartButton");
        Assert.Equal(GameManager.MenuPhase.Car, Gm.menuPhase);
        Assert.False(Gm.isGameStarted());
        Assert.Equal("honk", SoundManager.Instance.sfxAltSource.clip.name);
        Assert.Equal(new Color(1f, 0.35f, 0f, 1f), GameObject.Find("CarSpecs").GetComponent<UnityEngine.UI.Text>().color);
        Assert.NotEqual(Vector3.one, GameObject.Find("CarPreview").transform.localScale);
        Play.Do("click NextButton");
        Assert.Equal(GameManager.MenuPhase.Car, Gm.menuPhase);
        Assert.StartsWith("no ", Boot.Command("click StartWithItemButton"));
        // Even after going back to the first car and moving the stage selection three steps,
        // neither the stage start nor the car start may begin a run.
        Play.Do("click PrevCarButton", "click NextButton");
        for (int i = 0; i < 3; i++) Play.Do("click NextStageButton");
        Play.Do("click StageStartButton", "click StageBackButton", "click StartButton");
        Assert.False(Gm.isGameStarted());
    }

    [Fact]
    public void J05_TurboSteeringTyreTiltAndHandbrake()
    {
        Play.Run();
        Play.Do("wait 1");
        Rigidbody rb = Gm.player.GetComponent<Rigidbody>();
        float v = rb.velocity.magnitude;
        Gm.GiveSpeedBoost(1f);
        Play.Do("wait 0.3");
        // A one-second boost must raise speed by more than 20 % within 0.3 s.
        Assert.True(rb.velocity.magnitude > v * 1.2f);
        Play.Do("touch right", "wait 0.5");
        float yaw = Gm.player.eulerAngles.y;
        // A yaw between 10 and 180 degrees and a positive x after half a second of right touch
        // mean the car turned and moved right. The front tyres must lean between 20 and 31
        // degrees.
        Assert.InRange(yaw, 10f, 180f);
        Assert.True(Gm.player.position.x > 0f);
        Assert.InRange(Gm.player.GetComponentsInChildren<TiltTires>()[0].transform.localEulerAngles.y, 20f, 31f);
        Play.Do("touch both", "wait 0.3");
        Assert.True(Gm.player.GetComponent<CarCtrl>().skid);
    }

    [Fact]
    public void J06_SecondStageNeedsAMedal()
    {
        Play.Title();
        Play.Do("click CarsButton", "click NextButton");
        Assert.Equal(GameManager.MenuPhase.Stage, Gm.menuPhase);
        Play.Do("click NextStageButton", "frames 2");
        // Moving to the next stage saves StageIndex at once, swaps the shown map from MALL to
        // WINTER, and shows a lock count of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("StageIndex"));
        Assert.Equal("1", Play.Text("StageLockText"));
        Assert.NotNull(GameObject.Find("WINTER(Clone)"));
        Assert.Null(GameObject.Find("MALL(Clone)"));
        Play.Do("click StageStartButton");
        Assert.False(Gm.isGameStarted());
        Assert.Equal("honk", SoundManager.Instance.sfxAltSource.clip.name);
    }

    [Fact]
    public void J07_TilesFollowThePlayer()
    {
        Play.Run();
        Play.God();
        Play.Do("wait 9");
        // Tiles are taken as 66 m long. For z = 140, 140 / 66 is about 2.12, which rounds to tile
        // 2, so stage_0_3 must exist ahead, stage_1_2 must exist, and stage_1_0 must be gone.
        int z = Mathf.RoundToInt(Gm.player.position.z / 66f);
        Assert.True(z >= 2);
        Assert.NotNull(GameObject.Find("stage_0_" + (z + 1)));
        Assert.NotNull(GameObject.Find("stage_1_" + z));
        Assert.Null(GameObject.Find("stage_1_0"));
    }

    [Fact]
    public void J08_StartWithItemShowsItTheClockAndMilestones()
    {
        Play.RewardPanel();
        // The reward panel holds the game at time scale 0 with the in-game menu hidden until an
        // item is chosen.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Gm.gameMenu.activeSelf);
        Play.Do("click NextItemButton");
        string item = Play.Text("ChosenItemName");
        Assert.False(string.IsNullOrEmpty(item));
        Play.Do("click RewardButton", "wait 1");
        Assert.Equal(GameManager.MenuPhase.Game, Gm.menuPhase);
        Assert.Contains("*" + item + "*", Play.Text("ItemText"));
        // After about a second the clock reads minutes:seconds.milliseconds with no padding, as
        // "0:1.234".
        Assert.Matches(@"^0:1\.\d{3}$", Play.Text("TimeText"));
        Assert.Equal("0", Play.Text("CrashesText"));
        Assert.NotEqual("0", Play.Text("DistanceText"));
        Assert.InRange(Play.Find<StarBar>().mySlider.value, 0.03f, 0.1f);
        Play.God();
        // About 1 s has passed already, so 29.2 s more lands just past 30 s, where the milestone
        // title and a large explosion are expected.
        Play.Do("wait 29.2");
        Assert.Equal("30 SEC!", Play.Text("TimeStepTitle"));
        Assert.NotNull(GameObject.Find("explosionLarge(Clone)"));
    }

    [Fact]
    public void J09_CopsSpawnAndChase()
    {
        Play.Run();
        Play.God();
        Play.Do("wait 2");
        // Exactly three cops must be active two seconds into a run, and the chosen one must be
        // moving at more than 5 m/s with a positive dot product toward the player.
        Assert.Equal(3, Engine.SceneObjects().FindAll(c => c.name.StartsWith("ENEMY_") && c.activeInHierarchy).Count);
        GameObject cop = Gm.activeEnemies.Find(c => c.activeInHierarchy);
        Vector3 v = cop.GetComponent<Rigidbody>().velocity;
        Assert.True(v.magnitude > 5f);
        Assert.True(Vector3.Dot(v, Gm.player.position - cop.transform.position) > 0f);
        // Eleven crashes bring in a SWAT car within a second. A further 73 s brings a cop(Clone).
        for (int i = 0; i < 11; i++) Gm.CarCrash();
        Play.Do("wait 1");
        Assert.NotNull(GameObject.Find("SWAT_0"));
        Play.Do("wait 73");
        Assert.NotNull(GameObject.Find("cop(Clone)"));
    }

    [Fact]
    public void J10_BombWrecksNearbyCopsAndPropsCountsAndShakes()
    {
        Play.PickItem("炸弹");
        Play.Do("click RewardButton");
        Play.God();
        Play.Do("wait 2.5");
        // The test relies on some layer 12 object being within 22 m at this moment. If none is
        // found, prop is null and the last check throws.
        GameObject prop = Engine.SceneObjects().Find(g => g.activeInHierarchy && g.layer == 12 && (g.transform.position - Gm.player.position).magnitude < 22f); // the bomb reaches 24 m
        Play.Do("click ItemButton", "frames 2");
        Assert.True(int.Parse(Play.Text("CrashesText")) >= 1);
        Assert.Null(GameObject.Find("FirstEnemy"));
        Assert.NotNull(GameObject.Find("explosionLarge(Clone)"));
        Assert.NotEqual(Vector3.zero, Gm.cameraShake.transform.localPosition);
        Play.Do("wait 0.5");
        Assert.False(prop.activeSelf);
    }

    [Fact]
    public void J11_WreckedCopDropsAnItemThePlayerPicksAndUsesAndATileMedkitHeals()
    {
        Play.Run();
        Play.God();
        Play.Do("frames 2");
        GameObject cop = GameObject.Find("FirstEnemy");
        // The first cop is placed 12 m ahead and wrecked by hand, so the item it drops lies in the
        // player's path.
        cop.transform.position = Gm.player.position + Gm.player.forward * 12f;
        cop.GetComponent<MyCollision>().ClearKill(true);
        Play.Do("wait 1.5");
        Assert.True(Gm.isItemPicked());
        string name = Play.Text("ItemPickedName");
        Assert.Contains("*" + name + "*", Play.Text("ItemText"));
        Play.Do("click ItemButton");
        Assert.False(Gm.isItemPicked());
        Assert.Equal("", Play.Text("ItemText"));
        GameObject kit = Engine.SceneObjects().Find(g => g.activeInHierarchy && g.name == "medkit");
        // The medkit is moved 8 m ahead. Driving over it must leave 2 hp and count one
        // MedkitsFound, the key AMBULANCE's unlock reads at 10.
        kit.transform.position = Gm.player.position + Gm.player.forward * 8f;
        Play.Do("wait 1");
        Assert.Equal(2, Gm.getPlayerHp());
        Assert.Equal(1, PlayerPrefs.GetInt("MedkitsFound"));
    }

    [Fact]
    public void J12_PauseButtonCancelAndFocusLoss()
    {
        Play.Run();
        Play.Do("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Gm.pauseMenu.activeSelf);
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
        Play.Do("press Cancel");
        Assert.Equal(GameManager.MenuPhase.Game, Gm.menuPhase);
        Assert.Equal(1f, Time.timeScale);
        // Losing focus must pause the game and stop the music without any menu input.
        Play.Do("focus off");
        Assert.True(Gm.isPaused());
        Assert.False(SoundManager.Instance.musicSource.isPlaying);
    }

    [Fact]
    public void J13_GameOverShowsBustedScreenAndKeepsRecords()
    {
        Play.Run();
        Gm.CarCrash();
        Play.Die();
        Assert.Equal("爆炸", Play.Text("BustedTitle"));
        float best = PlayerPrefs.GetFloat("BestTime");
        Assert.True(best > 0f);
        Assert.Equal(MyUtils.floatToTimecodeString(best), Play.Text("BustedTime"));
        // The first run is on the mall stage, so its best time is also stored under BestTime_mall,
        // and the table holds exactly one MALL entry.
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime_mall"));
        Assert.True(PlayerPrefs.GetFloat("BestDist") > 0f);
        Assert.StartsWith("<color=#FFEE00FF>最远距离 " + PlayerPrefs.GetFloat("BestDist") + " / 记录", Play.Text("BustedDist"));
        Assert.True(PlayerPrefs.GetInt("BestCrashCount") >= 1);
        Assert.Equal(1, Play.Cars.cars["OG"].games);
        Assert.Single(TableManager.Instance.getSortedList("MALL"));
    }

    [Fact]
    public void J14_SecretGarageUnlocksUltraPakocalypseHeavyVan()
    {
        Play.Run();
        Play.God();
        // The garage is found during play. The loop waits one second at a time for up to 40 s and
        // stops as soon as ULTRA unlocks.
        for (int i = 0; i < 40 && !Play.Cars.isUnlocked("ULTRA"); i++) Play.Do("wait 1");
        Assert.True(Play.Cars.isUnlocked("ULTRA"));
        Assert.Equal("ULTRA UNLOCKED", Play.Text("ItemNameTitle"));
        Assert.Equal("随机遭遇", Play.Text("SpecialNameTitle"));
        Gm.PerformPakocalypse(1);
        Play.Do("wait 1.1");
        Assert.True(Play.Cars.isUnlocked("HEAVY VAN"));
        Assert.Equal("HEAVY VAN UNLOCKED", Play.Text("ItemNameTitle"));
    }

    [Fact]
    public void J15_TableListsTheRunAndPagesMaps()
    {
        Play.Run();
        Play.Die();
        Play.Title(Play.Dir);
        Play.Do("click TableButton", "frames 2", "wait 0.5");
        Assert.Equal("table", Play.Scene);
        Assert.Equal("MALL", Play.Text("MapText"));
        Assert.Contains("OG", Play.Text("CarText"));
        Play.Do("click NextMapButton");
        Assert.Equal("WINTER", Play.Text("MapText"));
        // The run was on MALL, so paging to WINTER must show a list without OG.
        Assert.DoesNotContain("OG", Play.Text("CarText"));
        Play.Do("click BackButton", "frames 2");
        Assert.Equal(GameManager.MenuPhase.Title, Gm.menuPhase);
    }

    [Fact]
    public void J16_TouchAfterGameOverRestartsAtOnce()
    {
        Play.Run();
        Play.Die();
        // A touch on the game-over screen restarts the run at once, and PauseButton then
        // TitleButton leads back to the title menu.
        Play.Do("touch left", "frames 2", "touch none");
        Assert.Equal("game", Play.Scene);
        Assert.True(Gm.isGameStarted());
        Assert.False(Gm.isGameOver());
        Play.Do("click PauseButton", "click TitleButton", "frames 2");
        Assert.Equal(GameManager.MenuPhase.Title, Gm.menuPhase);
        Assert.True(Gm.mainMenu.activeSelf);
    }

    [Fact]
    public void J17_ShopPurchaseIsUnpaid()
    {
        Play.Title();
        Play.Do("click CarsButton", "frames 1");
        // The first car offers no shop button, so the shop is reached from the second, locked car.
        Assert.StartsWith("no ", Boot.Command("click CarShopButton"));
        Play.Do("click NextCarButton", "frames 1", "click CarShopButton", "frames 2");
        Assert.Equal("shop", Play.Scene);
        Play.Do("click BuyUnlockEverythingButton", "click RestoreButton");
        Assert.Equal(1, Play.Cars.unlockedCount());
        Assert.False(Play.Cars.isUnlockEverythingPurchased());
        Play.Do("click BackButton", "frames 2");
        Assert.True(Gm.carsMenu.activeSelf);
        Play.Do("click NextCarButton");
        Assert.Contains("SURVIVE 20 SECONDS", Play.Text("CarSpecs"));
    }

    [Fact]
    public void J18_OptionsToggleMusicAndVideoFX()
    {
        Play.Title();
        Play.Do("click OptionsButton");
        Assert.Equal(GameManager.MenuPhase.Options, Gm.menuPhase);
        // Music off sets both the volume and the saved step to 0, and the saved step is applied
        // again after a restart. VideoFX off also disables the camera's post-process.
        Play.Do("click MusicButton");
        Assert.Equal(0f, SoundManager.Instance.musicSource.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicVolStep"));
        Play.Do("click VideoFXButton");
        Assert.Equal(0, PlayerPrefs.GetInt("VideoFX"));
        Assert.False(Gm.mainCam.GetComponent<SleekRender.SleekRenderPostProcess>().enabled);
        Play.Do("click SoundButton");
        Assert.Equal(0f, AudioListener.volume);
        Play.Title(Play.Dir);
        Assert.Equal(0f, SoundManager.Instance.musicSource.volume);
    }

    [Fact]
    public void J19_CameraFollowsThePlayerAndTurnsLandscape()
    {
        Play.Title();
        Play.Do("click CarsButton", "frames 1");
        float zoom = Gm.mainCam.orthographicSize;
        Play.Do("click StartButton");
        Play.God();
        Play.Do("wait 2");
        Vector3 d = Gm.cameraRig.transform.position - Gm.player.position;
        Assert.True(d.magnitude < 2f);
        // Once driving, the orthographic size must be more than 1.5 times the car menu's zoom.
        Assert.True(Gm.mainCam.orthographicSize > zoom * 1.5f);
        Play.Do("resize 1920 1080", "frames 1");
        Assert.False(Play.Cars.isPortrait());
        // Landscape uses 28 pt rows and a 113-wide pause button, while portrait uses 16 pt and 64,
        // and the landscape frame is shown.
        Assert.Equal(28, Gm.topLeftRows[0].fontSize);
        Assert.True(GameObject.Find("LandscapeFrame").activeSelf);
        Assert.Equal(113f, ((RectTransform)Gm.pauseButton.transform).sizeDelta.x);
        Play.Do("resize 1080 1920", "frames 1");
        Assert.Equal(16, Gm.topLeftRows[0].fontSize);
        Assert.Equal(64f, ((RectTransform)Gm.pauseButton.transform).sizeDelta.x);
    }

    [Fact]
    public void J20_HandbrakeLeavesSkidmarksAndSmoke()
    {
        Play.Run();
        Play.God();
        Play.Do("hold Handbrake", "wait 0.5");
        ParticleSystem smoke = Gm.player.GetComponentsInChildren<ParticleSystem>()[0];
        Assert.True(GameObject.Find("skidmark_0").activeSelf);
        Mesh mesh = GameObject.Find("skidmark_0").GetComponent<MeshFilter>().mesh;
        Assert.True(smoke.enableEmission);
        Play.Do("release Handbrake", "wait 1");
        Assert.False(smoke.enableEmission);
        Play.Do("wait 2", "hold Handbrake", "wait 0.5");
        // By the second handbrake, 3.5 s later, the mesh taken from the first mark must compare
        // equal to null, that is, be gone after the mark is reused.
        Assert.True(mesh == null, "the reused mark's old mesh is not destroyed");
    }

    [Fact]
    public void J21_GhostReplaysThePreviousRun()
    {
        Play.Run();
        List<Vector3> path = new List<Vector3>();
        Play.Do("touch right");
        // The 75 positions of a right-turning run are recorded frame by frame to compare the ghost
        // against later.
        for (int i = 0; i < 75; i++)
        {
            Play.Do("frames 1");
            path.Add(Gm.player.position);
        }
        Play.Kill();
        Play.Do("touch none", "press Submit", "wait 1");
        Assert.Matches(@"ghost: -?\d+\.\d -?\d+\.\d -?\d+\.\d", Boot.Command("screen"));
        Transform ghost = GameObject.Find("GhostCar").transform;
        // The ghost counts as on the path when it is within 0.5 m of any recorded position. Its x
        // above 0.5 shows it follows the right turn.
        System.Action onPath = () => Assert.True(path.Exists(p => (p - ghost.position).magnitude < 0.5f), "ghost off run 1's path");
        onPath();
        Assert.True(ghost.position.x > 0.5f);
        Play.Kill();
        onPath();
    }

    [Fact]
    public void J22_WinterSnowsStrikesLightningAndPilesKnockOver()
    {
        // A winter best time of 1 s is saved before the start, so stage 1 is open here, unlike in
        // J06.
        Play.Title(null, () => PlayerPrefs.SetFloat("BestTime_winter", 1f));
        Play.StartStage(1);
        Assert.Equal("mainCamRoot", GameObject.Find("snow(Clone)").transform.parent.name);
        Play.God();
        Salama bolt = Play.Find<Salama>();
        // Lightning is waited for in 0.3 s steps, up to 12 s, and must strike within 30 m of the
        // player.
        for (int i = 0; i < 40 && !bolt.lineRenderer.enabled; i++) Play.Do("wait 0.3");
        Assert.True(bolt.lineRenderer.enabled);
        Assert.True((bolt.destroyer.position - Gm.player.position).magnitude < 30f);
        TriggerDisappear stand = Play.Drive<TriggerDisappear>();
        // The player is put on layer 9 and set 3 m behind the pile, so it drives into the pile
        // within 0.3 s.
        Gm.player.gameObject.layer = 9;
        Gm.player.position = stand.transform.position - Gm.player.forward * 3f;
        Play.Do("wait 0.3");
        Assert.False(stand.gameObject.activeSelf);
        Vector3 at = stand.transform.position;
        // The flash is matched at the pile's spot within 0.1 m. It must be showing right after the
        // knock and gone 0.6 s later.
        System.Predicate<GameObject> flash = g => g.name == "flash(Clone)" && g.activeInHierarchy && (g.transform.position - at).magnitude < 0.1f;
        Assert.NotNull(Engine.SceneObjects().Find(flash));
        Play.Do("wait 0.6");
        Assert.Null(Engine.SceneObjects().Find(flash));
    }

    [Fact]
    public void J23_PropsAnimateOnlyWhileTheGameRuns()
    {
        Play.Run();
        Transform fan = Play.Drive<AnimRotator>().transform;
        Play.Do("click PauseButton");
        Quaternion r = fan.rotation;
        Play.Do("wait 0.5");
        // The rotation must be exactly the same after half a second of pause and differ after half
        // a second of play.
        Assert.Equal(r, fan.rotation);
        Play.Do("click ResumeButton", "wait 0.5");
        Assert.NotEqual(r, fan.rotation);
    }

    [Fact]
    public void J24_SevenTapsInTheCornerEnterDeveloperMode()
    {
        Play.Title();
        // With the stub's default 1920 height, each tap lands at (10, 1910) and is released before
        // the next one.
        for (int i = 0; i < 7; i++) Play.Do("touch 10 " + (Screen.height - 10), "frames 1", "touch none", "frames 1");
        Assert.Equal("specialLocation", SoundManager.Instance.announcerSource.clip.name);
        Play.Do("click CarsButton", "click StartButton");
        // Developer mode sets the special tile rate to 2, where OG's preset gives 17.
        Assert.Equal(2, CarManager.Instance.specialTileRate);
    }

    [Fact]
    public void J24_ScreenShowsTheFrameRateAndTheScreenSpecs()
    {
        Play.Title();
        Play.Do("wait 3");
        // 33.3 ms is 1000 / 30. The size and the "1080 x 1920 @ 60Hz" text come from the stub
        // Screen's defaults and its Resolution.ToString.
        Assert.Contains("gui: 33.3 ms (30 fps) | 1080x1920 | 1080 x 1920 @ 60Hz | Settings: Portrait", Boot.Command("screen"));
    }

    [Fact]
    public void J24_BackspaceWritesAShotOfTheScreensSize()
    {
        Play.Title();
        Play.Do("key Backspace");
        string[] shots = Directory.GetFiles(Path.Combine(Play.Dir, "kuvakaappaukset"), "shot *.png");
        Assert.Single(shots);
        byte[] png = File.ReadAllBytes(shots[0]);
        // In the PNG format, bytes 16 to 23 are the IHDR width and height as big-endian 32-bit
        // values, so this checks the shot's pixel size.
        Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png[16..24]);
    }

    [Fact]
    public void J24_DeveloperSceneBrowsesAndTurnsTheStageTiles()
    {
        Play.Boot(null, "developer");
        Play.Do("frames 2");
        // LeftArrow from the first MALL tile shows RUINS tile 2. Two RightArrows then reach MALL
        // tile 1, and UpArrow turns it to 90 degrees, compared to one decimal place.
        Assert.Equal("MALL tile 0(Clone)", Shown().name);
        Play.Do("key LeftArrow");
        Assert.Equal("RUINS tile 2(Clone)", Shown().name);
        Play.Do("key RightArrow", "key RightArrow", "key UpArrow");
        Assert.Equal("MALL tile 1(Clone)", Shown().name);
        Assert.Equal(90f, Shown().transform.eulerAngles.y, 1);
    }

    static GameObject Shown()
    {
        // Assert.Single fails unless exactly one tile is active, so browsing must hide the tile
        // shown before.
        return Assert.Single(Engine.SceneObjects().FindAll(g => g.activeInHierarchy && g.name.Contains(" tile ")));
    }

    [Fact]
    public void J24_DeveloperSceneCapturesEveryFrame()
    {
        Play.Boot(null, "developer");
        Play.Do("frames 3");
        // Three frames must leave exactly three shots, numbered from 0002, and the capture frame
        // rate set to 30.
        string[] shots = Directory.GetFiles(Path.Combine(Play.Dir, "capture_"));
        System.Array.Sort(shots);
        Assert.Equal(new[] { "shot 0002.png", "shot 0003.png", "shot 0004.png" }, System.Array.ConvertAll(shots, Path.GetFileName));
        Assert.Equal(30, Time.captureFramerate);
    }
}
