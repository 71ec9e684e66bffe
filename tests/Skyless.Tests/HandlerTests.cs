using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Skyless.Tests
{
    public class HandlerTests : EngineTest
    {
        /// <summary>
        /// Records each enter and exit with the other collider's name, so a test can check which
        /// callbacks reached the parent and in what order.
        /// </summary>
        private class RecordingHandler : CollisionHandler
        {
            public readonly List<string> Events = new List<string>();
            public override void CollisionEnter(Collider2D other) => Events.Add("enter " + other.name);
            public override void CollisionExit(Collider2D other) => Events.Add("exit " + other.name);
        }

        [Fact]
        public void AdvertShowsItsImageAndOpensItsLinkOnClick()
        {
            var go = new GameObject("Advert");
            var advert = go.AddComponent<AdvertHandler>();
            advert.AdvertImage = go.AddComponent<Image>();
            advert.UrlScript = go.AddComponent<VisitUrlScript>();
            var image = Sprite("Advert 2");

            advert.SetNewAdvert(image, "https://example.org/next");
            Host.Click(go);

            Assert.Same(image, advert.AdvertImage.sprite);
            Assert.Equal(new[] { "https://example.org/next" }, Host.OpenedUrls);
        }

        [Fact]
        public void ChildTriggersAreForwardedToTheParentHandler()
        {
            var ship = new GameObject("Ship");
            ship.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var parentHandler = ship.AddComponent<RecordingHandler>();
            // The hull is a trigger child whose own CollisionHandler points at the parent's
            // recording handler. The ship's Rigidbody2D makes the child collider part of that
            // moving body.
            var hull = Body<CircleCollider2D>("Hull", Vector3.zero, trigger: true);
            hull.transform.SetParent(ship.transform);
            hull.gameObject.AddComponent<CollisionHandler>().parentScript = parentHandler;
            var rock = Body<CircleCollider2D>("Rock", new Vector3(5, 0, 0));

            Host.Step();
            // Both circles keep Unity's default radius of 0.5, so centres 5 apart do not touch
            // while centres 0.8 apart overlap. Moving the rock in and back out yields one enter
            // and one exit at the parent.
            rock.transform.position = new Vector3(0.8f, 0, 0);
            Host.Step();
            rock.transform.position = new Vector3(5, 0, 0);
            Host.Step();

            Assert.Equal(new[] { "enter Rock", "exit Rock" }, parentHandler.Events);
        }

        [Fact]
        public void TriggersOnAHandlerWithoutParentAreIgnored()
        {
            var loose = Body<CircleCollider2D>("Loose", Vector3.zero, trigger: true, rigidbody: true);
            loose.gameObject.AddComponent<CollisionHandler>();
            Body<CircleCollider2D>("Rock", Vector3.zero);

            Host.Step();

            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MessageFiresOnceWhenThePlayerEntersItsRadius()
        {
            var marker = new GameObject("Message marker");
            marker.transform.position = new Vector3(10, 10, 0);
            var fired = 0;
            // Init gives a radius of 3 around (10, 10). The drone, 1 away, is not tagged Player
            // and fires nothing. The player at (10, 8), 2 away, fires it, and the second entry
            // does not fire again.
            marker.AddComponent<MessageHandler>().Init(3f, () => fired++);
            var player = Body<CircleCollider2D>("Player", Vector3.zero, rigidbody: true);
            player.tag = "Player";
            Body<CircleCollider2D>("Drone", new Vector3(10, 9, 0), rigidbody: true);

            Host.Step();
            Assert.Equal(0, fired);
            for (var round = 0; round < 2; round++)
            {
                player.transform.position = new Vector3(10, 8, 0);
                Host.Step();
                player.transform.position = Vector3.zero;
                Host.Step();
            }

            Assert.Equal(1, fired);
        }

        [Fact]
        public void HeadlightsFlickerOnlyInsideAFlickeringHalo()
        {
            var ship = new GameObject("Ship");
            ship.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var lights = Body<CircleCollider2D>("Headlights", Vector3.zero, trigger: true);
            lights.transform.SetParent(ship.transform);
            var set = lights.gameObject.AddComponent<RandomAnimationSet>();
            set.Animator = lights.gameObject.AddComponent<Animator>();
            set.States = new[] { "Flicker" };
            lights.gameObject.AddComponent<HeadlightsController>().Animation = set;
            // Only the halo at (20, 0) flickers; the one at (-20, 0) is steady.
            var flickering = Body<CircleCollider2D>("Flickering halo", new Vector3(20, 0, 0)).gameObject.AddComponent<HaloBehaviour>();
            flickering.LightFlicker = true;
            Body<CircleCollider2D>("Steady halo", new Vector3(-20, 0, 0)).gameObject.AddComponent<HaloBehaviour>();

            // Inside the flickering halo the set is enabled and its Animator is in the Flicker
            // state. Inside the steady halo the set is disabled.
            ship.transform.position = new Vector3(20, 0, 0);
            Host.Step();
            Host.Step();
            Assert.True(set.Enabled);
            Assert.True(set.Animator.GetCurrentAnimatorStateInfo(0).IsName("Flicker"));

            ship.transform.position = new Vector3(-20, 0, 0);
            Host.Step();
            Assert.False(set.Enabled);

            // Re-enabled by hand and moved to the origin, away from both halos, the set stays
            // enabled.
            set.Enabled = true;
            ship.transform.position = Vector3.zero;
            Host.Step();
            Assert.True(set.Enabled);
        }
    }
}
