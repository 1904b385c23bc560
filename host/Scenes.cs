/*
 * Registers one builder per scene name so each scene is made in code, not loaded from a file.
 * Engine.Load calls the builder for the name being loaded with its building count raised. It then
 * syncs every object's behaviours, so Awake and OnEnable come only once the whole scene exists.
 * Splash makes the managers and wires their sources and clips, and the menu scenes make a canvas
 * whose buttons call that scene's script.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Scene builders for every scene the code loads by name (Unity's scene files, built in code), and the developer
// scene the host starts by name.
static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("splash", Splash);
        SceneManager.Register("game", GameScene.Build);
        SceneManager.Register("agreement", Agreement);
        SceneManager.Register("rate", Rate);
        SceneManager.Register("shop", Shop);
        // The exit scene holds only ExitScene, whose Start quits the application.
        SceneManager.Register("exit", () => Build.Add<ExitScene>("ExitScene"));
        SceneManager.Register("table", Table);
        SceneManager.Register("developer", Developer);
    }

    static void Splash()
    {
        GeneralManager general = Build.Add<GeneralManager>("GeneralManager");
        general.myPurchase = general.gameObject.AddComponent<Purchaser>();
        SoundManager sound = Build.Add<SoundManager>("SoundManager");
        // Five separate sources each keep their own clip, volume and play state, so music,
        // ambience, effects and announcer can play side by side.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.ambientSource = sound.gameObject.AddComponent<AudioSource>();
        sound.sfxSource = sound.gameObject.AddComponent<AudioSource>();
        sound.sfxAltSource = sound.gameObject.AddComponent<AudioSource>();
        sound.announcerSource = sound.gameObject.AddComponent<AudioSource>();
        sound.menuMusic = new AudioClip("menuMusic");
        sound.menuClick = new AudioClip("menuClick");
        sound.explosion = new AudioClip("explosion");
        sound.specialLocation = new AudioClip("specialLocation");
        sound.honk = new AudioClip("honk");
        sound.musicTrack = new AudioClip[] { new AudioClip("track1"), new AudioClip("track2"), new AudioClip("track3") };
        sound.itemAudio = new AudioClip[17];
        for (int i = 0; i < 17; i++) sound.itemAudio[i] = new AudioClip("item" + i);
        Build.Add<TableManager>("TableManager");
        Build.Add<CarManager>("CarManager");
        Build.Add<GPManager>("GPManager");
        Build.Add<MainosManager>("MainosManager");
        Build.Add<AMenu>("AMenu");
        Prefabs.AddPools(Build.Obj("Pools"));
        Build.Add<FirstBootSettings>("FirstBootSettings");
    }

    static void Agreement()
    {
        AgreementScene scene = Build.Add<AgreementScene>("AgreementScene");
        Build.Button("AcceptButton", Canvas(), scene.Accept);
    }

    static void Rate()
    {
        RateScene scene = Build.Add<RateScene>("RateScene");
        Transform canvas = Canvas();
        Build.Button("RateButton", canvas, scene.RateNow);
        Build.Button("LaterButton", canvas, scene.Later);
    }

    static void Shop()
    {
        ShopScene scene = Build.Add<ShopScene>("ShopScene");
        Transform canvas = Canvas();
        foreach (string id in Purchaser.products)
        {
            string name = "Buy";
            // Substring(12) drops the pakoforever_ prefix and each underscore part is capitalised.
            // For example, pakoforever_car_pack_1 gives car, pack and 1, and so the button
            // BuyCarPack1Button, while pakoforever_remove_ads gives BuyRemoveAdsButton. Every part
            // must be non-empty, since part[0] is read.
            foreach (string part in id.Substring(12).Split('_')) name += char.ToUpper(part[0]) + part.Substring(1);
            // The foreach variable is fresh on each pass, so every button's lambda buys its own
            // product id.
            Build.Button(name + "Button", canvas, () => scene.Buy(id));
        }
        Build.Button("RestoreButton", canvas, scene.Restore);
        Build.Button("BackButton", canvas, scene.Back);
    }

    static void Table()
    {
        Transform canvas = Canvas();
        TableViewer viewer = Build.Add<TableViewer>("TableViewer");
        viewer.title = Build.Text("MapText", canvas);
        string[] names = { "RankText", "CarText", "DiamondText", "PlatinumText", "GoldText", "SilverText", "BronzeText", "BestText" };
        viewer.columns = new Text[names.Length];
        // columns[i] is the Text named names[i], so index 0 is RankText and index 7 is BestText.
        for (int i = 0; i < names.Length; i++) viewer.columns[i] = Build.Text(names[i], canvas);
        Build.Button("NextMapButton", canvas, viewer.NextMap);
        Build.Button("BackButton", canvas, viewer.GoBack);
    }

    // The ordinary tiles of the six stages to browse (Selaamo), every frame captured (VideoCaptureCS). A hidden tile's
    // StagePopulate frees its grid point in StagePooler.current: an idle (inactive) pooler stands for the stage.
    static void Developer()
    {
        List<GameObject> pieces = new List<GameObject>();
        // The pieces of all stages go into one array, in Stages.All order, for Selaamo.
        foreach (GameObject stage in Stages.All) pieces.AddRange(stage.GetComponent<StagePooler>().variousPieces);
        StagePooler.current = Build.Add<StagePooler>("IdleStage");
        StagePooler.current.gameObject.SetActive(false);
        // The list is set by hand because the inactive pooler is not awoken: Sync calls Awake only
        // on an object that is active in the hierarchy.
        StagePooler.current.takenGridPoints = new List<Vector2>();
        Build.Add<Selaamo>("Selaamo").variousPieces = pieces.ToArray();
        Build.Add<VideoCaptureCS>("VideoCapture");
    }

    /// <summary>
    /// Callers fetch it once per scene and pass that Transform to every control.
    /// </summary>
    static Transform Canvas()
    {
        return Build.Obj("Canvas").transform;
    }
}
