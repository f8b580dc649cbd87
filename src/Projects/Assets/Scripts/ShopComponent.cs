/*
 * At start, adds a ShopMinion to each locked item so that ADSComponent can unlock it after a
 * rewarded ad.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopComponent : MonoBehaviour
{
    public List<GameObject> lockedContent;
    public Sprite lockedSprite;

    private void Start()
    {
        foreach (var go in lockedContent)
        {
            go.AddComponent<ShopMinion>();
        }
    }
}
