/*
 * Keeps one persistent controller that creates AppModel, ADSComponent and SceneManagerBro once and
 * can draw a placeholder banner box with IMGUI. Copies that start later destroy their own
 * GameObject.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class _GlobalController : MonoBehaviour
{
    private static _GlobalController instance;

    public static _GlobalController Instance
    {
        get
        {
            if (instance == null)
            {
                // Returns a controller already in the scene or creates one on a new object; setup
                // still waits for that object's Start.
                instance = FindObjectOfType<_GlobalController>() ?? new GameObject("_GlobalController").AddComponent<_GlobalController>();
            }
            return instance;
        }
    }

    //ADS
    private ADSComponent _adsComponent;
    public AdPosition _bannerPos;
    public bool _ShowBannerImitation = true;

    // Other
    private SceneManagerBro _sceneManagerBro;
    private AppModel _appModel;

    void Start ()
    {
        // The first controller to start claims the slot; a copy met in a later scene destroys its
        // whole GameObject.
        if (instance == null || instance == this)
        {
            instance = this;
            InitGlobal();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void InitGlobal()
    {
        DontDestroyOnLoad(this.gameObject);

        // Created before ADSComponent, whose constructor reads ad unit IDs from AppModel.Instance.
        _appModel = new AppModel();

        _adsComponent = new ADSComponent(_bannerPos);

        _sceneManagerBro = new SceneManagerBro();
    }

    private void OnGUI()
    {
        if (_ShowBannerImitation)
        {
            float height = Screen.height / 10f;
            // The box is a tenth of the screen height, e.g. 192 px on a 1920 px screen, drawn at y
            // 0 for a top banner or 1728 for a bottom one.
            float y = ADSComponent.Instance.bannerPos == AdPosition.Top ? 0 : Screen.height - height;
            GUI.Box(new Rect(0, y, Screen.width, height), "Banner");
        }
    }
}
