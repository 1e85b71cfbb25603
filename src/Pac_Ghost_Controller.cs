/*
 * Once the countdown ends, drives a NavMeshAgent toward the target each frame and switches it off
 * after game over. The ghost model faces left or right according to the sign of the target's x.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pac_Ghost_Controller : MonoBehaviour
{
    [SerializeField]
    LocalReference reference;

    GameManager gameManager;

    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform ghostModel;

    private NavMeshAgent nav;

    [SerializeField]
    private EndingPanelController endingPanelController;

    // Start is called before the first frame update
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        // The agent must not rotate the object; facing comes from mirroring ghostModel's scale.
        nav.updateRotation = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!CountDownController.COUNTDOWN)
        {
            if (!endingPanelController.isGameOver)
            {
                nav.enabled = true;

                nav.SetDestination(target.position);

                // When the target's x is exactly 0, the previous scale is kept.
                if (target.position.x < 0)
                {
                    ghostModel.localScale = new Vector3(4.5f, 4.5f, -4.5f);
                }
                else if (target.position.x > 0)
                {
                    ghostModel.localScale = new Vector3(4.5f, 4.5f, 4.5f);
                }
            }
            else
            {
                nav.enabled = false;

            }
        }
        
    }
}
