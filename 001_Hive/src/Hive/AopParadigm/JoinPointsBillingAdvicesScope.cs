/*
 * Empty type whose instances act as the receiver for the billing advice extension methods.
 */
namespace Hive.AopParadigm
{
    public class JoinPointsBillingAdvicesScope
    {
    }
}
