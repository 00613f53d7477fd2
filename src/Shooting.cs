using System.Collections;
using UnityEngine;

/// <summary>
/// One weapon's gun, on a child of the hero or of a person. While its owner's isWeaponShoot is on
/// it fires every timeBetweenBullets: one round from the magazine (curAmmo), the muzzle effect and
/// its sound, and a ray ahead that damages the first person, Health or hero it hits; a person hit
/// turns on the shooter, and one the hero kills counts as a blast kill does. A launcher
/// (rocket set) fires a rocket instead. An empty magazine is refilled from the reserve (allAmmo)
/// by the Reload coroutine.
/// </summary>
public class Shooting : MonoBehaviour
{
    public int allAmmo;
    public int curAmmo;
    public int ammoInWeapon;
    public Sprite weaponSprite;
    public Sprite weaponSpriteNext;
    public Sprite ammo;
    public string animNameProc;
    public string animNameStart;
    public int weapon_number;
    public bool isReload;
    public int SellingAmmo;
    public int countBuyingAmmo;
    public GameObject gunParticles;
    public GameObject gunParticles_2;
    public GameObject startLaserPositin;
    public int damage = 10;
    public float range = 100f;
    public float timeBetweenBullets = 0.15f;
    public float reloadTime = 1.5f;
    public GameObject rocket;

    float timer;

    void Update()
    {
        timer += Time.deltaTime;
        PlayerController hero = GetComponentInParent<PlayerController>();
        BasePersonController person = GetComponentInParent<BasePersonController>();
        bool shooting = hero ? hero.isWeaponShoot : person && person.isWeaponShoot;
        Animator animator = transform.parent.GetComponent<Animator>();
        if (animator && !string.IsNullOrEmpty(animNameProc))
        {
            animator.SetBool(animNameProc, shooting && curAmmo > 0);
        }
        if (curAmmo <= 0 && allAmmo > 0 && !isReload)
        {
            StartCoroutine("Reload");
        }
        if (shooting && curAmmo > 0 && !isReload && timer >= timeBetweenBullets)
        {
            timer = 0f;
            Fire(transform.parent.gameObject);
        }
    }

    void Fire(GameObject owner)
    {
        curAmmo -= 1;
        if (gunParticles)
        {
            gunParticles.GetComponent<ParticleSystem>().Play();
        }
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }
        if (rocket)
        {
            GameObject newRocket = GameObjectPool.Spawn(rocket, transform.position, transform.rotation);
            newRocket.GetComponent<RocketFly>().whoShoot = owner;
            return;
        }
        RaycastHit shootHit;
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out shootHit, range))
        {
            // Body parts are children of the person, so the person is the hit object's parent.
            Transform hit = shootHit.transform;
            BasePersonController person = hit.parent ? hit.parent.GetComponent<BasePersonController>() : null;
            // The WeaponDamage upgrade is the hero's: it scales his bullets only.
            float hurt = owner.name == "Player" ? damage * PlayerPrefs.GetFloat("WeaponDamage", 1f) : damage;
            if (person && person.gameObject != owner && person.life > 0)
            {
                // As a blast does, the bullet turns the person on whoever shot it.
                person.setTarget(owner);
                person.life -= hurt;
                if (person.life <= 0)
                {
                    if (owner.name == "Player")
                    {
                        Explosion.CountKill(owner, shootHit.collider, name, (int)hurt);
                    }
                    person.Die();
                }
            }
            else if (hit.GetComponent<Health>())
            {
                hit.GetComponent<Health>().whoShoot = owner;
                hit.GetComponent<Health>().health -= hurt;
            }
            else if (hit.GetComponent<PlayerController>() && hit.gameObject != owner)
            {
                hit.GetComponent<PlayerController>().health -= hurt;
            }
        }
    }

    /// <summary>
    /// Refills the magazine from the reserve after reloadTime (scaled by the ReloadTime option).
    /// </summary>
    IEnumerator Reload()
    {
        isReload = true;
        yield return new WaitForSeconds(reloadTime * PlayerPrefs.GetFloat("ReloadTime", 1f));
        int count = allAmmo < ammoInWeapon ? allAmmo : ammoInWeapon;
        curAmmo = count;
        allAmmo -= count;
        isReload = false;
    }
}
