using UnityEngine;

/// <summary>
/// The first game's tutorial arrow: which stage it shows (the cart, the box, then the checkout)
/// and the cart and box it points at.
/// </summary>
public class ForLearning : MonoBehaviour
{
    public bool isCart;
    public bool isBox;
    public bool isCass;
    public GameObject cart;
    public GameObject box;
}
