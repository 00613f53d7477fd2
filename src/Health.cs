using UnityEngine;

/// <summary>
/// Health of a gas balloon. At 0 it goes off: the balloon is gone and a pooled explosion takes
/// its place, credited to whoShoot.
/// </summary>
public class Health : MonoBehaviour
{
    public float health = 100;
    public GameObject whoShoot;
    public GameObject explosion;

    void Update()
    {
        if (health <= 0)
        {
            gameObject.SetActive(false);
            GameObject expl = GameObjectPool.Spawn(explosion, transform.position, transform.rotation);
            expl.GetComponent<Explosion>().whoShoot = whoShoot;
        }
    }
}
