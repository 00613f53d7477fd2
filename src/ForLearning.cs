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
        GameObject over = isCart ? cart : isBox ? box : isCass ? cass : null;
        if (over)
        {
            transform.position = new Vector3(over.transform.position.x, transform.position.y, over.transform.position.z);
        }
    }
}
