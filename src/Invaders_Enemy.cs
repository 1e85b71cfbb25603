/*
 * One enemy in the invaders game. Public Move and Fall step it by speed in anchored UI units,
 * sideways in the direction stored on the manager or downward. ShootBullet spawns a bullet under
 * the shared Content transform at the enemy's position. Death flags the enemy, tells the manager,
 * plays the animation and sound, and removes the object one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Invaders_Enemy : MonoBehaviour
{
    [SerializeField] private LocalReference reference;
    private GameManager_Invasions gameManager;
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private float speed = 10;

    private RectTransform content;
    [HideInInspector] public RectTransform rectTrans;

    private SoundUnit soundUnit;
    [SerializeField] private Animator anim;
    [HideInInspector] public bool isDead = false;

    private void Start()
    {
        content = reference.GetReference<Transform>("Content").GetComponent<RectTransform>();
        gameManager = reference.GetReference<GameManager>("GameManager").GetComponent<GameManager_Invasions>();
        rectTrans = GetComponent<RectTransform>();
        soundUnit = GetComponent<SoundUnit>();
    }

    public void Move()
    {
        // Any value other than "Left", null included, moves the enemy right.
        if (gameManager.enemyDirection == "Left")
        {
            rectTrans.anchoredPosition += new Vector2(-speed, 0);
        }
        else
        {
            rectTrans.anchoredPosition += new Vector2(speed, 0);
        }
    }
    public void Fall()
    {
        rectTrans.anchoredPosition += new Vector2(0, -speed);
    }
    public void ShootBullet()
    {
        // Parented to Content rather than the enemy, so the bullet does not follow the enemy and
        // is not destroyed along with it.
        GameObject bullet = Instantiate(bulletPrefab, content);
        bullet.transform.position = transform.position;
    }
    public void Death()
    {
        // Set first so bullets that arrive during the one-second death delay ignore this enemy.
        isDead = true;
        gameManager.EnemyDeath(this);
        anim.SetTrigger("Death");
        Invoke("DestroySelf", 1);
        soundUnit.PlaySingleSFX(1, true);
    }
    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
