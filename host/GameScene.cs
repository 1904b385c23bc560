/*
 * Assembles the game scene in code. Build creates the GameManager and fills its prefab fields from
 * Prefabs, then sets up the camera rig, stage library, skid pool, debug tools and car preview, and
 * finally the canvas. Menus and Hud create the UI panels and store them on GameManager fields,
 * which Boot's screen report later finds by name. Build needs Menus to have run before it wires
 * StageModelMenu and the black frame, because those read gm.carsMenu and gm.carsSubMenu.
 * Prefabs.Create and Stages.Create must already have run, since the prefab and stage fields read
 * here are filled there.
 */
using System;
using DG.Tweening;
using SleekRender;
using UnityEngine;
using UnityEngine.UI;
using Make = Build;
using Object = UnityEngine.Object;

// The "game" scene as the Unity scene held it: GameManager, camera rig, stage library, skid pool, HUD and menus.
public static class GameScene
{
    public static void Build()
    {
        Make.Add<EditorSceneCheck>("EditorSceneCheck");
        GameManager gm = Make.Add<GameManager>("GameManager");
        gm.respawn = Make.Obj("Respawn").transform;
        gm.playerCars = Prefabs.PlayerCars;
        gm.enemyCars = new GameObject[] { Prefabs.Cop };
        gm.spawners = Prefabs.Spawners;
        gm.item = Prefabs.Item;
        gm.pickup = Prefabs.Pickup;
        gm.itemWearOff = Prefabs.ItemWearOff;
        gm.wreckingBall = Prefabs.WreckingBall;
        gm.beachBall = Prefabs.BeachBall;
        gm.skidSmokePrefab = Prefabs.SkidSmoke.transform;
        gm.naMat = Prefabs.NaMat;
        gm.godMat = Prefabs.GodMat;
        gm.maalit = Prefabs.Paints;
        // Both explosion masks cover every layer except 9 and 17. Layer 9 is the layer Prefabs
        // gives player cars, so the masks leave player cars out.
        gm.weakExplosionMask = gm.strongExplosionMask = ~((1 << 9) | (1 << 17));
        // The drone is a scene instance rather than the prefab itself, and it starts switched off.
        gm.drone = Object.Instantiate(Prefabs.Drone).GetComponent<DroneCtrl>();
        gm.drone.name = "Drone";
        gm.drone.gameObject.SetActive(false);

        // The hierarchy is CameraRig > CameraShake > MainCamera, so anything that moves the rig or
        // the shake object carries the camera with it.
        Follower rig = Make.Add<Follower>("CameraRig");
        gm.cameraRig = rig;
        gm.cameraShake = Make.Add<Shake>("CameraShake", rig.transform);
        Camera cam = Make.Add<Camera>("MainCamera", gm.cameraShake.transform);
        cam.gameObject.tag = "MainCamera";
        cam.orthographic = true;
        // The camera sits 60 up and 60 back with a 45° pitch. Its forward ray (0, -0.707, 0.707)
        // reaches the rig origin after about 84.9 units, which puts the rig point at the centre of
        // the view.
        cam.transform.localPosition = new Vector3(0f, 60f, -60f);
        cam.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
        rig.myCamera = cam;
        gm.mainCam = cam;
        // The settings object is a fresh in-memory instance. SleekUserSettings is handed this
        // post-process behaviour so it can reach it.
        SleekRenderPostProcess post = cam.gameObject.AddComponent<SleekRenderPostProcess>();
        post.settings = new SleekRenderSettings { name = "SleekRenderSettings" };
        gm.cameraPostProcess = cam.gameObject.AddComponent<SleekUserSettings>();
        gm.cameraPostProcess.behaviour = post;
        Make.Obj("mainCamRoot", cam.transform);

        StageLibrary library = Make.Add<StageLibrary>("StageLibrary");
        // There is one StagePooler per entry in Stages.All, in the same order. ConvertAll stores
        // null for any stage object that lacks a StagePooler.
        library.stages = Array.ConvertAll(Stages.All, s => s.GetComponent<StagePooler>());
        SkidPooler skids = Make.Add<SkidPooler>("SkidPooler");
        skids.skidMat = Prefabs.SkidMat;
        skids.oilPrefab = Prefabs.Oil;
        // The ghost car is parked 999 units below the origin. Boot's screen report only lists a
        // ghost above y -100, so this parked one stays out of it.
        GameObject ghost = Object.Instantiate(Prefabs.Ghost, -Vector3.up * 999f, Quaternion.identity);
        ghost.name = "GhostCar";

        GameObject dev = Make.Obj("DevTools");
        dev.AddComponent<DeveloperMode>();
        dev.AddComponent<FPSDisplay>();
        dev.AddComponent<DebugScreenSpecs>();
        dev.AddComponent<ImageCaptureCS>();
        DebugCameraZoom zoom = dev.AddComponent<DebugCameraZoom>();
        zoom.myCamera = cam;
        // The zoom component knows the main camera but stays disabled until something enables it.
        zoom.enabled = false;

        // The preview camera object starts inactive, and the whole car browser sits under it.
        gm.carsCamera = Make.Obj("CarsCamera");
        gm.carsCamera.AddComponent<Camera>();
        gm.carsCamera.SetActive(false);
        UICarMeshBrowser browser = Make.Add<UICarMeshBrowser>("CarPreview", gm.carsCamera.transform);
        // carMeshes, Prefabs.CarNames and Prefabs.CarMats share indices: mesh i is named after car
        // i and draws with material i.
        browser.carMeshes = new GameObject[Prefabs.CarNames.Length];
        for (int i = 0; i < browser.carMeshes.Length; i++)
        {
            browser.carMeshes[i] = Make.Obj(Prefabs.CarNames[i], browser.transform);
            browser.carMeshes[i].AddComponent<MeshFilter>();
            browser.carMeshes[i].AddComponent<MeshRenderer>().material = Prefabs.CarMats[i];
        }
        browser.carMats = Prefabs.CarMats;
        browser.naMat = Prefabs.NaMat;
        // The pop tween runs 0.1 s twice as a yoyo, out and back, and rewinds at the end. Because
        // autoKill is off, the tween is kept for reuse, and LockedContentClick is handed it.
        AnimScaleManual pop = browser.gameObject.AddComponent<AnimScaleManual>();
        pop.duration = 0.1f;
        pop.loopCount = 2;
        pop.myLoop = LoopType.Yoyo;
        pop.autoKill = false;
        pop.rewindWhenDone = true;
        browser.gameObject.AddComponent<LockedContentClick>().myAnim = pop;
        gm.carsSmoke = Make.Obj("CarsSmoke");
        ClickSmoke smoke = gm.carsSmoke.AddComponent<ClickSmoke>();
        // ClickSmoke points at its own object, and that object starts inactive.
        smoke.smoke = gm.carsSmoke;
        smoke.myParticles = gm.carsSmoke.AddComponent<ParticleSystem>();
        gm.carsSmoke.SetActive(false);

        RectTransform canvas = Rect(Make.Obj("Canvas"));
        Menus(gm, canvas, library);
        Hud(gm, canvas);
        // This step must follow Menus, because gm.carsMenu and gm.carsSubMenu are still null
        // before Menus runs.
        StageModelMenu models = canvas.gameObject.AddComponent<StageModelMenu>();
        models.canvasMenu = gm.carsMenu;
        models.stagesMenu = gm.carsSubMenu.stagesMenu;
        models.stageModels = Make.Obj("StageModels");
        SwapPanels swap = canvas.gameObject.AddComponent<SwapPanels>();
        swap.landscape = Make.Obj("LandscapeFrame", canvas);
        swap.portrait = Make.Obj("PortraitFrame", canvas);
        // A single inactive black frame is shared by the car sub-menu and the stage library.
        GameObject black = Make.Add<Image>("BlackFrame", canvas).gameObject;
        black.SetActive(false);
        gm.carsSubMenu.blackFrame = black;
        library.blackFrame = black;
    }

    // Title, options, car and stage selection, pause and reward panels with their buttons.
    static void Menus(GameManager gm, Transform canvas, StageLibrary library)
    {
        // Main menu buttons call GameManager methods directly. Table and Shop instead switch the
        // scene by name.
        gm.mainMenu = Panel("MainMenu", canvas);
        Transform m = gm.mainMenu.transform;
        RectTransform logo = Rect(Make.Add<Image>("Logo", m).gameObject);
        logo.sizeDelta = new Vector2(300f, 300f);
        logo.gameObject.AddComponent<LogoScale>().me = logo;
        logo.gameObject.AddComponent<FirstBootOnly>();
        Make.Button("CarsButton", m, gm.CarPanelToggle);
        Make.Button("OptionsButton", m, gm.OptionsToggle);
        Make.Button("LeaderboardsButton", m, gm.ShowLeaderboards);
        Make.Button("AchievementsButton", m, gm.showUI);
        Make.Button("SignInButton", m, gm.SignIn);
        Make.Button("SignOutButton", m, gm.SignOut);
        Make.Button("TableButton", m, () => gm.ChangeScene("table"));
        Make.Button("ShopButton", m, () => gm.ChangeScene("shop"));
        Make.Button("RateButton", m, gm.RateApp);

        gm.optionsMenu = Panel("OptionsMenu", canvas);
        Transform o = gm.optionsMenu.transform;
        Make.Button("SoundButton", o, gm.SFXVol);
        Make.Button("MusicButton", o, gm.MusicVol);
        Make.Button("VideoFXButton", o, gm.SetEffects).gameObject.AddComponent<VideoFXSetting>();
        Make.Button("ResetButton", o, gm.ResetAllPrefs);
        Make.Button("CloudSaveButton", o, gm.SaveToCloud);
        Make.Button("CloudLoadButton", o, gm.LoadFromCloud);
        // GeneralManager.Instance is looked up when the button is clicked, not when it is built.
        // The button also gets its own Text and an IAPTitle.
        GameObject ads = Make.Button("RemoveAdsButton", o, () => GeneralManager.Instance.BuyNonConsumable("pakoforever_remove_ads")).gameObject;
        ads.AddComponent<Text>();
        ads.AddComponent<IAPTitle>();
        Make.Button("OptionsBackButton", o, gm.OptionsToggle);

        gm.carsMenu = Panel("CarsMenu", canvas);
        CarsSubMenu sub = gm.carsMenu.AddComponent<CarsSubMenu>();
        gm.carsSubMenu = sub;
        // Car selection and stage selection are sibling panels inside CarsMenu. NextButton and
        // StageBackButton both call SwitchMenu to move between them.
        sub.carsMenu = Panel("CarSelect", gm.carsMenu.transform);
        Transform c = sub.carsMenu.transform;
        Make.Button("PrevCarButton", c, () => gm.BrowseCars(-1));
        Make.Button("NextCarButton", c, () => gm.BrowseCars(1));
        Text carName = Make.Text("CarName", c);
        carName.gameObject.AddComponent<DebugCarName>().myText = carName;
        Text carIndex = Make.Text("CarIndex", c);
        carIndex.gameObject.AddComponent<DebugCarIndex>().myText = carIndex;
        Text specs = Make.Text("CarSpecs", c);
        specs.gameObject.AddComponent<DebugCarSpecs>().myText = specs;
        // Both StartButton and StageStartButton call CarSelectionDone, so a run can begin from
        // either page.
        Make.Button("StartButton", c, gm.CarSelectionDone);
        Make.Button("NextButton", c, sub.SwitchMenu);
        ShopButton("CarShopButton", c, DynamicShopButton.ShopCategory.Car, gm);
        Make.Button("CarsBackButton", c, gm.CarPanelToggle);

        sub.stagesMenu = Panel("StageSelect", gm.carsMenu.transform);
        Transform s = sub.stagesMenu.transform;
        Make.Button("PrevStageButton", s, () => library.Browse(-1));
        Make.Button("NextStageButton", s, () => library.Browse(1));
        Text lockText = Make.Text("StageLockText", s);
        lockText.gameObject.AddComponent<StageLockText>().myText = lockText;
        StageMenuStars medals = Make.Add<StageMenuStars>("StageMedals", s);
        medals.myText = Make.Text("StageBestTime", medals.transform);
        // Images names these Medal1 to Medal5 and places them under the medals object.
        medals.myStars = Images("Medal", 5, medals.transform);
        TotalStarCount total = Make.Add<TotalStarCount>("TotalStars", s);
        total.myStar = Make.Add<Image>("TotalStar", total.transform);
        total.myText = Make.Text("TotalStarCount", total.transform);
        Make.Button("StageStartButton", s, gm.CarSelectionDone);
        Make.Button("StageBackButton", s, sub.SwitchMenu);
        ShopButton("StageShopButton", s, DynamicShopButton.ShopCategory.Stage, gm);

        // Like every panel, the pause and reward panels start inactive, and their buttons call
        // GameManager directly.
        gm.pauseMenu = Panel("PauseMenu", canvas);
        Make.Button("ResumeButton", gm.pauseMenu.transform, gm.PauseToggle);
        Make.Button("TitleButton", gm.pauseMenu.transform, gm.BackToTitle);
        gm.rewardMenu = Panel("RewardMenu", canvas);
        Transform r = gm.rewardMenu.transform;
        Make.Button("PrevItemButton", r, () => gm.BrowseItems(-1));
        gm.chosenItemNameText = Make.Text("ChosenItemName", r);
        Make.Button("NextItemButton", r, () => gm.BrowseItems(1));
        Make.Button("RewardButton", r, gm.StartWithItem);
        Make.Button("NoRewardButton", r, gm.GameStart);
        gm.guideMenu = Panel("GuideMenu", canvas);
        // The guide text is fixed at creation and lives in its own inactive panel.
        Make.Text("GuideText", gm.guideMenu.transform, "HOLD LEFT OR RIGHT TO STEER");
    }

    // In-run HUD (gameMenu), the notices over it and the busted screen.
    static void Hud(GameManager gm, RectTransform canvas)
    {
        gm.gameMenu = Panel("GameMenu", canvas);
        Transform h = gm.gameMenu.transform;
        gm.topLeft = Make.Text("TopLeft", h);
        // The titles array holds name/text pairs: entry 2i is the object name and entry 2i+1 is
        // its shown text. For example, i = 1 gives DistanceTitle with the second label.
        string[] titles = { "TimeTitle", "时间", "DistanceTitle", "距离", "CrashesTitle", "爆炸" };
        string[] rows = { "TimeText", "DistanceText", "CrashesText", "ItemText" };
        gm.topLeftTitleRows = new Text[3];
        gm.titlePos = new RectTransform[3];
        gm.topLeftRows = new Text[4];
        gm.rowPos = new RectTransform[4];
        // There are four rows but only three titles, so the guard leaves row 3, ItemText, without
        // a title. titlePos stays index-aligned with topLeftTitleRows, and rowPos with
        // topLeftRows.
        for (int i = 0; i < 4; i++)
        {
            if (i < 3)
            {
                gm.topLeftTitleRows[i] = Make.Text(titles[2 * i], h, titles[2 * i + 1]);
                gm.titlePos[i] = Rect(gm.topLeftTitleRows[i].gameObject);
            }
            gm.topLeftRows[i] = Make.Text(rows[i], h);
            gm.rowPos[i] = Rect(gm.topLeftRows[i].gameObject);
        }
        gm.topCenter = Make.Text("RecordText", h);
        // The star bar is given its canvas, its own RectTransform, a slider, and fill and handle
        // images as children.
        StarBar bar = Make.Add<StarBar>("StarBar", h);
        bar.myCanvas = canvas;
        bar.myTransform = Rect(bar.gameObject);
        bar.mySlider = bar.gameObject.AddComponent<Slider>();
        bar.fill = Make.Add<Image>("Fill", bar.transform);
        bar.handle = Make.Add<Image>("Handle", bar.transform);
        gm.itemBar = Make.Add<Image>("ItemBar", h).transform;
        gm.itemPickedIcon = Make.Add<Image>("ItemPickedIcon", h);
        gm.itemPickedName = Make.Text("ItemPickedName", h);
        Make.Button("ItemButton", h, gm.ItemActivated);
        // The pause button gets a fixed 64 x 64 size, and DynamicScale is handed that same
        // RectTransform.
        gm.pauseButton = Make.Button("PauseButton", h, gm.PauseToggle).gameObject;
        RectTransform pauseRect = Rect(gm.pauseButton);
        pauseRect.sizeDelta = new Vector2(64f, 64f);
        gm.pauseButton.AddComponent<DynamicScale>().me = pauseRect;

        gm.itemNameTitle = Make.Text("ItemNameTitle", h);
        gm.specialNameTitle = Make.Text("SpecialNameTitle", h);
        gm.timeStepTitle = Make.Text("TimeStepTitle", h);
        gm.itemGuide = Make.Text("ItemGuide", h, "TAP THE ITEM BUTTON TO USE IT");
        // The combo text and the HUD toggle sit on the canvas rather than in GameMenu, so
        // switching that panel off does not hide them.
        gm.comboText = Make.Text("ComboText", canvas);
        gm.comboTransform = Rect(gm.comboText.gameObject);
        Make.Button("HUDButton", canvas, gm.ToggleHUD);

        // The busted screen pieces are direct canvas children and are not panels, so they start
        // active; each one is stored on the game manager.
        gm.bg = Make.Add<Image>("Background", canvas);
        gm.bustedTitle = Make.Text("BustedTitle", canvas);
        gm.bustedTime = Make.Text("BustedTime", canvas);
        gm.bustedDist = Make.Text("BustedDist", canvas);
        gm.rank = Make.Text("RankText", canvas);
        // Images names these Star1 to Star3.
        gm.stars = Images("Star", 3, canvas);
        Text unlock = Make.Text("UnlockName", canvas);
        unlock.gameObject.AddComponent<DebugUnlockName>().myText = unlock;
    }

    /// <summary>
    /// Adding a RectTransform replaces the object's plain Transform. The new component is returned
    /// so callers can size it.
    /// </summary>
    static RectTransform Rect(GameObject go)
    {
        return go.AddComponent<RectTransform>();
    }

    /// <summary>
    /// Every panel gets a RectTransform and starts inactive, so nothing on it shows until something
    /// activates it.
    /// </summary>
    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Make.Obj(name, parent);
        Rect(panel);
        panel.SetActive(false);
        return panel;
    }

    static Image[] Images(string prefix, int count, Transform parent)
    {
        Image[] images = new Image[count];
        // Names are 1-based: prefix "Star" with count 3 gives Star1, Star2 and Star3.
        for (int i = 0; i < count; i++) images[i] = Make.Add<Image>(prefix + (i + 1), parent);
        return images;
    }

    // A shop button shown only while the current car (or stage) is locked.
    static void ShopButton(string name, Transform parent, DynamicShopButton.ShopCategory category, GameManager gm)
    {
        // Clicking always switches to the shop scene. DynamicShopButton is given the category plus
        // the button's own image and button.
        Button button = Make.Button(name, parent, () => gm.ChangeScene("shop"));
        DynamicShopButton shop = button.gameObject.AddComponent<DynamicShopButton>();
        shop.shopCategory = category;
        shop.myImage = button.gameObject.AddComponent<Image>();
        shop.myButton = button;
    }
}
