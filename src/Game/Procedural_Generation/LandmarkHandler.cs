/*
 * Holds the landmark entries available for decorations, ports, discoveries and agents. Each entry
 * is a position with a sprite name and a major-port flag. ClearScenes swaps each of the four lists
 * for a new empty one instead of clearing in place, so a caller still holding an old list keeps
 * its contents.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
	public class LandmarkHandler
	{
		public List<LandmarkInfo> DecorationsAvailable; //Decoration Sprites
		public List<LandmarkInfo> PortsAvailable; //Port Sprites
		public List<LandmarkInfo> DiscoveryAvailable; //Discoveries
		public List<LandmarkInfo> AgentAvailable; //Agent Sprites
		public LandmarkManager DecoManager;

		/// <summary>
		/// The constructor is private, so instances can only be created from code inside this
		/// class.
		/// </summary>
		private LandmarkHandler()
		{
			DecorationsAvailable = new List<LandmarkInfo> ();
			PortsAvailable = new List<LandmarkInfo> ();
			DiscoveryAvailable = new List<LandmarkInfo> ();
			AgentAvailable = new List<LandmarkInfo> ();
		}

		public void ClearScenes()
		{
			DecorationsAvailable = new List<LandmarkInfo>();
			PortsAvailable = new List<LandmarkInfo>();
			DiscoveryAvailable = new List<LandmarkInfo>();
			AgentAvailable = new List<LandmarkInfo>();
		}
	}

	public class LandmarkInfo
	{
		public Vector3 Position;
		public string SpriteName;
		public bool IsMajorPort;

		/// <summary>
		/// This form leaves IsMajorPort false.
		/// </summary>
		public LandmarkInfo (Vector3 pos, string name)
		{
			Position = pos;
			SpriteName = name;
		}

		public LandmarkInfo (Vector3 pos, string name, bool isMajorPort)
		{
			Position = pos;
			SpriteName = name;
			IsMajorPort = isMajorPort;
		}
	}
}
