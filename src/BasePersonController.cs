using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base of every non-player person: shoppers, bosses, wild raiders and hired bodyguards. It holds
/// their life, weapons and look, how they walk and fight while they stand, and what happens when a
/// blast knocks them down (GetUp), kills them (Die) or blows them apart (bloodExplosion).
/// </summary>
public class BasePersonController : MonoBehaviour
{
    public Person person;
    public List<GameObject> weapons = new List<GameObject>();
    public List<GameObject> personParts = new List<GameObject>();
    public GameObject personPartHead;
    public GameObject personPartBody;
    public GameObject personPartCap;
    public GameObject personPartGlasses;
    public Material texture;
    public float life = 100;
    public float allLife = 100;
    public int numberBoss;
    public bool isNewPerson = true;
    public LevelController levelController;
    public Animator animator;
    public AudioClip bodyShot;

    public GameObject mrPresident;
    public GameObject target;
    public GameObject cart;
    public bool isEnemyAttack;
    public bool isWeaponShoot;
    public bool isCarting;
    public bool isExploid;
    public bool isOnBack;
    public bool getDawn;
    public bool onFloar;
    public bool isWater;
    public bool isBloodTrackBody;

    NavMeshAgent agent;
    GameObject point;
    bool isToCass;

    void Awake()
    {
        // Subclasses read the level's textures before base.Start, so the controller is found here.
        levelController = GameObject.Find("LEVEL_CONTROLLER").GetComponent<LevelController>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// A wild raider comes for the hero. A shopper wears its cap and glasses by the level's chances
    /// for its kind, in one of the level's colours, and a shopper with no texture chosen yet gets
    /// one for its kind; the texture is then applied through generateTexture. Kinds with no
    /// textures (a Woman) keep the prefab look, and so do wild raiders and bodyguards (names
    /// starting "Wild" or "Secu", as in WomanPersonController).
    /// </summary>
    protected void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        if (name.StartsWith("Wild"))
        {
            setTarget(levelController.player.gameObject);
        }
        if (name.StartsWith("Wild") || name.StartsWith("Secu"))
        {
            return;
        }
        if (levelController.generateCap(person))
        {
            personPartCap.SetActive(true);
            personPartCap.GetComponent<Renderer>().material.color = levelController.generateCapColor();
        }
        if (levelController.generateGlasses(person))
        {
            personPartGlasses.SetActive(true);
            personPartGlasses.GetComponent<Renderer>().material.color = levelController.generateGlassesColor();
        }
        if (texture == null)
        {
            texture = levelController.generateTexture(person);
        }
        if (texture != null)
        {
            generateTexture();
        }
    }

    /// <summary>
    /// Runs while the person stands (the component is off while it is down or dead). With a living
    /// target it stops, turns to it and fires; a dead or missing target is dropped. Otherwise a
    /// bodyguard follows mrPresident, and anyone else walks to a target point of the level, then to
    /// a checkout, then to a new target point, and so on.
    /// </summary>
    void Update()
    {
        if (isEnemyAttack)
        {
            if (target && (target.GetComponent<PlayerController>() ? target.GetComponent<PlayerController>().health > 0 : target.GetComponent<BasePersonController>().life > 0))
            {
                agent.isStopped = true;
                Vector3 look = target.transform.position - transform.position;
                look.y = 0f;
                transform.rotation = Quaternion.LookRotation(look);
                isWeaponShoot = true;
                animator.SetBool("isWalk", false);
                return;
            }
            setTarget(null);
        }
        isWeaponShoot = false;
        agent.isStopped = false;
        if (mrPresident)
        {
            agent.destination = mrPresident.transform.position;
        }
        else if (point == null || agent.remainingDistance <= agent.stoppingDistance)
        {
            isToCass = point != null && !isToCass;
            point = isToCass ? levelController.generateCassPoint() : levelController.generateTargetPoint();
            agent.destination = point.transform.position;
        }
        animator.SetBool("isWalk", agent.remainingDistance > agent.stoppingDistance);
    }

    protected virtual void generateTexture()
    {
        personPartBody.GetComponent<Renderer>().material = texture;
    }

    public void setTarget(GameObject newTarget)
    {
        target = newTarget;
        isEnemyAttack = newTarget != null;
    }

    /// <summary>
    /// The body stays on the floor: it stops shooting and walking, and a wild raider leaves the
    /// level's list.
    /// </summary>
    public void Die()
    {
        onFloar = true;
        isWeaponShoot = false;
        isEnemyAttack = false;
        target = null;
        animator.SetTrigger("Die1");
        GetComponent<NavMeshAgent>().enabled = false;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (transform.GetChild(i).GetComponent<Shooting>())
            {
                transform.GetChild(i).GetComponent<Shooting>().enabled = false;
            }
        }
        levelController.wildPersonsOnLevel.Remove(gameObject);
        enabled = false;
    }

    /// <summary>
    /// Same as PlayerController.InstMusic: the clip plays on a pooled sound object.
    /// </summary>
    public void InstMusic(AudioClip music)
    {
        GameObject newAudio = GameObjectPool.Spawn(levelController.player.audioForLevel, transform.position, transform.rotation);
        newAudio.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Volume");
        newAudio.GetComponent<AudioSource>().clip = music;
        newAudio.GetComponent<AudioSource>().Play();
        StartCoroutine("DestroyMusic", newAudio);
    }

    IEnumerator DestroyMusic(GameObject newAudio)
    {
        yield return new WaitForSeconds(5);
        GameObjectPool.Unspawn(newAudio);
    }

    /// <summary>
    /// Recovery after a knockdown, on PlayerController.WakeUpHero's timings: at 2 s the body is
    /// back on its feet and its weapon shows, at 3 s the get-up animation ends, and at 4 s it walks
    /// again and can be blown over again.
    /// </summary>
    IEnumerator GetUp(GameObject person)
    {
        yield return new WaitForSeconds(2f);
        for (int b = 0; b < person.transform.childCount; b++)
        {
            if (person.transform.GetChild(b).GetComponent<CapsuleCollider>())
            {
                person.transform.GetChild(b).GetComponent<CapsuleCollider>().enabled = true;
            }
        }
        person.GetComponent<Rigidbody>().isKinematic = true;
        person.GetComponent<Rigidbody>().useGravity = false;
        animator.SetBool("GetUpFromBack", true);
        person.GetComponent<NavMeshAgent>().enabled = true;
        for (int a = 0; a < weapons.Count; a++)
        {
            if (weapons[a].activeSelf)
            {
                person.transform.GetChild(a).gameObject.SetActive(true);
                weapons[a].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        yield return new WaitForSeconds(1f);
        animator.SetBool("GetUpFromBack", false);
        isOnBack = false;
        yield return new WaitForSeconds(1f);
        enabled = true;
        isExploid = false;
        getDawn = false;
    }

    /// <summary>
    /// A blast tore the body apart: the part that was hit goes, blood is left on the floor as under
    /// the dead hero (red or green by the Blood option, back to the pool after 120 s), and the
    /// person dies.
    /// </summary>
    IEnumerator bloodExplosion(GameObject part)
    {
        part.SetActive(false);
        Die();
        List<GameObject> blood = PlayerPrefs.GetString("Blood") == "green" ? levelController.player.floorBloodGreen : levelController.player.floorBlood;
        GameObject t = GameObjectPool.Spawn(blood[Random.Range(0, blood.Count)], new Vector3(transform.position.x, 0.01f, transform.position.z), Quaternion.Euler(90f, Random.Range(0f, 360f), 0f));
        yield return new WaitForSeconds(120f);
        GameObjectPool.Unspawn(t);
    }
}
