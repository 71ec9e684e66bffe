/*
 * Moves this object toward the last world point clicked with the left mouse button, and eases it
 * toward a fixed dock point while docked. Each frame, Update reads the click first and then
 * applies either free movement or dock movement. The Docked property passes every change on to the
 * character observable. Once the object is within DistanceToDock of the dock, ReachedDock is set,
 * and the next click undocks before it records a new target.
 */
using UnityEngine;
using Skyless.Assets.Code.Skyless.Game.Services;
using Zenject;


namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
	public class DummyPlayerMovement : MonoBehaviour
	{
		
		[Inject] private IUnityTime _time;
		[Inject] private ICharacterObservable _characterObservable;

		public float Speed = 5f;
		public float DockSpeed = 0.5f;
		public float PosZ = -2f;

		private bool _docked;
		public Vector3 start = new Vector3();
		
		public Vector2 DockAtPosition = new Vector2(0,0);
		private Vector3 Pos;
		public bool FreezePositionUpdate;
		public bool ReachedDock;
		[HideInInspector] public int DistanceToDock = 30;

		/// <summary>
		/// The setter notifies the observable even when the value is unchanged; writing _docked
		/// directly would skip that notification.
		/// </summary>
		public bool Docked
		{
			get
			{
				return _docked;
			}
			set
			{
				_docked = value;
				_characterObservable.DockingChange(value);
			}
		}
		
		
		private void Start()
		{
			start = new Vector3(transform.position.x, transform.position.y, PosZ);
			// The target starts at the current position with z forced to PosZ, so the object holds
			// still until the first click.
			Pos = new Vector3(transform.position.x, transform.position.y, PosZ);
		}

		private void Update()
		{
			if (Input.GetMouseButton(0))
			{
				// Clicks are ignored while docked but still travelling; once the dock is reached,
				// a click undocks first so free movement resumes in the same frame.
				if (!Docked || ReachedDock)
				{
					if (ReachedDock)
					{
						PlayerLeavingDock();
					}

					RecordMousePosition();
				}
			
			}


			if (!FreezePositionUpdate && !Docked)
			{
				UpdatePlayerPosition(_time.DeltaTime());
			}

			if (Docked && !ReachedDock)
			{
				MoveshipToDock(_time.DeltaTime());
			}


		}

		public void MoveshipToDock(float time)
		{
			// Each frame covers a fixed fraction of the remaining gap: with DockSpeed 0.5 and a
			// 0.02 s frame, 1% per frame, so the approach slows as it nears the dock.
			transform.position = Vector3.Lerp(
				new Vector3(transform.position.x, transform.position.y, PosZ),
					new Vector3(DockAtPosition.x, DockAtPosition.y, 0), DockSpeed * time);

			// The distance is measured in x and y only, so with the default of 30 the dock counts
			// as reached 30 units away.
			if (Vector2.Distance(transform.position, DockAtPosition) <= DistanceToDock)
			{
				Debug.Log("Reached dock!");
				ReachedDock = true;
			}
		}


		public void UpdatePlayerPosition(float time)
		{
			// With Speed 5 and a 0.02 s frame, each step covers 10% of the remaining distance;
			// Lerp clamps factors above 1, which snaps straight to the target.
			transform.position = Vector3.Lerp(
				new Vector3(transform.position.x, transform.position.y, PosZ),
					new Vector3(Pos.x, Pos.y, PosZ), Speed * time);
		}


		public  void PlayerLeavingDock()
		{
			Docked = false;
			ReachedDock = false;
			Debug.Log("Leaving dock!");
		}


		public  void RecordMousePosition()
		{
			Pos = Input.mousePosition;
			// ScreenToWorldPoint reads z as the distance from the camera, so it is set before the
			// conversion.
			Pos.z = PosZ;
			Pos = Camera.main.ScreenToWorldPoint(Pos);
		}
	}
}
