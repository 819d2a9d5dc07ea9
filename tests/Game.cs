// Starts the game as the example does, on fresh PlayerPrefs and fresh stand-ins, and plays it.
using System;
using System.IO;
using System.Linq;
using com.norlefen;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "petjump-tests", "PlayerPrefs.json");

    // Clears the engine, the stand-ins and the saved prefs; `prefs` may then preset saved data.
    public static void Reset(Action prefs = null)
    {
        Engine.Reset();
        StansAssetsHost.Reset();
        FacebookHost.Reset();
        Input.HostClear();
        Physics.gravity = new Vector3(0, -9.81f, 0);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.OpenedUrls.Clear();
        Application.QuitCalled = false;
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_PATH", PrefsPath);
        if (File.Exists(PrefsPath)) File.Delete(PrefsPath);
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(7);
        // The level's shuffle has its own Random; seeded here so every run builds the same tower.
        typeof(MyExtension).GetField("rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Random(7));
        if (prefs != null) prefs();
    }

    // The splash, then Main with the daily reward panel up.
    public static void Start(Action prefs = null)
    {
        Reset(prefs);
        Host.Start();
    }

    // Started, today's reward claimed, the tutorial closed and the run begun by a tap.
    public static void Play(Action prefs = null)
    {
        Start(prefs);
        Claim();
        if (Tutorial.activeSelf) Host.Click("TutorialClose");
        Host.Do("tap");
    }

    public static void Claim()
    {
        if (Daily.activeSelf) { Host.Click("Claim"); Engine.Step(3); }
    }

    public static GameObject Panel(string name) { return GameObject.Find("Canvas").transform.Find(name).gameObject; }
    public static GameObject Daily { get { return Panel("DailyRewardsPanel"); } }
    public static GameObject Tutorial { get { return Panel("TutorialPopUp"); } }
    public static string Text(string name) { return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == name).text; }
    public static PlayerPrefsHandler Prefs { get { return GameManager.Instance.playerData; } }
    public static GamePlayController Controller { get { return GamePlayController.Instance; } }
    public static Character Pet { get { return GamePlayController.Instance._player; } }

    // The ring that the pet stands on or falls towards.
    public static PlatformPiece RingBelow()
    {
        float y = Pet.transform.position.y;
        return UnityEngine.Object.FindObjectsOfType<PlatformPiece>().Where(r => r.transform.position.y < y + 0.5f).OrderByDescending(r => r.transform.position.y).First();
    }

    // The index of the piece of `ring` under the pet.
    public static int PieceUnderPet(PlatformPiece ring)
    {
        Vector3 p = Pet.transform.position;
        float angle = Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg;
        Transform pieces = ring.transform.GetChild(0);
        for (int i = 0; i < pieces.childCount; i++)
            if (Mathf.Abs(Mathf.DeltaAngle(pieces.GetChild(i).eulerAngles.y, angle)) <= 15f) return i;
        return -1;
    }

    // Turns the tower (as drags would) until a piece of the ring below that `wanted` accepts is
    // under the pet; false if the ring has none.
    public static bool TurnTo(Func<Transform, bool> wanted)
    {
        PlatformPiece ring = RingBelow();
        for (int turn = 0; turn < 12; turn++)
        {
            if (wanted(ring.transform.GetChild(0).GetChild(PieceUnderPet(ring)))) return true;
            Host.Do("drag 110");
        }
        return false;
    }

    public static bool IsHole(Transform piece) { return !piece.gameObject.activeSelf; }
    public static bool IsObstacle(Transform piece) { return piece.gameObject.activeSelf && piece.CompareTag("Obstacle"); }

    // Turns a hole under the pet and lets it fall through to the next ring.
    public static void PassRing()
    {
        Assert.True(TurnTo(IsHole), "no hole in the ring below");
        Engine.Step(2);
    }
}
