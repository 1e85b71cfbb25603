/*
 * Moves an enemy bullet along its local y axis each frame while the game is running; the default
 * speed is negative, so it moves down. Hitting the player kills the player and removes the bullet.
 * Hitting anything tagged Ground&Wall only removes it.
 */
using UnityEngine;

public class Invaders_Bullet_Enemy : MonoBehaviour
{
    [SerializeField] private LocalReference reference;
    private GameManager_Invasions gameManager;
    [SerializeField] private float speed = -5;

    private void Start()
    {
        // The GameManager object must also carry GameManager_Invasions, or gameManager is null and
        // Update throws.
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
        if (other.CompareTag("Player"))
        {
            other.GetComponent<Invaders_Player>().Death();
            Destroy(gameObject);
        }
        else if (other.CompareTag("Ground&Wall"))
        {
            Destroy(gameObject);
        }
    }
}
