/*
 * A UnityEvent carrying one bool, serializable for the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable] public class BoolEvent : UnityEvent<bool> { }
