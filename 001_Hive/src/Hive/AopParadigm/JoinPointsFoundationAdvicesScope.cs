/*
 * Empty marker; foundation join point extension methods attach to AOP.AdviceFoundation.
 */
namespace Hive.AopParadigm
{
    public class JoinPointsFoundationAdvicesScope
    {
    }
}
