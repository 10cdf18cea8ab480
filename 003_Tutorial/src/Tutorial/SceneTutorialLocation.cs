/*
 * Is current when the scene loading controller's loaded scene equals, by ==, the scene given at
 * construction, checked anew on every call.
 */
namespace Tutorial
{
    public sealed class SceneTutorialLocation : TutorialLocation
    {
        private readonly Scene scene;

        public SceneTutorialLocation(Scene scene)
        {
            this.scene = scene;
        }

        protected override bool IsCurrent()
        {
            return PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene == this.scene;
        }
    }
}
