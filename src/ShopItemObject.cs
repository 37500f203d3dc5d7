/*
 * Defines a shop item as an asset made from the ShopItem create menu, holding its sprites,
 * placement vectors, id, price and ownership flags.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewItem", menuName = "ShopItem")]
public class ShopItemObject : ScriptableObject
{
    public Sprite itemImage;
    public Sprite itemImageActive;
    public Sprite itemBalloonImage;
    public Sprite inGamaBtnImage;
    public Sprite inGameBalloonImage;
    public Vector2 BalloonImagePos;
    public Vector2 ShopBalloonImagePos;
    public Vector2 ShopBalloonImageSize;
    /// <summary>
    /// The value ItemsFunctionality switches on, e.g. 3 grants invulnerability.
    /// </summary>
    public int id;
    public int slotId;
    public string itemName;
    public string description;
    public int cost;
    public int amount;
    public bool gadget;
    public bool ability;
    public bool isBought;
    public bool isActive;
    public bool inUse;
    public bool single;
    public bool gameUsable;
}
