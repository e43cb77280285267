using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the start (example/), as a player would: each test in a data folder of its own.
public abstract class Play : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory("diver").FullName;

    protected Play()
    {
        Application.persistentDataPath = data;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(data, true);
    }

    protected static string Do(params string[] commands) => string.Concat(commands.Select(Host.Command));
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static PlayerScore Score => Get<PlayerScore>("Player");
    protected static PlayerHealth Health => Get<PlayerHealth>("Player");

    protected string SaveFile => Path.Combine(data, "gamesave.save");
    protected void Save(int levelMax, params int[] stars) => File.WriteAllText(SaveFile,
        $"{{\"seenNotification\":true,\"levelMax\":{levelMax},\"highScoreAmount\":[{string.Join(",", stars.Select(s => s * 100))}],\"noOfStars\":[{string.Join(",", stars)}]}}");
    protected static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    protected static string Sprite(string button) => GameObject.Find(button).transform.Find("Stars").GetComponent<Image>().sprite?.name;

    // From the menu through the loading scene to the level, until play starts.
    protected static void StartLevel(int level)
    {
        Host.Start();
        Do("wait 3", "tap LevelButton" + level, "wait 4");
    }

    // Ten birds from the RingGenerator's Bird button, each hitting the player brought over its point.
    protected static void Die()
    {
        Transform player = GameObject.Find("Player").transform;
        float x = GameObject.Find("BirdGen").transform.position.x;
        Steer(() => x, () => Mathf.Abs(player.position.x - x) < 0.2f, 10);
        for (int i = 0; i < 10; i++) Do("hold Bird", "release Bird");
    }

    // Tilts toward the next thing with the tag coming up, where it will cross the player, until done().
    protected static void Chase(string tag, Func<bool> done, float seconds = 30)
    {
        Transform player = GameObject.Find("Player").transform;
        Steer(() =>
        {
            GameObject target = GameObject.FindGameObjectsWithTag(tag)
                .Where(g => g.transform.position.y < player.position.y + 0.3f)
                .OrderByDescending(g => g.transform.position.y).FirstOrDefault();
            if (target == null) return player.position.x;
            Vector2 v = target.GetComponent<Rigidbody2D>().velocity;
            Vector3 p = target.transform.position;
            return v.y > 0 ? p.x + v.x * (player.position.y - p.y) / v.y : p.x;
        }, done, seconds);
    }

    // Tilts the phone a frame at a time to bring the player to x.
    protected static void Steer(Func<float> x, Func<bool> done, float seconds)
    {
        GameObject player = GameObject.Find("Player");
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            float drift = player.GetComponent<Rigidbody2D>().velocity.x;
            float tilt = Math.Clamp((x() - player.transform.position.x) * 0.5f - drift * 0.15f, -0.3f, 0.3f);
            Do("tilt " + tilt.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        Do("tilt 0");
    }
}
