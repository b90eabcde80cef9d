// Stand-in for the LL SDK's GameManager: pausing the game around ads does nothing here.
namespace Hive.PellaVik
{
    public class GameManager
    {
        private static GameManager _instance;

        public static GameManager Instance
        {
            get { return _instance ?? (_instance = new GameManager()); }
        }

        public void PauseGame(bool pause, object sender)
        {
        }
    }
}
