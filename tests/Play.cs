using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes of example/ as the program does; the engine's state is shared, so tests run one at a time
static class Play
{
    static Play()
    {
        // The screen text and the numbers parsed from input lines must not depend on the machine's
        // locale, here or on threads started later.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Keeps the saved high score in a temp file of its own, apart from the program's prefs.
        EngineHost.prefsFile = Path.Combine(Path.GetTempPath(), "doublestick-test-prefs.txt");
    }

    public static void Start(string scene)
    {
        // Each test starts without a saved high score from an earlier test. File.Delete does not
        // throw when the file is missing.
        File.Delete(EngineHost.prefsFile);
        EngineHost.Start(scene);
    }

    // A game scene whose waves are made of one enemy kind, the first wave of this many
    public static void Game(string scene = "Game 1", int enemies = 0, string kind = "ChaseEnemy")
    {
        Start(scene);
        LevelManager.instance.firstWaveSize = enemies;
        // An unknown kind leaves no prefab to spawn.
        LevelManager.instance.enemyPrefabs = LevelManager.instance.enemyPrefabs.Where(p => p.name == kind).ToArray();
    }

    // Runs input lines as the program reads them; returns what the screen showed
    public static string Run(string input)
    {
        StringWriter screen = new StringWriter();
        // ';' separates lines, so no input line can contain one.
        Program.Run(new StringReader(input.Replace(';', '\n')), screen);
        return screen.ToString();
    }

    // The screen after the last line
    public static string Last(string input)
    {
        string screen = Run(input);
        // Each screen starts with "== ". Without one, LastIndexOf gives -1 and Substring throws.
        return screen.Substring(screen.LastIndexOf("== "));
    }

    public static GameObject Ball1 => PlayerController.instance.player[0];
    public static GameObject Ball2 => PlayerController.instance.player[1];
    public static GameObject Obj(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static GameObject Enemy(int i = 0) => LevelManager.instance.currentWaveEnemies[i];
}
