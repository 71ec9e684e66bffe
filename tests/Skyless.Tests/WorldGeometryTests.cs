/*
 * Checks the geometry helpers that map world points to regions and to ring segments inside a
 * region. Two default regions of radius 4000, with centres 7000 apart, serve as fixtures. Points
 * are built from an angle and a distance around the origin. Segments are compared as sorted
 * "ring:index" strings, so their order does not matter. The file also covers segment equality and
 * hashing, neighbour lookup, and landmark list clearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Helpers;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class WorldGeometryTests
    {
        // Default regions: inner ring to 1000 (one segment), then 2500 (8 segments), then 4000 (12).
        private static readonly RegionData Home = new RegionData { Position = new Vector2(0, 0), Radius = 4000, WorldRegion = WorldRegion.Default };
        /// <summary>
        /// The two regions overlap between x 3000 and 4000, which the region tests rely on.
        /// </summary>
        private static readonly RegionData East = new RegionData { Position = new Vector2(7000, 0), Radius = 4000, WorldRegion = WorldRegion.Default };

        private static string Names(IEnumerable<SegmentPosition> segments) =>
            string.Join(" ", segments.Select(s => $"{s.Ring}:{s.Index}").OrderBy(s => s));

        private static Vector3 At(float degrees, float distance) => RegionLocationHelper.GetPositionInRegion(Vector3.zero, degrees, distance);

        [Fact]
        public void SegmentPositionsAreEqualByRingAndIndex()
        {
            // Equality uses ring and index only. Two nulls are equal, while null against a value
            // is not. The hash 205 for (2, 5) matches ring * 100 + index.
            var comparer = new SegmentPositionComparer();
            Assert.True(comparer.Equals(new SegmentPosition(1, 2), new SegmentPosition(1, 2)));
            Assert.False(comparer.Equals(new SegmentPosition(1, 2), new SegmentPosition(2, 1)));
            Assert.True(comparer.Equals(null, null));
            Assert.False(comparer.Equals(new SegmentPosition(0, 0), null));
            Assert.Single(new HashSet<SegmentPosition>(new[] { new SegmentPosition(2, 5), new SegmentPosition(2, 5) }, comparer));
            Assert.Equal(205, new SegmentPosition(2, 5).GetHashCode());
        }

        [Fact]
        public void PointsFallInRegionsStrictlyInsideTheRadius()
        {
            // The radius limit is strict: 3999 is inside and 4000 is not. A margin of 20 shrinks
            // the radius, so 3990 falls outside.
            Assert.True(new Vector3(3999, 0, 0).IsWithinRegion(Home));
            Assert.False(new Vector3(4000, 0, 0).IsWithinRegion(Home));
            Assert.False(new Vector3(3990, 0, 0).IsWithinRegion(Home, 20));

            var regions = new[] { Home, East };
            // At x 3500 the point lies in both regions and East is returned. At (0, 9000) it lies
            // in neither and goes to Home, the nearer one. With no regions, GetRegion throws while
            // FindNearestRegion returns null.
            Assert.Same(East, new Vector3(3500, 0, 0).GetRegion(regions));
            Assert.Same(Home, new Vector3(0, 9000, 0).GetRegion(regions));
            Assert.Same(East, new Vector3(6000, 100, 0).FindNearestRegion(regions));
            Assert.Null(Vector3.zero.FindNearestRegion(new RegionData[0]));
            Assert.Throws<InvalidOperationException>(() => Vector3.zero.GetRegion(new RegionData[0]));
        }

        [Fact]
        public void SegmentsCountCounterClockwiseFromStraightUp()
        {
            // Ring 1 has 8 segments of 45 degrees counted from 90 degrees. So 100 and 112.3 give
            // index 0, 135 gives index 1, and 50 wraps to index 7. Ring 2 has 12 segments of 30
            // degrees, so 180 gives (180 - 90) / 30 = 3. Distance 9000 lies past the radius but
            // still maps to ring 2.
            Assert.Equal("0:0", Names(new[] { At(200, 500).GetOccupiedSegment(Home) }));
            Assert.Equal("1:0", Names(new[] { At(100, 1500).GetOccupiedSegment(Home) }));
            Assert.Equal("1:1", Names(new[] { At(135, 1500).GetOccupiedSegment(Home) }));
            Assert.Equal("1:0", Names(new[] { At(112.3f, 1500).GetOccupiedSegment(Home) }));
            Assert.Equal("1:7", Names(new[] { At(50, 1500).GetOccupiedSegment(Home) }));
            Assert.Equal("2:0", Names(new[] { At(90, 3000).GetOccupiedSegment(Home) }));
            Assert.Equal("2:3", Names(new[] { At(180, 9000).GetOccupiedSegment(Home) }));
            // A radius of 900 around (90, 1700) reaches into all three rings.
            Assert.Equal("0:0 1:0 1:1 1:7 2:0", Names(At(90, 1700).GetOccupiedSegments(Home, 900)));
        }

        [Fact]
        public void NeighboursAreBothSidesAndTheRingInside()
        {
            // Neighbours in the same ring wrap around, and inward neighbours are the inner
            // segments that overlap. For example, 2:7 spans 300 to 330 degrees, which meets 1:4
            // (270 to 315) and 1:5 (315 to 360). The single ring-0 segment has all of ring 1 as
            // neighbours.
            Assert.Equal("0:0 1:1 1:7", Names(RegionLocationHelper.GetNeighbours(new SegmentPosition(1, 0), Home)));
            Assert.Equal("1:4 1:5 2:6 2:8", Names(RegionLocationHelper.GetNeighbours(new SegmentPosition(2, 7), Home)));
            Assert.Equal("1:0 1:1 1:2 1:3 1:4 1:5 1:6 1:7", Names(RegionLocationHelper.GetNeighbours(new SegmentPosition(0, 0), Home)));
        }

        [Fact]
        public void LandmarkListsAreReplacedForEachScene()
        {
            // The constructor is not public, so Activator is called with nonPublic true.
            var handler = (LandmarkHandler)Activator.CreateInstance(typeof(LandmarkHandler), true);
            handler.PortsAvailable.Add(new LandmarkInfo(Vector3.one, "Port", true));
            handler.DecorationsAvailable.Add(new LandmarkInfo(Vector3.zero, "Rock"));
            var oldPorts = handler.PortsAvailable;

            // Both lists are empty afterwards, while the list captured before still holds its
            // port. This shows ClearScenes assigns new lists instead of emptying the old ones.
            handler.ClearScenes();

            Assert.Empty(handler.PortsAvailable);
            Assert.Empty(handler.DecorationsAvailable);
            Assert.True(oldPorts.Single().IsMajorPort);
        }
    }
}
