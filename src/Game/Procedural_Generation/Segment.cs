/*
 * Identifies a region segment by ring number and by index within that ring.
 * SegmentPositionComparer provides equality on both numbers, which lets the region helpers gather
 * distinct segments in hash sets. The class itself keeps reference equality.
 */
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
	[System.Serializable]
	public class SegmentPosition 
	{
		public int Ring;
		public int Index;

		public SegmentPosition(int ring, int index)
		{
			Ring = ring;
			Index = index;
		}

		/// <summary>
		/// The new modifier hides object.GetHashCode instead of overriding it, so collections
		/// without the comparer still use the default hash. For example, ring 2 index 3 gives 203
		/// only when this method is called directly.
		/// </summary>
		public new int GetHashCode()
		{
			return (Ring * 100) + Index;
		}
	}

	class SegmentPositionComparer : IEqualityComparer<SegmentPosition>
	{
		#region IEqualityComparer<SegmentPosition> Members

		public bool Equals(SegmentPosition x, SegmentPosition y)
		{
			// Two nulls are equal and one null is not; otherwise both ring and index must match.
			if (y == null && x == null)
				return true;
			else if (x == null | y == null)
				return false;
			else if ((x.Ring == y.Ring) && (x.Index == y.Index))
				return true;
			else
				return false;
		}

		public int GetHashCode(SegmentPosition position)
		{
			// XOR makes mirrored pairs share a hash, e.g. (1, 2) and (2, 1) both give 3, but
			// Equals still tells them apart.
			return (position.Ring ^ position.Index).GetHashCode();
		}

		#endregion
	}
}
