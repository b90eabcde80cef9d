namespace Hive.AopParadigm
{
    /// <summary>
    /// Marker of a join point interface; aspects implement the join points they listen to.
    /// </summary>
    public interface IAopJoinPoint
    {
    }
}
