// The engine's part of the game, done in code: builds each mode's scene and prefabs with the game's
// scripts as the editor would, wires each button to what its OnClick calls, and shows the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scene
{
    // Each button by its command name, with what its OnClick calls; N is the number after the name.
    public static readonly Dictionary<string, System.Action<int>> Buttons = new Dictionary<string, System.Action<int>>
    {
        ["start"] = n => Find<bird>().StartGame(),
        ["flap"] = n => Find<bird>().Flap(),
        ["shoot"] = n => Find<JJ_Shoot>().Shoot(),
        ["pause"] = n => Find<GameController>().Pause(true),
        ["resume"] = n => Find<GameController>().Pause(false),
        ["continue-fish"] = n => Find<GameController>().ContinueWithFish(),
        ["continue-ad"] = n => Find<bird>().VideoAd(),
        ["prev"] = n => Browse("Prev", -1),
        ["next"] = n => Browse("Next", 1),
        ["equip"] = n => Find<SkinHandler>().SkinPreviews[n].GetComponent<PreviewBehaviour>().Equip(),
        ["music"] = n => Find<ScoreKeeper>().ChangeMusicSetting(),
        ["sound"] = n => Find<SoundsManagment>().ChangeSoundSetting(),
        ["size"] = n => Find<SnowballSize>().ChangeSize(),
        ["portrait"] = n => Find<ScoreKeeper>().ChangeMobilesMode(false),
        ["landscape"] = n => Find<ScoreKeeper>().ChangeMobilesMode(true),
        ["buy-fish"] = n => Find<IAPButton>().PurchaseProduct(),
    };

    public static void Load(int mode)
    {
        Engine.LoadScene(() => Build(mode == 2));
    }

    // One console command: wait S, space, load 1|2, or a button's name.
    public static void Do(string command)
    {
        string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        int.TryParse(words.ElementAtOrDefault(1), out int number);
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else if (words[0] == "space")
        {
            Engine.Press(KeyCode.Space);
        }
        else if (words[0] == "load")
        {
            Load(number);
        }
        else if (Buttons.TryGetValue(words[0], out var click))
        {
            click(number);
        }
        else
        {
            System.Console.WriteLine("unknown command: " + command);
        }
    }

    public static void Print()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            System.Console.WriteLine($"  {text.gameObject.name}: {text.text}");
        }
        GameController game = GameController.instance;
        System.Console.WriteLine($"  score {game.score} | fish {game.fish} | height {Find<bird>().transform.position.y:0.00} | "
            + (game.gameOver ? "game over" : "playing") + (Time.timeScale == 0 ? " | paused" : ""));
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    // A button that is not interactable takes no click.
    static void Browse(string buttonName, int direction)
    {
        Button button = Object.FindObjectsOfType<Button>().First(b => b.gameObject.name == buttonName);
        if (button.interactable)
        {
            Find<SkinHandler>().ChangePreviewSkin(direction);
            Find<SkinHandler>().DisableButton(button);
        }
    }

    static void Build(bool mode2)
    {
        Screen.orientation = mode2 ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        Make("Main Camera").AddComponent<Camera>();

        GameObject keeper = Make("ScoreKeeper");
        keeper.AddComponent<AudioSource>();
        ScoreKeeper scores = keeper.AddComponent<ScoreKeeper>();
        scores.MusicSongs = new[] { Make("Portrait Song", keeper.transform).AddComponent<AudioSource>(), Make("Landscape Song", keeper.transform).AddComponent<AudioSource>() };

        SoundsManagment sounds = Make("Sounds").AddComponent<SoundsManagment>();
        sounds.sounds = Enumerable.Range(0, 11).Select(i => sounds.gameObject.AddComponent<AudioSource>()).ToArray();

        Transform canvas = Ui("Canvas", null).transform;
        GameController game = Make("GameController").AddComponent<GameController>();
        game.scoreText = Label("Score", canvas, "0");
        game.startPrompt = Label("Start", canvas, "TAP TO START").gameObject;
        game.pauseButton = Ui("Pause", canvas);
        game.pauseButton.AddComponent<Button>();
        game.pauseButton.SetActive(false);
        GameObject gameOver = Ui("Game Over", canvas);
        gameOver.SetActive(false);
        game.gameOverScreen = gameOver.AddComponent<AnimationUI>();
        Label("Best", gameOver.transform, "0").gameObject.AddComponent<BestScoreText>().NewBestMark = Label("New Best", gameOver.transform, "NEW BEST!").gameObject;
        Button continueButton = Label("Continue", gameOver.transform, "CONTINUE").gameObject.AddComponent<Button>();

        // Children 0 to 10 are the penguin's sprites, 11 its shield, then skin 9's extras.
        GameObject penguin = Make("bird", null, mode2 ? -6 : -1.5f, 0);
        penguin.tag = "Player";
        penguin.AddComponent<Rigidbody2D>();
        penguin.AddComponent<Animator>();
        Box(penguin, 0.6f, 0.5f, false);
        SpriteRenderer[] sprites = Enumerable.Range(0, 11).Select(i => Make("JJ " + i, penguin.transform).AddComponent<SpriteRenderer>()).ToArray();
        GameObject[] hidden = { Make("Shield", penguin.transform), Make("Extra 0", penguin.transform), Make("Extra 1", penguin.transform) };
        foreach (GameObject part in hidden)
        {
            part.SetActive(false);
        }
        bird flier = penguin.AddComponent<bird>();
        flier.GameMode2 = mode2;
        flier.JJSprites = sprites.Select(s => s.gameObject).ToArray();
        flier.gameOverScreen = game.gameOverScreen;
        flier.continueButton = continueButton;
        flier.perfectText = Label("Perfect", canvas, "PERFECT").GetComponent<RectTransform>();
        flier.perfectText.localScale = new Vector3(0, 1, 1);
        flier.perfectText.gameObject.SetActive(false);
        flier.plusText = Label("Plus", canvas, "+1");
        flier.plusText.gameObject.AddComponent<Animation>();
        flier.plusText.gameObject.SetActive(false);
        Serialize(flier, "ExplosionEffect", Prefab("Explosion"));

        Box(Make("Ground", null, 0, -5), 40, 1, false);

        GameObject shop = Ui("Shop", canvas);
        SkinHandler skins = shop.AddComponent<SkinHandler>();
        skins.JJ = sprites;
        skins.Extras = hidden.Skip(1).ToArray();
        skins.fish = Label("Fish", canvas, "");
        skins.fishMenu = Label("Shop Fish", shop.transform, "");
        skins.SkinPreviews = Enumerable.Range(0, 17).Select(i => Preview(shop.transform, i)).ToArray();
        skins.Bullets = Enumerable.Range(0, 17).Select(i => new Sprite("Snowball " + i)).ToArray();
        foreach (FieldInfo skin in typeof(SkinHandler).GetFields().Where(f => f.FieldType == typeof(Sprite[]) && f.Name != "Bullets"))
        {
            skin.SetValue(skins, new[] { new Sprite(skin.Name) });
        }
        Ui("Prev", shop.transform).AddComponent<Button>();
        Ui("Next", shop.transform).AddComponent<Button>();
        IAPButton buyFish = Ui("Buy Fish", shop.transform).AddComponent<IAPButton>();
        buyFish.productId = "fish_100";
        buyFish.onPurchaseComplete.AddListener(product => Find<ScoreKeeper>().PurchaseFish(100));

        GameObject sizeButton = Ui("Snowball Size", canvas);
        Label("Size", sizeButton.transform, "SMALL");
        SnowballSize size = Make("SnowballSize").AddComponent<SnowballSize>();
        Serialize(size, "snowball", sizeButton.AddComponent<Button>());
        Serialize(size, "gameball", Ui("Shoot", canvas).AddComponent<Button>());
        Make("AdIntegration").AddComponent<AdIntegration>();

        if (!mode2)
        {
            columnPool pool = Make("columnPool").AddComponent<columnPool>();
            pool.StartX = 4;
            pool.columnSprites = new[] { new Sprite("Ice Column"), new Sprite("Snow Column") };
            pool.columnPrefab = ColumnPrefab();
            pool.FishPrefab = FishPrefab("Fish", "Fish");
            return;
        }

        GameObject snowEffect = Prefab("Snow Effect");
        JJ_Shoot shooter = penguin.AddComponent<JJ_Shoot>();
        shooter.Bullet = SnowballPrefab(snowEffect);
        shooter.Seeker = SeekerPrefab(snowEffect);

        BobSpawn spawn = Make("BobSpawn").AddComponent<BobSpawn>();
        spawn.ActivePositions = new List<float>();
        spawn.BobPrefab = BobPrefab();
        spawn.BryanPrefab = BryanPrefab();
        spawn.BillyPrefab = Enemy("Billy");
        spawn.BillyPrefab.AddComponent<Animator>();
        Box(spawn.BillyPrefab, 1, 1, true);
        spawn.BillyPrefab.AddComponent<BillyBehaviour>();
        spawn.Fish = FishPrefab("Flying Fish", "Obstacle");

        Make("PowerUpSpawner").AddComponent<PowerUpSpawner>().PowerUps = new[] { PowerUp.Kind.Shield, PowerUp.Kind.Invincibility, PowerUp.Kind.Homing }.Select(PowerUpPrefab).ToArray();
        Make("PowerUpHandler").AddComponent<PowerUpHandler>().Timers = Enumerable.Range(0, 2).Select(i => TimerBar(canvas, i)).ToArray();
    }

    static GameObject Preview(Transform shop, int index)
    {
        GameObject view = Ui("Preview " + index, shop);
        view.GetComponent<RectTransform>().anchoredPosition = new Vector2(600 * index, 0);
        PreviewBehaviour preview = view.AddComponent<PreviewBehaviour>();
        preview.index = index;
        preview.equipText = Label("Equip " + index, view.transform, "EQUIP");
        view.SetActive(false);
        return view;
    }

    // The root is the gap the bird scores in; children 0 and 1 are the pipes, then the gap's edges.
    static GameObject ColumnPrefab()
    {
        GameObject gap = Prefab("Column");
        Box(gap, 0.2f, 3, true);
        gap.AddComponent<ScrollingObject>();
        gap.AddComponent<Column>();
        foreach (float side in new[] { 1f, -1f })
        {
            GameObject pipe = Make("Pipe", gap.transform, 0, 6.5f * side);
            pipe.tag = "Obstacle";
            pipe.AddComponent<SpriteRenderer>();
            Box(pipe, 1, 10, true);
        }
        foreach (float side in new[] { 1f, -1f })
        {
            Box(Make("Perfect", gap.transform, 0, 1.3f * side), 1, 0.4f, true).tag = "Perfect";
        }
        return gap;
    }

    static GameObject FishPrefab(string name, string tag)
    {
        GameObject fish = Prefab(name);
        fish.tag = tag;
        fish.AddComponent<SpriteRenderer>();
        Circle(fish, 0.3f);
        fish.AddComponent<ScrollingObject>();
        fish.AddComponent<Fish>();
        return fish;
    }

    static GameObject Enemy(string name)
    {
        GameObject enemy = Prefab(name);
        enemy.tag = "Obstacle";
        enemy.AddComponent<ScrollingObject>();
        return enemy;
    }

    static GameObject BobPrefab()
    {
        GameObject bob = Enemy("Bob");
        Make("Bob Sprite", bob.transform).AddComponent<Animator>();
        GameObject blast = Make("Blast", bob.transform);
        blast.tag = "Blast";
        blast.AddComponent<SpriteRenderer>();
        Box(blast, 0.3f, 0.3f, true);
        Box(bob, 1, 1, true);
        Circle(bob, 0.5f);
        BobBehaviour behaviour = bob.AddComponent<BobBehaviour>();
        behaviour.Blast = blast.transform;
        Serialize(behaviour, "ExplosionEffect", Prefab("Explosion"));
        return bob;
    }

    // Bryan's first box stands on the ground; he scrolls only once he has landed.
    static GameObject BryanPrefab()
    {
        GameObject bryan = Enemy("Bryan");
        bryan.GetComponent<ScrollingObject>().enabled = false;
        bryan.AddComponent<Rigidbody2D>().mass = 2;
        bryan.AddComponent<Animator>();
        Box(bryan, 1, 1.5f, false);
        Circle(bryan, 0.6f);
        BryanBehaviour behaviour = bryan.AddComponent<BryanBehaviour>();
        behaviour.Health = 3;
        behaviour.SecondBox = Box(bryan, 0.8f, 0.4f, true);
        behaviour.SecondBox.offset = new Vector2(0, 0.9f);
        behaviour.hat = Make("Hat", bryan.transform, 0, 1);
        behaviour.hat.AddComponent<SpriteRenderer>();
        return bryan;
    }

    // Snowballs are tagged so that they set off nothing on the bird.
    static GameObject SnowballPrefab(GameObject snowEffect)
    {
        GameObject ball = Prefab("Snowball");
        ball.tag = "Snowball";
        ball.AddComponent<SpriteRenderer>();
        Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.mass = 0.01f;
        Circle(ball, 0.2f);
        Bullet bullet = ball.AddComponent<Bullet>();
        bullet.Speed = 5;
        bullet.SnowEffect = snowEffect;
        return ball;
    }

    // The seeker's trigger looks ahead of the penguin for a target; its child flies at it.
    static GameObject SeekerPrefab(GameObject snowEffect)
    {
        GameObject seeker = Prefab("Seeker");
        seeker.tag = "Snowball";
        seeker.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(seeker, 20, 10, true).offset = new Vector2(10, 0);
        seeker.AddComponent<Seeker>();
        GameObject ball = Make("Seeking Snowball", seeker.transform);
        ball.tag = "Snowball";
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(ball, 0.2f);
        SeekingBullet bullet = ball.AddComponent<SeekingBullet>();
        bullet.Speed = 5;
        bullet.SnowEffect = snowEffect;
        return seeker;
    }

    static GameObject PowerUpPrefab(PowerUp.Kind kind)
    {
        GameObject pickup = Prefab(kind + " PowerUp");
        pickup.tag = "PowerUp";
        pickup.AddComponent<SpriteRenderer>().sprite = new Sprite(kind.ToString());
        Box(pickup, 0.6f, 0.6f, true);
        pickup.AddComponent<ScrollingObject>();
        pickup.AddComponent<PowerUp>().kind = kind;
        return pickup;
    }

    static Timer TimerBar(Transform canvas, int number)
    {
        GameObject bar = Ui("Timer " + number, canvas);
        Timer timer = bar.AddComponent<Timer>();
        timer.number = number;
        timer.TimeTr = Ui("Bar", bar.transform).GetComponent<RectTransform>();
        timer.IconObj = Ui("Icon", bar.transform).AddComponent<Image>();
        bar.SetActive(false);
        return timer;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Ui(string name, Transform parent)
    {
        GameObject obj = new GameObject(name, typeof(RectTransform));
        obj.transform.parent = parent;
        return obj;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = Make(name);
        Engine.MarkPrefab(prefab);
        return prefab;
    }

    static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger)
    {
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static void Circle(GameObject obj, float radius)
    {
        CircleCollider2D circle = obj.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
    }

    // The inspector's part: a private [SerializeField] field.
    static void Serialize(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
