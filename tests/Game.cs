using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start's scenes frame by frame, as the start does.</summary>
static class Game
{
    static Game() => Scenes.Register();

    /// <summary>Loads a scene at the end of one frame and runs its first frame.</summary>
    public static void Load(int index)
    {
        SceneManager.LoadScene(index);
        Run(2);
    }

    public static void Run(int frames, params KeyCode[] keys)
    {
        Engine.Hold(keys);
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        Engine.Hold();
    }

    /// <summary>A level with only the enemies that the test places, once the player can dash and be hurt.</summary>
    public static Player Level()
    {
        Load(2);
        foreach (var enemy in Object.FindObjectsOfType<Enemy>())
            Object.Destroy(enemy.gameObject);
        Run(60);
        return Object.FindObjectOfType<Player>();
    }

    /// <summary>A copy of the level's placer prefab, standing at a point.</summary>
    public static T Place<T>(Vector2 at) where T : Enemy
    {
        var prefabs = Object.FindObjectOfType<TileGenerator>().placers.Select(p => p.obj).ToList();
        prefabs.Add(prefabs.Single(o => o.GetComponent<Miner>() != null).GetComponent<Miner>().bullet);
        var enemy = Object.Instantiate(prefabs.First(o => o.GetComponent<T>() != null)).GetComponent<T>();
        enemy.transform.position = at;
        return enemy;
    }

    public static Vector2 At(Component c) => c.transform.position;

    /// <summary>Runs frames until the object is gone, at most that many; where it last stood.</summary>
    public static Vector2 RunUntilGone(Component c, int frames)
    {
        var last = At(c);
        for (int frame = 0; frame < frames && c != null; frame++, Run(1))
            last = At(c);
        return last;
    }

    public static Rigidbody2D Body(Component c) => c.GetComponent<Rigidbody2D>();

    public static bool Playing(string sound) =>
        SoundController.soundController.sounds.Single(s => s.name == sound).source.isPlaying;

    public static bool OnPixelGrid(Vector2 p) =>
        Math.Abs(p.x * 16 - Math.Round(p.x * 16)) < 0.01 && Math.Abs(p.y * 16 - Math.Round(p.y * 16)) < 0.01;

    public static bool Effect(string name, Component target) =>
        Object.FindObjectsOfType<ParticleController>().Any(p => p.gameObject.name == name && p.tr == target.transform);

    public static int GrayHearts() =>
        Object.FindObjectOfType<HeartDisplay>().GetComponentsInChildren<Image>().Count(h => h.color.Equals(Color.gray));

    /// <summary>Dashes along a direction: set by a held key, then Space.</summary>
    public static void Dash(KeyCode direction)
    {
        Run(1, direction);
        Run(1, KeyCode.Space);
    }

    /// <summary>What the game prints while an action runs.</summary>
    public static string Output(Action action)
    {
        var before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(before); }
        return text.ToString();
    }
}
