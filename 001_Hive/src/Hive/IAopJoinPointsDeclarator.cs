/*
 * Contract for declaring AOP join point definitions, split into an ordinary set and a locked set,
 * each returned as an enumerable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hive
{
  public interface IAopJoinPointsDeclarator
  {
    IEnumerable<global::Hive.AopParadigm.IAopJoinPointDefinition> GetAopJoinPoints();

    IEnumerable<global::Hive.AopParadigm.IAopJoinPointDefinition> GetAopLockedJoinPoints();
  }
}
