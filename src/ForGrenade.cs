using System.Collections;
using UnityEngine;

/// <summary>
/// A thrown grenade. It goes off after its fuse: back to the pool, and a pooled explosion credited
/// to the thrower takes its place.
/// </summary>
public class ForGrenade : MonoBehaviour
{
    public GameObject player;
    public GameObject explosion;
    public float fuse = 2f;

    void OnEnable()
    {
        StartCoroutine("Fuse");
    }

    IEnumerator Fuse()
    {
        yield return new WaitForSeconds(fuse);
        GameObjectPool.Unspawn(gameObject);
        GameObject expl = GameObjectPool.Spawn(explosion, transform.position, transform.rotation);
        expl.GetComponent<Explosion>().whoShoot = player;
    }
}
