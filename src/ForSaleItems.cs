using UnityEngine;

/// <summary>
/// A row of the purchase history; timeToSale counts down the seconds of the item's sale timer.
/// </summary>
public class ForSaleItems : MonoBehaviour
{
    public float timeToSale;

    void Update()
    {
        if (timeToSale > 0)
        {
            timeToSale -= Time.deltaTime;
        }
    }
}
