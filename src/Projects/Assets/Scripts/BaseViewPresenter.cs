/*
 * Base for the scene presenters. Its button handlers open store pages or links, return to the
 * menu, request an interstitial through the shared ad component, and play one-shot sounds. An
 * "Anchor" object kept across scene loads lets the next scene tell whether the player came from
 * another scene.
 */
using UnityEngine;

public class BaseViewPresenter : MonoBehaviour
{
    public virtual void PressMoreGames()
    {
        // The developer page depends on the project's company name setting; any other name only
        // logs an error.
        if (Application.companyName == "Sample Studio")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        }
        else if (Application.companyName == "Demo Works")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Demo+Works");
        }
        else Debug.LogError("Choose correct Company Name");
    }

    public virtual void RateThisGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void OpenMyLink(string URL)
    {
        Application.OpenURL(URL);
    }

    public virtual void GoHome()
    {
        // If a webcam texture exists, the menu is loaded through LoadLevelSafe with that texture;
        // otherwise plain LoadMyLevel is used.
        WebCamTexture camTex = FindObjectOfType<WebCamTexture>();
        if (camTex != null)
            SceneManagerBro.Instance.LoadLevelSafe("menu", camTex);
        else SceneManagerBro.Instance.LoadMyLevel("menu");
    }

    protected virtual void DropAnchor()
    {
        // Created at most once; DontDestroyOnLoad carries it into the next scene, where
        // MenuViewPresenter checks for it.
        if (GameObject.Find("Anchor") == null)
        {
            GameObject anchor = new GameObject("Anchor");
            DontDestroyOnLoad(anchor);
        }
    }

    protected virtual bool IsAnchorExists()
    {
        if (GameObject.Find("Anchor") != null)
            return true;
        else return false;
    }

    public virtual void PressForInterstitial()
    {
        ADSComponent.Instance.PressForInterstitial();
    }

    public virtual void LoadMyScene(string prefs)
    {
        SceneManagerBro.Instance.LoadMyLevelWithPrefs(prefs);
    }

    public static void PlayTempSound(AudioClip clip)
    {
        // Each call makes its own GameObject and AudioSource, so overlapping sounds do not cut
        // each other off.
        GameObject sound = new GameObject("TempSound");
        AudioSource audioSource = sound.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.playOnAwake = false;
        audioSource.clip = clip;

        audioSource.Play();
        // Removed after the clip's length in seconds, e.g. a 1.5 s clip removes its object 1.5 s
        // after Play.
        Destroy(sound, clip.length);
    }
}
