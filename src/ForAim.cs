using UnityEngine;

/// <summary>
/// The hero's aiming, enabled once the weapons and aim points are set up. Every frame it lists the
/// living enemies the camera sees in levelController.enemyOnScreen; with AutoAim "yes" a hero that
/// fires without a target locks on the nearest of them (PlayerController.Update then turns the
/// hero to it).
/// </summary>
public class ForAim : MonoBehaviour
{
    void Update()
    {
        PlayerController player = GetComponent<PlayerController>();
        player.levelController.enemyOnScreen.Clear();
        GameObject nearest = null;
        foreach (GameObject body in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            // The tagged body is a child of the person, whose root is the target.
            BasePersonController person = body.transform.parent ? body.transform.parent.GetComponent<BasePersonController>() : null;
            Vector3 view = player.cam.WorldToViewportPoint(body.transform.position);
            if (person && person.life > 0 && !person.name.StartsWith("Sec") && !player.levelController.enemyOnScreen.Contains(person.gameObject) && view.z > 0 && view.x > 0 && view.x < 1 && view.y > 0 && view.y < 1)
            {
                player.levelController.enemyOnScreen.Add(person.gameObject);
                if (!nearest || Vector3.Distance(transform.position, person.transform.position) < Vector3.Distance(transform.position, nearest.transform.position))
                {
                    nearest = person.gameObject;
                }
            }
        }
        if (PlayerPrefs.GetString("AutoAim") == "yes" && player.isWeaponShoot && !player.target && nearest)
        {
            player.target = nearest;
            player.autoAim = true;
        }
    }
}
