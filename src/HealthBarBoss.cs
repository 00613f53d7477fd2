using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A health bar over a boss, raider or bodyguard: it follows the person and fills with
/// life / allLife. It goes when the person is gone.
/// </summary>
public class HealthBarBoss : MonoBehaviour
{
    public GameObject boss;

    void Update()
    {
        if (boss == null)
        {
            Destroy(gameObject);
            return;
        }
        BasePersonController person = boss.GetComponent<BasePersonController>();
        GetComponent<Image>().fillAmount = person.life / person.allLife;
        transform.position = boss.transform.position;
    }
}
