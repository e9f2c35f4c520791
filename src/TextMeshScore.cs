/*
 * Writes the score with a leading plus into both text meshes.
 */
using UnityEngine;

public class TextMeshScore : MonoBehaviour
{
    public TextMesh mesh;
    public TextMesh mirror;
    
    public void SetScore(string score)
    {
        mesh.text = "+" + score;
        mirror.text = "+" + score;
    }
}
