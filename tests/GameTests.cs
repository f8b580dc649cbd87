/*
 * Drives the game through the stub engine and checks what it prints and where its objects end up.
 * The constructor resets the engine's static lists, the singletons' private instance fields, the
 * ShopMinion click event, the menu's current screen and the video result. It then redirects
 * Console output and builds the menu with its first frame, so every test starts alike. Helpers
 * find objects by GameObject name, run frames, and load scenes with two frames so the new scene
 * has started. Tests run one at a time because all this state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the example's player joins it: its scenes, frames and button calls
public class GameTests
{
    static readonly Type[] singletons = { typeof(AppModel), typeof(ADSComponent), typeof(SceneManagerBro), typeof(_GlobalController) };
    readonly StringWriter output = new StringWriter();

    // A fresh run, in the menu after its first frame
    public GameTests()
    {
        Engine.Reset();
        // Reflection clears each singleton's private static instance field, so the next access or
        // scene start makes a new one rather than reusing one from an earlier test.
        foreach (var type in singletons) Static(type, "instance").SetValue(null, null);
        // A field-like event is stored in a private field of the same name, so nulling that field
        // drops handlers added by earlier tests.
        Static(typeof(ShopMinion), "OnClicked").SetValue(null, null);
        // This field is static, so without the reset it would carry the previous test's screen
        // into this one.
        ExtendedBaseViewMoveScreens.currentScreen = 0;
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(output);
        Program.Start();
    }

    static FieldInfo Static(Type type, string name) => type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static MenuViewPresenter Menu => Find<MenuViewPresenter>("Menu");
    static GameViewPresenter Game => Find<GameViewPresenter>("Game");
    static float X(string name) => GameObject.Find(name).transform.localPosition.x;
    static string Sprite(string name) => Find<Image>(name).sprite.name;

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // A load completes at the end of a frame; the scene starts in the next
    static void Load(Action call)
    {
        call();
        Frames(2);
    }

    static void Open(string spinner) => Load(() => Menu.LoadMyScene(spinner));

    string Printed()
    {
        string text = output.ToString();
        // Clearing the buffer makes each call return only the output written since the previous
        // call.
        output.GetStringBuilder().Clear();
        return text;
    }

    [Fact]
    public void StartMakesTheGlobalsOnce()
    {
        Assert.All(singletons, type => Assert.NotNull(Static(type, "instance").GetValue(null)));
        var ads = ADSComponent.Instance;
        Assert.Equal(AdPosition.Bottom, ads.bannerPos);
        Assert.Contains("Interstitial is loaded", Printed());
        Load(Menu.GoHome);
        // Going home rebuilds the menu with a fresh Global object, yet only one active
        // _GlobalController is left and the ads object is unchanged.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<_GlobalController>());
        Assert.Same(ads, ADSComponent.Instance);
        Assert.DoesNotContain("shows", Printed());
    }

    [Fact]
    public void InstanceIsTheScenesControllerOrANewOneEvenBeforeItStarts()
    {
        foreach (bool inScene in new[] { true, false })
        {
            Engine.Reset();
            Static(typeof(_GlobalController), "instance").SetValue(null, null);
            if (inScene) Program.Build("menu");
            var read = _GlobalController.Instance;
            Engine.Frame();
            // In both runs, Instance is read before any frame. With the menu built, it belongs to
            // the Global object; without the menu, it sits on a new object named
            // _GlobalController. Either way, it is the single controller after the frame.
            Assert.Equal((inScene ? "Global" : "_GlobalController", read), (read.gameObject.name, UnityEngine.Object.FindObjectsOfType<_GlobalController>().Single()));
        }
    }

    [Fact]
    public void OpeningASpinnerShowsOnlyItWithTheBannerOnTop()
    {
        Open("2");
        Assert.Equal(2, AppModel.Instance.scenePrefsIndex);
        // Of the five spinners, only the chosen one is left active and findable.
        Assert.Equal(new[] { "Spinner2" }, Enumerable.Range(0, 5).Select(i => "Spinner" + i).Where(name => GameObject.Find(name) != null));
        Assert.Equal(AdPosition.Top, ADSComponent.Instance.bannerPos);
        Assert.Contains("Interstitial INTERSTITIAL_AD_UNIT_ID shows", Printed());
    }

    [Theory]
    [InlineData("0", true)]
    [InlineData("2", true)]
    [InlineData("3", false)]
    [InlineData("4", true)]
    public void HeldSpinnerSpeedsUpToItsTopThenSlowsToAStop(string spinner, bool trails)
    {
        Open(spinner);
        var turned = GameObject.Find("Spinner" + spinner).transform;
        // Gives the degrees turned in one frame, counted clockwise; for example, z going from 10
        // to 359.5 gives (10 - 359.5 + 360) % 360 = 10.5.
        float Step()
        {
            float z = turned.eulerAngles.z;
            Engine.Frame();
            return (z - turned.eulerAngles.z + 360) % 360;
        }
        Game.TurnTheSpinner(true);
        // The first held frame turns 20/60, about 0.333 degrees.
        Assert.Equal(20f / 60, Step(), 3);
        Frames(99);
        Assert.Null(GameObject.Find("Trail0"));
        Frames(32);
        // Spinner 3 is the case expected to show neither the second trail nor a flame clone.
        Assert.Equal(trails, GameObject.Find("Trail1") != null && GameObject.Find("ShockFlame(Clone)") != null);
        // After 132 held frames (1 + 99 + 32), a step is 2520/60 = 42 degrees.
        Assert.Equal(2520f / 60, Step(), 3);

        Game.TurnTheSpinner(false);
        Frames(250);
        // 250 frames after release, the spinner is down to 10/60 degrees a frame, and the frame
        // after that does not move it.
        Assert.Equal(10f / 60, Step(), 3);
        Assert.Equal(0, Step());
        Assert.Null(GameObject.Find("Trail0"));
        // 133 matches the frames run while held: 1 + 99 + 32 + 1.
        Assert.Equal(133, Handheld.vibrations);
    }

    [Fact]
    public void VibrationSwitchTurnsTheButtonRedAndStopsVibrating()
    {
        Open("0");
        Game.TurnTheSpinner(true);
        Game.VibrationSwich();
        Engine.Frame();
        // With vibration switched off, the held spinner's frame adds no vibration and the button
        // turns red; switching back gives one vibration in the next frame.
        Assert.Equal((Color.red, 0), (Find<Image>("BtVibration").color, Handheld.vibrations));
        Game.VibrationSwich();
        Engine.Frame();
        Assert.Equal((Color.white, 1), (Find<Image>("BtVibration").color, Handheld.vibrations));
    }

    [Fact]
    public void SavedSkinShowsOnSpinnerFour()
    {
        Menu.ChangeSkinTo(2);
        Menu.ChangeHolesTo(1);
        Assert.Equal(("skin2", "holes1"), (Sprite("Skin"), Sprite("Holes")));
        Menu.SaveSkin();
        Menu.ChangeSkinTo(1);
        Open("4");
        Assert.Equal(("skin2", "holes1"), (Sprite("Skin"), Sprite("Holes")));
    }

    [Fact]
    public void FadesSlideTheMenuToTheNextScreenAndBack()
    {
        Menu.DoFadeScreenMove();
        Engine.Frame();
        // One frame into the slide, Panel1 sits strictly between its start at 700 and 0; ten
        // frames finish the move.
        Assert.InRange(X("Panel1"), 1, 699);
        Frames(9);
        Assert.Equal((-700f, 0f), (X("Panel0"), X("Panel1")));
        Menu.DoFadeScreenMove();
        Frames(10);
        Assert.Equal((0f, 700f), (X("Panel0"), X("Panel1")));
        Menu.MoveToNextScreen();
        Frames(10);
        Menu.MoveToNextScreen();
        Frames(10);
        Menu.MoveToPreviousScreen();
        Frames(10);
        // Two moves forward and one back leave screen 1, with Panel0 at -700.
        Assert.Equal((-700f, 1), (X("Panel0"), ExtendedBaseViewMoveScreens.currentScreen));
    }

    [Fact]
    public void GoingHomeFreesTheCameraAndStartsTheMenuAfresh()
    {
        // The menu is moved one screen before leaving. A fade after returning home then puts
        // Panel0 at -700, which shows the screen count restarted at 0.
        Menu.DoFadeScreenMove();
        Open("0");
        var camera = Find<CameraComponent>("Camera");
        camera.HideOrShowCamera();
        Printed();
        Load(Game.GoHome);
        Assert.False(camera.mCamera.isPlaying);
        Assert.NotNull(GameObject.Find("Anchor"));
        Assert.Equal(AdPosition.Bottom, ADSComponent.Instance.bannerPos);
        Assert.Contains("Interstitial INTERSTITIAL_AD_UNIT_ID shows", Printed());
        Menu.DoFadeScreenMove();
        Frames(10);
        Assert.Equal(-700, X("Panel0"));
    }

    [Fact]
    public void LinksOpenTheStorePages()
    {
        Printed();
        Menu.PressMoreGames();
        Menu.RateThisGame();
        Menu.OpenMyLink("https://example.com/link");
        Application.companyName = "Demo Works";
        Menu.PressMoreGames();
        Application.companyName = "Other";
        Menu.PressMoreGames();
        // Each printed line is cut to its last word after '/' or ' '. For example, the developer
        // page for Sample Studio becomes developer?id=Sample+Studio, with the space as a plus
        // sign.
        Assert.Equal("developer?id=Sample+Studio details?id=com.samplestudio.spinner link developer?id=Demo+Works Name",
            string.Join(" ", Printed().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('/', ' ').Last())));
    }

    [Fact]
    public void InterstitialsAreRequestedAgainAndTheBannerMoves()
    {
        var ads = ADSComponent.Instance;
        Printed();
        ads.PressForInterstitial();
        ads.PressForInterstitial();
        // Splitting on the whole show, close and reload sequence gives one piece more than its
        // occurrences, so 2 means each press showed, closed and requested a new interstitial.
        Assert.Equal(2, Printed().Split("shows\nInterstitial is closed. It will be destroyed right now\nInterstitial is loaded").Length - 1);
        ads.ChangeBannerPosition(AdPosition.Top);
        ads.HideBanner();
        ads.ShowBanner();
        // After the move, hiding and showing both print the banner at Top.
        Assert.EndsWith("Top: shown\nBanner BANNER_AD_UNIT_ID at Top: hidden\nBanner BANNER_AD_UNIT_ID at Top: shown\n", Printed());
    }

    [Fact]
    public void OnlyAFinishedVideoUnlocksTheShopContent()
    {
        var content = GameObject.Find("SkinButton2");
        // Skipped and Failed must leave the lock in place, as checked at the top of the next pass;
        // only Finished unlocks.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed, ShowResult.Finished })
        {
            Assert.Equal("locked", Sprite("SkinButton2"));
            Advertisement.result = result;
            content.GetComponent<ShopMinion>().OnPointerClick(null);
            Engine.Frame();
        }
        Assert.Equal("skin2", Sprite("SkinButton2"));
        // The frame after the click removes the destroyed ShopMinion.
        Assert.Null(content.GetComponent<ShopMinion>());
        Load(Menu.GoHome);
        // The rebuilt menu's SkinButton2 starts unlocked, read back from PlayerPrefs.
        Assert.Equal("skin2", Sprite("SkinButton2"));
    }

    [Fact]
    public void CameraSwitchesMirrorsAndHides()
    {
        Open("0");
        var camera = Find<CameraComponent>("Camera");
        (string, float, bool, bool) State() => (camera.mCamera.deviceName, camera.MyQuad.localScale.x, camera.mCamera.isPlaying, GameObject.Find("Background") == null);
        // The quad's material shows the component's own WebCamTexture.
        Assert.Same(camera.mCamera, camera.MyQuad.GetComponent<MeshRenderer>().material.mainTexture);
        camera.HideOrShowCamera();
        // Turning the camera on plays the back camera and removes the background; switching to the
        // front camera mirrors the quad with an x scale of -1.
        Assert.Equal(("Back Camera", 1f, true, true), State());
        camera.SwichCamForMaterial();
        Assert.Equal(("Front Camera", -1f, true, true), State());
        camera.SwichCamForMaterial();
        camera.HideOrShowCamera();
        Assert.Equal(("Back Camera", 1f, false, false), State());

        var devices = WebCamTexture.devices;
        foreach (var only in new[] { new[] { new WebCamDevice("Only Camera") }, new WebCamDevice[0] })
        {
            WebCamTexture.devices = only;
            Load(Game.GoHome);
            Open("0");
            // Devices are restored only after Open has run the scene's Start, so Start saw just
            // the short list. With no devices, the expected name is null, the default
            // WebCamDevice's name.
            WebCamTexture.devices = devices;
            camera = Find<CameraComponent>("Camera");
            camera.SwichCamForMaterial();
            Assert.Equal((only.FirstOrDefault().name, 1f, true, false), State());
        }
    }

    [Fact]
    public void RotatorTurnsByItsDirection()
    {
        var logo = GameObject.Find("Logo").transform;
        float z = logo.eulerAngles.z;
        Engine.Frame();
        // A speed of 90 at 60 frames a second is 1.5 degrees a frame, and clockwise lowers z.
        Assert.Equal((z - 1.5f + 360) % 360, logo.eulerAngles.z, 3);
        logo.GetComponent<Rotator>().clockwise = false;
        // Two counterclockwise frames undo the first step and add one more: -1.5 + 3 = +1.5.
        Frames(2);
        Assert.Equal((z + 1.5f) % 360, logo.eulerAngles.z, 3);
    }

    [Fact]
    public void TempSoundPlaysAndIsGoneAfterTheClip()
    {
        BaseViewPresenter.PlayTempSound(new AudioClip { name = "click", length = 0.5f });
        Assert.Contains("Sound plays: click", Printed());
        // TempSound is still there after 29 frames and gone after the 30th, which at 60 frames a
        // second is the 0.5 s clip length.
        Frames(29);
        Assert.NotNull(GameObject.Find("TempSound"));
        Engine.Frame();
        Assert.Null(GameObject.Find("TempSound"));
    }

    [Fact]
    public void BannerImitationIsDrawnAtTheBannerWhileOn()
    {
        // At the start, the box spans the full 1080 width along the bottom: 1728 + 192 = 1920, the
        // screen height.
        Assert.Equal(new Rect(0, 1728, 1080, 192), GUI.drawn.Single().rect);
        ADSComponent.Instance.ChangeBannerPosition(AdPosition.Top);
        Engine.Frame();
        // Moving the banner to the top moves the box to y 0; switching the imitation off then
        // draws no box.
        Assert.Equal(new Rect(0, 0, 1080, 192), GUI.drawn.Single().rect);
        Find<_GlobalController>("Global")._ShowBannerImitation = false;
        Engine.Frame();
        Assert.Empty(GUI.drawn);
    }
}
