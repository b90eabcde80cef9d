/*
 * Concrete serializable UnityEvent subclasses for string, float, int, bool and Sprite payloads, so
 * such events can be serialized and wired in the inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityExtensions.Events
{
  [Serializable]
  public class StringEvent : UnityEvent<string> { }

  [Serializable]
  public class SingleEvent : UnityEvent<float> { }

  [Serializable]
  public class Int32Event : UnityEvent<int> { }

  [Serializable]
  public class BooleanEvent : UnityEvent<bool> { }

  [Serializable]
  public class SpriteEvent : UnityEvent<Sprite> { }
}
