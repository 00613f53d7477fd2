/*
 * Moves a projectile with one push from its Rigidbody, then checks each frame whether it should
 * explode. It explodes when a short raycast hits a matching tag, when it collides, or, if fired by
 * an object named "Player", when it leaves the camera view. Every path does the same thing: it
 * spawns the explosion prefab, passes the shooter, scales damage by the saved "GrenadeDamage"
 * multiplier and returns the rocket to the pool. If nothing triggers it, the rocket is unspawned
 * after ten seconds.
 */
using UnityEngine;

public class RocketFly : MonoBehaviour
{
    public GameObject explosion, afterExplosion;
    private Ray shootRay;
    private RaycastHit shootHit;
	/// <summary>
	/// Raycast length in world units; hits farther than one unit ahead are ignored.
	/// </summary>
	private float range = 1f;
	private float speed = 14f;
	private float viewportX, viewportY;
	private float enemyDist;
    public GameObject whoShoot;
	private Rigidbody rBody;


	void Start (){
		rBody = transform.GetComponent<Rigidbody> ();
		// AddForce in its default Force mode acts for a single physics step, so the rocket's mass
		// and the step length decide the speed it gets from this push.
		rBody.AddForce (transform.forward * 4000);
		StartCoroutine ("deleteRocket");
	}

	System.Collections.IEnumerator deleteRocket()
	{
		// Fallback lifetime: a rocket that has not exploded within ten seconds goes back to the
		// pool.
		yield return new WaitForSeconds(10f);
        GameObjectPool.Unspawn(gameObject);
	}

	System.Collections.IEnumerator DeleteHeadParts(GameObject obj)
	{
		yield return new WaitForSeconds (30);
        GameObjectPool.Unspawn(obj);
	}

    void Update()
	{
		shootRay.origin = transform.position;
        // The direction is world minus Z, not the rocket's own forward, so the ray ignores which
        // way the rocket is turned.
        shootRay.direction = -Vector3.forward;
		// Viewport coordinates run from 0 to 1 across the screen. Any value at or beyond those
		// bounds means the rocket is off screen.
		viewportX = Camera.main.WorldToViewportPoint (transform.position).x;
		viewportY = Camera.main.WorldToViewportPoint (transform.position).y;
		Debug.DrawLine (transform.position, shootHit.point, Color.green);

        if (whoShoot)
		{
			// Only rockets whose shooter is named "Player" explode off screen. For example,
			// viewportX 1.02 passes the check and the rocket explodes at its current position.
			if (whoShoot.name == "Player" & (viewportX >= 1f || viewportX <= 0f || viewportY >= 1f || viewportY <= 0f))
			{
				GameObject expl = GameObjectPool.Spawn(explosion, transform.position, transform.rotation);
                expl.GetComponent<Explosion>().whoShoot = whoShoot;
                // Scales the explosion's current damage by the saved multiplier and rounds it. A
                // base of 40 with a multiplier of 1.5 gives 60. When the key has never been saved,
                // GetFloat returns 0, so damage becomes 0.
                expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
                GameObjectPool.Unspawn(gameObject);
                // The rocket is gone, so this frame's raycast below is not made.
                return;
			}
		}

		// Tags are checked in order. A hit whose tag matches none of them leaves the rocket
		// flying.
		if (Physics.Raycast (shootRay, out shootHit, range))
		{
            if (shootHit.transform.tag == "Concrete")
			{
				// Only Concrete also spawns afterExplosion, turned by a random angle around the Z
				// axis.
				float z = Random.Range (0f, 360f);
                // Both spawns are nudged by +0.1 in X and Y and by -0.1 in Z in world space,
                // whatever the surface faces.
                GameObjectPool.Spawn(afterExplosion, new Vector3(shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), Quaternion.Euler(0, 0, z));
                GameObject expl = GameObjectPool.Spawn(explosion, new Vector3 (shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), shootHit.transform.rotation);
                expl.GetComponent<Explosion>().whoShoot = whoShoot;
                expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
                GameObjectPool.Unspawn(gameObject);
			}
			else if (shootHit.transform.tag == "MetalItem")
			{
                GameObject expl = GameObjectPool.Spawn(explosion, new Vector3 (shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), shootHit.transform.rotation);
                expl.GetComponent<Explosion>().whoShoot = whoShoot;
                expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
                GameObjectPool.Unspawn(gameObject);
			}
			else if (shootHit.transform.tag == "ItemForExplosion")
			{
                GameObject expl = GameObjectPool.Spawn(explosion, new Vector3 (shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), shootHit.transform.rotation);
                expl.GetComponent<Explosion>().whoShoot = whoShoot;
                expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
                GameObjectPool.Unspawn(gameObject);
			}
            else if (shootHit.transform.tag == "Enemy" && shootHit.transform.parent.GetComponent<BasePersonController>().isExploid == false)
			{
                GameObject expl = GameObjectPool.Spawn(explosion, new Vector3 (shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), shootHit.transform.rotation);
                expl.GetComponent<Explosion>().whoShoot = whoShoot;
                expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
                GameObjectPool.Unspawn(gameObject);
			}
            
		}
	}

    void OnCollisionEnter(Collision other)
    {
        // Uses only the first contact. The rotation turns the explosion's up axis to match the
        // surface normal.
        ContactPoint contact = other.contacts[0];
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 pos = contact.point;
        GameObject expl = GameObjectPool.Spawn(explosion, new Vector3(pos.x + 0.1f, pos.y + 0.1f, pos.z - 0.1f), rotation);
        expl.GetComponent<Explosion>().whoShoot = whoShoot;
        expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
        GameObjectPool.Unspawn(gameObject);
    }

    void OnCollisionStay(Collision other)
    {
        // Position and rotation come from the last raycast hit, not from this collision's
        // contacts.
        GameObject expl = GameObjectPool.Spawn(explosion, new Vector3(shootHit.point.x + 0.1f, shootHit.point.y + 0.1f, shootHit.point.z - 0.1f), shootHit.transform.rotation);
        expl.GetComponent<Explosion>().whoShoot = whoShoot;
        expl.GetComponent<Explosion>().damage = Mathf.RoundToInt(expl.GetComponent<Explosion>().damage * PlayerPrefs.GetFloat("GrenadeDamage"));
        GameObjectPool.Unspawn(gameObject);
    }
    
}
