/*
 * Groups motors into one IMotor. Update runs every child in list order on the same MotorData, so
 * each child sees the edits made before it, and reports whether any child changed the data. Active
 * is true if any child is active, and its setter reaches all children. Axis is the union of the
 * child axes and ignores writes. An empty node reports no change and Axis.None.
 */
using System.Collections.Generic;
using UnityEngine;
namespace LayoutControl.Motor {
    public class MotorNode : IMotor {

        public List<IMotor> Childs = new List<IMotor>();

        public MotorNode(params IMotor[] childs) {
            Childs.AddRange(childs);
        }
        
        public void Stop() {
            for (int i = 0; i < Childs.Count; i++) {
                Childs[i].Stop();
            }
        }

        public bool Active {
            get {
                for (int i = 0; i < Childs.Count; i++) {
                    var child = Childs[i];
                    if (child.Active) {
                        return true;
                    }
                }

                return false;
            }
            set {
                for (int i = 0; i < Childs.Count; i++) {
                    Childs[i].Active = value;
                }
            }
        }

        public Axis Axis {
            get {
                var axis = Axis.None;
                for (int i = 0; i < Childs.Count; i++) {
                    axis |= Childs[i].Axis;
                }
                return axis;
            } set {
                // Nothing
            }
        }

        public virtual bool Update(MotorData data) {

            var changed = false;
            for (int i = 0; i < Childs.Count; i++) {
                var child = Childs[i];
                changed |= child.Update(data);
            }
            return changed;
        }
    }
}
