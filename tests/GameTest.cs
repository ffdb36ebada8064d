using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that example/ builds, through its buttons and frames.
public abstract class GameTest
{
    protected static void Fresh(int mode, int savedFish = 0)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Fishes", savedFish);
        PlayGamesPlatform.Instance.Unlocked.Clear();
        Scene.Load(mode);
    }

    protected static void Click(string button, int number = 0) => Scene.Buttons[button](number);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameController Game => GameController.instance;

    protected static Rigidbody2D Body => Find<bird>().GetComponent<Rigidbody2D>();

    protected static float Height => Body.transform.position.y;

    protected static string Shown(string name) => Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;

    protected static GameObject Spawn(GameObject prefab, float x = 0, float y = 0) => Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);

    // Puts a thing where the penguin is for a frame.
    protected static void Touch(GameObject thing)
    {
        thing.transform.position = Body.transform.position;
        Engine.Run(Engine.Step);
    }

    // Keeps the penguin at a height, as steady flapping would.
    protected static void Hold(System.Func<float> height, float seconds)
    {
        for (int i = (int)System.Math.Round(seconds / Engine.Step); i > 0; i--)
        {
            Body.transform.position = new Vector3(Body.transform.position.x, height(), 0);
            Body.velocity = Vector2.zero;
            Engine.Run(Engine.Step);
        }
    }

    protected static void Hold(float height, float seconds) => Hold(() => height, seconds);

    // The gap of the next column the penguin has not yet left behind.
    protected static float NextGap() => Object.FindObjectsOfType<Column>().Select(c => c.transform.position)
        .Where(p => p.x > -2.5f).OrderBy(p => p.x).First().y;

    protected static void Die()
    {
        Body.transform.position = new Vector3(Body.transform.position.x, -4.4f, 0);
        Engine.Run(0.1f);
    }
}
