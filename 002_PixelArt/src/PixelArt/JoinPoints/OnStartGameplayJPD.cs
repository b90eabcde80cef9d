/*
 * Sends the start-gameplay join point to each listener. It takes no arguments.
 */
using Hive.AopParadigm;
using PixelArt.JoinPoints;

namespace PixelArt.JoinPoints
{
    public class OnStartGameplayJPD :
        JoinPointDefinition<OnStartGameplayJP>
    {
        protected override void invokeListener(OnStartGameplayJP listener, object[] args)
        {
            listener.StartGameplay();
        }
    }
}
