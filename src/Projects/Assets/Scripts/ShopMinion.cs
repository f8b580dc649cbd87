/*
 * Hides a shop item behind the shop's locked sprite until UnlockContent restores it. Clicks go out
 * through the static OnClicked event. An unlock is saved in PlayerPrefs under the GameObject's
 * name, so a later Start removes the component at once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Locks a shop content until its rewarded video is watched
public class ShopMinion : MonoBehaviour, IPointerClickHandler
{
    public static event Action<GameObject> OnClicked;

    private Image image;
    private Sprite contentSprite;

    void Start()
    {
        if (PlayerPrefs.GetInt(gameObject.name) == 1)
        {
            Destroy(this);
            return;
        }
        image = GetComponent<Image>();
        contentSprite = image.sprite;
        image.sprite = FindObjectOfType<ShopComponent>().lockedSprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClicked != null)
            OnClicked(gameObject);
    }

    public void UnlockContent()
    {
        image.sprite = contentSprite;
        PlayerPrefs.SetInt(gameObject.name, 1);
        Destroy(this);
    }
}
