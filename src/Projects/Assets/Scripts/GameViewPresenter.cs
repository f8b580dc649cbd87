/*
 * Runs the spinner game scene. It shows only the spinner chosen in AppModel and applies the saved
 * skin sprites to spinner 4. While the spin button holds isOn, Update raises speed by 20 per
 * frame, and after release lowers it by 10 per frame to 0, rotating the chosen spinner about
 * negative z at speed degrees per second. Passing 2000 lights flame trails on some spinners, and
 * reaching 0 turns them off.
 */
using UnityEngine;

public class GameViewPresenter : BaseViewPresenter
{
    //spinner
    private float speed;
    public GameObject[] spinners;
    private RectTransform chosenSpinner;
    private bool isOn;
    public GameObject Skin;
    public GameObject Holes;

    // Skins Settings (Must rable)
    public Sprite[] skinImages;
    public Sprite[] holesImages;

    // Flames
    public GameObject shockFlame;
    public GameObject[] trails;

    // Settings
    public UnityEngine.UI.Image BtVibration;
    bool vibrationIsOn = true;

    void Start ()
    {
        InitScene();
        // Entering the game moves the banner to the top and asks for an interstitial, which shows
        // only if one has loaded.
        ADSComponent.Instance.ChangeBannerPosition(GoogleMobileAds.Api.AdPosition.Top);
        PressForInterstitial();
    }

    private void ShootFlame()
    {
        Instantiate(shockFlame, shockFlame.transform.position, Quaternion.identity);
    }

    public void VibrationSwich()
    {
        vibrationIsOn = !vibrationIsOn;
        // The button tint is white while vibration is on and red while it is off.
        BtVibration.color = vibrationIsOn ? Color.white : Color.red;
    }

    private void InitScene()
    {
        foreach (GameObject spinner in spinners)
        {
            spinner.SetActive(false);
        }
        chosenSpinner = spinners[AppModel.Instance.scenePrefsIndex].GetComponent<RectTransform>();
        spinners[AppModel.Instance.scenePrefsIndex].SetActive(true);

        // Only spinner 4 reads skin and holes indices from PlayerPrefs; GetInt returns 0 if they
        // were never saved.
        if (AppModel.Instance.scenePrefsIndex == 4)
        {
            LoadSkin();
        }
    }

    private void LoadSkin()
    {
        int skin = PlayerPrefs.GetInt("skin");
        int holes = PlayerPrefs.GetInt("holes");

        Skin.GetComponent<UnityEngine.UI.Image>().sprite = skinImages[skin];
        Holes.GetComponent<UnityEngine.UI.Image>().sprite = holesImages[holes];
    }

    public void TurnTheSpinner(bool on)
    {
        isOn = on;
    }
    
    private void ActivateTrails(bool on)
    {
        if (on) ShootFlame();

        foreach (GameObject trail in trails)
        {
            trail.SetActive(on);
        }
    }

    private void SmoothSpeedUp()
    {
        // The check runs before the add, so speed tops out at 2520: 2500 passes and adds 20, then
        // 2520 fails.
        if (speed <= 2500) // Control speed
        {
            speed += 20;

            // The open window (2000, 2021) holds 20 values and speed grows by 20, so exactly one
            // frame lands inside when speed climbs past 2000 from at or below it, e.g. 2020 from
            // zero.
            if ((speed > 2000) && (speed < 2000 + 20 + 1)) // 2000  - to activate trails before max. 20 - to fit it + 1 (first run)
            {
                if (AppModel.Instance.scenePrefsIndex == 2 || AppModel.Instance.scenePrefsIndex == 4 || AppModel.Instance.scenePrefsIndex == 0) // Some conditions for 4 points. 
                    ActivateTrails(true); 
            }
        }

        // Vibrates on every frame while the spinner is on and vibration is enabled, including at
        // top speed.
        if (vibrationIsOn)
            Handheld.Vibrate();
    }

    public override void GoHome()
    {
        // The anchor tells the menu that the player came back from the game, so the menu moves the
        // banner and requests an interstitial.
        DropAnchor();
        base.GoHome();
    }

    private void SmoothSpeedDown()
    {
        if (speed >= 0)
        {
            speed -= 10;
        }

        // Update calls this only while speed is above 0, so trails switch off once, on the frame
        // speed reaches 0.
        if (speed <= 0) // Control speed
        {
            speed = 0;
            ActivateTrails(false);
        }
    }

    void Update ()
    {
        if (isOn)
        {
            SmoothSpeedUp();
        }
        else if (speed > 0)
        {
            SmoothSpeedDown();
        }

        chosenSpinner.Rotate(0, 0, -1 * speed * Time.deltaTime);
    }
}
