using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Skyless.Tests
{
    /// <summary>
    /// Starts each test with a fresh engine stand-in and its own data folder.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "skyless-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Host.Reset();
            Host.PersistentDataPath = DataPath;
        }

        public void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// <summary>A component whose fields are set before it wakes, as a scene or prefab sets them.</summary>
        protected static T Scripted<T>(string name, Action<T> setup) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            setup(component);
            go.SetActive(true);
            return component;
        }

        /// <summary>An object at a position with a 2D collider, as a scene would hold it.</summary>
        protected static T Body<T>(string name, Vector3 position, bool trigger = false, bool rigidbody = false) where T : Collider2D
        {
            var go = new GameObject(name);
            go.transform.position = position;
            if (rigidbody) go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var collider = go.AddComponent<T>();
            collider.isTrigger = trigger;
            return collider;
        }

        protected static AudioClip Clip(string name, float seconds = 1f) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

        protected static Sprite Sprite(string name)
        {
            var sprite = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        protected static AudioSource Source(GameObject go, AudioClip clip = null)
        {
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = clip;
            return source;
        }
    }
}
