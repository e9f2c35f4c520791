// Stand-in for Unity's engine: Transform and RectTransform (position, rotation and scale with parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent { get => parentTransform; set => SetParent(value); }
    public Transform root => parentTransform is null ? this : parentTransform.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public Vector3 position
    {
        get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
        set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }

    /// <summary>
    /// Scales are multiplied axis by axis and rotations are ignored, while Unity's lossyScale is
    /// taken from the rotated parent chain.
    /// </summary>
    public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
    public Vector3 forward => rotation * Vector3.forward;

    public void LookAt(Vector3 target)
    {
        Vector3 direction = target - position;
        if (direction != Vector3.zero)
            rotation = Quaternion.LookRotation(direction);
    }

    public Vector3 TransformPoint(Vector3 point)
    {
        Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
        return parentTransform is null ? p : parentTransform.TransformPoint(p);
    }

    public Vector3 InverseTransformPoint(Vector3 point)
    {
        if (!(parentTransform is null))
            point = parentTransform.InverseTransformPoint(point);
        return Divide(Quaternion.Inverse(localRotation) * (point - localPosition), localScale);
    }

    static Vector3 Divide(Vector3 a, Vector3 b) =>
        new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        if (ReferenceEquals(newParent, parentTransform))
            return;
        bool was = gameObject.activeInHierarchy;
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        Attach(newParent);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            localScale = newParent is null ? scale : Divide(scale, newParent.lossyScale);
        }
        Engine.ActiveChanged(gameObject, was);
    }

    // Moves this under the parent, keeping local values, with no messages.
    internal void Attach(Transform newParent)
    {
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);

    // The local x and y.
    public Vector2 anchoredPosition
    {
        // Unity measures anchoredPosition from the anchor reference point, so it equals local x
        // and y only when the anchors sit at the parent's pivot; this stub has no anchors or
        // pivot.
        get => new Vector2(localPosition.x, localPosition.y);
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
