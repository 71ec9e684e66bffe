/*
 * Maps points onto circular regions, which are split into rings by distance from the centre and
 * into angular segments within each ring. Ring radii and segment counts come from
 * GeographyConstants for the region's world region. A point's ring is the innermost ring whose
 * radius exceeds its distance, and its segment comes from its angle around the centre. The centre
 * ring counts as the single segment (0, 0). The neighbour and threshold lookups sample nearby
 * points, map each to a segment, and dedupe the results in hash sets keyed by ring and index.
 */
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using Skyless.Assets.Code.Skyless.Utilities;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Helpers
{
	public static class RegionLocationHelper
	{
		/// <summary>
		/// Angles are counter-clockwise from +x; for example, deg 90 with length 10 adds (0, 10,
		/// 0).
		/// </summary>
		public static Vector3 GetPositionInRegion(Vector3 pos, float deg, float length)
		{
			var radians = deg * Mathf.Deg2Rad;
			return pos + new Vector3(Mathf.Cos(radians), Mathf.Sin(radians)) * length;
		}

		public static bool IsWithinRegion(this Vector3 pos, RegionData region, int threshold = 0)
		{
			// The distance uses x and y only; a positive threshold shrinks the usable radius, so
			// the point must lie at least that far inside the edge.
			var dist = Vector2.Distance(pos, region.Position);
			return dist + threshold < region.Radius;
		}

		public static RegionData GetRegion(this Vector3 pos, IEnumerable<RegionData> regions)
		{
			// Falls back to the first region when none contains the point; if regions overlap, the
			// last containing one wins. An empty sequence makes First throw.
			var defaultRegion = regions.First();
			foreach (var region in regions)
			{
				if (pos.IsWithinRegion(region))
				{
					defaultRegion = region;
				}
			}

			return defaultRegion;
		}

		public static RegionData FindNearestRegion(this Vector3 pos, IEnumerable<RegionData> regions)
		{
			// Returns null for an empty sequence; OrderBy is stable, so regions at equal distance
			// keep their input order.
			var byDistance = regions.OrderBy(x => Vector2.Distance(pos, x.Position));
			return byDistance.FirstOrDefault();
		}

		public static SegmentPosition GetOccupiedSegment(this Vector3 pos, RegionData region)
		{
			var ring = GetRing(pos, region);

			// The inner ring is one undivided segment, so its index is always 0.
			if (ring == RingPosition.Inner)
			{
				return new SegmentPosition(0, 0);
			}

			return GetSegment(pos, region);
		}

		public static IEnumerable<SegmentPosition> GetOccupiedSegments(this Vector3 pos, RegionData region, int threshold)
		{
			// Probes eight points threshold units away at 45-degree steps and returns the distinct
			// segments they hit; pos itself is not probed, so a threshold of 0 yields only pos's
			// own segment.
			var segments = new HashSet<SegmentPosition>(new SegmentPositionComparer());
			for (int i = 0; i < 8; i++)
			{
				var deg = 45 * i;
				var radians = deg * Mathf.Deg2Rad;

				var thresholdPos = pos + new Vector3(threshold * Mathf.Cos(radians), threshold * Mathf.Sin(radians));
				segments.Add(thresholdPos.GetOccupiedSegment(region));
			}

			return segments;
		}

		private static SegmentPosition GetSegment(Vector3 pos, RegionData region)
		{
			// The outermost ring is the default, so points beyond every radius are assigned to it.
			var ring = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings.Length - 1;
			var dist = Vector2.Distance(pos, region.Position);

			// Scanning from the outermost ring inward and overwriting each time leaves the
			// smallest index whose radius exceeds the distance.
			for (int i = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings.Length - 1; i >= 0; i--)
			{
				var ringRadius = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[i].Radius;
				if (ringRadius > dist)
				{
					ring = i;
				}
			}

			var deg = GeometryHelper.CalculateAngleFromOrigin(pos, region.Position);

			var segmentSize =  360f / GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[ring].Segments;
			// Worked example with 8 segments (45 degrees each): an angle of 100 becomes 10, then
			// -12.5, which wraps to 347.5. That lands in bucket 7, giving index 8, which wraps to
			// 0 below.
			deg = deg - 90f;
			deg = deg - (segmentSize / 2);
			if (deg < 0f)
			{
				deg = 360f + deg;
			}

			var index = 0;
			for (int i = 0; i < GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[ring].Segments; i++)
			{

				// Bucket i yields index i + 1, and the last bucket yields Segments, which wraps to
				// 0. Because both bounds are inclusive, a boundary value takes the higher bucket.
				if (IsBetween(deg, segmentSize * i, segmentSize * (i + 1)))
				{
					index = i + 1;
				}
			}

			if (index >= GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[ring].Segments)
			{
				index = 0;
			}

			return new SegmentPosition(ring, index);
		}

		private static RingPosition GetRing(Vector3 pos, RegionData region)
		{
			// Uses the same innermost-ring search as GetSegment and casts the index directly, so
			// RingPosition's numeric values must follow ring order.
			var ring = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings.Length - 1;
			var dist = Vector2.Distance(pos, region.Position);

			for (int i = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings.Length - 1; i >= 0; i--)
			{
				var ringRadius = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[i].Radius;
				if (ringRadius > dist)
				{
					ring = i;
				}
			}

			return (RingPosition) ring;
		}

		/// <summary>
		/// The centre (ring 0) touches every segment of ring 1.
		/// </summary>
		public static IEnumerable<SegmentPosition> GetNeighbours(SegmentPosition segment, RegionData region)
		{
			var neighbours = new HashSet<SegmentPosition>(new SegmentPositionComparer());

			// A segment in ring 0 borders every segment of ring 1, which requires the region to
			// have at least two rings.
			if (segment.Ring == 0)
			{
				for (int i = 0; i < GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[segment.Ring + 1].Segments; i++)
				{
					neighbours.Add(new SegmentPosition(segment.Ring + 1, i));
				}
			}
			else
			{
				var borderPositions = new List<Vector3>();
				var degPerSegment = 360f / GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[segment.Ring].Segments;

				// ringOffset is this ring's width; ringRadius is the radius midway between the
				// previous ring's edge and this ring's edge.
				var ringOffset = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[segment.Ring].Radius - GeographyConstants
					.GetRegionDimentions(region.WorldRegion).Rings[segment.Ring- 1].Radius;
				var ringRadius = GeographyConstants.GetRegionDimentions(region.WorldRegion).Rings[segment.Ring - 1].Radius + (ringOffset / 2);


				var segmentDegree = degPerSegment*segment.Index;

				// There are four probes: at mid-ring one segment each side, and half a ring width
				// inside the inner edge at half a segment each side. Each probe is mapped back
				// through GetOccupiedSegment. Rotations are measured from +y.
				borderPositions.Add((Vector3)region.Position + (Quaternion.Euler(0,0, segmentDegree + degPerSegment) * new Vector3(0, ringRadius)));
				borderPositions.Add((Vector3)region.Position + (Quaternion.Euler(0, 0, segmentDegree - degPerSegment) * new Vector3(0, ringRadius)));
				borderPositions.Add((Vector3)region.Position + (Quaternion.Euler(0, 0, segmentDegree + (degPerSegment/2)) * new Vector3(0, ringRadius - ringOffset)));
				borderPositions.Add((Vector3)region.Position + (Quaternion.Euler(0, 0, segmentDegree - (degPerSegment / 2)) * new Vector3(0, ringRadius - ringOffset)));

				foreach (var borderPosition in borderPositions)
				{
					neighbours.Add(borderPosition.GetOccupiedSegment( region));
				}
			}

			return neighbours;
		}

		private static bool IsBetween(this float value, float lower, float upper)
		{
			// Both bounds are inclusive.
			return value >= lower && value <= upper;
		}
	}
}
