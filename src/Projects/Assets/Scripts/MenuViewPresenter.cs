/*
 * Drives the menu scene: banner placement, fade-driven screen moves and a skin and holes picker.
 * The chosen indices are saved to PlayerPrefs for the game scene.
 */
using UnityEngine;

public class MenuViewPresenter : ExtendedBaseViewMoveScreens
{
    public GameObject OriginImage;

    //for other Scene Animation
    public GameObject Skin;
    public GameObject Holes;

    public Sprite[] skinImages;
    public Sprite[] holesImages;

    private int currentSkinNumber;
    private int currentHolesNumber;

    void Start()
    {
        currentScreen = 0; // panels of a fresh menu stand on the first screen
        // GameViewPresenter.GoHome drops the anchor, so coming back from the game moves the banner
        // to the bottom and requests an interstitial.
        if (IsAnchorExists())
        {
            ChangeBannerToBottom();
            PressForInterstitial();
        }
    }

    public void ChangeBannerToBottom()
    {
        ADSComponent.Instance.ChangeBannerPosition(GoogleMobileAds.Api.AdPosition.Bottom);
    }

    public void ChangeBannerToTop()
    {
        ADSComponent.Instance.ChangeBannerPosition(GoogleMobileAds.Api.AdPosition.Top);
    }

    public override void DoFadeScreenMove()
    {
        base.DoFadeScreenMove();
        ChangeBannerToBottom();
    }

    public void ChangeSkinTo(int index)
    {
        Skin.GetComponent<UnityEngine.UI.Image>().sprite = skinImages[index];
        // SaveSkin writes these last picked indices; if nothing was picked since Start, both stay
        // 0.
        currentSkinNumber = index;
    }

    public void ChangeHolesTo(int index)
    {
        Holes.GetComponent<UnityEngine.UI.Image>().sprite = holesImages[index];
        currentHolesNumber = index;
    }

    public void SaveSkin()
    {
        // GameViewPresenter.LoadSkin uses these as indices into its own sprite arrays, so both
        // scenes' arrays need the same order.
        PlayerPrefs.SetInt("skin", currentSkinNumber);
        PlayerPrefs.SetInt("holes", currentHolesNumber);
    }
}
