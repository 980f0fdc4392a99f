// The start: does the host's part that Unity's scene files and player would do. It builds each scene
// the scripts load by name (art and sound are blank placeholders), starts at Title, and runs frames of
// 0.02 s while the keys of each typed command are held, printing one status line after it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    const double FrameTime = 0.02;

    static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>
    /// Makes Build the engine's scene builder and opens the Title scene.
    /// </summary>
    public static void Start()
    {
        Engine.Builder = Build;
        Engine.Load("Title");
    }

    /// <summary>
    /// Holds the keys of a line such as "W 0.4", "Q+W 1" or "- 12" for its seconds and returns the
    /// status line; a line it cannot read returns a short message and runs nothing.
    /// </summary>
    public static string Command(string line)
    {
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string unreadable = "cannot read \"" + line + "\": type KeyCode names joined by '+' (or -) and seconds, as in W 0.4";
        if (parts.Length != 2 || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) || !(seconds >= 0)) return unreadable;
        string[] keys = parts[0] == "-" ? new string[0] : parts[0].Split('+');
        if (keys.Except(Enum.GetNames<KeyCode>()).Any()) return unreadable;

        Input.Held.UnionWith(keys.Select(Enum.Parse<KeyCode>));
        for (long frame = (long)Math.Round(seconds / FrameTime); frame > 0; frame--)
        {
            Engine.Frame((float)FrameTime);
        }
        Input.Held.Clear();
        return Status();
    }

    static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string status = scene + " t=" + Time.timeSinceLevelLoad.ToString("F2", CultureInfo.InvariantCulture);
        if (scene != "Game") return status;
        Transform player = Object.FindObjectOfType<Player>().transform;
        CameraMove camera = Object.FindObjectOfType<CameraMove>();
        return status + " player=" + player.position + " heading=" + camera.GetDirection() + " rotation=" + camera.transform.eulerAngles
            + " camera-y=" + camera.transform.position.y.ToString("F1", CultureInfo.InvariantCulture)
            + " blocks=" + Count("Cube") + " markers=" + Count("Marker") + " stamps=" + Count("Stamp");
    }

    static int Count(string name)
    {
        return Engine.Objects.Count(o => o.name == name);
    }

    /// <summary>
    /// Lays out the scene of that name in place of its scene file. Title, GameOver and GameClear each
    /// hold their script; Game is the field, its prefabs, the player and the camera.
    /// </summary>
    static void Build(string scene)
    {
        GameObject root = new GameObject(scene);
        if (scene == "Title") root.AddComponent<Title>();
        else if (scene == "GameOver") root.AddComponent<GameOver>();
        else if (scene == "GameClear") root.AddComponent<GameClear>();
        else BuildGame(root);
        Engine.Add(root);
    }

    static void BuildGame(GameObject root)
    {
        int blockLayer = LayerMask.NameToLayer("Block");
        Collider floor = Box("Floor", new Vector3(2, -1, 2));
        floor.size = new Vector3(5, 1, 5);
        floor.tag = "Floor";
        floor.gameObject.layer = blockLayer;
        Engine.Add(floor.gameObject);

        // Prefabs: a falling block whose child 0 is the box that rays hit, its landing marker and the stamp.
        GameObject marker = new GameObject("Marker");
        marker.AddComponent<Number>();
        GameObject block = new GameObject("Block");
        block.AddComponent<Rigidbody>();
        block.AddComponent<MoveBlock>().Number = marker;
        Collider cube = Box("Cube", new Vector3(0, 0, 0));
        cube.tag = "Enemy";
        cube.gameObject.layer = blockLayer;
        cube.transform.parent = block.transform;

        root.AddComponent<GameManager>();
        MakeBlock maker = root.AddComponent<MakeBlock>();
        maker.BlockPrefub = block;
        maker.bm = root.AddComponent<BlockManager>();
        maker.sound1 = new AudioClip { name = "drop" };
        root.AddComponent<AudioSource>();

        GameObject view = new GameObject("Camera");
        view.transform.position = new Vector3(2, 6, -3);
        CameraMove camera = view.AddComponent<CameraMove>();
        Engine.Add(view);

        Collider body = Box("Player", new Vector3(2, 1, 2));
        body.isTrigger = true;
        Player player = body.gameObject.AddComponent<Player>();
        body.gameObject.AddComponent<AudioSource>();
        player.cm = camera;
        player.StampObject = new GameObject("Stamp");
        player.sound2 = new AudioClip { name = "clear" };
        camera.player = player;
        Engine.Add(body.gameObject);
    }

    /// <summary>
    /// A new object at position with a one-unit box collider.
    /// </summary>
    static Collider Box(string name, Vector3 position)
    {
        Collider box = new GameObject(name).AddComponent<Collider>();
        box.transform.position = position;
        return box;
    }
}
