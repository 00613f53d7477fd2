/*
 * Runs a pooled blast and books any kills it causes. Start fires the first blast, and OnEnable
 * fires one on every later activation; the isFirstTime flag, cleared only at the end of Start,
 * keeps the two from both firing. Each blast spawns the afterExplosion prefab from GameObjectPool
 * near ground level and plays the cached sound. It then walks every collider from one
 * Physics.OverlapSphere query and handles it by tag: props are pushed, mines are passed on, and
 * the hero and enemies are knocked down or killed. Player kills advance PlayerPrefs mission
 * counters, partly inline and partly through the static CountKill, which other callers share.
 * DeleteObject hands the object back to the pool 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Explosion : MonoBehaviour
{
    /// <summary>
    /// Used three ways: as the OverlapSphere radius, as the falloff distance in every
    /// AddExplosionForce call, and as the cut-off in the two distance tests that choose how an
    /// enemy is handled.
    /// </summary>
    public float radius;
    /// <summary>
    /// Base force, scaled per target: ×10 for loose items, ×150 for carts, ×500 for enemies and
    /// ×750 for the hero. For example, power 2 gives an enemy a push of 1000 at the centre, and
    /// AddExplosionForce weakens it with distance.
    /// </summary>
    public float power;
    /// <summary>
    /// Life taken from the hero and from enemies on the first enemy branch. It is also compared
    /// with an enemy's remaining life to predict a kill, and it is added to the Tasks5_4 running
    /// total.
    /// </summary>
    public int damage;
    /// <summary>
    /// Cached once in Start from this object's AudioSource and replayed on each pooled reuse.
    /// </summary>
    AudioSource soundExplosion;
    int maskLayer;
    /// <summary>
    /// Stays true until Start has run once. OnEnable fires before Start on the first activation, so
    /// without this flag that first activation would blast twice. It would also call explosion
    /// before soundExplosion had been cached.
    /// </summary>
    bool isFirstTime = true;
    /// <summary>
    /// The object credited with the blast. It may be null: then no target is set, no Health is
    /// credited and no kill is counted, but damage and forces still apply.
    /// </summary>
    public GameObject whoShoot;
    /// <summary>
    /// Prefab spawned through GameObjectPool at each blast. It must carry an AfterExplosion
    /// component, because explosion reads its isTNT flag to pick the spawned copy's scale.
    /// </summary>
    public GameObject afterExplosion;
    float randomSlip;
    /// <summary>
    /// In the first enemy test, isBarrel blocks the life-over-20 case. On its own it also satisfies
    /// the second test. So a barrel sends an enemy down the lethal branch unless the enemy's root
    /// lies beyond radius with life under 20.
    /// </summary>
    public bool isBarrel;
    /// <summary>
    /// The copy most recently spawned from afterExplosion; only its scale is changed after
    /// spawning.
    /// </summary>
    GameObject newAfterExplosion;
    // Before first frame
    void Start()
    {
        // A fixed -90 tilt, set once. The spawned after-effect copies get the same tilt plus a
        // random yaw.
        transform.rotation = Quaternion.Euler(-90, 0, 0);
        // Reads the saved Volume setting once. PlayerPrefs.GetFloat returns 0 for a key that was
        // never saved, so the blast is silent until a volume is stored. Later pooled reuses skip
        // Start and keep this value.
        transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume");
        maskLayer = LayerMask.GetMask("Default");
        soundExplosion = transform.GetComponent<AudioSource>();
        // The first blast fires only after the AudioSource is cached. The flag is cleared
        // afterwards so that OnEnable handles every later activation from the pool.
        explosion();
        isFirstTime = false;
    }

    /// <summary>
    /// Runs one whole blast: after-effect, sound, one OverlapSphere pass handling each collider by
    /// tag, then the timed return to the pool. A person with several colliders in range is reached
    /// once per collider. The enemy path's entry flags, set at the end of the first branch, make
    /// later colliders of the same person skip it.
    /// </summary>
    public void explosion()
    {
        // In the scene with build index 6 the after-effect sits at height 15.6 instead of 0.1. In
        // both cases only x and z follow the blast, and the yaw is random between 0 and 360
        // degrees, so repeated copies do not line up.
        if (SceneManager.GetActiveScene().buildIndex == 6)
        {
            newAfterExplosion = GameObjectPool.Spawn(afterExplosion, new Vector3(transform.position.x, 15.6f, transform.position.z), Quaternion.Euler(-90, Random.Range(0f, 360f), 0));

        }
        else
        {
            newAfterExplosion = GameObjectPool.Spawn(afterExplosion, new Vector3(transform.position.x, 0.1f, transform.position.z), Quaternion.Euler(-90, Random.Range(0f, 360f), 0));

        }
        // isTNT is read from the prefab, not from the spawned copy. It gives scale 4.5 when set
        // and 3 otherwise, overwriting any scale a reused pooled copy kept from earlier.
        if (!afterExplosion.GetComponent<AfterExplosion>().isTNT)
        {
            newAfterExplosion.transform.localScale = new Vector3(3, 3, 3);
        }
        else
        {
            newAfterExplosion.transform.localScale = new Vector3(4.5f, 4.5f, 4.5f);
        }
        soundExplosion.Play();
        // The centre is read once so that every force and distance test in the loop uses the same
        // point.
        Vector3 explosionPos = transform.position;
        // Returns every collider overlapping the sphere, including this object's own if it has
        // one. An object with several colliders appears once per collider.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            // This first chain handles props, and each tag test compares exact strings. A Mine
            // collider is passed to ForMine.Explosion on the same object, so that object must
            // carry ForMine.
            if (hit.transform.tag == "Mine")
            {
                hit.transform.   GetComponent<ForMine>().Explosion();
            }
            else  if (hit.transform.tag == "Cart")
            {
                // A cart becomes a loose physics body. Its physics material is cleared, it is made
                // dynamic with gravity, and its trigger is turned off so it collides. It is then
                // pushed with power×150 and upward modifier 1. The BoxCollider and Rigidbody must
                // sit on the hit object itself.
                hit.transform.GetComponent<BoxCollider>().sharedMaterial = null;
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                rb.isKinematic = false;
                rb.useGravity = true;
                hit.GetComponent<BoxCollider>().isTrigger = false;
                rb.AddExplosionForce(power * 150, explosionPos, radius, 1.0F);
            }
            else if (hit.transform.tag == "ItemForExplosion" && hit.GetComponent<Rigidbody>())
            {
                // Loose items qualify only if they have a Rigidbody, which the condition checks.
                // They get the weakest push, power×10: power 5 gives 50 at the centre, falling
                // towards 0 at radius.
                Rigidbody rb = hit.GetComponent<Rigidbody>();
                rb.isKinematic = false;
                rb.useGravity = true;
                rb.AddExplosionForce(power * 10, explosionPos, radius, 1.0F);
            }
            // A second, separate chain starts here. A GameObject has only one tag, so a collider
            // still matches at most one branch across both chains.
            if (hit.transform.tag == "GasBallon")
            {
                // The shooter is handed to Health before the 1000-point cut, so Health already
                // holds whoShoot when its health drops.
                if (whoShoot)
                {
                    hit.transform.GetComponent<Health>().whoShoot = whoShoot.gameObject;
                }
                hit.transform.GetComponent<Health>().health -= 1000;
            }
            
                else if (hit.transform.tag == "Player" & hit.transform.name== "FatWoman_Bottom")
            {
                // Only the hero's collider named FatWoman_Bottom counts, so other hero colliders
                // in the sphere do not repeat the knockdown. PlayerController, the Rigidbody, the
                // Animator and the other components sit on that collider's grandparent. A hero in
                // water, marked isBloodTrackBody or already isExploid is left alone.
                if (!hit.transform.parent.parent.GetComponent<PlayerController>().isWater & !hit.transform.parent.parent.GetComponent<PlayerController>().isBloodTrackBody & !hit.transform.parent.parent.GetComponent<PlayerController>().isExploid)
                {
                    Rigidbody heroBody = hit.transform.parent.parent.GetComponent<Rigidbody>();
                    // Damage is applied before the bar update so the bar shows the new value:
                    // fillAmount is health divided by allHealth.
                    hit.transform.parent.parent.GetComponent<PlayerController>().health -= damage;
                    hit.transform.parent.parent.GetComponent<PlayerController>().heroHealth.GetComponent<Image>().fillAmount =
  hit.transform.parent.parent.GetComponent<PlayerController>().health / hit.transform.parent.parent.GetComponent<PlayerController>().allHealth;
                    // A hero carrying a cart drops it first. The cart is the first child of aim,
                    // and its ForCart is re-enabled before DropCart is called. Then handGunCopy is
                    // hidden and the MeshRenderer of each active weapon is shown again.
                    if (hit.transform.parent.parent.GetComponent<PlayerController>().isCart)
                    {
                        hit.transform.parent.parent.GetComponent<PlayerController>().isCart = false;
                        hit.transform.parent.parent.GetComponent<PlayerController>().animator.SetBool("isCart", false);
                        GameObject heldCart = hit.transform.parent.parent.GetComponent<PlayerController>().aim.GetChild(0).gameObject;
                        heldCart.GetComponent<ForCart>().enabled = true;
                        heldCart.GetComponent<ForCart>().DropCart();
                        hit.transform.parent.parent.GetComponent<PlayerController>().handGunCopy.SetActive(false);
                        for (int a=0; a< hit.transform.parent.parent.GetComponent<PlayerController>().weapons.Count; a++)
                        {
                            if (  hit.transform.parent.parent.GetComponent<PlayerController>().weapons[a].activeSelf)
                            {
                                hit.transform.parent.parent.GetComponent<PlayerController>().weapons[a].GetComponent<MeshRenderer>().enabled = true;
                            }
                        }
                    }
                    // Knockdown sequence. It plays the slip trigger and disables Sample. It makes
                    // the Rigidbody dynamic with gravity and disables the NavMeshAgent so the
                    // agent stops driving the transform and physics can move the body. It disables
                    // the bottom capsule and makes the root box collider solid so the body lands.
                    hit.transform.parent.parent.GetComponent<Animator>().SetTrigger("isSlip");
                    hit.transform.parent.parent.GetComponent<Sample>().enabled = false;
                    heroBody.isKinematic = false;
                    heroBody.useGravity = true;
                    hit.transform.parent.parent.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    hit.transform.GetComponent<CapsuleCollider>().enabled = false;
                    hit.transform.parent.parent.GetComponent<BoxCollider>().isTrigger = false;
                    // The strongest push in the class: power×750 with upward modifier 2, which
                    // lifts the hero more than props or carts.
                    heroBody.AddExplosionForce(power * 750, explosionPos, radius, 2.0F);
                    for (int we = 0; we < hit.transform.parent.parent.GetComponent<PlayerController>().weapons.Count; we++)
                    {
                        // Deactivates each weapon's first child, whether or not the weapon itself
                        // is active.
                        hit.transform.parent.parent.GetComponent<PlayerController>().weapons[we].transform.GetChild(0).gameObject.SetActive(false);
                    }
                    // Turns off raycast hits on the joystick image, so touches stop reaching it
                    // while the hero is down.
                    hit.transform.parent.parent.GetComponent<PlayerController>().joystick.raycastTarget = false;
                    // Both coroutines are started by name, so methods with exactly these names
                    // must exist on PlayerController. WakeUpHero receives the hit collider's
                    // GameObject.
                    hit.transform.parent.parent.GetComponent<PlayerController>().StartCoroutine("WakeUpHero", hit.gameObject);
                    hit.transform.parent.parent.GetComponent<PlayerController>().StartCoroutine("EndShootAfterUp");
                }
            }
           
           else if (hit.transform.tag == "Enemy" && hit.transform.parent.GetComponent<BasePersonController>() && !hit.transform.parent.GetComponent<BasePersonController>().onFloar & !hit.transform.parent.GetComponent<BasePersonController>().isWater & !hit.transform.parent.GetComponent<BasePersonController>().isBloodTrackBody& !hit.transform.parent.GetComponent<BasePersonController>().isExploid & !hit.transform.parent.GetComponent<BasePersonController>().isOnBack)
            {
                // Reached only for a collider tagged Enemy whose parent holds BasePersonController
                // and is not on the floor, in water, a blood-track body, blown up or on its back.
                // Any of those flags makes the person ignore the blast entirely.
                hit.transform.parent.GetComponent<BasePersonController>().isWeaponShoot = false;
                // Persons whose parent name starts with Wild keep their current target; every
                // other person loses it. Substring(0, 4) needs a parent name at least four
                // characters long.
                if (hit.transform.parent.name.Substring(0, 4) != "Wild")
                {
                    hit.transform.parent.GetComponent<BasePersonController>().setTarget(null);
                }
                // Both sides of & are evaluated, and the cart is dropped only when isCarting is
                // set and a cart is assigned. The person's references are cleared before DropCart
                // runs.
                if (hit.transform.parent.GetComponent<BasePersonController>().isCarting & hit.transform.parent.GetComponent<BasePersonController>().cart != null)
                {
                    GameObject cart= hit.transform.parent.GetComponent<BasePersonController>().cart;
                    cart.GetComponent<ForCart>().enabled = true;
                    hit.transform.parent.GetComponent<BasePersonController>().cart = null;
                    hit.transform.parent.GetComponent<BasePersonController>().isCarting = false;                    
                    cart.GetComponent<ForCart>().DropCart();
                }
                
                    if (!hit.transform.parent.GetComponent<BasePersonController>().isExploid)
                    {
                    // & binds tighter than ||, so this reads (life > 20 and not a barrel) or (root
                    // beyond radius and life < 20). For example, life 50 from a grenade is taken
                    // here. So is life 10 when the parent's root lies outside radius while one
                    // child collider overlaps the sphere. Life 15 inside radius falls through to
                    // the lethal test below.
                    if (hit.transform.parent.GetComponent<BasePersonController>().life > 20 & !isBarrel || ((Vector3.Distance(hit.transform.parent.position, transform.position) > radius) & (hit.transform.parent.GetComponent<BasePersonController>().life < 20)) )
                    {
                        // A person hit by someone else's blast turns on the shooter. The kill
                        // check runs before life is cut, with life <= damage predicting the kill:
                        // life 25 against damage 30 counts, life 35 does not.
                        if (whoShoot)
                        {
                            if (hit.transform.parent.gameObject != whoShoot)
                            {
                                hit.transform.parent.GetComponent<BasePersonController>().target = whoShoot;
                                hit.transform.parent.GetComponent<BasePersonController>().isEnemyAttack = true;
                            }
                            if (whoShoot.name == "Player" & hit.transform.parent.GetComponent<BasePersonController>().life <= damage)
                            {
                                // name here is this Explosion object's own name, not the hit
                                // person's.
                                CountKill(whoShoot, hit, name, damage);
                            }
                        }
                            // For example, life 50 minus damage 30 leaves 20, so the person
                            // survives and is knocked down below. Life 25 minus 30 leaves -5, and
                            // Die is called.
                            hit.transform.parent.GetComponent<BasePersonController>().life -= damage;
                            // A Wild person who survives freezes every enabled person in the level
                            // controller's wildPersonsOnLevel list: agent off, controller off,
                            // walk animation off. The list is reached through the hit person's own
                            // levelController.
                            if (hit.transform.parent.name.Substring(0, 4) == "Wild" & hit.transform.parent.GetComponent<BasePersonController>().life > 0)
                            {
                                for (int w = 0; w < hit.transform.parent.GetComponent<BasePersonController>().levelController.wildPersonsOnLevel.Count; w++)
                                {
                                    if ( hit.transform.parent.GetComponent<BasePersonController>().levelController.wildPersonsOnLevel[w].GetComponent<BasePersonController>().enabled)
                                    {
                                        hit.transform.parent.GetComponent<BasePersonController>().levelController.wildPersonsOnLevel[w].GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                                        hit.transform.parent.GetComponent<BasePersonController>().levelController.wildPersonsOnLevel[w].GetComponent<BasePersonController>().enabled = false;
                                        hit.transform.parent.GetComponent<BasePersonController>().levelController.wildPersonsOnLevel[w].GetComponent<BasePersonController>().animator.SetBool("isWalk", false);
                                    }
                                }
                            }
                            // The person becomes a physics body. Its controller is turned off and
                            // its root moves to layer 0. The agent is disabled so it no longer
                            // steers the transform, and the Rigidbody is made dynamic and pushed
                            // with power×500, upward modifier 2.
                            hit.transform.parent.GetComponent<BasePersonController>().enabled = false;
                            hit.transform.parent.transform.gameObject.layer = 0;
                            hit.transform.parent.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            hit.transform.parent.GetComponent<Rigidbody>().isKinematic = false;
                            hit.transform.parent.GetComponent<Rigidbody>().useGravity = true;
                            hit.transform.parent.GetComponent<Rigidbody>().AddExplosionForce(power * 500, explosionPos, radius, 2.0F);

                            // Disables the CapsuleCollider on each direct child that has one.
                            // Disabled colliders are not returned by physics queries, so later
                            // blasts and hits no longer find them.
                            for (int b = 0; b < hit.transform.parent.childCount; b++)
                            {
                                if (hit.transform.parent.GetChild(b).GetComponent<CapsuleCollider>())
                                {
                                    hit.transform.parent.GetChild(b).GetComponent<CapsuleCollider>().enabled = false;
                                }
                            }
                            // A survivor is laid on its back and GetUp is started by name with its
                            // GameObject. For each active entry in weapons, the child at the same
                            // index and that weapon's first child are deactivated.
                            if (hit.transform.parent.GetComponent<BasePersonController>().life > 0)
                            {
                                hit.transform.parent.GetComponent<Animator>().SetTrigger("isSlip");
                                hit.transform.parent.GetComponent<BasePersonController>().isOnBack = true;
                                hit.transform.parent.GetComponent<BasePersonController>().StartCoroutine("GetUp", hit.transform.parent.gameObject);
                                for (int a = 0; a < hit.transform.parent.GetComponent<BasePersonController>().weapons.Count; a++)
                                {
                                    if (hit.transform.parent.GetComponent<BasePersonController>().weapons[a].activeSelf)
                                    {
                                        hit.transform.parent.GetChild(a).gameObject.SetActive(false);
                                        hit.transform.parent.GetComponent<BasePersonController>().weapons[a].transform.GetChild(0).gameObject.SetActive(false);
                                    }
                                }
                            }
                            else
                            {
                                // Die is called on BasePersonController, and the two flags below
                                // are still set after it returns.
                                hit.transform.parent.GetComponent<BasePersonController>().Die();
                            }
                            // Set for survivors and the dead alike, so further colliders of this
                            // person in the same sphere, and later blasts, fail the entry test.
                            hit.transform.parent.GetComponent<BasePersonController>().isExploid = true;
                            hit.transform.parent.GetComponent<BasePersonController>().getDawn = true;
                    }
                    else if ((Vector3.Distance(hit.transform.parent.position, transform.position) <= radius ) && (hit.transform.parent.GetComponent<BasePersonController>().life < 20 | hit.transform.parent.GetComponent<BasePersonController>().life <= damage) || isBarrel)
                    {
                        // Plays the bodyShot clip through InstMusic before any kill is booked.
                        hit.transform.parent.GetComponent<BasePersonController>().InstMusic(hit.transform.parent.GetComponent<BasePersonController>().bodyShot);

                        // Only a shooter named Player earns credit. Here both Kills and Headshots
                        // rise by one, whereas CountKill raises only Kills. Every SetInt is
                        // followed by Save, which writes the value to storage immediately.
                        if (whoShoot&& whoShoot.name == "Player")
                        {
                            PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
                            PlayerPrefs.SetInt("Headshots", PlayerPrefs.GetInt("Headshots") + 1);
                            PlayerPrefs.Save();
                            // This block mirrors CountKill's missions inline, keyed on
                            // PlayerController.scene from 3 to 7. Each counter has a cap: it rises
                            // only while below the cap, and the reward fires on the step that
                            // reaches it. For example, Tasks1_4 moves from 19 to 20,
                            // MissionComplete(500, 7) runs once, and it never moves again.
                            if (whoShoot.GetComponent<PlayerController>().scene == 3 & whoShoot.name == "Player")
                            {
                                if (PlayerPrefs.GetInt("Tasks1_4") < 20)
                                {
                                    PlayerPrefs.SetInt("Tasks1_4", PlayerPrefs.GetInt("Tasks1_4") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_4") == 20)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(500, 7);
                                    }
                                }
                                // Boss missions are one-shot with cap 1. On completion the key
                                // Boss plus (scene − 2) is set to 2; with scene 3 that key is
                                // Boss1.
                                if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks1_6") < 1)
                                {
                                    PlayerPrefs.SetInt("Tasks1_6", PlayerPrefs.GetInt("Tasks1_6") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks1_6") == 1)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 9);
                                        PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                                        PlayerPrefs.Save();
                                    }
                                }
                            }
                            else if (whoShoot.GetComponent<PlayerController>().scene == 4 & whoShoot.name == "Player")
                            {

                                if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks2_8") < 1)
                                {
                                    PlayerPrefs.SetInt("Tasks2_8", PlayerPrefs.GetInt("Tasks2_8") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks2_8") == 1)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 8);
                                        PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                                        PlayerPrefs.Save();
                                    }
                                }
                                // Bomb and Wild missions depend on the prefix of the hit person's
                                // parent name.
                                if (hit.transform.parent.name.Substring(0, 4) == "Bomb" && PlayerPrefs.GetInt("Tasks2_1") < 3)
                                {
                                    PlayerPrefs.SetInt("Tasks2_1", PlayerPrefs.GetInt("Tasks2_1") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks2_1") == 3)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(500, 2);
                                    }
                                }
                                // Blast-kind missions here compare the first characters of this
                                // explosion's own name using Substring with a fixed length. For
                                // example, a name beginning ExplosionBarrel advances Tasks2_5, at
                                // most three times.
                                if (name.Substring(0, 15) == "ExplosionBarrel" && PlayerPrefs.GetInt("Tasks2_5") < 3)
                                {
                                    PlayerPrefs.SetInt("Tasks2_5", PlayerPrefs.GetInt("Tasks2_5") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks2_5") == 3)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(500, 3);
                                    }
                                }
                                // Counts every player kill in scene 4 on this path, whatever the
                                // target or blast kind, up to 30.
                                if (PlayerPrefs.GetInt("Tasks2_3") < 30)
                                {
                                    PlayerPrefs.SetInt("Tasks2_3", PlayerPrefs.GetInt("Tasks2_3") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks2_3") == 30)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 6);

                                    }
                                }
                                if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks2_2") < 4)
                                {
                                    PlayerPrefs.SetInt("Tasks2_2", PlayerPrefs.GetInt("Tasks2_2") + 1);

                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks2_2") == 4)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 7);
                                    }
                                }
                            }
                            else if (whoShoot.GetComponent<PlayerController>().scene == 5 & whoShoot.name == "Player")
                            {
                                if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks3_8") < 1)
                                {
                                    PlayerPrefs.SetInt("Tasks3_8", PlayerPrefs.GetInt("Tasks3_8") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks3_8") == 1)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 9);
                                        PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                                        PlayerPrefs.Save();
                                    }
                                }
                                // Mine and barrel blasts feed separate counters, each capped at 5
                                // and each paying a different reward on its fifth kill.
                                if (name.Substring(0, 13) == "ExplosionMine" && PlayerPrefs.GetInt("Tasks3_6") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks3_6", PlayerPrefs.GetInt("Tasks3_6") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks3_6") == 5)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(500, 2);
                                    }
                                }
                                if (name.Substring(0, 15) == "ExplosionBarrel" && PlayerPrefs.GetInt("Tasks3_9") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks3_9", PlayerPrefs.GetInt("Tasks3_9") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks3_9") == 5)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 5);
                                    }
                                }
                                // General kill count for scene 5, capped at 50; it moves alongside
                                // any target-specific count above.
                                if (PlayerPrefs.GetInt("Tasks3_5") < 50)
                                {
                                    PlayerPrefs.SetInt("Tasks3_5", PlayerPrefs.GetInt("Tasks3_5") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks3_5") == 50)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 7);
                                    }
                                }
                                if (hit.transform.parent.name.Substring(0, 4) == "Bomb" && PlayerPrefs.GetInt("Tasks3_1") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks3_1", PlayerPrefs.GetInt("Tasks3_1") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks3_1") == 5)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(500, 4);
                                    }
                                }
                                if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks3_2") < 5)
                                {
                                    PlayerPrefs.SetInt("Tasks3_2", PlayerPrefs.GetInt("Tasks3_2") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks3_2") == 5)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 8);
                                    }
                                }
                            }
                            else if (whoShoot.GetComponent<PlayerController>().scene == 6 & whoShoot.name == "Player")
                            {
                                if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks4_8") < 1)
                                {
                                    PlayerPrefs.SetInt("Tasks4_8", PlayerPrefs.GetInt("Tasks4_8") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks4_8") == 1)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 8);
                                        PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                                        PlayerPrefs.Save();
                                    }
                                }
                                if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks4_3") < 6)
                                {
                                    PlayerPrefs.SetInt("Tasks4_3", PlayerPrefs.GetInt("Tasks4_3") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks4_3") == 6)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 7);
                                    }
                                }
                                if (name.Substring(0, 16) == "ExplosionGrenade" && PlayerPrefs.GetInt("Tasks4_2") < 10)
                                {
                                    PlayerPrefs.SetInt("Tasks4_2", PlayerPrefs.GetInt("Tasks4_2") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks4_2") == 10)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 2);
                                    }
                                }
                                // General kill count for scene 6, capped at 100.
                                if (PlayerPrefs.GetInt("Tasks4_1") < 100)
                                {
                                    PlayerPrefs.SetInt("Tasks4_1", PlayerPrefs.GetInt("Tasks4_1") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks4_1") == 100)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 6);
                                    }
                                }
                            }
                            else if (whoShoot.GetComponent<PlayerController>().scene == 7 & whoShoot.name == "Player")
                            {
                                // Only blasts whose own name starts with ExplosionRocket count
                                // here, up to 50.
                                if (name.Substring(0, 15) == "ExplosionRocket" && PlayerPrefs.GetInt("Tasks5_6") < 50)
                                {
                                    PlayerPrefs.SetInt("Tasks5_6", PlayerPrefs.GetInt("Tasks5_6") + 1);
                                    PlayerPrefs.Save();

                                    if (PlayerPrefs.GetInt("Tasks5_6") == 50)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 5);
                                    }
                                }

                                if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks5_10") < 1)
                                {
                                    PlayerPrefs.SetInt("Tasks5_10", PlayerPrefs.GetInt("Tasks5_10") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_10") == 1)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(2500, 8);
                                        PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                                        PlayerPrefs.Save();
                                    }
                                }
                                    if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks5_7") < 7)
                                {
                                    PlayerPrefs.SetInt("Tasks5_7", PlayerPrefs.GetInt("Tasks5_7") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_7") == 7)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 7);
                                    }
                                }
                                // Four tiered totals all advance on every kill. The 200th kill
                                // completes Tasks5_2 while the others keep counting towards 300,
                                // 400 and 500, each paying once.
                                if (PlayerPrefs.GetInt("Tasks5_2") < 200)
                                {
                                    PlayerPrefs.SetInt("Tasks5_2", PlayerPrefs.GetInt("Tasks5_2") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_2") == 200)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(2500, 2);
                                    }
                                }
                                if (PlayerPrefs.GetInt("Tasks5_3") < 300)
                                {
                                    PlayerPrefs.SetInt("Tasks5_3", PlayerPrefs.GetInt("Tasks5_3") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_3") == 300)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(3000, 2);
                                    }
                                }
                                if (PlayerPrefs.GetInt("Tasks5_11") < 400)
                                {
                                    PlayerPrefs.SetInt("Tasks5_11", PlayerPrefs.GetInt("Tasks5_11") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_11") == 400)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(4000, 2);
                                    }
                                }
                                if (PlayerPrefs.GetInt("Tasks5_12") < 500)
                                {
                                    PlayerPrefs.SetInt("Tasks5_12", PlayerPrefs.GetInt("Tasks5_12") + 1);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_12") == 500)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(5000, 2);
                                    }
                                }
                                // This total adds damage rather than 1, so it can jump past the
                                // goal. >= catches that: 99980 plus 40 gives 100020 and pays once,
                                // and the < 100000 guard stops further adds.
                                if (PlayerPrefs.GetInt("Tasks5_4") < 100000)
                                {
                                    PlayerPrefs.SetInt("Tasks5_4", PlayerPrefs.GetInt("Tasks5_4") + damage);
                                    PlayerPrefs.Save();
                                    if (PlayerPrefs.GetInt("Tasks5_4") >= 100000)
                                    {
                                        whoShoot.GetComponent<PlayerController>().MissionComplete(5000, 6);
                                    }
                                }
                            }

                        }
                            // Applied whether or not a shooter exists, so a life under 20 ends far
                            // below zero. bloodExplosion is started by name and receives the
                            // collider's own GameObject, not the parent.
                            hit.transform.parent.GetComponent<BasePersonController>().life -= 1000;
                        hit.transform.parent.GetComponent<BasePersonController>().StartCoroutine("bloodExplosion",hit.transform.gameObject);
                    }
                }
            }
        }
        // Scheduled once per blast after every collider is handled, so the object stays active for
        // 1.5 seconds.
        StartCoroutine("DeleteObject");
    }

    /// <summary>
    /// A person killed by the hero, by a blast or by a bullet (Shooting.Fire): Kills, the scene's
    /// kill missions and their rewards. killerName is the killer's own name, so the counts tied
    /// to a blast's kind (ExplosionBarrel, ExplosionMine, ExplosionGrenade, ExplosionRocket) move only
    /// for that blast; damage adds to the Tasks5_4 total.
    /// </summary>
    public static void CountKill(GameObject whoShoot, Collider hit, string killerName, int damage)
    {
        // Only Kills rises here. whoShoot must carry PlayerController: scene is read before the
        // name check, and & evaluates both sides.
        PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
        PlayerPrefs.Save();
        // Scenes 3 to 7 each have their own mission keys, and any other scene changes only Kills.
        // Every counter follows the same pattern: raise while below the cap, then reward on the
        // exact step that reaches it.
        if (whoShoot.GetComponent<PlayerController>().scene == 3 & whoShoot.name == "Player")
        {
            if (PlayerPrefs.GetInt("Tasks1_4") < 20)
            {
                PlayerPrefs.SetInt("Tasks1_4", PlayerPrefs.GetInt("Tasks1_4") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks1_4") == 20)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(500, 7);
                }
            }
            // hit is the collider. Its parent's name prefix, Boss, Bomb or Wild, selects the
            // target-specific missions, so the parent name needs at least four characters.
            if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks1_6") < 1)
            {
                PlayerPrefs.SetInt("Tasks1_6", PlayerPrefs.GetInt("Tasks1_6") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks1_6") == 1)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 9);
                    // Boss completion also stores 2 under Boss plus (scene − 2); with scene 3 the
                    // key is Boss1.
                    PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                    PlayerPrefs.Save();
                }
            }
        }
        else if (whoShoot.GetComponent<PlayerController>().scene == 4 & whoShoot.name == "Player")
        {

            if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks2_8") < 1)
            {
                PlayerPrefs.SetInt("Tasks2_8", PlayerPrefs.GetInt("Tasks2_8") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks2_8") == 1)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 8);
                    PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                    PlayerPrefs.Save();
                }
            }
            if (hit.transform.parent.name.Substring(0, 4) == "Bomb" && PlayerPrefs.GetInt("Tasks2_1") < 3)
            {
                PlayerPrefs.SetInt("Tasks2_1", PlayerPrefs.GetInt("Tasks2_1") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks2_1") == 3)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(500, 2);
                }
            }
            // Here killerName is the killer's own object name. A blast's prefix
            // (ExplosionBarrel, ExplosionMine, ExplosionGrenade,
            // ExplosionRocket) decides which weapon-specific mission
            // advances; a gun's name advances none.
            if (killerName.StartsWith("ExplosionBarrel") && PlayerPrefs.GetInt("Tasks2_5") < 3)
            {
                PlayerPrefs.SetInt("Tasks2_5", PlayerPrefs.GetInt("Tasks2_5") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks2_5") == 3)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(500, 3);
                }
            }
            // Tasks2_3 counts every player kill in scene 4, whatever the target or weapon, up to
            // 30.
            if (PlayerPrefs.GetInt("Tasks2_3") < 30)
            {
                PlayerPrefs.SetInt("Tasks2_3", PlayerPrefs.GetInt("Tasks2_3") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks2_3") == 30)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 6);

                }
            }
            if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks2_2") < 4)
            {
                PlayerPrefs.SetInt("Tasks2_2", PlayerPrefs.GetInt("Tasks2_2") + 1);

                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks2_2") == 4)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 7);
                }
            }
        }
        else if (whoShoot.GetComponent<PlayerController>().scene == 5 & whoShoot.name == "Player")
        {
            if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks3_8") < 1)
            {
                PlayerPrefs.SetInt("Tasks3_8", PlayerPrefs.GetInt("Tasks3_8") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks3_8") == 1)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 9);
                    PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                    PlayerPrefs.Save();
                }
            }
            if (killerName.StartsWith("ExplosionBarrel") && PlayerPrefs.GetInt("Tasks3_9") < 5)
            {
                PlayerPrefs.SetInt("Tasks3_9", PlayerPrefs.GetInt("Tasks3_9") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks3_9") == 5)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 5);
                }
            }
            if (killerName.StartsWith("ExplosionMine") && PlayerPrefs.GetInt("Tasks3_6") < 5)
            {
                PlayerPrefs.SetInt("Tasks3_6", PlayerPrefs.GetInt("Tasks3_6") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks3_6") == 5)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(500, 2);
                }
            }
            // General scene 5 kill count, capped at 50 and paid on the 50th.
            if (PlayerPrefs.GetInt("Tasks3_5") < 50)
            {
                PlayerPrefs.SetInt("Tasks3_5", PlayerPrefs.GetInt("Tasks3_5") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks3_5") == 50)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 7);
                }
            }
            if (hit.transform.parent.name.Substring(0, 4) == "Bomb" && PlayerPrefs.GetInt("Tasks3_1") < 5)
            {
                PlayerPrefs.SetInt("Tasks3_1", PlayerPrefs.GetInt("Tasks3_1") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks3_1") == 5)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(500, 4);
                }
            }
            if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks3_2") < 5)
            {
                PlayerPrefs.SetInt("Tasks3_2", PlayerPrefs.GetInt("Tasks3_2") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks3_2") == 5)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 8);
                }
            }
        }
        else if (whoShoot.GetComponent<PlayerController>().scene == 6 & whoShoot.name == "Player")
        {
            if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks4_8") < 1)
            {
                PlayerPrefs.SetInt("Tasks4_8", PlayerPrefs.GetInt("Tasks4_8") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks4_8") == 1)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 8);
                    PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                    PlayerPrefs.Save();
                }
            }
            // Wild kills in scene 6 are capped at 6.
            if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks4_3") < 6)
            {
                PlayerPrefs.SetInt("Tasks4_3", PlayerPrefs.GetInt("Tasks4_3") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks4_3") == 6)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1500, 7);
                }
            }
            if (killerName.StartsWith("ExplosionGrenade")   && PlayerPrefs.GetInt("Tasks4_2") < 10)
            {
                PlayerPrefs.SetInt("Tasks4_2", PlayerPrefs.GetInt("Tasks4_2") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks4_2") == 10)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(1000, 2);
                }
            }
            // General scene 6 kill count, capped at 100.
            if (  PlayerPrefs.GetInt("Tasks4_1") < 100)
            {
                PlayerPrefs.SetInt("Tasks4_1", PlayerPrefs.GetInt("Tasks4_1") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks4_1") == 100)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 6);
                }
            }
        }
        else if (whoShoot.GetComponent<PlayerController>().scene == 7 & whoShoot.name == "Player")
        {
            if (killerName.StartsWith("ExplosionRocket") && PlayerPrefs.GetInt("Tasks5_6") < 50)
            {
                PlayerPrefs.SetInt("Tasks5_6", PlayerPrefs.GetInt("Tasks5_6") + 1);
                PlayerPrefs.Save();

                if (PlayerPrefs.GetInt("Tasks5_6") == 50)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 5);
                }
            }

            if (hit.transform.parent.name.Substring(0, 4) == "Boss" && PlayerPrefs.GetInt("Tasks5_10") < 1)
            {
                PlayerPrefs.SetInt("Tasks5_10", PlayerPrefs.GetInt("Tasks5_10") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_10") == 1)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(2500, 8);
                    PlayerPrefs.SetInt("Boss" + (whoShoot.GetComponent<PlayerController>().scene - 2), 2);
                    PlayerPrefs.Save();
                }
            }
            if (hit.transform.parent.name.Substring(0, 4) == "Wild" && PlayerPrefs.GetInt("Tasks5_7") < 7)
            {
                PlayerPrefs.SetInt("Tasks5_7", PlayerPrefs.GetInt("Tasks5_7") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_7") == 7)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(2000, 7);
                }
            }
            // Same four tiers as in explosion: every kill advances Tasks5_2, Tasks5_3, Tasks5_11
            // and Tasks5_12 together, towards 200, 300, 400 and 500.
            if (PlayerPrefs.GetInt("Tasks5_2") < 200)
            {
                PlayerPrefs.SetInt("Tasks5_2", PlayerPrefs.GetInt("Tasks5_2") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_2") == 200)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(2500, 2);
                }
            }
            if (PlayerPrefs.GetInt("Tasks5_3") < 300)
            {
                PlayerPrefs.SetInt("Tasks5_3", PlayerPrefs.GetInt("Tasks5_3") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_3") == 300)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(3000, 2);
                }
            }
            if (PlayerPrefs.GetInt("Tasks5_11") < 400)
            {
                PlayerPrefs.SetInt("Tasks5_11", PlayerPrefs.GetInt("Tasks5_11") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_11") == 400)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(4000, 2);
                }
            }
            if (PlayerPrefs.GetInt("Tasks5_12") < 500)
            {
                PlayerPrefs.SetInt("Tasks5_12", PlayerPrefs.GetInt("Tasks5_12") + 1);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_12") == 500)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(5000, 2);
                }
            }
            // Both callers add their damage argument here. Once the total reaches 100000 the guard
            // stops adding. >= pays a total that jumped past the goal, for example 99980 plus 40.
            if (PlayerPrefs.GetInt("Tasks5_4") < 100000)
            {
                PlayerPrefs.SetInt("Tasks5_4", PlayerPrefs.GetInt("Tasks5_4") + damage);
                PlayerPrefs.Save();
                if (PlayerPrefs.GetInt("Tasks5_4") >= 100000)
                {
                    whoShoot.GetComponent<PlayerController>().MissionComplete(5000, 6);
                }
            }
        }
    }
    /// <summary>
    /// After 1.5 seconds the object goes back through GameObjectPool.Unspawn rather than being
    /// destroyed; a later activation re-runs explosion through OnEnable.
    /// </summary>
    IEnumerator DeleteObject()
    {
        yield return new WaitForSeconds(1.5f);
        GameObjectPool.Unspawn(gameObject);
    }

    /// <summary>
    /// Every activation after the first fires a blast at the object's current position, using
    /// whoShoot, damage, isBarrel and the other fields as they stand at that moment. Start does not
    /// run again, so the volume read on the first Start carries over.
    /// </summary>
    void OnEnable()
    {
        if (!isFirstTime)
        {
            explosion();
        }
    }
}
