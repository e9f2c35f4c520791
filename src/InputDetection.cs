using UnityEngine;

/// <summary>
/// Once the game has started, each tap launches a ball toward the tapped point on the floor.
/// </summary>
public class InputDetection : MonoBehaviour
{
    public static InputDetection instance;

    public float floorHeight = 0f;

    bool canLaunch;

    void Awake()
    {
        instance = this;
    }

    public void StartGameBallMove()
    {
        canLaunch = true;
    }

    void Update()
    {
        if (!canLaunch || GameController.gameController.IsGameOver || !Input.GetMouseButtonDown(0))
            return;

        Camera cam = Camera.main;
        Vector3 screenPoint = Input.mousePosition;
        // Screen z is the distance below the camera, so the point lands on the floor.
        screenPoint.z = cam.transform.position.y - floorHeight;
        PlayerData.instance.LaunchBall(cam.ScreenToWorldPoint(screenPoint));
    }
}
