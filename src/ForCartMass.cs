using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cart's load: the items in it, the capacity left (maxMass) out of startMass, the slots each
/// item size is shown in, its trolley sounds and the drop points (forGetOutBoxes) for items put
/// back.
/// </summary>
public class ForCartMass : MonoBehaviour
{
    public List<GameObject> getUpedItems = new List<GameObject>();
    public List<GameObject> verySmallItemsInCart = new List<GameObject>();
    public List<GameObject> smallItemsInCart = new List<GameObject>();
    public List<GameObject> mediumItemsInCart = new List<GameObject>();
    public List<GameObject> bigItemsInCart = new List<GameObject>();
    public List<GameObject> veryBigItemsInCart = new List<GameObject>();
    public int maxMass;
    public int startMass;
    public bool isImportant;
    public List<AudioClip> trolleyMove = new List<AudioClip>();
    public GameObject forGetOutBoxes;

    /// <summary>
    /// After 5 s the cart is tagged "Cart" again, as PlayerController.SetOldTag does for the player.
    /// </summary>
    IEnumerator SetOldTagCart()
    {
        yield return new WaitForSeconds(5f);
        transform.tag = "Cart";
    }
}
