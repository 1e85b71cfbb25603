using UnityEngine;

/// <summary>
/// This component has only an empty Start and no other members.
/// </summary>
public class Pacman_Dot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
