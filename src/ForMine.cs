using UnityEngine;

/// <summary>
/// A mine the hero placed. An enemy stepping on it, or a blast in range, sets it off: the mine
/// goes back to the pool and a pooled explosion credited to the player takes its place.
/// </summary>
public class ForMine : MonoBehaviour
{
    public GameObject player;
    public GameObject explosion;

    public void Explosion()
    {
        // Unspawned first, so the blast's own overlap no longer finds this mine.
        GameObjectPool.Unspawn(gameObject);
        GameObject expl = GameObjectPool.Spawn(explosion, transform.position, transform.rotation);
        expl.GetComponent<Explosion>().whoShoot = player;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            Explosion();
        }
    }
}
