/*
 * Runs Parent first, and runs the children only if Parent reported a change, in which case the
 * result is true. Parent must be assigned before Update.
 */
using UnityEngine;
namespace LayoutControl.Motor {
    public class ParentMotorNode : MotorNode {

        public IMotor Parent;

        public ParentMotorNode(params IMotor[] childs)
            : base(childs) {
        }

        public override bool Update(MotorData data) {
            var changed = Parent.Update(data);

            if (!changed) {
                return false;
            }

            for (int i = 0; i < Childs.Count; i++) {
                var child = Childs[i];
                changed |= child.Update(data);
            }
            return changed;
        }
    }
}
