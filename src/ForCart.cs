using UnityEngine;

/// <summary>
/// A shopping cart. DropCart lets go of it where it stands; aura is the glow the tutorial puts on
/// it.
/// </summary>
public class ForCart : MonoBehaviour
{
    public GameObject aura;

    public void DropCart()
    {
        // Undoes what taking it did: no holder, and physics moves it again.
        transform.parent = null;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().freezeRotation = false;
    }
}
