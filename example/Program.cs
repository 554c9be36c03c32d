/*
 * Drives the game from standard input. Main registers the scene builders, asks for build index 0
 * and runs a first frame. After that, each input line becomes one of three things: keys held over
 * frames, a wait, or a call on a behaviour. Status and map are printed after each command that ran
 * frames. Registration has to come first, because the engine builds a scene only from a registered
 * builder.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the menu, then reads one command a line until the input ends or the game quits:
/// hold KEYS FRAMES, wait FRAMES, click NAME. Prints the screen after each command.
/// </summary>
public static class Program
{
    /// <summary>
    /// Counts the frames run through Run. The frame that reports quitting is counted too.
    /// </summary>
    static int frame;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs before the first print, because the engine loads a pending scene at the
        // end of a frame.
        bool running = Run(1);
        Print();
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // For example, "hold W+Space 10" holds W and Space through 10 frames. A count that is
            // not a number makes the whole line an unknown command.
            if (words[0] == "hold" && words.Length == 3 && int.TryParse(words[2], out int held))
            {
                var names = words[1].Split('+');
                // Every name is checked before any key is held. Enum.TryParse is case-sensitive
                // here and also accepts numeric strings.
                var unknown = names.FirstOrDefault(n => !Enum.TryParse<KeyCode>(n, out _));
                if (unknown != null)
                {
                    Console.WriteLine("unknown key: " + unknown);
                    continue;
                }
                Engine.Hold(names.Select(Enum.Parse<KeyCode>).ToArray());
                running = Run(held);
                // Releases every key, so nothing stays held into the next command. A later hold of
                // the same key counts as a new press, because the engine takes pressed keys as
                // held minus last frame's.
                Engine.Hold();
            }
            else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out int waited))
                running = Run(waited);
            else if (words[0] == "click" && words.Length == 2)
            {
                // Takes the first live behaviour, in world order, that has a public parameterless
                // instance method of that name. Any such method can be called this way.
                var button = Object.FindObjectsOfType<MonoBehaviour>()
                    .FirstOrDefault(b => b.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) != null);
                if (button == null)
                {
                    Console.WriteLine("no button: " + words[1]);
                    continue;
                }
                button.GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(button, null);
                running = Run(1);
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
                // Lines that run no frames skip the print.
                continue;
            }
            Print();
        }
    }

    /// <summary>
    /// Stops at the first frame that reports quitting and leaves the remaining frames unrun. A
    /// count of zero or less runs nothing and returns true.
    /// </summary>
    static bool Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            frame++;
            if (!Engine.Frame())
                return false;
        }
        return true;
    }

    /// <summary>The status line, then in a level the map from its top row down.</summary>
    static void Print()
    {
        var status = $"frame {frame} | scene {SceneManager.GetActiveScene().buildIndex}";
        var player = Object.FindObjectOfType<Player>();
        // Hearts, torch and camera are read only while a Player exists, and that scene must then
        // also hold a HeartDisplay and a Torch.
        if (player != null)
        {
            var hearts = Object.FindObjectOfType<HeartDisplay>().GetComponentsInChildren<Image>()
                .Select(h => h.color.Equals(Color.red) ? "red" : h.color.Equals(Color.gray) ? "gray" : "?");
            var torch = Object.FindObjectOfType<Torch>().transform.position;
            status += $" | player {(Vector2)player.transform.position} | hearts {string.Join(" ", hearts)}"
                + $" | torch {(Player.hasTorch ? "held" : ((Vector2)torch).ToString())}"
                + $" | camera {(Vector2)Camera.main.transform.position}";
        }
        var score = Scorekeeper.scorekeeper;
        Console.WriteLine(status + $" | alive {score.alive} lastLevel {score.lastLevel} score {score.CalculateScore()}");
        var map = Object.FindObjectOfType<TileGenerator>();
        if (map == null)
            return;
        var cells = new char[map.height, map.width];
        for (int y = 0; y < map.height; y++)
            for (int x = 0; x < map.width; x++)
            {
                var at = new Vector3Int(x, y, 0);
                // A rock tile wins over a wall tile, and a cell with neither is shown as floor.
                cells[y, x] = map.tilemap.GetTile(at) != null ? '#' : map.tilemapWalls.GetTile(at) != null ? '=' : '.';
            }
        void Mark<T>(char c) where T : Component
        {
            foreach (var o in Object.FindObjectsOfType<T>())
            {
                // Rounds to the nearest cell: x 3.4 gives 3 and 3.6 gives 4. Anything off the grid
                // is dropped.
                int x = Mathf.FloorToInt(o.transform.position.x + 0.5f), y = Mathf.FloorToInt(o.transform.position.y + 0.5f);
                if (x >= 0 && y >= 0 && x < map.width && y < map.height)
                    cells[y, x] = c;
            }
        }
        // Later marks overwrite earlier ones, so the player shows over everything and the torch
        // shows over the exit.
        Mark<Bullet>('*');
        Mark<Breakable>('b');
        Mark<Miner>('m');
        Mark<Dynamite>('d');
        Mark<Candle>('c');
        Mark<Exit>('E');
        Mark<Torch>('i');
        Mark<Player>('@');
        // Rows are printed from the top down, so a larger y appears higher on screen.
        for (int y = map.height - 1; y >= 0; y--)
            Console.WriteLine(new string(Enumerable.Range(0, map.width).Select(x => cells[y, x]).ToArray()));
    }
}
