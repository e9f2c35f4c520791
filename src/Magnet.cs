/*
 * Each physics step while enabled, pushes every active ball within pullRange toward this object;
 * once DisableMagnet runs, nothing here turns the pull back on.
 */
using UnityEngine;

/// <summary>
/// Pulls every active ball within GameSettings.pullRange toward this object until disabled.
/// </summary>
public class Magnet : MonoBehaviour
{
    bool isActive = true;

    public void DisableMagnet()
    {
        isActive = false;
    }

    void FixedUpdate()
    {
        if (!isActive)
            return;

        GameSettings settings = GameSettings.instance;
        foreach (Ball ball in Ball.activeBalls)
        {
            Vector3 toMagnet = transform.position - ball.transform.position;
            // The direction is normalized, so the force is the same at any distance inside the
            // range.
            if (ball.isActiveBall && toMagnet.magnitude <= settings.pullRange)
                ball.rigid.AddForce(toMagnet.normalized * settings.pullForce * Time.fixedDeltaTime);
        }
    }
}
