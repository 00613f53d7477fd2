using UnityEngine;

/// <summary>
/// The first game's tutorial arrow: which stage it shows (the cart, the box, then the checkout)
/// and the cart, box and checkout it points at. It stands over the one its stage names, at its own
/// height.
/// </summary>
public class ForLearning : MonoBehaviour
{
    public bool isCart;
    public bool isBox;
    public bool isCass;
    public GameObject cart;
    public GameObject box;
    public GameObject cass;

    void Update()
    {
        if (isCart)
        {
            transform.position = new Vector3(cart.transform.position.x, transform.position.y, cart.transform.position.z);
        }
        else if (isBox)
        {
            transform.position = new Vector3(box.transform.position.x, transform.position.y, box.transform.position.z);
        }
        else if (isCass)
        {
            transform.position = new Vector3(cass.transform.position.x, transform.position.y, cass.transform.position.z);
        }
    }
}
