/*
 * Shows the device camera feed on a quad through a material loaded from Resources. It switches
 * between the first two cameras and toggles the feed together with a background object, playing
 * the camera only while the quad is visible.
 */
using UnityEngine;

public class CameraComponent : MonoBehaviour {

    private Material camMaterial;
    public Transform MyQuad;
    [System.NonSerialized]
    public WebCamTexture mCamera;
    WebCamDevice[] devices;
    public GameObject background;

    void Awake()
    {
        devices = WebCamTexture.devices;
        // Requests the screen size and picks the first device when any exists; the feed is not
        // started here.
        mCamera = new WebCamTexture(Screen.width, Screen.height);
        if (devices.Length > 0)
        {
            mCamera.deviceName = devices[0].name;
        }
        // The material must sit in a Resources folder under the name "CameraMaterial"; its main
        // texture becomes the live feed.
        camMaterial = Resources.Load<Material>("CameraMaterial");
        camMaterial.mainTexture = mCamera;

        MyQuad.GetComponent<MeshRenderer>().material = camMaterial;
        // Rounding lets values like 269.9999 pass the check that the quad is turned 270 degrees
        // about z.
        if (Mathf.Round(MyQuad.eulerAngles.z) != 270f)
        {
            Debug.LogError("Remember to rotate RawImage to (0,0,270) !");
        }
    }

    public void SwichCamForMaterial()
    {
        // With fewer than two devices, the current camera is simply restarted.
        if (devices.Length > 1)
        {
            mCamera.Stop();
            if (mCamera.deviceName == devices[0].name)
            {
                mCamera.deviceName = devices[1].name;
                // The second device's image is mirrored horizontally; switching back restores
                // scale 1.
                MyQuad.localScale = new Vector3(-1f, 1, 1);
            }
            else
            {
                mCamera.deviceName = devices[0].name;
                MyQuad.localScale = new Vector3(1, 1, 1);
            }
        }
        mCamera.Play();
    }

    public void HideOrShowCamera()// For Game Scene button
    {
        background.SetActive(!background.activeInHierarchy);
        MyQuad.gameObject.SetActive(!MyQuad.gameObject.activeInHierarchy);
        // The camera plays only while the quad is active, so capture stops whenever the feed is
        // hidden.
        if (MyQuad.gameObject.activeInHierarchy)
        {
            mCamera.Play();
        }
        else
        {
            mCamera.Stop();
        }
    }
}
