/*
 * Moves a player bullet up its local y axis while the game runs, kills a living enemy on contact
 * and is removed on that hit or on Ground&Wall.
 */
using UnityEngine;

public class Invaders_Bullet_Player : MonoBehaviour
{
    [SerializeField] private LocalReference reference;
    private GameManager_Invasions gameManager;
    [SerializeField] private float speed = 10;

    private void Start()
    {
        gameManager = reference.GetReference<GameManager>("GameManager").GetComponent<GameManager_Invasions>();
    }
    private void Update()
    {
        if (!gameManager.isGameOver)
        {
            transform.Translate(new Vector3(0, speed * Time.deltaTime, 0));
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            Invaders_Enemy enemy = other.GetComponent<Invaders_Enemy>();
            // An enemy stays in the scene for a second after Death, so this check lets the bullet
            // pass through a dying enemy instead of being spent on it or killing it twice.
            if (!enemy.isDead)
            {
                enemy.Death();
                Destroy(gameObject);
            }
        }
        else if (other.CompareTag("Ground&Wall"))
        {
            Destroy(gameObject);
        }
    }
}
