using UnityEngine;

/// <summary>
/// A row of the cart list; item is the cart item it shows.
/// </summary>
public class ForGetSetItems : MonoBehaviour
{
    public GameObject item;
}
