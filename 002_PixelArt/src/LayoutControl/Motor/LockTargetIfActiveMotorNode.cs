/*
 * Runs children in order until one reports a change, then stops the remaining children instead of
 * updating them. When any child changed, it also stops Target, which it never updates.
 */
using UnityEngine;
namespace LayoutControl.Motor {
    public class LockTargetIfActiveMotorNode : MotorNode {

        public IMotor Target;

        public LockTargetIfActiveMotorNode(params IMotor[] childs)
            : base(childs) {
        }

        public override bool Update(MotorData data) {
            
            var changed = false;
            for (int i = 0; i < Childs.Count; i++) {
                var child = Childs[i];
                if (changed) {
                    child.Stop();
                } else {
                    changed |= child.Update(data);
                }
            }

            if (Target != null && changed) {
                Target.Stop();
            }

            return changed;
        }
    }
}
