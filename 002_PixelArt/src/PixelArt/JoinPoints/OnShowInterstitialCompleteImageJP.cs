/*
 * Declares a join point whose one method takes an Action<bool> callback.
 */
using System;
using Hive.AopParadigm;

namespace PixelArt.JoinPoints {
  public interface OnShowInterstitialCompleteImageJP : IAopJoinPoint {
    void ShowInterstitialCompleteImage(Action<bool> cb);
  }
}
