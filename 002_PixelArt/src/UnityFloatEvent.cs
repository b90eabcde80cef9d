/*
 * Serializable float UnityEvent so float callbacks can be assigned in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class UnityFloatEvent : UnityEvent<float> {}
