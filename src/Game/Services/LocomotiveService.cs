/*
 * Builds the ship in the world. The ship prefab is created through the Zenject container so that
 * its injections are filled. Then the prefab named by the captain's current-locomotive quality is
 * created and attached, the ship is placed and turned, and the camera is pointed at it.
 * PlayerActor stays null until CreateLocomotive runs, and until then the derived properties fall
 * back to null and PlayerMomentum.None.
 */
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.Player;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Makes the ship from the view Prefabs/Player/PlayerShip and fits it with the captain's
    /// locomotive (the view Prefabs/Locomotives/&lt;quality id&gt;); the scene's camera follows it.
    /// </summary>
    public class LocomotiveService : ILocomotiveService
    {
        private readonly DiContainer _container;
        private readonly ICharacterService _characterService;
        private readonly IWellKnownQualityProvider _qualities;

        public LocomotiveService(DiContainer container, ICharacterService characterService, IWellKnownQualityProvider qualities)
        {
            _container = container;
            _characterService = characterService;
            _qualities = qualities;
        }

        public PlayerController PlayerActor { get; private set; }
        /// <summary>
        /// The test uses Unity's overloaded bool conversion, so a destroyed ship counts as absent
        /// just like a null one.
        /// </summary>
        public Transform PlayerTransform => PlayerActor ? PlayerActor.transform : null;
        public PlayerMomentum PlayerMomentum => PlayerActor ? PlayerActor.CurrentMomentum : PlayerMomentum.None;

        public void CreateLocomotive(Vector3 position, float rotation)
        {
            PlayerActor = _container.InstantiatePrefabForComponent<PlayerController>(Resources.Load<GameObject>("Prefabs/Player/PlayerShip"), null);
            // The equipped lookup yields the locomotive's quality id; an id of 42, for example,
            // loads Prefabs/Locomotives/42.
            var locomotive = _characterService.GetEquippedQuality(_qualities.CurrentLocomotive()).QualityId;
            PlayerActor.AddLocomotive(_container.InstantiatePrefabForComponent<LocomotiveProperties>(Resources.Load<GameObject>("Prefabs/Locomotives/" + locomotive), null));
            PlayerActor.EnablePlayer(position);
            // Turns the ship about the Z axis only, by the given number of degrees.
            PlayerActor.transform.rotation = Quaternion.Euler(0f, 0f, rotation);
            _container.Resolve<PlayerCamera>().target = PlayerActor.transform;
        }
    }
}
