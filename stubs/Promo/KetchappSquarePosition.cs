// Stand-in for the publisher's promo SDK: the marker placing the promo square on screen.
using UnityEngine;

public class KetchappSquarePosition : MonoBehaviour
{
    public static KetchappSquarePosition Instance;

    void Awake()
    {
        Instance = this;
    }

    public Vector2 GetPixelPosition()
    {
        return new Vector2(transform.position.x, transform.position.y);
    }
}
