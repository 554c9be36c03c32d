/*
 * Builds each scene in code when the engine loads its build index. Register maps indices to
 * builders, and the engine runs a builder with its building flag set, so components added here get
 * Awake only once the whole scene exists. Every scene gets a transition object, a Scorekeeper and
 * one behaviour of its own. A level adds the player and torch, a tile generator whose placers
 * carry enemy prefabs, hearts, two cameras, sounds, particle effects, an exit, a spawn and a fire
 * director. Prefabs come from Engine.Prefab and stay outside the live world, so only copies made
 * by Instantiate take part in frames.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds each scene of the build order in code, with the inspector values that make the game
/// playable, as Unity does from its scene assets. Art is a blank placeholder and clips are silent.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One sprite shared by every renderer built here.
    /// </summary>
    static readonly Sprite blank = new Sprite { name = "blank", bounds = new Bounds { min = new Vector3(-0.5f, -0.5f, 0) } };

    public static void Register()
    {
        // Builders are lambdas or the Level method, so nothing is built until the engine loads
        // that index. Indices 2, 4 and 6 are levels, and 3 and 5 use MidLevel.
        Engine.AddScene(0, () => Scene<MainMenu>());
        Engine.AddScene(2, Level);
        Engine.AddScene(3, () => Scene<MidLevel>());
        Engine.AddScene(4, Level);
        Engine.AddScene(5, () => Scene<MidLevel>());
        Engine.AddScene(6, Level);
        Engine.AddScene(7, () => Scene<WinScene>());
    }

    /// <summary>What every scene has: the transition, the score, and the scene's own behaviour.</summary>
    static T Scene<T>() where T : MonoBehaviour, new()
    {
        var transition = new GameObject("SceneTransition");
        transition.AddComponent<SceneTransition>();
        // The Out clip lasts 0.2 and sends ChangeSceneAnimator to this object's behaviours at its
        // end. Triggering it again while it still plays does nothing.
        transition.AddComponent<Animator>().AddClip("Out", 0.2f, (0.2f, "ChangeSceneAnimator"));
        new GameObject("Scorekeeper").AddComponent<Scorekeeper>();
        // The behaviour is returned so callers can set its inspector fields. Its GameObject is
        // named after the type.
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public static void Level()
    {
        var player = Scene<Player>();
        // Level reuses Scene<T> with Player as the scene's own behaviour, so the player object is
        // created there and renamed here.
        player.gameObject.name = "Player";
        player.maxSpeed = 6.25f;
        player.acceleration = 3.125f;
        player.dashForce = 1.5f;
        player.dashRegainTime = 0.6f;
        player.stopDrag = 20;
        player.recoilWithTorch = 8;
        player.recoilWithoutTorch = 4;
        player.damagePushbackRange = 3;
        player.damagePushbackForce = 8;
        player.dashExtraRange = 1.2f;
        // These are the movement and dash keys, so Program's hold command must name these KeyCodes
        // to steer.
        player.upKey = KeyCode.W;
        player.downKey = KeyCode.S;
        player.leftKey = KeyCode.A;
        player.rightKey = KeyCode.D;
        player.dashKey = KeyCode.Space;
        var animator = Body(player.gameObject, 0.4f);
        // Dash and Hurt call their method as soon as they play, Die calls EndGame at its end, and
        // Running calls Step halfway through. A clip is ignored while it still plays, so Running
        // steps at most once per 0.3.
        animator.AddClip("Dash", 0.1f, (0f, "DashForce"));
        animator.AddClip("Hurt", 0.2f, (0f, "TakeDamage"));
        animator.AddClip("Die", 0.5f, (0.5f, "EndGame"));
        animator.AddClip("Running", 0.3f, (0.15f, "Step"));
        // These particle children are ordinary live objects parented to the player, unlike the
        // prefab children used for the dynamite fuses.
        player.particleReady = Child<ParticleSystem>(player.gameObject, "particleReady");
        player.particleUnready = Child<ParticleSystem>(player.gameObject, "particleUnready");
        player.dashSystem = Child<ParticleSystem>(player.gameObject, "dashSystem");

        var torch = new GameObject("Torch");
        torch.AddComponent<Torch>();
        torch.AddComponent<SpriteRenderer>().sprite = blank;

        var tiles = new GameObject("Tiles");
        var generator = tiles.AddComponent<TileGenerator>();
        tiles.AddComponent<TileSetup>();
        // One tile asset serves for rock, wall and floor, since the printed map only asks whether
        // a cell holds a tile.
        var tile = new TileBase { name = "blank" };
        generator.tileBase = generator.wallBase = generator.floorBase = tile;
        generator.tilemap = Child<Tilemap>(tiles, "Rock");
        generator.tilemapWalls = Child<Tilemap>(tiles, "Walls");
        generator.tilemapFloor = Child<Tilemap>(tiles, "Floor");
        // The 40 by 20 grid also sets the size of the map that Print draws.
        generator.width = 40;
        generator.height = 20;
        generator.threshhold = 0.55f;
        generator.perlinAmount = 1;
        generator.perlinScale = 0.15f;
        generator.spawnAreaPosition = new Vector2Int(5, 10);
        generator.spawnAreaSize = new Vector2Int(2, 8);
        generator.spawnSize = 3;
        generator.exitAreaPosition = new Vector2Int(34, 10);
        generator.exitAreaSize = new Vector2Int(2, 8);
        generator.exitSize = 3;
        generator.pathThickness = 1.3f;
        generator.padding = 3;
        // Each placer holds a prefab that stays outside the world; the amounts are 4 candles, 2
        // dynamite, 2 miners and 3 breakables.
        generator.placers = new[]
        {
            new TileGenerator.Placer { obj = Candle(), amount = 4, safezone = 6 },
            new TileGenerator.Placer { obj = Dynamite(), amount = 2, safezone = 8 },
            new TileGenerator.Placer { obj = Miner(), amount = 2, safezone = 8 },
            new TileGenerator.Placer { obj = Breakable(), amount = 3, safezone = 4 },
        };

        var hearts = new GameObject("Hearts").AddComponent<HeartDisplay>();
        hearts.heartPrefab = Engine.Prefab("Heart");
        // The heart prefab's image starts red, the colour Print reports as red.
        hearts.heartPrefab.AddComponent<Image>().color = Color.red;
        hearts.heartDistance = 1;

        // Print reads Camera.main, which in Unity means the enabled camera tagged MainCamera. A z
        // of -10 keeps it off the 2D plane, and Print shows only its x and y.
        var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0, 0, -10);
        mainCamera.AddComponent<Camera>().orthographicSize = 6;
        mainCamera.AddComponent<PixelPerfectCamera>().assetsPPU = 16;
        var follow = mainCamera.AddComponent<CameraController>();
        follow.damping = 0.2f;
        follow.velocityDamping = 0.9f;
        follow.lookAhead = 2;
        follow.lookAheadSmoothing = 0.5f;
        var uiCamera = new GameObject("UI Camera");
        uiCamera.AddComponent<Camera>().orthographicSize = 3;
        uiCamera.AddComponent<NonPixelArtCamUpdater>();

        // Clips are silent, and each length, in seconds, only decides how long the AudioSource
        // playing it reports isPlaying.
        new GameObject("Sound").AddComponent<SoundController>().sounds = new[]
        {
            Sound("Fire", 1), Sound("Explosion", 1.5f), Sound("Dash", 0.3f), Sound("Step", 0.3f),
        };

        var particles = new GameObject("Particles").AddComponent<ParticleCreator>();
        particles.candleDeathSystem = Effect("CandleDeath");
        particles.explosionDynamite = Effect("Explosion");
        particles.dustPuff = Effect("DustPuff");
        particles.smallFire = Effect("SmallFire");
        particles.minerDeath = Effect("MinerDeath");

        var exit = new GameObject("Exit");
        exit.AddComponent<Exit>();
        exit.AddComponent<Collider2D>().isTrigger = true;
        new GameObject("Spawn").AddComponent<Spawn>();
        var fire = new GameObject("FireDirector").AddComponent<FireDirector>();
        // The fire director's particle system sits on its own object rather than on a child.
        fire.pSystem = fire.gameObject.AddComponent<ParticleSystem>();
        fire.strength = 1;
        new GameObject("Layers").AddComponent<AddLayerComponents>();
    }

    static GameObject Candle()
    {
        var candle = Engine.Prefab("Candle").AddComponent<Candle>();
        candle.followDistance = 5;
        candle.speed = 2;
        candle.acceleration = 0.5f;
        candle.attackRange = 1.5f;
        candle.attackForce = 6;
        candle.recoilTime = 0.3f;
        candle.recoilDrag = 5;
        var animator = Body(candle.gameObject, 0.4f);
        // Attack runs 0.6, with AttackAnimator at 0.2 and EndAttackAnimator at the end. Dying
        // calls DieAnimator after 1.
        animator.AddClip("Attack", 0.6f, (0.2f, "AttackAnimator"), (0.6f, "EndAttackAnimator"));
        animator.AddClip("Dying", 1, (1f, "DieAnimator"));
        return candle.gameObject;
    }

    static GameObject Dynamite()
    {
        var dynamite = Engine.Prefab("Dynamite").AddComponent<Dynamite>();
        dynamite.detectRange = 6;
        dynamite.blowRange = 2;
        dynamite.killRadiusPlayer = 2;
        dynamite.killRadiusEnemies = 3;
        dynamite.shockwaveRadius = 6;
        dynamite.pushback = 5;
        dynamite.speed = 2;
        dynamite.acceleration = 0.5f;
        dynamite.recoilTime = 0.3f;
        dynamite.recoilDrag = 5;
        dynamite.shockwaveForce = 10;
        // The fuses are made as prefab children so they stay out of the world along with the
        // dynamite prefab. Instantiate still copies them with it, because it follows transform
        // children.
        dynamite.fuseA = Child<ParticleSystem>(dynamite.gameObject, "fuseA", true);
        dynamite.fuseB = Child<ParticleSystem>(dynamite.gameObject, "fuseB", true);
        // Explode calls ParticlesAnimator at 0.8 and BlowUpAnimator at 1, the end of the clip.
        Body(dynamite.gameObject, 0.4f).AddClip("Explode", 1, (0.8f, "ParticlesAnimator"), (1f, "BlowUpAnimator"));
        return dynamite.gameObject;
    }

    static GameObject Miner()
    {
        var miner = Engine.Prefab("Miner").AddComponent<Miner>();
        miner.followDistance = 7;
        miner.attackDistance = 4;
        miner.speed = 1.5f;
        miner.acceleration = 0.5f;
        miner.offset = 1;
        miner.recoilTime = 0.3f;
        miner.recoilDrag = 5;
        var animator = Body(miner.gameObject, 0.4f);
        animator.AddClip("Attack", 1, (0.3f, "AttackAnimator"), (1f, "EndAttackAnimator"));
        animator.AddClip("Dying", 1, (1f, "DieAnimator"));
        var bullet = Engine.Prefab("Bullet");
        bullet.AddComponent<Bullet>();
        animator = Body(bullet, 0.6f);
        animator.AddClip("Shot", 0.5f, (0.5f, "AnimatorDie"));
        // With an entry clip, each bullet copy plays Shot from Start and gets AnimatorDie after
        // 0.5.
        animator.entry = "Shot";
        // The bullet prefab is not under the miner, so a miner copied by Instantiate keeps this
        // same reference. Only references into the copied objects are remapped.
        miner.bullet = bullet;
        return miner.gameObject;
    }

    static GameObject Breakable()
    {
        var breakable = Engine.Prefab("Breakable");
        breakable.AddComponent<Breakable>();
        Body(breakable, 0.5f);
        // Body added the Rigidbody2D, so it is fetched back here to give breakables a drag of 10.
        breakable.GetComponent<Rigidbody2D>().drag = 10;
        return breakable;
    }

    /// <summary>A body, a circle collider, a blank sprite and an animator for its clips.</summary>
    static Animator Body(GameObject go, float radius)
    {
        // Every body gets the same four components, and the radius goes to its collider.
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Collider2D>().radius = radius;
        go.AddComponent<SpriteRenderer>().sprite = blank;
        return go.AddComponent<Animator>();
    }

    /// <summary>
    /// With prefab set, the child stays out of the world, which children of prefabs need. Otherwise
    /// the child is a live object at once.
    /// </summary>
    static T Child<T>(GameObject parent, string name, bool prefab = false) where T : Component, new()
    {
        var child = prefab ? Engine.Prefab(name) : new GameObject(name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static GameObject Effect(string name)
    {
        // An effect is a prefab holding only a particle system.
        var effect = Engine.Prefab(name);
        effect.AddComponent<ParticleSystem>();
        return effect;
    }

    static SoundController.Sound Sound(string name, float length) =>
        new SoundController.Sound { name = name, clip = new AudioClip(name, length) };
}
