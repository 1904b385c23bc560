// Shared test helpers: boot the game on a fresh save folder and play it through the host's typed commands.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Dir;
    static string root;
    static int runs;

    public static GameManager Gm { get { return GameManager.Instance; } }
    public static GeneralManager Cars { get { return GeneralManager.Instance; } }
    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    // Boots on dir (a fresh folder when null, also the current folder the capture scripts write in); the splash (or
    // the scene named) is built, its Starts run on the next frame.
    public static void Boot(string dir = null, string scene = "splash")
    {
        // The test root is wiped once per process, and each later boot gets its own numbered
        // folder.
        if (root == null)
        {
            root = Path.Combine(Path.GetTempPath(), "pako-tests");
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
        Dir = dir ?? Path.Combine(root, (++runs).ToString());
        Directory.CreateDirectory(Dir);
        // The current directory is process-wide, one more reason tests must not run in parallel.
        Directory.SetCurrentDirectory(Dir);
        // The fixed seed makes spawns repeat from boot to boot; CopsSlideOnTheOilPuddles compares
        // two boots on this.
        Random.InitState(7);
        global::Boot.Start(Dir, scene);
    }

    // Runs typed commands as a player would; a refused command fails the test.
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            string o = global::Boot.Command(line);
            // Replies starting with "no ", "unknown" or "usage" count as refusals.
            Assert.False(o.StartsWith("no ") || o.StartsWith("unknown") || o.StartsWith("usage"), line + ": " + o);
        }
    }

    // Boots (agreeing on a first boot) up to the title screen; before sets what an earlier play left saved.
    public static void Title(string dir = null, System.Action before = null)
    {
        Boot(dir);
        // before runs after the scene is built but before the frames where its Starts read the
        // saves.
        if (before != null) before();
        Do("frames 3");
        if (Scene == "agreement") Do("click AcceptButton", "frames 2");
    }

    public static void Run()
    {
        Title();
        Do("click CarsButton", "click StartButton");
    }

    // Opens the cars panel and the stage menu, browses to stage i and presses start.
    public static void StartStage(int i)
    {
        Do("click CarsButton", "click NextButton");
        for (int k = 0; k < i; k++) Do("click NextStageButton");
        Do("click StageStartButton");
    }

    // A run ends, a rewarded video is watched to its end (`video`), and the restart opens the reward panel.
    public static void RewardPanel()
    {
        Run();
        Kill();
        // The video must finish before Submit, or the restart skips the reward panel.
        Do("video", "press Submit", "frames 2");
        Assert.True(Gm.rewardMenu.activeSelf);
    }

    // On the reward panel, picks the start item by its name.
    public static void PickItem(string item)
    {
        RewardPanel();
        // At most 17 presses, one per item, then the wanted item must be showing.
        for (int i = 0; i < 17 && Text("ChosenItemName") != item; i++) Do("click NextItemButton");
        Assert.Equal(item, Text("ChosenItemName"));
    }

    public static string Text(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<Text>().text;
    }

    // The first active component of type T in the scene.
    public static T Find<T>() where T : Component
    {
        GameObject go = Engine.SceneObjects().Find(g => g.activeInHierarchy && g.GetComponent<T>() != null);
        return go == null ? null : go.GetComponent<T>();
    }

    // Drives on (cheating, see God) until a T is in the scene.
    public static T Drive<T>() where T : Component
    {
        God();
        // Up to 20 × 0.5 s = 10 s of driving.
        for (int i = 0; i < 20 && Find<T>() == null; i++) Do("wait 0.5");
        Assert.NotNull(Find<T>());
        return Find<T>();
    }

    // The developer cheat (G key): the player's car on the god-mode layer, so cops can't end the run.
    public static void God()
    {
        Gm.player.gameObject.layer = 17;
    }

    // Plays on until the run ends by itself, then waits for the busted screen.
    public static void Die()
    {
        // Up to 120 × 0.5 s = 60 s for the run to end, then 2.1 s for the busted screen.
        for (int i = 0; i < 120 && !Gm.isGameOver(); i++) Do("wait 0.5");
        Assert.True(Gm.isGameOver(), "the run never ended");
        Do("wait 2.1");
    }

    // Ends the run now, as a clear kill of the player's car does.
    public static void Kill()
    {
        Gm.player.GetComponent<MyCollision>().ClearKill(true);
        // The same 2.1 s as Die lets the busted screen come up.
        Do("frames 2", "wait 2.1");
    }
}
