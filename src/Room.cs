using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One room of the row; it is complete once each of its targets has been hit.
/// </summary>
public class Room : MonoBehaviour
{
    public GameObject startPoint;
    public GameObject endPoint;
    public GameObject cameraPoint;
    public List<Target> targets;

    /// <summary> Set by RoomSpawner from the door it places in front of this room. </summary>
    [System.NonSerialized]
    public GameObject leftDoor;
    [System.NonSerialized]
    public GameObject rightDoor;

    HashSet<Target> hitTargets = new HashSet<Target>();

    public int totalTargetCount => targets.Count;

    /// <summary>
    /// A target hit again counts once.
    /// </summary>
    public void TargetHit(Target target)
    {
        if (hitTargets.Add(target) && hitTargets.Count == totalTargetCount)
            OnRoomComplete();
    }

    public void OnRoomComplete()
    {
        GameController.gameController.RoomFinished();
        RoomSpawner.instance.FinishRoom(endPoint.transform.position - startPoint.transform.position);
    }
}
