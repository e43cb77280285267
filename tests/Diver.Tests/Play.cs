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

    // Ten birds from the RingGenerator's Bird button, each hitting the player.
    protected static void Die()
    {
        for (int i = 0; i < 10; i++) Do("hold Bird", "release Bird");
    }

    // From the menu through the loading scene to the level, until play starts.
    protected static void StartLevel(int level)
    {
        Host.Start();
        Do("wait 3", "tap LevelButton" + level, "wait 4");
    }

    // Tilts toward the next thing with the tag coming up (where it will cross the player), a frame at a time,
    // until done() or the time is up.
    protected static void Chase(string tag, Func<bool> done, float seconds = 30)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Transform player = GameObject.Find("Player").transform;
            GameObject target = GameObject.FindGameObjectsWithTag(tag)
                .Where(g => g.transform.position.y < player.position.y + 0.3f)
                .OrderByDescending(g => g.transform.position.y).FirstOrDefault();
            float tilt = 0;
            if (target != null)
            {
                Vector2 v = target.GetComponent<Rigidbody2D>().velocity;
                float y = target.transform.position.y, x = target.transform.position.x;
                float meet = v.y > 0 ? x + v.x * (player.position.y - y) / v.y : x;
                float drift = player.GetComponent<Rigidbody2D>().velocity.x;
                tilt = Math.Clamp((meet - player.position.x) * 0.5f - drift * 0.15f, -0.3f, 0.3f);
            }
            Do("tilt " + tilt.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
