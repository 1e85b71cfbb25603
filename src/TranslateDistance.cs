/*
 * After StartMoving, moves the object vertically toward yTarget at speed units per second each
 * frame and clamps it there. isMoving stays true, but no branch runs once y equals yTarget.
 */
using UnityEngine;

//TranslateDistance 負責將開始畫面中的遊戲區塊向上或向下移動。
public class TranslateDistance : MonoBehaviour
{

    [SerializeField]
    private float yTarget = -0.4f;
    [SerializeField]
    private float speed = 0.1f;

    private bool isMoving;

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            if (transform.position.y > yTarget)
            {
                // At the default speed of 0.1, going from y 0 to -0.4 takes 4 seconds.
                transform.position += Time.deltaTime * speed * new Vector3(0, -1, 0);

                // Clamps when a step overshoots, so the object stops exactly on yTarget.
                if (transform.position.y < yTarget)
                {
                    Vector3 pos = transform.position;
                    pos.y = yTarget;
                    transform.position = pos;
                }
            }
            else if (transform.position.y < yTarget)
            {
                transform.position += Time.deltaTime * speed * new Vector3(0, 1, 0);

                if (transform.position.y > yTarget)
                {
                    Vector3 pos = transform.position;
                    pos.y = yTarget;
                    transform.position = pos;
                }
            }
        }
    }

    public void StartMoving()
    {
        isMoving = true;
    }
}
