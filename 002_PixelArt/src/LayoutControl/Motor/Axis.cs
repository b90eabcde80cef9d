/*
 * Flags enum of axes; XY combines the X and Y bits, giving 3.
 */
namespace LayoutControl.Motor {
  [System.Flags]
  public enum Axis {
    None  = 0,
    X     = 1,
    Y     = 2,
    XY    = X | Y
  }
}
