/*
 * Builds every prefab in memory before any scene loads. Create makes the shared materials, one
 * player car and material per CarNames entry, the cop and swat cars, the spawners, effects,
 * puddles and item weapons, and stores them in static fields. GameScene.Build and AddPools then
 * hand those fields to scene components, so Create must run first or they read nulls. Car lays out
 * the root, collider, body and wheel pivots that PlayerCar and CopCar then extend. Body, Effect,
 * Follow, Killer, Pickable and Puddle are smaller recipes reused throughout.
 */
using UnityEngine;

// Prefab assets built in code (Unity's prefab files): cars, cops, items and effects, with blank placeholder art.
public static class Prefabs
{
    /// <summary>
    /// This order is shared by PlayerCars, CarMats and the preview meshes in GameScene, so index i
    /// refers to the same car everywhere.
    /// </summary>
    public static readonly string[] CarNames =
    {
        "OG", "MUSCLE", "HEARSE", "SEDAN", "RICKSHAW", "GROOVEBUS", "RALLY", "PICKUP", "COUPE", "HEAVY VAN",
        "MEGA", "RV", "SCRAP", "SUPER", "SUV", "TRUCK", "BEAST", "COOL BUS", "MINIPLANE", "TAXI", "POLICE",
        "AMBULANCE", "FIRE TRUCK", "BULLDOZER", "FEST VAN", "SAFARI", "SNOWCAT", "FROG", "CLASSIC", "COUNTRYMAN",
        "LOWRIDER", "TV VAN", "SLICE", "ROD", "EXPLORER", "TRACTOR", "OTO", "SCREAM", "HARM", "BUGSIE", "GLASSIE",
        "GATO", "ULTRA", "TYYNE"
    };
    // Layers a player's weapon hits: cops and small props.
    public const int Targets = (1 << 10) | (1 << 11) | (1 << 12) | (1 << 14);

    public static GameObject[] PlayerCars;
    public static Material[] CarMats;
    public static GameObject Cop, Swat, Spawners, Item, Pickup, ItemWearOff, WreckingBall, BeachBall, Drone;
    public static GameObject SkidSmoke, Oil, Ghost;
    public static GameObject[] Effects;
    public static Material NaMat, GodMat, GhostMat, SkidMat;
    public static Texture2D[] Paints;

    /// <summary>
    /// These private prefabs reach the scene only through AddPools.
    /// </summary>
    static GameObject amok, beam, flamer, glue, laser, laserGrid, targetWBomb, godmodeParticle, ghostmodeParticle;
    static GameObject projectile, fire;
    static Material origMat;

    public static void Create()
    {
        NaMat = new Material("naMat");
        GodMat = new Material("godMat");
        GhostMat = new Material("ghostMat");
        SkidMat = new Material("skidMat");
        origMat = new Material("origMat");
        Paints = new Texture2D[3];
        // The paints are named paint0 to paint2, and no pixel data is set here.
        for (int i = 0; i < Paints.Length; i++) Paints[i] = new Texture2D { name = "paint" + i };

        PlayerCars = new GameObject[CarNames.Length];
        CarMats = new Material[CarNames.Length];
        for (int i = 0; i < CarNames.Length; i++)
        {
            CarMats[i] = new Material(CarNames[i]);
            PlayerCars[i] = PlayerCar(CarNames[i], CarMats[i]);
        }
        // Swat is the cop recipe at scale 1.4, so its collider is 2.8 x 1.68 x 5.6 against the
        // cop's 2 x 1.2 x 4.
        Cop = CopCar("cop", 1f);
        Swat = CopCar("swat", 1.4f);
        Spawners = Asset("spawners");
        // Spawners is one prefab holding four spawner children. SpawnerCS and both waves spawn
        // Cop, while SpawnSwat spawns Swat.
        Build.Add<SpawnerCS>("SpawnerCS", Spawners.transform).enemyType = new GameObject[] { Cop };
        Build.Add<SpawnSwat>("SpawnSwat", Spawners.transform).enemyPrefab = Swat;
        SpawnRate wave = Build.Add<SpawnRate>("Wave", Spawners.transform);
        wave.enemyType = Cop;
        wave.randomizeRate = true;
        wave.spawnPattern = SpawnRate.SpawnPattern.randomSquare;
        // This second wave differs from the first by its trigger flag and its circle spawn
        // pattern.
        SpawnRate doom = Build.Add<SpawnRate>("PakocalypseWave", Spawners.transform);
        doom.enemyType = Cop;
        doom.triggerAtPakocalypse = true;
        doom.spawnPattern = SpawnRate.SpawnPattern.randomCircle;

        // PoolManager.prefabs receives this array in this order. Each effect's number is its delay
        // in seconds, so radar lasts only 0.1.
        Effects = new GameObject[]
        {
            Effect("flash", 0.5f), Effect("flashLarge", 0.8f), Effect("ghostExplosion", 1f), Effect("explosionMedium", 1.5f),
            Effect("explosionLarge", 2f), Effect("turbolane", 1f), Effect("radar", 0.1f)
        };
        SkidSmoke = Asset("skidSmoke");
        SkidSmoke.AddComponent<ParticleSystem>();
        Pickup = Effect("pickup", 1f);
        ItemWearOff = Effect("itemWearOff", 1f);
        godmodeParticle = Effect("godmodeParticle", 1.5f);
        ghostmodeParticle = Effect("ghostmodeParticle", 1.5f);
        beam = Effect("beam", 2f);
        fire = Effect("fire", 2f);
        amok = Effect("amok", 3f);
        // amok has a 3 s delay and also follows the player.
        amok.AddComponent<FollowPlayer>();
        targetWBomb = Effect("targetWBomb", 2f);

        Item = Pickable("item");
        // Oil and glue share the Puddle recipe and differ only in the script added afterwards.
        Oil = Puddle("oil");
        Oil.AddComponent<Oil>();
        glue = Puddle("glue");
        glue.AddComponent<Glue>();

        WreckingBall = Follow("wreckingBall", 8f);
        // The wrecking ball's killer box sits 7 behind the root and 1.5 up. It is the only Killer
        // created with countHits set to true.
        Killer(Body("Ball", WreckingBall.transform, GodMat, new Vector3(0f, 1.5f, -7f), Vector3.one * 3f), true);
        laser = Follow("laser", 4f);
        // The beam's centre sits at z 25 with a z scale of 50, so a unit box spans from the laser
        // root to 50 ahead.
        Killer(Body("Beam", laser.transform, GodMat, new Vector3(0f, 1f, 25f), new Vector3(1.5f, 1.5f, 50f)), false).AddComponent<LaserScaler>();
        laserGrid = Effect("laserGrid", 2.6f);
        // Two crossing bars, each 60 long, one along X and one along Z, form the grid one unit
        // above its root.
        Killer(Body("BeamX", laserGrid.transform, GodMat, Vector3.up, new Vector3(60f, 1.5f, 1.5f)), false);
        Killer(Body("BeamZ", laserGrid.transform, GodMat, Vector3.up, new Vector3(1.5f, 1.5f, 60f)), false);
        flamer = Follow("flamer", 3.9f);
        flamer.AddComponent<Flamethrower>();
        projectile = Effect("flame", 0.5f);
        // The flame's trigger and particles sit on a child 5 units ahead. FireManager is later
        // handed the parent.
        GameObject flame = Build.Obj("Flame", projectile.transform);
        flame.transform.localPosition = new Vector3(0f, 0f, 5f);
        flame.AddComponent<SphereCollider>().isTrigger = true;
        flame.AddComponent<Flamer>();
        flame.AddComponent<ParticleSystem>();

        BeachBall = Asset("beachBall");
        BeachBall.AddComponent<Rigidbody>();
        // A collider radius of 1.5 matches the body's scale of 3, which is a diameter of 3.
        BeachBall.AddComponent<SphereCollider>().radius = 1.5f;
        Body("Body", BeachBall.transform, new Material("beachBall"), Vector3.zero, Vector3.one * 3f);

        Drone = Asset("drone");
        DroneCtrl drone = Drone.AddComponent<DroneCtrl>();
        drone.line = Drone.AddComponent<LineRenderer>();
        drone.myAudio = Drone.AddComponent<AudioSource>();
        Body("Body", Drone.transform, new Material("drone"), Vector3.zero, Vector3.one);
        // droneValo is the small light renderer one unit below the drone's root.
        drone.droneValo = Body("Light", Drone.transform, GodMat, -Vector3.up, Vector3.one * 0.3f);

        // The ghost uses layer 15 and a kinematic body, so physics forces do not move it.
        Ghost = Asset("ghostCar", 15);
        Ghost.AddComponent<Rigidbody>().isKinematic = true;
        Ghost.AddComponent<GhostPlayer>();
        Body("Body", Ghost.transform, GhostMat, new Vector3(0f, 0.6f, 0f), new Vector3(2f, 1.2f, 4f));
    }

    // PoolManager and FireManager with the effect and item prefabs they hand out.
    public static void AddPools(GameObject go)
    {
        // Every field read here is filled by Create, so this must run after it.
        PoolManager pool = go.AddComponent<PoolManager>();
        pool.prefabs = Effects;
        pool.amok = amok;
        pool.beam = beam;
        pool.flamer = flamer;
        pool.glue = glue;
        pool.laser = laser;
        pool.laserGrid = laserGrid;
        pool.oil = Oil;
        pool.targetWBomb = targetWBomb;
        pool.godmodeParticle = godmodeParticle;
        pool.ghostmodeParticle = ghostmodeParticle;
        pool.ghostMat = GhostMat;
        pool.origMat = origMat;
        FireManager fires = go.AddComponent<FireManager>();
        fires.projectile = projectile;
        fires.fire = fire;
    }

    /// <summary>
    /// The layer is 0 unless the caller asks otherwise: Car passes 9 or 10, and Ghost passes 15.
    /// </summary>
    static GameObject Asset(string name, int layer = 0)
    {
        GameObject go = Engine.Prefab(name);
        go.layer = layer;
        return go;
    }

    /// <summary>
    /// The child takes its parent's layer and gets a new empty mesh named after itself. Its
    /// position and scale are local, so a body under a scaled parent grows with that parent.
    /// </summary>
    static Renderer Body(string name, Transform parent, Material mat, Vector3 pos, Vector3 scale)
    {
        GameObject go = Build.Obj(name, parent, parent.gameObject.layer);
        go.transform.localPosition = pos;
        go.transform.localScale = scale;
        go.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
        MeshRenderer rend = go.AddComponent<MeshRenderer>();
        rend.material = mat;
        return rend;
    }

    // A visual effect that turns itself off after delay seconds (pooled or instantiated).
    static GameObject Effect(string name, float delay)
    {
        GameObject go = Asset(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<DestroyDelayCS>().delay = delay;
        return go;
    }

    // An item effect that rides along with the player for its duration.
    static GameObject Follow(string name, float duration)
    {
        GameObject go = Asset(name);
        go.AddComponent<FollowPlayer>().followRotation = true;
        go.AddComponent<DestroyDelayCS>().delay = duration;
        return go;
    }

    /// <summary>
    /// Turns a body into a trigger carrying a TriggerKiller masked to Targets. countHits is passed
    /// straight through as countEnemyHits.
    /// </summary>
    static GameObject Killer(Renderer part, bool countHits)
    {
        GameObject go = part.gameObject;
        go.AddComponent<BoxCollider>().isTrigger = true;
        TriggerKiller killer = go.AddComponent<TriggerKiller>();
        killer.mask = Targets;
        killer.countEnemyHits = countHits;
        return go;
    }

    // A box the player drives through to pick it up (MyCollision knows it by name).
    static GameObject Pickable(string name)
    {
        GameObject go = Asset(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // A 2-unit box centred one unit up spans y 0 to 2, so it sits on the ground. The body cube
        // shares that centre.
        box.size = new Vector3(2f, 2f, 2f);
        box.center = Vector3.up;
        Body("Body", go.transform, new Material(name), Vector3.up, Vector3.one);
        return go;
    }

    static GameObject Puddle(string name)
    {
        GameObject go = Asset(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The trigger is 4 x 1 x 4, while the visible slab is only 0.02 thick. The puddle carries
        // an 8 s DestroyDelayCS like the effects.
        box.size = new Vector3(4f, 1f, 4f);
        Body("Body", go.transform, new Material(name), Vector3.zero, new Vector3(4f, 0.02f, 4f));
        go.AddComponent<DestroyDelayCS>().delay = 8f;
        return go;
    }

    // Root with rigidbody, box collider and body; four wheel pivots (front ones first).
    static GameObject Car(string name, int layer, string tag, Material mat, float size, out Transform body, out Transform[] wheels)
    {
        GameObject car = Asset(name, layer);
        car.tag = tag;
        car.AddComponent<Rigidbody>();
        BoxCollider box = car.AddComponent<BoxCollider>();
        // The collider and body share centre and size. At size 1 the box is 2 x 1.2 x 4 with its
        // floor at y 0 (centre 0.6, half height 0.6).
        box.size = new Vector3(2f, 1.2f, 4f) * size;
        box.center = new Vector3(0f, 0.6f * size, 0f);
        body = Body("Body", car.transform, mat, box.center, box.size).transform;
        wheels = new Transform[4];
        string[] names = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
        for (int i = 0; i < 4; i++)
        {
            wheels[i] = Build.Obj(names[i], car.transform, layer).transform;
            // An even i puts the wheel on the left (x -0.9), and i below 2 puts it at the front (z
            // 1.3). For example, i = 2, WheelRL, lands at (-0.9, 0.3, -1.3) times size.
            wheels[i].localPosition = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, 0.3f, i < 2 ? 1.3f : -1.3f) * size;
        }
        return car;
    }

    static GameObject PlayerCar(string name, Material mat)
    {
        Transform body;
        Transform[] wheels;
        // Player cars use layer 9 and the Player tag, and GameScene's explosion masks exclude
        // layer 9.
        GameObject car = Car(name, 9, "Player", mat, 1f, out body, out wheels);
        CarCtrl ctrl = car.AddComponent<CarCtrl>();
        ctrl.carBody = body;
        car.AddComponent<MyCollision>();
        car.AddComponent<PlayerDeath>();
        car.AddComponent<GhostRecorder>();
        car.AddComponent<ScaleMe>();
        // The shadow is a child of the body, so its offset and scale are multiplied by the body's
        // 2 x 1.2 x 4 scale.
        Body("Shadow", body, NaMat, -Vector3.up * 0.5f, new Vector3(1f, 0.01f, 1f)).gameObject.AddComponent<HideInSelectionScreen>();
        // Following Car's order, wheels 0 and 1 are the front pair and get TiltTires, while wheels
        // 2 and 3 are the rear pair and get skid markers.
        for (int i = 0; i < 2; i++)
        {
            wheels[i].gameObject.AddComponent<TiltTires>().myCtrl = ctrl;
            wheels[i + 2].gameObject.AddComponent<SkidmarkerCS>().carCtrl = ctrl;
        }
        return car;
    }

    static GameObject CopCar(string name, float size)
    {
        Transform body;
        Transform[] wheels;
        // Cops use layer 10, which is inside Targets, and the Enemy tag.
        GameObject cop = Car(name, 10, "Enemy", new Material(name), size, out body, out wheels);
        CopAI ai = cop.AddComponent<CopAI>();
        MyCollision col = cop.AddComponent<MyCollision>();
        cop.AddComponent<TrackMyActivity>();
        Ghosting ghosting = cop.AddComponent<Ghosting>();
        cop.AddComponent<BeamUp>();
        CopLights lights = cop.AddComponent<CopLights>();
        cop.AddComponent<DestroyFallen>();
        ai.carBody = body;
        Material red = new Material("brakeLight");
        // The brake lights sit at body z -0.5. With the body scaled 4 x size long, that is 2 x
        // size behind the centre, the rear face at any size.
        ai.brakeLights = new Renderer[]
        {
            Body("BrakeLightL", body, red, new Vector3(-0.3f, 0f, -0.5f), Vector3.one * 0.1f),
            Body("BrakeLightR", body, red, new Vector3(0.3f, 0f, -0.5f), Vector3.one * 0.1f)
        };
        lights.blue = Body("Blue", body, new Material("copBlue"), new Vector3(-0.2f, 0.6f, 0f), Vector3.one * 0.1f).gameObject;
        lights.red = Body("Red", body, new Material("copRed"), new Vector3(0.2f, 0.6f, 0f), Vector3.one * 0.1f).gameObject;
        // Ghosting gets the body's renderer and the cop's own MyCollision.
        ghosting.visibleMeshes = new Renderer[] { body.GetComponent<Renderer>() };
        ghosting.myCol = col;
        // Only the rear wheels get skid markers, and they are linked to CopAI rather than to a
        // CarCtrl.
        wheels[2].gameObject.AddComponent<SkidmarkerCS>().copAI = ai;
        wheels[3].gameObject.AddComponent<SkidmarkerCS>().copAI = ai;
        return cop;
    }
}
