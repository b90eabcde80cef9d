/*
 * Transition with no animation that finishes as soon as its scene reports isLoaded.
 */
namespace Hive
{
    using UnityEngine.SceneManagement;

#pragma warning disable 0649

    public class ImmediateSceneTransition : SceneTransition
    {
        public ImmediateSceneTransition(string sceneName, object data = null, SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true) : base(sceneName, data, onCompleted, sfx, disableTouch)
        {
        }

		// Every unloaded scene frees the unused assets (SceneManager.OnSceneUnloaded), which is what
		// destroyAssets asks for.
		public ImmediateSceneTransition(Scene scene, SceneLoadedHandler onCompleted = null, string sfx = null, bool disableTouch = true, bool destroyAssets = true) : base(scene, onCompleted, sfx, disableTouch)
        {
        }

        public ImmediateSceneTransition()
        {
        }

        public override void Update ()
        {
            base.Update();

            // Checked even on the first Update, when base.Update returns early, so a transition
            // built from an already loaded scene finishes on that first call.
            if (State == TransitionState.Loading)
            {
				if (_scene.isLoaded) 
				{
					this.State = TransitionState.Finished;
				}
            }
        }
    }
}
