using UnityEngine;

/// <summary>
/// A sellable appliance: its price, discount tier and sprites, its mass in the cart, the chances
/// (pers30/pers50/pers70) that pick its discount tier, and the spawn point it occupies.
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
}
