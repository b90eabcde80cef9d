/*
 * Declares a join point with one parameterless void StartGameplay method.
 */
using Hive.AopParadigm;

namespace PixelArt.JoinPoints {
  public interface OnStartGameplayJP : IAopJoinPoint {
    void StartGameplay();
  }
}
