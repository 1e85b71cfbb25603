/*
 * Moves the player with Rigidbody forces. FixedUpdate reads input, sets facing, pushes the body,
 * and caps horizontal speed. Collisions re-arm the jump. Triggers collect items, reach the goal or
 * hit enemies, reporting to EndingPanelController and playing SoundUnit effects. Input and
 * triggers are ignored during the countdown or after game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pacman_Controller : MonoBehaviour
{
    [SerializeField]
    private float speed = 1000f;

    SoundUnit soundUnit;
    /// <summary>
    /// Cleared when a jump starts and set again by a collision with a "Ground&amp;Wall" object.
    /// </summary>
    bool isGrounded = true;
    Rigidbody rigid;

    [SerializeField]
    private EndingPanelController endingPanelController;

    // Start is called before the first frame update
    void Start()
    {
        soundUnit = GetComponent<SoundUnit>();
        rigid = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!CountDownController.COUNTDOWN && !endingPanelController.isGameOver)
        {
            {
                Vector3 power = Vector3.zero;
                // Only one direction applies per step, and horizontal wins over vertical, so
                // diagonal input moves horizontally.
                if (Input.GetAxis("Horizontal") > 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    power += new Vector3(speed, 0, 0);
                }
                else if (Input.GetAxis("Horizontal") < 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                    power += new Vector3(-speed, 0, 0);
                }
                else if (Input.GetAxis("Vertical") > 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    power += new Vector3(0, 0, speed);
                }
                else if (Input.GetAxis("Vertical") < 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    power += new Vector3(0, 0, -speed);
                }

                if (Input.GetButton("Jump") && isGrounded == true)
                {
                    isGrounded = false;
                    // Scaled by fixedDeltaTime below; with a step of 0.02 this adds 240 units of
                    // upward force in that step.
                    power += new Vector3(0, 12000, 0);
                }

                if (power != Vector3.zero)
                {
                    // With speed 1000 and a step of 0.02, the horizontal push is 20 per step.
                    rigid.AddForce(power * Time.fixedDeltaTime);
                }

                Vector3 velocity = rigid.velocity;
                float verticalVelocity = velocity.y;
                velocity.y = 0;

                // Caps horizontal speed at 3 and keeps vertical speed. For example, (3, y, 4) has
                // magnitude 5 and becomes (1.8, y, 2.4).
                if (velocity.magnitude > 3)
                {
                    velocity = velocity.normalized;
                    rigid.velocity = new Vector3(velocity.x * 3, verticalVelocity, velocity.z * 3);
                }
            }
        }
        
    }

    private void OnCollisionEnter(Collision other)
    {
        // While the countdown runs, landing does not re-arm the jump.
        if (!CountDownController.COUNTDOWN)
        {
            if (other.gameObject.CompareTag("Ground&Wall"))
            {
                isGrounded = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!CountDownController.COUNTDOWN && !endingPanelController.isGameOver)
        {
            {
                if (other.CompareTag("PlayerItem"))
                {
                    // Deactivating the item stops it from triggering again. The number passed to
                    // PlaySingleSFX selects one of SoundUnit's effects.
                    other.gameObject.SetActive(false);

                    soundUnit.PlaySingleSFX(0, false);
                }
                else if (other.CompareTag("PlayerGoal"))
                {
                    // isWinning is set only for the goal; enemy contact calls GameOver without
                    // touching it.
                    endingPanelController.isWinning = true;
                    endingPanelController.GameOver();

                    soundUnit.PlaySingleSFX(1, false);
                }
                else if (other.CompareTag("Enemy"))
                {
                    endingPanelController.GameOver();

                    soundUnit.PlaySingleSFX(2, false);
                }
            }
        }
        
    }
}
