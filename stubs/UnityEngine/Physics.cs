// Stand-in for Unity's engine: rigidbodies with sphere colliders against spheres and axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;
    public float mass = 1;
    public bool useGravity = true;

    // As Unity's ForceMode.Force.
    public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
}

// Axis-aligned in world space (rotation is ignored).
public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
}

/// <summary>
/// Holds only the other collider and its object; Unity's Collision also gives contact points,
/// impulse and relative velocity, which this stub lacks.
/// </summary>
public class Collision
{
    internal Collision(Collider other) => collider = other;

    public Collider collider { get; }
    public GameObject gameObject => collider.gameObject;
}

public static class Physics
{
    public static bool autoSimulation = true;
    public static Vector3 gravity = new Vector3(0, -9.81f, 0);

    const float contactTolerance = 0.01f;
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    // Moves the bodies, then tests each body's sphere against every other collider (each pair of spheres once).
    internal static void Step(float dt)
    {
        var bodies = new List<Rigidbody>();
        var colliders = new List<Collider>();
        foreach (GameObject go in Engine.objects)
            if (go.activeInHierarchy)
                foreach (Component c in go.components)
                    if (c is Rigidbody r)
                        bodies.Add(r);
                    else if (c is Collider k)
                        colliders.Add(k);

        foreach (Rigidbody b in bodies)
        {
            if (b.useGravity)
                b.velocity += gravity * dt;
            b.velocity *= Math.Max(0, 1 - b.drag * dt);
            b.transform.position += b.velocity * dt;
        }

        var now = new HashSet<(Collider, Collider)>();
        var done = new HashSet<Collider>();
        foreach (Rigidbody b in bodies)
        {
            var sphere = b.gameObject.GetComponent<SphereCollider>();
            if (sphere == null || b.destroyed)
                continue;
            foreach (Collider other in colliders)
                if (other.gameObject != b.gameObject && !done.Contains(other) && !other.destroyed && other.gameObject.activeInHierarchy)
                    Test(b, sphere, other, now);
            done.Add(sphere);
        }

        // Only triggers get an exit message here; Unity also sends OnCollisionExit when solid
        // contact ends, and no Stay message is ever sent in this stub.
        foreach ((Collider a, Collider o) in touching)
            if (!now.Contains((a, o)) && (a.isTrigger || o.isTrigger) && Alive(a) && Alive(o))
                Both("OnTriggerExit", a, o, false);
        touching = now;
    }

    static bool Alive(Collider c) => c != null && c.gameObject.activeInHierarchy;
    static float Largest(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));

    static void Both(string message, Collider a, Collider b, bool collision)
    {
        Engine.SendAll(a.gameObject, message, collision ? new Collision(b) : b);
        Engine.SendAll(b.gameObject, message, collision ? new Collision(a) : a);
    }

    // A new overlap sends the enter message to both; a solid one also pushes the sphere out along the normal.
    static void Test(Rigidbody body, SphereCollider sphere, Collider other, HashSet<(Collider, Collider)> now)
    {
        Vector3 p = sphere.transform.position, normal;
        float r = sphere.radius * Largest(sphere.transform.lossyScale), depth;
        if (other is SphereCollider s)
        {
            Vector3 d = p - s.transform.position;
            normal = d.magnitude > 0 ? d.normalized : Vector3.up;
            depth = r + s.radius * Largest(s.transform.lossyScale) - d.magnitude;
        }
        else if (other is BoxCollider box)
        {
            Vector3 c = box.transform.position, h = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
            Vector3 d = p - new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
            normal = d.normalized;
            depth = r - d.magnitude;
            if (d.magnitude == 0)
            {
                // The centre is inside the box: out through the nearest face.
                Vector3 inside = h - new Vector3(Math.Abs(p.x - c.x), Math.Abs(p.y - c.y), Math.Abs(p.z - c.z));
                float least = Math.Min(inside.x, Math.Min(inside.y, inside.z));
                normal = least == inside.y ? Vector3.up * (p.y < c.y ? -1 : 1)
                    : least == inside.x ? Vector3.right * (p.x < c.x ? -1 : 1) : Vector3.forward * (p.z < c.z ? -1 : 1);
                depth = r + least;
            }
        }
        else
            return;

        bool trigger = sphere.isTrigger || other.isTrigger, isNew = !touching.Contains((sphere, other));
        if (depth <= (trigger ? 0 : -contactTolerance))
            return;
        now.Add((sphere, other));
        if (!trigger)
        {
            body.transform.position += normal * Math.Max(depth, 0);
            // Only the velocity into the surface is removed, so there is no bounce or friction,
            // which Unity would apply from the physics material.
            body.velocity -= normal * Math.Min(Vector3.Dot(body.velocity, normal), 0);
        }
        if (isNew)
            Both(trigger ? "OnTriggerEnter" : "OnCollisionEnter", sphere, other, !trigger);
    }
}
