/*
 * Places pooled items at free spawn spots, and runs timed coroutine chains that bring a
 * knocked-down character back to control. SetupItem selects a spot list, prefab and sell value by
 * matching boxName. It takes the first spot whose ForSpawnItems.isEmpty is true, marks that spot
 * taken and leaves the spawned object in itemNew. WakeUping, WakeUping2 and WakeUping3 act on a
 * given object, and WakeUpHero, WakeUpHero2 and WakeUpHero3 act on a hero's grandparent. Each step
 * waits, changes components or animator flags, then starts the next step by its string name.
 * SetOldTag separately resets this object's tag after five seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using AppodealAds.Unity.Common;

public partial class PlayerController : MonoBehaviour, IRewardedVideoAdListener{

	/// <summary>
	/// Places one item of the kind named by boxName at the first free spot in the
	/// matching list. If no name matches or every spot is taken, nothing spawns and itemNew is
	/// left null. All branches follow the same steps and differ only in the spot list,
	/// prefab and sell value.
	/// </summary>
	public void SetupItem()
	{
        // Without this reset a call that spawns nothing would leave the previous call's object in
        // itemNew, and a caller could mistake it for a new spawn.
        itemNew = null;
        // Names are compared exactly and case-sensitively. "Microwave_m" has a capital M while the
        // other names are lower case, so the caller must pass that exact spelling.
        if (boxName == "fridge_m")
        {
            // Spots are tried in list order, so lower indices fill first. If spot 0 is taken and
            // spot 1 is free, the item goes to spot 1. An empty list spawns nothing.
            for (int i = 0; i < levelController.spawnRefr.Count; i++)
            {
                if(levelController.spawnRefr[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    // Position comes from the spot, but rotation comes from the prefab, so the
                    // spot's own rotation is ignored.
                    itemNew = GameObjectPool.Spawn(levelController.Refr, levelController.spawnRefr[i].transform.position, levelController.Refr.transform.rotation);
                    // Collider, tag and sell value are set on every spawn rather than left to the
                    // prefab.
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellRefr;
                    // point records which spot the item holds. This method never sets isEmpty back
                    // to true, so the spot stays taken for every later call until something clears
                    // it.
                    itemNew.GetComponent<ForBox>().point = levelController.spawnRefr[i].gameObject;
                    // The spot is marked taken before the object is activated, so a second call in
                    // the same frame already skips it.
                    levelController.spawnRefr[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    // Activation comes last, after every field is set, so the item never appears
                    // half set up.
                    itemNew.SetActive(true);
                    // Stops after the first free spot, so each call spawns at most one item.
                    break;
                }
            }
        }
        else if (boxName == "washer_m")
        {
            // Same steps as the fridge branch, using the spawnWash, Wash and sellWash fields.
            for (int i = 0; i < levelController.spawnWash.Count; i++)
            {
                if (levelController.spawnWash[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Wash, levelController.spawnWash[i].transform.position, levelController.Wash.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellWash;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnWash[i].gameObject;
                    levelController.spawnWash[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "tv_m")
        {
            for (int i = 0; i < levelController.spawnTV.Count; i++)
            {
                if (levelController.spawnTV[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.TV, levelController.spawnTV[i].transform.position, levelController.TV.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellTV;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnTV[i].gameObject;
                    levelController.spawnTV[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "Microwave_m")
        {
            for (int i = 0; i < levelController.spawnMicro.Count; i++)
            {
                if (levelController.spawnMicro[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Micro, levelController.spawnMicro[i].transform.position, levelController.Micro.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellMicro;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnMicro[i].gameObject;
                    levelController.spawnMicro[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "cookinghobs_m")
        {
            // cookinghobs_m uses the spawnCooc, Cooc and sellCooc fields.
            for (int i = 0; i < levelController.spawnCooc.Count; i++)
            {
                if (levelController.spawnCooc[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Cooc, levelController.spawnCooc[i].transform.position, levelController.Cooc.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellCooc;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnCooc[i].gameObject;
                    levelController.spawnCooc[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if(boxName == "multicooker_m")
        {
            // multicooker_m uses its own spawnMultiCooc, MultiCooc and sellMultiCooc fields, not
            // the cookinghobs ones.
            for (int i = 0; i < levelController.spawnMultiCooc.Count; i++)
            {
                if (levelController.spawnMultiCooc[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.MultiCooc, levelController.spawnMultiCooc[i].transform.position, levelController.MultiCooc.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellMultiCooc;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnMultiCooc[i].gameObject;
                    levelController.spawnMultiCooc[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "toaster_m")
        {
            for (int i = 0; i < levelController.spawnToster.Count; i++)
            {
                if (levelController.spawnToster[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Toster, levelController.spawnToster[i].transform.position, levelController.Toster.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellToster;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnToster[i].gameObject;
                    levelController.spawnToster[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "kettle_m")
        {
            // kettle_m maps to the spawnTeapot, Teapot and sellTeapot fields.
            for (int i = 0; i < levelController.spawnTeapot.Count; i++)
            {
                if (levelController.spawnTeapot[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Teapot, levelController.spawnTeapot[i].transform.position, levelController.Teapot.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellTeapot;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnTeapot[i].gameObject;
                    levelController.spawnTeapot[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "iron_m")
        {
            for (int i = 0; i < levelController.spawnIron.Count; i++)
            {
                if (levelController.spawnIron[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Iron, levelController.spawnIron[i].transform.position, levelController.Iron.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellIron;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnIron[i].gameObject;
                    levelController.spawnIron[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "speakers_m")
        {
            // speakers_m maps to the spawnSub, Sub and sellSub fields.
            for (int i = 0; i < levelController.spawnSub.Count; i++)
            {
                if (levelController.spawnSub[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Sub, levelController.spawnSub[i].transform.position, levelController.Sub.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellSub;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnSub[i].gameObject;
                    levelController.spawnSub[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }

        else if (boxName == "hairdryer_m")
        {
            for (int i = 0; i < levelController.spawnDryer.Count; i++)
            {
                if (levelController.spawnDryer[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Dryer, levelController.spawnDryer[i].transform.position, levelController.Dryer.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellDryer;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnDryer[i].gameObject;
                    levelController.spawnDryer[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "playstation_m")
        {
            for (int i = 0; i < levelController.spawnPS.Count; i++)
            {
                if (levelController.spawnPS[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.PS, levelController.spawnPS[i].transform.position, levelController.PS.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellPS;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnPS[i].gameObject;
                    levelController.spawnPS[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "tablet_m")
        {
            // tablet_m maps to the spawnIpad, Ipad and sellIpad fields.
            for (int i = 0; i < levelController.spawnIpad.Count; i++)
            {
                if (levelController.spawnIpad[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Ipad, levelController.spawnIpad[i].transform.position, levelController.Ipad.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellIpad;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnIpad[i].gameObject;
                    levelController.spawnIpad[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }
        }
        else if (boxName == "mixer_m")
        {
            // Last branch; a boxName matching none of the checks passes through them all and
            // spawns nothing.
            for (int i = 0; i < levelController.spawnMixer.Count; i++)
            {
                if (levelController.spawnMixer[i].GetComponent<ForSpawnItems>().isEmpty)
                {
                    itemNew = GameObjectPool.Spawn(levelController.Mixer, levelController.spawnMixer[i].transform.position, levelController.Mixer.transform.rotation);
                    itemNew.GetComponent<BoxCollider>().enabled = true;
                    itemNew.tag = "Box";
                    itemNew.GetComponent<ForBox>().sell = levelController.sellMixer;
                    itemNew.GetComponent<ForBox>().point = levelController.spawnMixer[i].gameObject;
                    levelController.spawnMixer[i].GetComponent<ForSpawnItems>().isEmpty = false;
                    itemNew.SetActive(true);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// First step of a chain whose waits add up to 0.8 + 0.6 + 0.6 + 1.0 = 3.0 seconds before the
    /// joystick accepts input again. The coroutines run on this component even when obj is another
    /// object, so deactivating this object stops the chain partway.
    /// </summary>
    IEnumerator WakeUping(GameObject obj)
    {
        yield return new WaitForSeconds(0.8f);
        // Sample is switched off during the get-up animation. WakeUping3 switches it back on 0.6
        // seconds after the animator flags change.
        obj.GetComponent<Sample>().enabled = false;
        // Started by name, so renaming WakeUping2 means updating this string too; no compile error
        // would flag a mismatch.
        StartCoroutine("WakeUping2", obj);
    }
    IEnumerator WakeUping2(GameObject obj)
    {
        yield return new WaitForSeconds(0.6f);
        // GetUpFromBack is raised here, and isSlip is cleared in the same step. GetUpFromBack is
        // lowered again in WakeUping3, 1.6 seconds later.
        obj.GetComponent<Animator>().SetBool("GetUpFromBack", true);
        obj.GetComponent<Animator>().SetBool("isSlip", false);
        StartCoroutine("WakeUping3", obj);
    }
    IEnumerator WakeUping3(GameObject obj)
    {
        yield return new WaitForSeconds(0.6f);
        // Sample is back on 2.0 seconds after the chain began. Cleanup and input follow one second
        // later.
        obj.GetComponent<Sample>().enabled = true;
        yield return new WaitForSeconds(1.0f);
        // Blood-track cleanup runs only when the flag is set. isWater is cleared only inside this
        // branch, so it keeps its value when the flag is false.
        if(obj.GetComponent<PlayerController>().isBloodTrackBody)
        {
            if (obj.GetComponent<PlayerController>().forBloodTrack.transform.childCount > 0)
            {
                // Unparents only the first child, which keeps its world position and stays behind
                // in the scene. With two children, one remains attached.
                obj.GetComponent<PlayerController>().forBloodTrack.transform.GetChild(0).transform.parent = null;
            }
            obj.GetComponent<PlayerController>().isBloodTrackBody=false;
            obj.GetComponent<PlayerController>().isWater = false;
        }
        obj.GetComponent<Animator>().SetBool("GetUpFromBack", false);
        // raycastTarget lets the joystick graphic receive UI raycasts again, so input returns only
        // at the end of the chain.
        obj.GetComponent<PlayerController>().joystick.raycastTarget = true;
    }

    /// <summary>
    /// Acts on this object's own transform. After five seconds it overwrites whatever tag was set
    /// in the meantime with "Player".
    /// </summary>
    IEnumerator SetOldTag()
    {
        yield return new WaitForSeconds(5f);
        transform.tag = "Player";
    }

    /// <summary>
    /// hero must sit two levels below the object that has the Rigidbody, Animator, NavMeshAgent and
    /// PlayerController, because every step reaches them through parent.parent. The three steps run
    /// at 2, 3 and 4 seconds after start.
    /// </summary>
    IEnumerator WakeUpHero(GameObject hero)
    {
        yield return new WaitForSeconds(2f);
        hero.transform.GetComponent<CapsuleCollider>().enabled = true;
        // The body's collider becomes a trigger, and the rigidbody becomes kinematic with no
        // gravity, so physics stops moving it before the NavMeshAgent is switched back on.
        hero.transform.parent.parent.GetComponent<BoxCollider>().isTrigger = true;
        hero.transform.parent.parent.GetComponent<Rigidbody>().isKinematic = true;
        hero.transform.parent.parent.GetComponent<Rigidbody>().useGravity = false;
        hero.transform.parent.parent.GetComponent<Animator>().SetBool("GetUpFromBack", true);
        hero.transform.parent.parent.GetComponent<NavMeshAgent>().enabled = true;
        // The count comes from the weapons list, but the loop indexes the root's children by
        // position. The first weapons.Count children must each carry a Shooting component, or
        // GetComponent returns null and the call throws.
        for(int i=0;i<hero.transform.parent.parent.GetComponent<PlayerController>().weapons.Count;i++)
        {
            hero.transform.parent.parent.transform.GetChild(i).GetComponent<Shooting>().enabled = true;
        }
        StartCoroutine("WakeUpHero2", hero);
    }
    IEnumerator WakeUpHero2(GameObject hero)
    {
        yield return new WaitForSeconds(1f);
        // One second after the get-up flag is raised it is lowered again, and joystick input is
        // restored.
        hero.transform.parent.parent.GetComponent<Animator>().SetBool("GetUpFromBack", false);
        hero.transform.parent.parent.GetComponent<PlayerController>().joystick.raycastTarget = true;
        StartCoroutine("WakeUpHero3", hero);
    }
    IEnumerator WakeUpHero3(GameObject hero)
    {
        yield return new WaitForSeconds(1f);
        // Sample and isExploid are reset last, four seconds after WakeUpHero began.
        hero.transform.parent.parent.GetComponent<Sample>().enabled = true;
        hero.transform.parent.parent.GetComponent<PlayerController>().isExploid = false;
    }


}
