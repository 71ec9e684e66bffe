// Stand-in for Zenject's installers (a class whose InstallBindings fills the container) and its
// Factory<T> base class.
using UnityEngine;

namespace Zenject
{
    public abstract class Installer
    {
        [Inject] protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : Installer where TDerived : Installer<TDerived>
    {
        /// <summary>Creates the installer through the container and runs its bindings.</summary>
        public static void Install(DiContainer container) => container.Instantiate<TDerived>().InstallBindings();
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();
    }

    /// <summary>The base of a factory of T; the derived class says how a T is made.</summary>
    public abstract class Factory<TValue>
    {
    }
}
