/*
 * Drives a thrown ball. FixedUpdate adds custom gravity and tracks a moving average of per-step
 * travel distance to decide when the ball has stopped. It also removes the ball on timeout or once
 * it falls below y -10. Update keeps a detached mirror copy and a shadow plane following the ball.
 * Collisions hit targets or play sounds, and triggers handle death zones and currency. Balls with
 * isActiveBall false skip Awake setup, skin, and every per-frame and contact handler.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour
{
    //Declaration
    [Required]
    public Rigidbody rigid;
    public float gravityForce = 1f;
    public float downForceMultiplier;
    public GameObject mirror;
    public GameObject shadowPlane;
    public MeshRenderer renderer;
    public MeshRenderer mirrorRenderer;
    public float shadowScale;
    public float height;
    public bool stoppedMoving;
    public bool inGapRange;

    private bool isMoving;
    /// <summary>
    /// A value of -1 means no lifetime. Otherwise it is the absolute Time.time after which
    /// FixedUpdate removes the ball.
    /// </summary>
    public float despawnTime = -1f;
    /// <summary>
    /// Holds -1 while the ball is moving. Otherwise it is the time after which a still ball counts
    /// as stopped.
    /// </summary>
    public float stoppedMovingTime = -1f;
    private float ballStopMovingDelay = -1f;
    private bool hasStoppedMovingBefore;
    /// <summary>
    /// Set once the ball first reports stopping. After that, a death trigger skips resetting the
    /// scoring sequence.
    /// </summary>
    private bool activatedReset;

    public bool isActiveBall = true;

    /// <summary>
    /// The quaternion (0,1,0,0) is a 180° turn about the Y axis, and Update applies it on both
    /// sides of the ball's rotation to orient the mirror.
    /// </summary>
    private Quaternion mirrorNormalQuat = new Quaternion(0, 1, 0, 0);
    /// <summary>
    /// Recent per-step distances with the newest at index 0. The length comes from
    /// amountOfStepsForAvgVel, and velocityCount says how many slots are filled.
    /// </summary>
    private float[] previousVelocity;
    private float averagevelocity;
    private int velocityCount;

    [Header("Shatter Target Prefab")]
    public GameObject shatterPrefab;

    private PlayerConfig settings { get { return playerData != null ? playerData.settings : null; } }
    /// <summary>
    /// Shared by every ball: each ball adds itself on enable and removes itself on disable.
    /// </summary>
    public static List<Ball> activeBalls = new List<Ball>();

    public PlayerData playerData;

    private GameObject activeStreakParticles;
    private GameObject mirrorStreakParticles;
    /// <summary>
    /// Static, so a level set through any ball is reapplied by every ball enabled later.
    /// </summary>
    private static int activeStreakLevel = 0;

    private void Awake()
    {
        if(isActiveBall)
        {
            playerData = PlayerData.instance;

            previousVelocity = new float[playerData.amountOfStepsForAvgVel];
            velocityCount = 0;
            // Mirror and shadow are unparented so they move in world space on their own, which is
            // why Remove destroys them explicitly.
            mirror.transform.parent = null;
            shadowPlane.transform.parent = null;
            stoppedMovingTime = -1f;

            if (settings != null)
            {
                // A lifetime of 0 or less leaves despawnTime at -1, so the ball never times out.
                despawnTime = settings.ballLifetime > 0 ? Time.time + settings.ballLifetime : -1f;
                ballStopMovingDelay = settings.ballStoppedMovingDelay;
            }
            else
                Debug.LogError("Ball: Could not set settings!");

            stoppedMoving = false;
        }
    }

    // Use this for initialization
    void Start()
    {
        if(isActiveBall && BallManager.instance != null && BallManager.instance.activeSkin != null)
        {
            renderer.material = BallManager.instance.activeSkin.material;
            mirrorRenderer.material = BallManager.instance.activeSkin.material;
        }
    }

    void OnEnable()
    {
        activeBalls.Add(this);
        SetStreakParticles(activeStreakLevel);
    }

    void OnDisable()
    {
        activeBalls.Remove(this);
    }

    void FixedUpdate()
    {
        if (!isActiveBall)
            return;

        if (isMoving)
        {
            // Adds extra downward gravity and a push along +Z scaled by downForceMultiplier. With
            // gravityForce 1 and a multiplier of 0.5, each step adds (0, -2, 0.5) to the velocity.
            rigid.velocity += new Vector3(0, -gravityForce*2f, gravityForce * downForceMultiplier);
        }

        if (IsMoving())
        {
            stoppedMovingTime = -1;
            hasStoppedMovingBefore = false;
            stoppedMoving = false;
            isMoving = true;
        }
        else
        {
            // With a delay, the ball must stay still past it. If the delay is 0.5 and the ball is
            // first seen still at t=2, the deadline becomes 2.5, and OnStopMoving fires once on
            // the first still step after that. Any moving step clears both the deadline and the
            // once-only flag.
            if (ballStopMovingDelay > 0f)
            {
                if (stoppedMovingTime < 0f)
                {
                    stoppedMovingTime = Time.time + ballStopMovingDelay;
                }
                else if (stoppedMovingTime < Time.time && !hasStoppedMovingBefore)
                {
                    hasStoppedMovingBefore = true;
                    OnStopMoving();
                }
            }
            else
            {
                if(!hasStoppedMovingBefore)
                {
                    hasStoppedMovingBefore = true;
                    OnStopMoving();
                }
            }
        }

        // Both removal checks return at once, so MakeSureNotGoingUp never runs on a removed ball.
        if (despawnTime > 0 && despawnTime < Time.time)
        {
            Remove();
            return;
        }

        if (transform.position.y < -10f)
        {
            Remove();
            return;
        }

        MakeSureNotGoingUp();
    }

    private void OnStopMoving()
    {
        // Clearing the count restarts the averaging window on the next step.
        velocityCount = 0;
        stoppedMoving = true;
        if (!activatedReset)
            activatedReset = true;
    }

    public void SetStreakParticles(int level)
    {
        activeStreakLevel = level;

        if (activeStreakParticles != null)
            Destroy(activeStreakParticles);

        if (mirrorStreakParticles != null)
            Destroy(mirrorStreakParticles);

        if (level <= 0)
        {
            return;
        }

        // Levels beyond the prefab count reuse the last prefab: level 4 with 2 prefabs picks index
        // 1.
        var index = Mathf.Clamp(level - 1, 0, ScoringSequence.instance.scoreStreakParticles.Count - 1);

        activeStreakParticles = Instantiate(
            ScoringSequence.instance.scoreStreakParticles[index],
            transform);

        mirrorStreakParticles = Instantiate(
            ScoringSequence.instance.scoreStreakParticles[index],
            mirror.transform);
    }

    void Update()
    {
        if (!isActiveBall)
            return;

        // This local variable hides the height field. The mirror sits at minus the ball's height,
        // capped at -0.5, so y 0.2 puts it at -0.5 and y 3 puts it at -3.
        float height = -transform.position.y;
        if (height > -0.5f)
            height = -0.5f;
        mirror.transform.position = new Vector3(transform.position.x, height, transform.position.z);
        mirror.transform.rotation = mirrorNormalQuat * transform.rotation * mirrorNormalQuat;
        shadowPlane.transform.position = new Vector3(transform.position.x, this.height, transform.position.z);

        //scaling up plane when ball going further below player
        float actual_height = shadowPlane.transform.position.y;
        float current_height = transform.position.y;
        float diff = current_height - actual_height;
        // The shadow grows with the ball's height above the shadow plane: shadowScale 1, plane
        // height 0 and ball y 2 give a scale of 3.
        float scale = shadowScale + diff;

        shadowPlane.transform.localScale = new Vector3(scale, scale, scale);

    }

    public void StartMoving(Vector3 point, float vel)
    {
        transform.LookAt(point);
        // Saved as the height that MakeSureNotGoingUp pins the ball back to.
        previousY_pos = transform.position.y;

        rigid.velocity = transform.forward * vel;

        isMoving = true;
    }

    public void StartMovingDirection(Vector3 direction, float vel)
    {
        transform.rotation = Quaternion.LookRotation(direction);
        previousY_pos = transform.position.y;

        rigid.velocity = transform.forward * vel;

        isMoving = true;
    }

    public void AddForce(Vector3 direction, float force)
    {
        // Replaces the current velocity instead of adding to it.
        rigid.velocity = direction * force;
    }

    void OnCollisionEnter(Collision col)
    {
        if (!isActiveBall)
            return;

        if (col.gameObject.CompareTag("Target"))
        {
            Target target = col.gameObject.GetComponent<Target>();

            target.Hit();
        }
        else if(col.gameObject.CompareTag("Ball"))
        {
            AudioController.Play("ballCollideBall");
        }
        else if(!col.gameObject.CompareTag("NoHitSFX") && col.gameObject.layer != 10)
        {
            AudioController.Play("ballCollideWall");
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (!isActiveBall)
            return;

        if (col.gameObject.CompareTag("Death"))
        {
            // Only a ball that never reported stopping resets the scoring sequence, and the ball
            // is removed either way.
            if (!activatedReset)
            {
                ScoringSequence.instance.ResetSequence();
            }

            Remove();
        }
        else if(col.gameObject.CompareTag("Currency"))
        {
            var curr = col.gameObject.GetComponent<CurrencyTarget>();
            // Already-claimed currency is ignored, so each pickup shatters only once.
            if (!curr.isClaimed)
            {
                curr.Shatter();
            }
        }
    }

    private float previousY_pos;

    private void MakeSureNotGoingUp()
    {//detect if going up and if top change it into regular
        // Cancels upward motion by zeroing vertical velocity and snapping the ball back to the
        // height saved when it started moving.
        if (rigid.velocity.y > 0)
        {
            rigid.velocity = new Vector3(rigid.velocity.x, 0, rigid.velocity.z);
            transform.position = new Vector3(transform.position.x, previousY_pos, transform.position.z);
        }
    }

    Vector3 previousPosition;

    bool IsMoving()
    {
        float dist = Vector3.Distance(previousPosition, transform.position);
        if (velocityCount > 0)
        {
            // Shifts older samples up one slot and drops the oldest once the array is full. With 3
            // slots and a count of 1, slot 0 moves to slot 1 and the count becomes 2.
            for (int i = Mathf.Clamp(velocityCount, 0, previousVelocity.Length - 1); i > 0; i--)
            {
                previousVelocity[i] = previousVelocity[i - 1];
            }
            previousVelocity[0] = dist;
            velocityCount = Mathf.Clamp(velocityCount + 1, 0, previousVelocity.Length);
        }
        else
        {
            // A window's first sample is capped at 1, so a large jump, such as one from the
            // initial zero previousPosition, counts as at most 1.
            previousVelocity[0] = dist > 1f ? 1f : dist;
            velocityCount = 1;
        }
        previousPosition = transform.position;

        CalculateAvgVel();

        var movingRegular = averagevelocity > playerData.notMovingMargin;

        // Also counts as moving while the ball is in gap range or at y 0.4 or below, whatever the
        // average.
        return movingRegular || inGapRange || transform.position.y <= 0.4f;
    }

    void CalculateAvgVel()
    {
        averagevelocity = 0;
        for (int i = 0; i < velocityCount; i++)
        {
            averagevelocity += previousVelocity[i];
        }
        // velocityCount is at least 1 here because IsMoving sets it just before calling this.
        averagevelocity = averagevelocity / velocityCount;
    }

    public void Remove()
    {
        // PlayerData is told first, then the detached mirror and shadow are destroyed along with
        // the ball itself.
        playerData.RemoveActiveBall(this);

        Destroy(shadowPlane);
        Destroy(mirror);
        Destroy(gameObject);
    }

    public void SetInRange()
    {
        inGapRange = true;
    }

    public void SetOutOfRange()
    {
        inGapRange = false;
    }
}
