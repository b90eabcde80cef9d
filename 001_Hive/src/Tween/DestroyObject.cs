using UnityEngine;

namespace Tween
{
    // An instant tween that destroys a game object (at the end of the frame, as Object.Destroy does).
    public class DestroyObject : TweenInterval
    {
        private GameObject _object;

        public DestroyObject(GameObject obj) : base(0)
        {
            _object = obj;
        }

        protected internal override void Update(float f)
        {
            if (_object != null)
                Object.Destroy(_object);
        }
    }
}
