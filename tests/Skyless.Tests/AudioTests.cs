using Skyless.Assets.Code.Skyless.Audio.Classes;
using Skyless.Assets.Code.Skyless.Audio.Helpers;
using Skyless.Assets.Code.Skyless.Audio.Managers;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using Skyless.Assets.Code.Skyless.Audio.Services;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class AudioTests : EngineTest
    {
        private T Sound<T>(string name, params AudioClip[] clips) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            Source(go, clips.Length > 0 ? clips[0] : null);
            var sound = go.AddComponent<T>();
            if (sound is RandomClip random) random.Clips = clips;
            return sound;
        }

        private static bool Playing(Component sound) => sound.GetComponent<AudioSource>().isPlaying;

        [Fact]
        public void HarvestSwapsTheActiveLoopForTheDormantOneAndResetSwapsBack()
        {
            var manager = new GameObject("Discovery").AddComponent<DiscoveryAudioManager>();
            manager.Active = Sound<AudioLooper>("Active", Clip("hum"));
            manager.Dormant = Sound<AudioLooper>("Dormant", Clip("drone"));
            manager.Transition = Sound<RandomClip>("Transition", Clip("crack"));
            manager.Active.GetComponent<AudioSource>().Play(); // the hum plays on waking

            manager.TriggerHarvest();
            Assert.False(Playing(manager.Active));
            Assert.True(Playing(manager.Transition));
            Assert.True(Playing(manager.Dormant) && manager.Dormant.GetComponent<AudioSource>().loop);

            manager.Transition = null;
            manager.TriggerReset();
            Assert.True(Playing(manager.Active));
            Assert.False(Playing(manager.Dormant));
        }

        [Fact]
        public void AnimationEventsPlayTheirClipsAndSkipMissingOnes()
        {
            var trigger = new GameObject("Agent").AddComponent<AnimAudioTrigger>();
            trigger.AnimSFX2 = Sound<RandomClip>("Roar", Clip("roar"));

            trigger.AnimSFXEvent1();
            trigger.AnimSFXEvent2();

            Assert.True(Playing(trigger.AnimSFX2));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ShipSoundsFollowItsEnginesAggroAndHorn()
        {
            var audio = new GameObject("Ship").AddComponent<ActorAudioManager>();
            audio.Forward = Sound<AudioLoop>("Forward", Clip("engine"));
            audio.Turning = Sound<AudioLoop>("Turning", Clip("turn"));
            audio.AggroLoop = Sound<AudioLoop>("AggroLoop", Clip("tension"));
            audio.RamLoop = Sound<AudioLoop>("RamLoop", Clip("ram"));
            audio.Aggro = Sound<RandomClip>("Aggro", Clip("alarm"));
            audio.LateralThrusters = Sound<RandomClip>("Lateral", Clip("puff"));
            audio.HornSFX = Sound<SplitClip>("Horn");
            audio.HornSFX.Intro = Clip("horn start");
            audio.HornSFX.Outro = Clip("horn end");

            audio.SetProperties(0f, 0.5f, 0f, true);
            Host.Step();
            Assert.True(Playing(audio.Forward) && Playing(audio.LateralThrusters));
            Assert.False(Playing(audio.Turning));

            audio.SetProperties(0.5f, 0f, 0f);
            audio.TriggerAggro(true);
            audio.TriggerRam(true);
            audio.StartHorn();
            Host.Step();
            Assert.False(Playing(audio.Forward));
            Assert.True(Playing(audio.Turning) && Playing(audio.AggroLoop) && Playing(audio.RamLoop));
            Assert.Equal("horn start", audio.HornSFX.Source.clip.name);

            audio.EndHorn();
            audio.TriggerAggro(false);
            Assert.Equal("horn end", audio.HornSFX.Source.clip.name);
            Assert.False(Playing(audio.AggroLoop));
        }

        [Fact]
        public void AggroSoundsOncePerChangeAndLateralThrustersOncePerBurst()
        {
            var audio = new GameObject("Ship").AddComponent<ActorAudioManager>();
            audio.Aggro = Sound<RandomClip>("Aggro", Clip("alarm", 0.1f));
            audio.LateralThrusters = Sound<RandomClip>("Lateral", Clip("puff", 0.1f));

            audio.TriggerAggro(true);
            audio.SetProperties(0f, 0f, 0f, true);
            Host.Run(0.5f);
            audio.TriggerAggro(true);
            Assert.False(Playing(audio.Aggro) || Playing(audio.LateralThrusters));

            audio.SetProperties(0f, 0f, 0f);
            Host.Step();
            audio.SetProperties(0f, 0f, 0f, true);
            Host.Step();
            Assert.True(Playing(audio.LateralThrusters));
        }

        [Fact]
        public void MeleeIsSpacedAndDeathSilencesAllButWeapons()
        {
            var audio = new GameObject("Ship").AddComponent<ActorAudioManager>();
            audio.Melee = Sound<RandomClip>("Melee", Clip("slash", 0.05f));
            audio.Hit = Sound<RandomClip>("Hit", Clip("thud"));
            audio.PrimaryWeapon = Sound<RandomClip>("Gun", Clip("bang"));
            audio.Forward = Sound<AudioLoop>("Forward", Clip("engine"));

            Host.Run(0.5f);
            audio.MeleeAttack();
            Host.Run(0.2f);
            audio.MeleeAttack();
            Assert.False(Playing(audio.Melee));
            Host.Run(0.3f);
            audio.MeleeAttack();
            Assert.True(Playing(audio.Melee));

            audio.TriggerDeath();
            audio.SetProperties(0f, 1f, 0f);
            audio.TriggerHit();
            audio.FirePrimary();
            Host.Step();
            Assert.False(Playing(audio.Hit) || Playing(audio.Forward));
            Assert.True(Playing(audio.PrimaryWeapon));
        }

        [Fact]
        public void VolumeConvertsOnAThirtyPerDecadeScale()
        {
            Assert.Equal(-30f, AudioHelper.LinearToDecibel(0.1f), 3);
            Assert.Equal(0f, AudioHelper.LinearToDecibel(1f), 3);
            Assert.Equal(-144f, AudioHelper.LinearToDecibel(0f));
            Assert.Equal(0.1f, AudioHelper.DecibelToLinear(-30f), 5);
        }

        [Fact]
        public void SourcesAreCopiedAndRoutedThroughTheServiceMixer()
        {
            var mixer = Object.Instantiate(Resources.Load<SFXService>("Prefabs/Audio/SFXService")).Mixer;
            var original = Source(new GameObject("Original"));
            original.volume = 0.4f;
            original.loop = true;
            original.maxDistance = 80f;
            original.outputAudioMixerGroup = mixer.FindMatchingGroups("Master/SFX")[0];
            var copy = Source(new GameObject("Copy"));

            AudioHelper.CloneAudioSource(original, copy);
            Assert.Equal((0.4f, true, 80f, "SFX"), (copy.volume, copy.loop, copy.maxDistance, copy.outputAudioMixerGroup.name));

            var loose = Source(new GameObject("Loose"));
            AudioHelper.ConnectMixerIfNotConnected(loose);
            AudioHelper.ConnectMixerIfNotConnected(copy);
            Assert.Equal("Ambient Effects", loose.outputAudioMixerGroup.name);
            Assert.Equal("SFX", copy.outputAudioMixerGroup.name);
        }

        [Fact]
        public void RoutingFailsWithoutTheServiceItsMixerOrTheGroup()
        {
            var source = Source(new GameObject("Loose"));
            Assert.False(AudioHelper.AssignMixerGroup(source, "Music"));

            var service = Object.Instantiate(Resources.Load<SFXService>("Prefabs/Audio/SFXService"));
            Assert.False(AudioHelper.AssignMixerGroup(source, "Voices"));

            service.Mixer = null;
            Assert.False(AudioHelper.AssignMixerGroup(source, "Music"));
            Assert.Null(source.outputAudioMixerGroup);
            Assert.Equal(3, Host.Logged.FindAll(l => l.StartsWith("Error")).Count);
        }

        [Fact]
        public void TrackCopiesShareTheClip()
        {
            var track = new AudioTrack(Clip("theme"), 2, 1.5f, true);
            var copy = new AudioTrack(track);

            Assert.Same(track.Track, copy.Track);
            Assert.Equal((2, 1.5f, true, false), (copy.Priority, copy.Delay, copy.Loops, copy.IsNull));
            Assert.True(new AudioTrack(null, 0, 0).IsNull);
        }
    }
}
