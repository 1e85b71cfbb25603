// Stand-in for the Super Text Mesh asset: a component that holds its text (tags are kept as written).
using UnityEngine;

public class SuperTextMesh : MonoBehaviour
{
    public string text = "";
}
