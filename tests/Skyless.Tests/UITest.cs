using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;

namespace Skyless.Tests
{
    /// <summary>
    /// A game with a captain and the interface's root in the scene, as the Init Game scene holds it.
    /// </summary>
    public abstract class UITest : GameTest
    {
        protected readonly GameObject UIRoot;

        protected UITest()
        {
            UIRoot = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRoot"));
            Get<ICharacterService>().CreateCharacter("Ada", false, false, false);
        }

        /// <summary>The camera of the Init Game scene.</summary>
        internal static PlayerCamera SceneCamera() => Scripted<PlayerCamera>("Main Camera", c =>
        {
            c.gameObject.tag = "MainCamera";
            c.gameObject.AddComponent<Camera>();
            c.CameraTwo = new GameObject("Camera Two").AddComponent<Camera>();
            c.Skybox = new GameObject("Skybox").transform;
            c.Particles = new GameObject("Particles").transform;
        });
    }
}
