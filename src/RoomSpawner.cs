/*
 * Keeps a queue of rooms laid end to end, with the current room at the front. Initialize spawns
 * startAmount rooms, beginning with firstRoom. FinishRoom moves the front room into previousRoom,
 * spawns one more room further along, and moves the camera to the new front room. Each room gets
 * its own door object, and rooms after the first come from RunTracker at a difficulty level set by
 * how many rooms have been spawned.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

public class RoomSpawner : MonoBehaviour {
    public static RoomSpawner instance;

    [HideInInspector]
    public GameObject[] rooms;
    [HideInInspector]
    public bool inOrder;
    private List<Room> spawnedRooms;
    [System.NonSerialized]
    public Room previousRoom;
    Vector3 spawnPoint;
    [ReadOnly]
    int spawnedRoomCount;

    [Header("Door")]
    public GameObject door;
    public float doorOffset;

    [Header("Transition")]
    public float doorOpenDuration;
    public float doorOpenDurationFirstRoom;
    public AnimationCurve animationCurve;

    [Header("Difficulty Spawning")]
    public GameObject firstRoom;
    public DifficultyGroup[] difficultyGroups;

    public int startAmount = 3;
    public float doorOpenDistance = 4;
    public float cameraDuration = 2;
    public float cameraDurationFirstRoom = 1;

    int currentRoomIndex = -1;
    RunTracker runData;

    void Awake()
    {
        instance = this;
    }

    internal void Initialize(GameController gameController)
    {
        if (!gameObject.active)
            return;

        spawnedRooms = new List<Room>();
        Vector3 lastDis = new Vector3();

        runData = gameController.tracker;
        runData.SetupRoomShuffle(difficultyGroups);

        for (int i = 0; i < startAmount; i++)
        {
            Room room = SpawnInitialRoom(spawnPoint, i == 0);
            // Each room's start-to-end vector advances spawnPoint. Example: three rooms each 10
            // units long spawn at 0, 10 and 20. The loop leaves spawnPoint at 30, and the step
            // back below returns it to 20, the last room's position, which SpawnRoom then builds
            // on.
            lastDis = room.endPoint.transform.position - room.startPoint.transform.position;

            spawnPoint += lastDis;
        }

        spawnPoint -= lastDis;
    }

    public void TestFinishRoom()
    {
        Room room = GetRoom();
        List<Target> targets = new List<Target>();
        targets.AddRange(room.targets);

        // Iterates a copy, so the loop is not disturbed if room.targets changes while targets are
        // hit.
        for (int i = 0; i < targets.Count; i++)
        {
            targets[i].Hit();
        }
    }

    public void DestroyPreviousRoom()
    {
        // The doors are instantiated with no parent rather than as children of the room, so they
        // are destroyed separately.
        Destroy(previousRoom.leftDoor);
        Destroy(previousRoom.rightDoor);
        Destroy(previousRoom.gameObject);
    }

    public void FinishRoom(Vector3 oldPos)
    {
        previousRoom = spawnedRooms[0];
        spawnedRooms.RemoveAt(0);

        SpawnRoom(oldPos);

        Vector3 closeMove = GetRoom().cameraPoint.transform.position - previousRoom.cameraPoint.transform.position;
        CameraRoomMovement.instance.MoveNextRoom(previousRoom, GetRoom(), closeMove);
    }

    public Room GetRoom()
    {
        return spawnedRooms[0];
    }

    public Room SpawnRoom(Vector3 lastPos)
    {
        // lastPos is an offset added to spawnPoint, not an absolute position.
        spawnPoint += lastPos;

        return InstantiateRoom(spawnPoint);
    }

    public Room SpawnInitialRoom(Vector3 spawnPoint, bool isFirst = false)
    {
        this.spawnPoint = spawnPoint;

        return InstantiateRoom(spawnPoint, isFirst);
    }

    public Room InstantiateRoom(Vector3 position, bool isFirst = false)
    {
        GameObject room = null;

        if (!isFirst)
        {
            room = Instantiate(GetRandomRoom(), position, Quaternion.identity);
        }
        else
        {
            room = Instantiate(GetFirstRoom(), position, Quaternion.identity);
        }

        room.SetActive(true);
        Room roomData = room.GetComponent<Room>();
        GameObject doorParent = Instantiate(door, position - new Vector3(0, 0, doorOffset), Quaternion.identity);
        // The door prefab's second child becomes the left door and its first child the right door.
        roomData.leftDoor = doorParent.transform.GetChild(1).gameObject;
        roomData.rightDoor = doorParent.transform.GetChild(0).gameObject;
        spawnedRooms.Add(roomData);
        spawnedRoomCount ++;

        return roomData;
    }

    GameObject GetRandomRoom()
    {
        int difficultyLevel = 0;
        int d = spawnedRoomCount;

        // Picks the highest group above 0 whose roomsCompleted is met by the rooms spawned so far,
        // falling back to group 0, whose threshold is never checked. Example: with thresholds 0, 5
        // and 12, seven rooms spawned give level 1 and twelve give level 2.
        for (int i = difficultyGroups.Length-1; i >= 1; i--)
        {
            if(d >= difficultyGroups[i].roomsCompleted)
            {
                difficultyLevel = i;
                break;
            }
        }

        return runData.GetRoom(difficultyLevel);
    }

    GameObject GetFirstRoom()
    {
        return firstRoom;
    }

    public void HitTargetInCurrentRoom(Target target)
    {
        GetRoom().TargetHit(target);
    }

}

[System.Serializable]
public class DifficultyGroup
{
    public string groupName;
    public int roomsCompleted;
    public GameObject[] rooms;

    public DifficultyGroup(string name, int minScore, GameObject[] rooms)
    {
        groupName = name;
        roomsCompleted = minScore;
        this.rooms = rooms;
    }
}
