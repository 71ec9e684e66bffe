using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// The scene placed in a segment, and its objects once they are in the world.
    /// </summary>
    public class SkylessScene
    {
        public SkylessScene(Segment parentSegment, SceneData sceneData)
        {
            ParentSegment = parentSegment;
            SceneData = sceneData;
        }

        public Segment ParentSegment;
        public SceneData SceneData;
        public SceneBehaviour ScriptInstance;
    }
}
