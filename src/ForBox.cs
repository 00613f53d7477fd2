using UnityEngine;

/// <summary>
/// A sellable appliance: its price, discount tier and sprites, its mass in the cart, the chances
/// (pers30/pers50/pers70) that pick its discount tier, the spawn point it occupies, and the
/// rotation it stood at on the shelf, which a box put back from the cart gets again.
/// </summary>
public class ForBox : MonoBehaviour
{
    public float sell;
    public GameObject point;
    public float saleOff;
    public Sprite imageSaleOff;
    public Sprite boxImage;
    public int massBox;
    public float pers30;
    public float pers50;
    public float pers70;
    public Quaternion rot;

    void OnEnable()
    {
        rot = transform.rotation;
    }
}
