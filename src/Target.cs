/*
 * A ring target: a ball touching it grants a ball back, triggers Hit, and is removed. Hit marks
 * the ring with hitMaterial, reports to the current room, shows the door, turns off the magnet,
 * and adds the current streak level as score.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Target : MonoBehaviour
{

    public Renderer ringRend;
    public Material hitMaterial;
    public GameObject door;
    public Magnet magnet;

    void Awake()
    {
        door.transform.parent.tag = "NoHitSFX";

        // Silence the sound of the door touching the ball
        foreach (Transform child in door.transform.parent)
        {
            // Only direct children of the door's parent are retagged.
            child.tag = "NoHitSFX";
        }
    }

    public void Hit()
    {
        ringRend.material = hitMaterial;

        AudioController.Play("targetClose");

        if(RoomSpawner.instance)
            RoomSpawner.instance.HitTargetInCurrentRoom(this);
        else
        {
            Debug.LogWarning("Either this is a testscene or a RoomSpawner script is missing!");
        }

        door.SetActive(true);

        magnet.DisableMagnet();

        LevelUI.instance.AddScore(ScoringSequence.instance.AddScoredForSequence(this));
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Ball"))
        {
            PlayerData.instance.AddBall();
            Hit();
            col.gameObject.GetComponent<Ball>().Remove();
        }
    }
}
