/*
 * Plays a room transition as one coroutine. The next room's doors slide apart along world x, then
 * the camera moves by the given offset, and only after both does RoomSpawner destroy the previous
 * room. Durations come from RoomSpawner, and the first-room ones are used only on this instance's
 * first call. Ease maps elapsed time through the spawner's curve for both phases.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Opens the door to the next room, then moves the camera into it, both eased by
/// RoomSpawner.animationCurve; the first transition uses the first-room durations.
/// </summary>
public class CameraRoomMovement : MonoBehaviour
{
    public static CameraRoomMovement instance;

    bool isFirstMove = true;

    void Awake()
    {
        instance = this;
    }

    public void MoveNextRoom(Room previousRoom, Room nextRoom, Vector3 move)
    {
        RoomSpawner spawner = RoomSpawner.instance;
        float doorDuration = isFirstMove ? spawner.doorOpenDurationFirstRoom : spawner.doorOpenDuration;
        float cameraDuration = isFirstMove ? spawner.cameraDurationFirstRoom : spawner.cameraDuration;
        // Cleared at call time, so a second call during the first transition already gets the
        // regular durations.
        isFirstMove = false;

        StartCoroutine(Transition(nextRoom, move, doorDuration, cameraDuration));
    }

    IEnumerator Transition(Room nextRoom, Vector3 move, float doorDuration, float cameraDuration)
    {
        RoomSpawner spawner = RoomSpawner.instance;
        Transform left = nextRoom.leftDoor.transform;
        Transform right = nextRoom.rightDoor.transform;
        Vector3 leftStart = left.position;
        Vector3 rightStart = right.position;
        Vector3 open = new Vector3(spawner.doorOpenDistance, 0f, 0f);

        yield return Ease(doorDuration, t =>
        {
            left.position = leftStart - open * t;
            right.position = rightStart + open * t;
        });

        Vector3 cameraStart = transform.position;
        yield return Ease(cameraDuration, t => transform.position = cameraStart + move * t);

        spawner.DestroyPreviousRoom();
    }

    IEnumerator Ease(float duration, System.Action<float> apply)
    {
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            apply(RoomSpawner.instance.animationCurve.Evaluate(time / duration));
            yield return null;
        }
        // Ends on apply(1) because the loop stops short of duration; with duration 0 this is the
        // only call.
        apply(1f);
    }
}
