/*
 * Spins a UI element about z at speed degrees per second: positive z, counterclockwise, by
 * default, and negative z when clockwise is set.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    private RectTransform uiTrans;

    [Range(50, 2500)]
    public float speed;
    public bool clockwise;

    void Start ()
    {
        uiTrans = this.gameObject.GetComponent<RectTransform>();
    }
	
	void Update () {
        if (!clockwise)
            uiTrans.Rotate(0, 0, 1 * speed * Time.deltaTime);
        else
            uiTrans.Rotate(0, 0, -1 * speed * Time.deltaTime);
    }
}
