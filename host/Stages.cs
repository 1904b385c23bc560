/*
 * Builds every stage prefab in code and stores them in All. Each stage method calls Stage for a
 * StagePooler root with one starter tile and three ordinary tiles, then adds uncommon and unique
 * tiles through Piece, and may hang extra objects on the root. Piece resets the shared fields
 * tile, alts, specials and resets, and then runs its fill callback. Prop, Solid, Trig and Scatter
 * place objects under tile and add them to those lists, which Piece copies into the tile's
 * StagePopulate. These helpers therefore only work inside a fill callback. Asset and Effect create
 * stand-alone prefabs that are not parented to any tile.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

// The six stage prefabs StageLibrary.stages holds (PFData.mapNames order): a StagePooler with its starter,
// ordinary, uncommon and unique (special encounter) tiles; each tile a 66x66 StagePopulate piece with a floor,
// props on the layers the scripts expect and the stage's own scripts. Art is blank placeholders.
public static class Stages
{
    public static GameObject[] All;

    /// <summary>
    /// Bit masks for TriggerKiller.mask: bit n selects layer n. Props covers layers 11, 12 and 14,
    /// the same layers Scatter uses for small, big and debris props. Build.Obj places the lightning
    /// destroyer on layer 16, matching Destroyer.
    /// </summary>
    const int Player = 1 << 9, Cops = 1 << 10, Props = 1 << 11 | 1 << 12 | 1 << 14, Destroyer = 1 << 16;
    /// <summary>
    /// The tile that Piece is currently filling. Prop parents to it by default, so it must be set
    /// before any helper runs.
    /// </summary>
    static Transform tile;
    /// <summary>
    /// Per-piece collectors that Piece recreates and then copies into StagePopulate.altObjects,
    /// specialObjects and allChildren.
    /// </summary>
    static List<GameObject> alts, specials, resets;

    public static void Create()
    {
        All = new[] { Mall(), Winter(), Woods(), Desert(), CarShop(), Ruins() };
    }

    static GameObject Mall()
    {
        // The callback receives 0, 1 or 2, the index of the ordinary tile being built, so each
        // branch below decorates one tile.
        StagePooler p = Stage("MALL", "bench", "cone", "trolley", i =>
        {
            if (i == 0)
            {
                Trig<Heilunta>("sign", -20, 0, 3);
                Trig<Heilunta>("sign", 20, 0, 3);
                // Objects added to specials end up in this tile's StagePopulate.specialObjects.
                specials.Add(Trig<TurboArrow>("turbo arrow", 0, -10, 5).gameObject);
            }
            else if (i == 1)
            {
                // Three stands at x = -12, 0 and 12. Putting them in resets lists them in
                // allChildren.
                for (int j = 0; j < 3; j++) resets.Add(Trig<TriggerDisappear>("display stand", -12 + 12 * j, 4, 2).gameObject);
                Rot(Prop("ceiling fan", 0, 0, 8), 0, 180, 0, 2f);
            }
            else
            {
                // Prop returns the GameObject, so the component is added to the fountain itself.
                Prop("fountain", 0, 0).AddComponent<AnimScale>().skaalaus = 1.1f;
                for (int j = 0; j < 3; j++) Prop("palm", -8 + 8 * j, 10).AddComponent<Grower>().randomize = true;
                Trig<DebugTriggerEnterParticle>("puddle", 14, -14, 4).prefab = Effect("splash", 1f);
            }
        });
        p.uncommonPieces = new[] { Piece("MALL food court", () =>
        {
            // The gate is its own master, and the three step switches below all point at it.
            TriggerStep gate = Prop("gate", 0, 24, 2).AddComponent<TriggerStep>();
            gate.master = gate;
            for (int j = 0; j < 3; j++) Trig<TriggerStep>("step switch", -16 + 16 * j, -8, 3).master = gate;
            // explode is true, so WaypointMaster.explodeWhenDone is set. The car name goes into
            // unlockName.
            Rally(true, "FEST VAN");
        }) };
        // A non-null special string marks the tile as a special encounter and becomes its
        // specialID.
        p.uniquePieces = new[] { Piece("MALL garage", () =>
        {
            Prop("garage door", 0, 0).AddComponent<UnlockCar>();
            TriggerUnlock u = Trig<TriggerUnlock>("coupe lift", 0, 14, 4);
            u.unlockSFX = Audio(u.gameObject, "unlock");
        }, "SECRET GARAGE") };
        return p.gameObject;
    }

    static GameObject Winter()
    {
        StagePooler p = Stage("WINTER", "snowman", "snowball", "ice block", i =>
        {
            // This runs for tile 0 only, while the snow piles below are added to every ordinary
            // tile.
            if (i == 0) specials.Add(Trig<TurboArrow>("ice lane", 0, 0, 5).gameObject);
            else if (i == 1) Killer(Prop("ice spikes", 18, -18), Player | Cops | Destroyer, 3).destroyerKillsMe = true;
            // Two piles at x = -10 and 10.
            for (int j = 0; j < 2; j++) resets.Add(Trig<TriggerDisappear>("snow pile", -10 + 20 * j, 12, 3).gameObject);
        });
        Transform root = p.transform;
        // Snowfall sits on the stage root, so it is shared by all tiles rather than belonging to
        // one.
        Snowfall snow = Build.Obj("snowfall", root).AddComponent<Snowfall>();
        snow.prefab = Asset("snow");
        // The particle system is added to the same object that was just assigned as snow.prefab.
        snow.prefab.AddComponent<ParticleSystem>();
        Salama s = Build.Obj("lightning", root).AddComponent<Salama>();
        s.lineRenderer = s.gameObject.AddComponent<LineRenderer>();
        s.myAudio = Audio(s.gameObject, "thunder");
        s.minLineWidth = 0.3f;
        // The third argument puts the destroyer on layer 16, which is the bit the Destroyer mask
        // tests.
        s.destroyer = Build.Obj("destroyer", root, 16).transform;
        // The destroyer starts far below the map, at y = -999.
        s.destroyer.position = Vector3.up * -999f;
        s.destroyer.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        // Its killer trigger reaches cops and all prop layers, but not the player.
        Killer(s.destroyer.gameObject, Cops | Props, 4);
        p.uncommonPieces = new[] { Piece("WINTER ice cave", () =>
        {
            TriggerIcicleDrop m = Prop("icicle pillar", 0, 0, 3).AddComponent<TriggerIcicleDrop>();
            // The pillar is the master, and the three icicle triggers below point their master at
            // it.
            m.isMaster = true;
            m.myParticles = m.gameObject.AddComponent<ParticleSystem>();
            // An empty array is assigned, so no particle systems are referenced here.
            m.particleFire = new ParticleSystem[0];
            GameObject ice = Asset("icicle");
            ice.AddComponent<Rigidbody>();
            Killer(ice, Player | Cops, 1.5f);
            ice.AddComponent<DestroyDelayCS>().delay = 3f;
            ice.AddComponent<IcicleCount>();
            ice.AddComponent<SpawnOnDisable>();
            // No parent is passed, so the spawner is a separate asset holding 12 icicles at rate
            // 0.6, radius 24, fromAbove, height 25.
            m.icicleSpawner = Spawner("icicle spawner", ice, 12, 0.6f, 24, CountSpawn.SpawnPattern.fromAbove, 25);
            for (int j = 0; j < 3; j++) Trig<TriggerIcicleDrop>("icicle", -20 + 20 * j, -16, 3).master = m;
        }), Piece("WINTER radio mast", () =>
        {
            Prop("radio mast", 0, 0, 6).AddComponent<ThunderTarget>();
            // Four fences at x = -12, -4, 4 and 12.
            for (int j = 0; j < 4; j++) resets.Add(Trig<TriggerDisappear>("fence", -12 + 8 * j, 6, 2).gameObject);
            Trig<DebugTriggerEnterParticle>("slush", 16, -16, 4).prefab = Effect("slush splash", 1f);
        }) };
        p.uniquePieces = new[] { Piece("WINTER snow fort", () =>
        {
            // Six snowmen at x = -20 to 20 in steps of 8, on layer 12. Solid gives each one
            // RemoveAnim and GhostLayer, and SnowmanCounter because of the name.
            for (int j = 0; j < 6; j++) Solid("snowman", -20 + 8 * j, 18, 12, 2);
            Trig<DebugAchievement>("bear statue", 0, -10, 3);
        }, "SNOW FORT") };
        return p.gameObject;
    }

    static GameObject Woods()
    {
        StagePooler p = Stage("WOODS", "tree", "log", "rock", i =>
        {
            // Unlike the other stages, this callback ignores i, so all three ordinary tiles get
            // the same decoration.
            for (int j = 0; j < 3; j++) Prop("fern", -16 + 16 * j, -2).AddComponent<Grower>().randomize = true;
            Trig<Heilunta>("bush", 24, 24, 3);
            AnimRotatorRandom leaves = Prop("leaves", -24, 24, 6).AddComponent<AnimRotatorRandom>();
            leaves.yMinMax = new Vector2(-40, 40);
            leaves.duration = 2f;
            leaves.myLoop = LoopType.Yoyo;
        });
        p.uncommonPieces = new[] { Piece("WOODS spear trap", () =>
        {
            SpearTrap t = Trig<SpearTrap>("pressure plate", 0, 0, 6);
            // The plate is a child of the trap at its local origin. It moves to y -0.2 over 0.2 s
            // when triggered.
            t.triggerAnim = Mover(Prop("plate", 0, 0, 0, 0, t.transform), -0.2f, 0.2f);
            t.spears = new AnimMover[4];
            for (int j = 0; j < 4; j++)
            {
                // Four spears at local x = -6, -2, 2 and 6, starting at y -3 under the trap. Each
                // one's mover targets y 1 over 0.3 s.
                GameObject spear = Prop("spear", -6 + 4 * j, 4, -3, 0, t.transform);
                Killer(spear, Player | Cops, 3);
                t.spears[j] = Mover(spear, 1f, 0.3f);
            }
            t.myAudio = Audio(t.gameObject, "spears");
        }), Piece("WOODS boulder hill", () =>
        {
            Vierija v = Prop("boulder", -24, -24, 2).AddComponent<Vierija>();
            // The rock mesh is a child of the boulder and is passed to Vierija as child.
            v.child = Prop("rock", 0, 0, 0, 0, v.transform).transform;
            // The mask covers every layer constant above.
            Killer(v.gameObject, Player | Cops | Props | Destroyer, 4).destroyerKillsMe = true;
            resets.Add(v.gameObject);
            WakeUpRumbler w = Trig<WakeUpRumbler>("sleeping wreck", 16, 10, 4);
            GameObject run = Asset("rumbler");
            Vierija rv = run.AddComponent<Vierija>();
            // The body child gets its own mesh through Look, while the rumbler root gets one from
            // Asset.
            rv.child = Look(Build.Obj("body", run.transform)).transform;
            rv.speed = 14f;
            Killer(run, Cops | Props, 3);
            // Each spawned rumbler is given a 10 s DestroyDelayCS delay.
            run.AddComponent<DestroyDelayCS>().delay = 10f;
            w.runnerPrefab = run;
            resets.Add(w.gameObject);
        }) };
        p.uniquePieces = new[] { Piece("WOODS cemetery", () =>
        {
            for (int j = 0; j < 5; j++) Solid("gravestone", -16 + 8 * j, 14, 12, 1.5f);
            for (int j = 0; j < 3; j++) resets.Add(Trig<TriggerDisappear>("cross", -8 + 8 * j, -14, 2).gameObject);
            GameObject ghost = Asset("ghost");
            GhostAttacker g = ghost.AddComponent<GhostAttacker>();
            g.anim = ghost.AddComponent<Animation>();
            g.myMask = Cops;
            ghost.AddComponent<CountGhost>();
            Box(ghost, 3);
            // Passing tile only makes Spawner take the Prop branch. Prop then parents to tile
            // anyway, at (0, 1, 20).
            Spawner("crypt", ghost, 8, 2f, 20, CountSpawn.SpawnPattern.randomCircle, 1, tile);
        }, "CEMETERY") };
        return p.gameObject;
    }

    static GameObject Desert()
    {
        StagePooler p = Stage("DESERT", "cactus", "tumbleweed", "bones", i =>
        {
            // Skips tile 1. Arrows go at z = 0 on tile 0 and z = 16 on tile 2.
            if (i != 1) specials.Add(Trig<TurboArrow>("turbo arrow", 0, 8 * i, 5).gameObject);
            Trig<Heilunta>("signpost", -24, 0, 2);
        });
        // The tornado hangs on the stage root, so it is not part of any tile.
        Tornado t = Build.Obj("tornado", p.transform).AddComponent<Tornado>();
        Rot(Look(t.gameObject), 0, 180, 0, 0.5f);
        Killer(t.gameObject, Player | Cops | Props, 10);
        p.uncommonPieces = new[] { Piece("DESERT tank base", () =>
        {
            // Layer 0 gives the tank GhostLayer but not RemoveAnim. Its centre is at y = 2, so the
            // size-4 box rests on the floor.
            Solid("tank", 0, 0, 0, 4);
            GameObject turret = Prop("turret", 0, 0, 3);
            Rot(turret, 0, 180, 0, 6f);
            // The barrel is a child of the rotating turret, offset 3 along z.
            TankGun gun = Prop("barrel", 0, 3, 0, 0, turret.transform).AddComponent<TankGun>();
            GameObject shell = Asset("tank shell");
            Rigidbody rb = shell.AddComponent<Rigidbody>();
            // With gravity off, SetVelocity alone drives the shell.
            rb.useGravity = false;
            SetVelocity v = shell.AddComponent<SetVelocity>();
            v.rb = rb;
            v.force = 40;
            v.limitVelo = true;
            // The shell is a 1-unit trigger killer that uses hitpoints, set to 1.
            TriggerKiller k = Killer(shell, Player | Cops | Props, 1);
            k.useHitpoints = true;
            k.hitpoints = 1;
            shell.AddComponent<DestroyDelayCS>().delay = 2.5f;
            gun.ammus = shell;
        }) };
        p.uniquePieces = new[] { Piece("DESERT ufo zone", () =>
        {
            Prop("landing pad", 0, 0);
            Rot(Prop("beacon", 0, 0, 4), 0, 180, 0, 1f);
            GameObject ufo = Asset("ufo");
            ufo.AddComponent<CountUfo>();
            AnimMoverWEnd m = ufo.AddComponent<AnimMoverWEnd>();
            // Each UFO moves along Y to 1 over 2.5 s, once, then plays the crash effect.
            m.chosenAxis = AnimMoverWEnd.MovementAxis.Y;
            m.targetCoordinate = 1f;
            m.duration = 2.5f;
            m.loopCount = 1;
            m.endParticle = Effect("ufo crash", 2f);
            ufo.AddComponent<DestroyDelayCS>().delay = 4f;
            ufo.AddComponent<SpawnOnDisable>().useDefaultExplosion = true;
            Killer(ufo, Player | Cops, 4);
            // Four UFOs at rate 3, radius 25, fromAbove with height 30. The spawner itself sits at
            // (0, 1, 20) on the tile.
            Spawner("ufo fleet", ufo, 4, 3f, 25, CountSpawn.SpawnPattern.fromAbove, 30, tile);
        }, "UFO ZONE") };
        return p.gameObject;
    }

    static GameObject CarShop()
    {
        StagePooler p = Stage("CAR SHOP", "display car", "tyre stack", "oil can", i =>
        {
            if (i == 0)
            {
                DiscoTexture d = Prop("disco", 0, 0, 10).AddComponent<DiscoTexture>();
                // Four textures, named disco 0 to disco 3.
                d.textures = Texs("disco", 4);
                GameObject ball = Asset("disco ball");
                ball.AddComponent<Rigidbody>();
                Killer(ball, Player | Cops, 3);
                ball.AddComponent<DestroyDelayCS>().delay = 6f;
                d.discoBall = ball;
                // A 3x3 grid, with columns from j % 3 and rows from j / 3. For example, j = 5
                // gives x = 8, z = 0. The size-8 boxes on an 8 spacing touch edge to edge.
                for (int j = 0; j < 9; j++) Trig<DiscoFloor>("disco tile", -8 + j % 3 * 8, -8 + j / 3 * 8, 8).myMaster = d;
            }
            else if (i == 1)
            {
                AnimColor c = Prop("neon sign", 0, 24, 6).AddComponent<AnimColor>();
                c.myLoop = LoopType.Yoyo;
                DoTweenBlink b = Prop("showroom lamp", -24, 0, 6).AddComponent<DoTweenBlink>();
                // The renderer found here is the MeshRenderer that Look added inside Prop.
                b.rendi = b.GetComponent<Renderer>();
                b.myLoop = LoopType.Yoyo;
            }
            else
            {
                TextureAnimator a = Prop("ad screen", 0, 24, 6).AddComponent<TextureAnimator>();
                a.m_Textures = Texs("ad", 3);
                a.animateXTranslation = true;
                SwapTextures s = Prop("billboard", 24, 0, 6).AddComponent<SwapTextures>();
                s.frames = Texs("billboard", 2);
            }
        });
        p.uncommonPieces = new[] { Piece("CAR SHOP glass showroom", () =>
        {
            // A layer-0 solid, so it gets GhostLayer and is added to resets.
            Solid("glass car", 0, 0, 0, 3).AddComponent<CollisionUnlock>();
            CheckpointLights c = Trig<CheckpointLights>("checkpoint", 0, -20, 6);
            c.rendi = c.GetComponent<Renderer>();
        }), Piece("CAR SHOP test track", () =>
        {
            // explode is false, so the landmark stays after the loop is done.
            Rally(false, "FIRE TRUCK");
            // Three arrows at x = -20, 0 and 20 along z = -20.
            for (int j = 0; j < 3; j++) specials.Add(Trig<TurboArrow>("turbo arrow", -20 + 20 * j, -20, 5).gameObject);
        }) };
        p.uniquePieces = new[] { Piece("CAR SHOP helipad", () =>
        {
            Helipad pad = Prop("helipad", 0, 0).AddComponent<Helipad>();
            // The helipad gets its own three waypoints, created inside this tile.
            pad.waypoints = Waypoints();
            HelicopterCtrl h = Prop("helicopter", 0, 0, 1).AddComponent<HelicopterCtrl>();
            h.rb = h.gameObject.AddComponent<Rigidbody>();
            h.rb.isKinematic = true;
            h.rb.useGravity = false;
            // The rotor is a child of the helicopter, 2 units above it.
            h.roottori = Prop("rotor", 0, 0, 2, 0, h.transform).transform;
            h.particles = h.gameObject.AddComponent<ParticleSystem>();
            h.y = 180;
            h.duration = 0.3f;
            h.myEase = Ease.Linear;
            h.myLoop = LoopType.Incremental;
            pad.heliCtrl = h;
        }, "HELIPAD") };
        return p.gameObject;
    }

    static GameObject Ruins()
    {
        StagePooler p = Stage("RUINS", "pillar", "urn", "rubble", i =>
        {
            // tile at this point is the ordinary piece being filled. Build.Obj without Look gives
            // this holder no mesh.
            AnimRandomizer r = Build.Obj("floating stones", tile).AddComponent<AnimRandomizer>();
            r.movers = new AnimMover[2];
            for (int j = 0; j < 2; j++)
            {
                r.movers[j] = Mover(Prop("floating stone", -12 + 24 * j, 20, 2), 4f, 3f);
                r.movers[j].myLoop = LoopType.Yoyo;
                // A loopCount of -1 replaces the single loop that Mover sets.
                r.movers[j].loopCount = -1;
            }
            r.rotators = new[] { Rot(Prop("idol", 0, 20, 3), 0, 180, 0, 4f) };
            AnimMoverV2 v = Prop("stone platform", 20, -20, 1).AddComponent<AnimMoverV2>();
            v.chosenAxis = AnimMoverV2.MovementAxis.Y;
            v.targetCoordinate = 3f;
            v.myLoop = LoopType.Yoyo;
            v.duration = 4f;
            if (i == 2)
            {
                // The same mask as Player | Cops | Props | Destroyer, but without layer 12.
                TriggerKiller k = Killer(Prop("thorn bush", -20, -20), Player | Cops | 1 << 11 | 1 << 14 | Destroyer, 3);
                k.useHitpoints = true;
                k.destroyerKillsMe = true;
                resets.Add(k.gameObject);
            }
        });
        Transform root = p.transform;
        // LampChanger sits on the stage root, with a separate lamp asset.
        root.gameObject.AddComponent<LampChanger>().lamp = Asset("lamp");
        // SpawnRate spawns Prefabs.Cop in a random circle of radius 60 at rate 1.5, and
        // triggerAtPakocalypse is set.
        SpawnRate s = Build.Obj("pakocalypse spawner", root).AddComponent<SpawnRate>();
        s.enemyType = Prefabs.Cop;
        s.triggerAtPakocalypse = true;
        s.rate = 1.5f;
        s.radius = 60;
        s.spawnPattern = SpawnRate.SpawnPattern.randomCircle;
        p.uncommonPieces = new[] { Piece("RUINS moai", () =>
        {
            TriggerPakocalypse t = Trig<TriggerPakocalypse>("moai", 0, 0, 5);
            t.myParticles = t.gameObject.AddComponent<ParticleSystem>();
            // Three braziers at x = -16, 0 and 16 along z = 20, each holding a ParticleSystem.
            t.pakocalypseFire = new ParticleSystem[3];
            for (int j = 0; j < 3; j++) t.pakocalypseFire[j] = Prop("brazier", -16 + 16 * j, 20).AddComponent<ParticleSystem>();
        }) };
        p.uniquePieces = new[] { Piece("RUINS temple", () =>
        {
            CheckpointLights c = Trig<CheckpointLights>("altar", 0, 0, 6);
            c.rendi = c.GetComponent<Renderer>();
            TriggerUnlock u = Trig<TriggerUnlock>("altar step", 0, 6, 4);
            // carName is set here. In the garage the unlock trigger leaves carName unset.
            u.carName = "MEGA";
            u.unlockSFX = Audio(u.gameObject, "unlock");
        }, "TEMPLE") };
        return p.gameObject;
    }

    // A stage root with its starter tile and three ordinary tiles (prop set + the stage's extras per tile).
    static StagePooler Stage(string name, string big, string small, string debris, Action<int> extra)
    {
        // takenGridPoints starts empty on each new stage.
        StagePooler p = Engine.Prefab(name).AddComponent<StagePooler>();
        p.takenGridPoints = new List<Vector2>();
        // The starter tile calls Scatter with k = 0 and has no extras. starter = true sets
        // StagePopulate.starterPiece.
        p.starterPiece = Piece(name + " start", () => Scatter(big, small, debris, 0), null, true);
        p.variousPieces = new GameObject[3];
        // The lambda captures the loop variable. This is correct only because Piece runs fill
        // before the loop moves on. Ordinary tiles use k = i + 1 (1 to 3), while extra gets i (0
        // to 2).
        for (int i = 0; i < 3; i++) p.variousPieces[i] = Piece(name + " tile " + i, () => { Scatter(big, small, debris, i + 1); extra(i); });
        return p;
    }

    static GameObject Piece(string name, Action fill, string special = null, bool starter = false)
    {
        GameObject go = Engine.Prefab(name);
        // The shared fields must be reset before fill, or objects would leak into the previous
        // piece's lists.
        tile = go.transform;
        alts = new List<GameObject>();
        specials = new List<GameObject>();
        resets = new List<GameObject>();
        // A 66x66 floor on layer 0. It has no collider and is not in any list.
        Prop("floor", 0, 0, -0.5f).transform.localScale = new Vector3(66, 1, 66);
        // fill runs synchronously, so when it returns the lists hold everything this piece added.
        fill();
        StagePopulate sp = go.AddComponent<StagePopulate>();
        sp.starterPiece = starter;
        sp.specialEncounter = special != null;
        // Without a special string, specialID falls back to the piece name.
        sp.specialID = special ?? name;
        // The lists are snapshotted into arrays, so later changes to the fields do not affect this
        // tile.
        sp.allChildren = resets.ToArray();
        sp.altObjects = alts.ToArray();
        sp.specialObjects = specials.ToArray();
        return go;
    }

    // Solid props (re-shown when the tile comes back): big ones play RemoveAnim (12), small ones (11), debris (14) and an ordinary tile's medkit are randomly left out.
    static void Scatter(string big, string small, string debris, int k)
    {
        for (int i = 0; i < 4; i++)
        {
            // The sign factors give -1, 1, -1, 1 for x and -1, -1, 1, 1 for z, so one prop set
            // goes in each quadrant. For k = 0 the big props sit at (±10, ±18). For k = 3 they sit
            // at (±22, ±9).
            float x = (i % 2 * 2 - 1) * (10 + 4 * k), z = (i / 2 * 2 - 1) * (18 - 3 * k);
            Solid(big, x, z, 12, 3);
            // The small prop swaps the big prop's coordinates and scales them by 0.6. For k = 0, i
            // = 0 that gives (-10.8, -6).
            alts.Add(Solid(small, z * 0.6f, x * 0.6f, 11, 1));
            // The debris mirrors z and scales it by 0.4, so for k = 0, i = 0 it lands at (-13,
            // 7.2).
            alts.Add(Solid(debris, x * 1.3f, -z * 0.4f, 14, 1.5f));
        }
        // The starter tile (k = 0) gets no medkit.
        if (k == 0) return;
        // The medkit is a trigger box at z = 8k, so 8, 16 or 24. MyCollision recognises it by the
        // name "medkit".
        GameObject kit = Box(Prop("medkit", 0, 8 * k, 1), 2);
        resets.Add(kit);
        alts.Add(kit);
    }

    // A landmark loop: three waypoints around a blinking landmark that unlocks a car.
    static void Rally(bool explode, string car)
    {
        WaypointMaster w = Prop("landmark", 0, 0, 3).AddComponent<WaypointMaster>();
        w.rendi = w.GetComponent<Renderer>();
        w.waypoints = Waypoints();
        w.martinsRally = false;
        w.unlockVehicle = true;
        w.unlockName = car;
        w.explodeWhenDone = explode;
    }

    static Waypoint[] Waypoints()
    {
        Waypoint[] w = new Waypoint[3];
        // Waypoint 0 is at (-22, -22), waypoint 1 at (22, -22) and waypoint 2 at (22, 22).
        for (int i = 0; i < 3; i++) w[i] = Trig<Waypoint>("waypoint", i == 0 ? -22 : 22, i == 2 ? 22 : -22, 6);
        return w;
    }

    static GameObject Spawner(string name, GameObject what, int count, float rate, int radius, CountSpawn.SpawnPattern pattern, float height, Transform parent = null)
    {
        // With no parent, the spawner becomes a separate asset. Otherwise it is placed on the
        // current tile at (0, 1, 20).
        GameObject go = parent == null ? Asset(name) : Prop(name, 0, 20, 1);
        CountSpawn c = go.AddComponent<CountSpawn>();
        c.enemyType = what;
        c.totalCount = count;
        c.rate = rate;
        c.radius = radius;
        c.spawnPattern = pattern;
        c.heightPosFix = height;
        return go;
    }

    static GameObject Prop(string name, float x, float z, float y = 0f, int layer = 0, Transform parent = null)
    {
        // Falls back to the current tile when no parent is given. The layer defaults to 0.
        GameObject go = Build.Obj(name, parent ?? tile, layer);
        go.transform.localPosition = new Vector3(x, y, z);
        // Look gives every prop a mesh and a material named after it.
        return Look(go);
    }

    // A solid prop; the ones that block cars (layers 0 and 12, MyCollision) go ghost while the giant or amok item is on.
    static GameObject Solid(string name, float x, float z, int layer, float size)
    {
        // The centre is raised by size/2 so the non-trigger cube sits on y = 0.
        GameObject go = Box(Prop(name, x, z, size / 2, layer), size, false);
        if (layer == 12) go.AddComponent<RemoveAnim>();
        // Layers 0 and 12 are the layers MyCollision treats as wrecking for cops.
        if (layer == 0 || layer == 12) go.AddComponent<GhostLayer>();
        if (name == "snowman") go.AddComponent<SnowmanCounter>();
        // Every solid goes into resets, and so into allChildren.
        resets.Add(go);
        return go;
    }

    static T Trig<T>(string name, float x, float z, float size) where T : Component
    {
        // Triggers sit at y = 1 with a cube trigger collider of the given size.
        return Box(Prop(name, x, z, 1), size).AddComponent<T>();
    }

    static GameObject Box(GameObject go, float size, bool trigger = true)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = Vector3.one * size;
        b.isTrigger = trigger;
        return go;
    }

    static TriggerKiller Killer(GameObject go, int mask, float size)
    {
        // The box is a trigger unless the object's existing colliders say otherwise. A new
        // BoxCollider is added even if one already exists.
        TriggerKiller k = Box(go, size).AddComponent<TriggerKiller>();
        k.mask = mask;
        return k;
    }

    static AnimRotator Rot(GameObject go, float x, float y, float z, float duration)
    {
        AnimRotator r = go.AddComponent<AnimRotator>();
        r.x = x;
        r.y = y;
        r.z = z;
        r.duration = duration;
        // Every rotator uses linear ease with an incremental loop.
        r.myEase = Ease.Linear;
        r.myLoop = LoopType.Incremental;
        return r;
    }

    static AnimMover Mover(GameObject go, float y, float duration)
    {
        AnimMover m = go.AddComponent<AnimMover>();
        m.chosenAxis = AnimMover.MovementAxis.Y;
        m.targetCoordinate = y;
        m.duration = duration;
        m.randomSeed = false;
        m.loopCount = 1;
        // Mover plays once (loopCount 1) and sets autoKill off. Ruins overrides the loop count.
        m.autoKill = false;
        return m;
    }

    static AudioSource Audio(GameObject go, string clip)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = new AudioClip(clip);
        return a;
    }

    static Texture2D[] Texs(string name, int n)
    {
        Texture2D[] t = new Texture2D[n];
        // Names run from "name 0" to "name n-1".
        for (int i = 0; i < n; i++) t[i] = new Texture2D { name = name + " " + i };
        return t;
    }

    // Stand-alone prefab assets: spawned things and short effects.
    static GameObject Asset(string name)
    {
        return Look(Engine.Prefab(name));
    }

    static GameObject Effect(string name, float life)
    {
        GameObject go = Asset(name);
        go.AddComponent<ParticleSystem>();
        // Effects get a ParticleSystem and a DestroyDelayCS with the given life.
        go.AddComponent<DestroyDelayCS>().delay = life;
        return go;
    }

    static GameObject Look(GameObject go)
    {
        // The mesh and material are named after the object, so each prop's look is identifiable by
        // name.
        go.AddComponent<MeshFilter>().mesh = new Mesh { name = go.name };
        go.AddComponent<MeshRenderer>().material = new Material(go.name);
        return go;
    }
}
