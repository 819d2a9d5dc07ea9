// Starts the game as the example does, on fresh PlayerPrefs and fresh stand-ins, and plays it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.norlefen;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "pet-tower-tests", "PlayerPrefs.json");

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

    public static bool IsHole(Transform piece) { return !piece.gameObject.activeSelf; }
    public static bool IsObstacle(Transform piece) { return piece.gameObject.activeSelf && piece.CompareTag("Obstacle"); }

    // Turns the tower (as drags do) a piece at a time, while the pet is high above the ring below,
    // towards the nearest piece that `wanted` accepts by a way that crosses no obstacle, and
    // centres that piece under the pet; lets the pet fall and land in between; stops when `done`.
    public static void Walk(Func<Transform, bool> wanted, Func<bool> done, float seconds = 60)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            PlatformPiece ring = RingBelow();
            List<Transform> p = ring.transform.GetChild(0).Cast<Transform>().ToList();
            int at = PieceUnderPet(ring), to = at;
            bool high = Pet.transform.position.y > ring.transform.position.y + 1.5f;
            if (at >= 0 && !wanted(p[at]) && p.Any(wanted))
            {
                to = (at + 1) % 12;
                for (int d = 11; d >= 1; d--)
                    foreach (int s in new[] { -1, 1 })
                        if (wanted(p[(at + 12 + s * d) % 12]) && Enumerable.Range(1, d - 1).All(k => !IsObstacle(p[(at + 12 + s * k) % 12]))) to = (at + 12 + s) % 12;
            }
            float off = at < 0 ? 0 : Mathf.DeltaAngle(p[to].eulerAngles.y, 0);
            if (Mathf.Abs(off) < 4 || (to != at && !high)) { Engine.Frame(); continue; }
            Host.Do("drag " + (-off * 3.6f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    // Goes down to the first ring with an obstacle and lands on one.
    public static void DieOnObstacle()
    {
        Walk(x => x.parent.Cast<Transform>().Any(IsObstacle) ? IsObstacle(x) : IsHole(x), () => Pet.myState == AnimalState.Die);
        Assert.Equal(AnimalState.Die, Pet.myState);
    }
}
