/*
 * The first child that reports a change wins: the children before it have already run, and every
 * later child is stopped instead of updated this frame.
 */
using UnityEngine;
namespace LayoutControl.Motor {
    public class PriorityMotorNode : MotorNode {

        public PriorityMotorNode(params IMotor[] childs)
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
            return changed;
        }
    }
}
