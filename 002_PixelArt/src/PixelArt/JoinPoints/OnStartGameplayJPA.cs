/*
 * Gives the advice scope a call that raises start-gameplay for all listeners.
 */
using Hive.AopParadigm;

namespace PixelArt.JoinPoints
{
    public static class OnStartGameplayJPA
    {
        public static void StartGameplay(this AOP.JoinPointsAdvicesScope aopAdvice)
        {
            AOP.ProcessAdvice<OnStartGameplayJP>();
        }
    }
}
