// Plays the Unity player's part: builds the scenes, runs frames, and turns typed lines into button calls.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Builds the menu and runs its first frame before any input, so the first typed command
        // already finds the menu's components started.
        Start();
        string line;
        // Reads until the input ends; each line is handled on its own, and a failing line does not
        // stop the loop.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // RemoveEmptyEntries drops runs of spaces, so a blank line gives no words and Run
                // returns at once.
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Reflection's Invoke wraps a method's own exception in TargetInvocationException,
                // so the inner message is printed when there is one.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Player settings, then the first scene and its first frame
    public static void Start()
    {
        Application.companyName = "Sample Studio";
        Application.identifier = "com.samplestudio.spinner";
        // This is hooked up before the first build, so every later load requested through
        // SceneManager.LoadScene rebuilds through Build.
        Engine.BuildScene = Build;
        Build("menu");
        Engine.Frame();
    }

    // What the scene files hold
    public static void Build(string scene)
    {
        // Each build makes fresh sprites named by prefix plus index; for example, Sprites("skin",
        // 3) gives skin0, skin1 and skin2. The Skin and Holes images start on index 0.
        Sprite[] skins = Sprites("skin", 3), holes = Sprites("holes", 3);
        if (scene == "menu")
        {
            Make("Global").AddComponent<_GlobalController>()._bannerPos = AdPosition.Bottom;
            var menu = Make("Menu").AddComponent<MenuViewPresenter>();
            menu.Skin = Make("Skin", skins[0]);
            menu.Holes = Make("Holes", holes[0]);
            menu.skinImages = skins;
            menu.holesImages = holes;
            menu.screenArray = new[] { Make("Panel0"), Make("Panel1") };
            // Panel1 starts one stepSize to the right of Panel0, which stays at x 0.
            menu.screenArray[1].transform.localPosition = new Vector3(menu.stepSize, 0, 0);
            // In the stub engine, calling SetTrigger on this Animator runs the FadeBehaviour's
            // OnStateExit right away.
            Make("Fader").AddComponent<Animator>().behaviours.Add(new FadeBehaviour());
            var shop = Make("Shop").AddComponent<ShopComponent>();
            // Only SkinButton2, showing skins[2], is handed to the shop as locked content.
            shop.lockedContent = new() { Make("SkinButton2", skins[2]) };
            shop.lockedSprite = new Sprite { name = "locked" };
            var logo = Make("Logo", new Sprite { name = "logo" }).AddComponent<Rotator>();
            logo.speed = 90;
            logo.clockwise = true;
        }
        else if (scene == "game")
        {
            var game = Make("Game").AddComponent<GameViewPresenter>();
            // Five spinners, Spinner0 to Spinner4, each get a sprite of their own.
            game.spinners = Enumerable.Range(0, 5).Select(i => Make("Spinner" + i, new Sprite { name = "spinner" + i })).ToArray();
            game.Skin = Make("Skin", skins[0]);
            game.Holes = Make("Holes", holes[0]);
            game.skinImages = skins;
            game.holesImages = holes;
            game.shockFlame = Make("ShockFlame");
            // The trails, like the Quad below, start inactive, so Find and FindObjectsOfType skip
            // them until something activates them.
            game.trails = new[] { Make("Trail0", null, false), Make("Trail1", null, false) };
            game.BtVibration = Make("BtVibration", new Sprite { name = "vibration" }).GetComponent<Image>();
            var camera = Make("Camera").AddComponent<CameraComponent>();
            camera.MyQuad = Make("Quad", null, false).transform;
            camera.MyQuad.gameObject.AddComponent<MeshRenderer>();
            camera.MyQuad.eulerAngles = new Vector3(0, 0, 270);
            camera.background = Make("Background", new Sprite { name = "background" });
        }
    }

    static Sprite[] Sprites(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = prefix + i }).ToArray();
    }

    static GameObject Make(string name, Sprite sprite = null, bool active = true)
    {
        var go = new GameObject(name);
        if (sprite != null) go.AddComponent<Image>().sprite = sprite;
        // The Image, if any, is added before the active flag is set, so an inactive object still
        // carries its sprite.
        go.SetActive(active);
        return go;
    }

    // "OBJECT METHOD [ARGUMENT]", a number of frames, or "show"
    static void Run(string[] words)
    {
        if (words.Length == 0) return;
        // A leading number runs that many frames; for example, "30" runs thirty. Zero or a
        // negative count runs none, and any further words are ignored.
        if (int.TryParse(words[0], out int frames))
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
            return;
        }
        if (words[0] == "show")
        {
            Show();
            return;
        }
        // Among active components on GameObjects with that name, the first whose type has a public
        // method named by the second word is chosen. A missing second word looks up an empty name,
        // which finds nothing. An overloaded name makes GetMethod throw, and Main reports it.
        var target = UnityEngine.Object.FindObjectsOfType<Component>().Where(c => c.gameObject.name == words[0])
            .Select(c => (c, method: c.GetType().GetMethod(words.ElementAtOrDefault(1) ?? "")))
            .FirstOrDefault(t => t.method != null);
        if (target.method == null)
        {
            Console.WriteLine($"{words[0]} has no {words.ElementAtOrDefault(1)}");
            return;
        }
        // Each parameter receives the third word converted to its type; for example, "Menu
        // ChangeSkinTo 2" passes the int 2. With no third word, every argument is null. A word
        // that will not convert throws before the call.
        target.method.Invoke(target.c, target.method.GetParameters()
            .Select(p => words.Length > 2 ? Convert.ChangeType(words[2], p.ParameterType) : null).ToArray());
        // One frame after each call lets its effects, such as a requested scene load, complete
        // before the next line.
        Engine.Frame();
    }

    // The renderer's part
    static void Show()
    {
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            var t = go.transform;
            var image = go.GetComponent<Image>();
            // Only active objects are listed; the sprite name and color appear only for objects
            // that have an Image.
            Console.WriteLine($"{go.name} x={t.localPosition.x} z={t.eulerAngles.z} scale x={t.localScale.x}"
                + (image == null ? "" : $" {image.sprite?.name} {image.color}"));
        }
        // Prints the boxes that OnGUI drew in the last frame, then the running vibration count.
        foreach (var box in GUI.drawn) Console.WriteLine($"GUI box \"{box.text}\" at y={box.rect.y} width={box.rect.width}");
        Console.WriteLine("Vibrations: " + Handheld.vibrations);
    }
}
