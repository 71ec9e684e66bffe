using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes
{
    /// <summary>
    /// The scene placed in a segment, how far from the region's centre it is placed, whether the
    /// captain has discovered it, and its objects once they are in the world.
    /// </summary>
    public class SkylessScene
    {
        public SkylessScene(Segment parentSegment, SceneData sceneData, Vector2 offset, bool discovered)
        {
            ParentSegment = parentSegment;
            SceneData = sceneData;
            Offset = offset;
            Discovered = discovered;
        }

        public Segment ParentSegment;
        public SceneData SceneData;
        public Vector2 Offset;
        public bool Discovered;
        public SceneBehaviour ScriptInstance;

        public void AssignScriptInstance(SceneBehaviour instance)
        {
            ScriptInstance = instance;
        }
    }
}
