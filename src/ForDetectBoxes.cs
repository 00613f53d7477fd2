using UnityEngine;

/// <summary>
/// A cart's box detector, switched off when the cart is dropped.
/// </summary>
public class ForDetectBoxes : MonoBehaviour
{
}
