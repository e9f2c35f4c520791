/*
 * Puts any object tagged Ball on layerInsideCollider while it is inside this trigger, and on
 * layerOutsideCollider once it leaves.
 */
using UnityEngine;

public class SwitchLayer : MonoBehaviour
{
    public int layerOutsideCollider = 10;
    public int layerInsideCollider = 11;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("Ball"))
            col.gameObject.layer = layerInsideCollider;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Ball"))
            col.gameObject.layer = layerOutsideCollider;
    }
}
