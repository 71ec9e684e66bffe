// Stand-in for Zenject's installers (a class whose InstallBindings fills the container) and its
// Factory<T> base class.
namespace Zenject
{
    public abstract class Installer
    {
        [Inject] protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();
    }

    /// <summary>The base of a factory of T; the derived class says how a T is made.</summary>
    public abstract class Factory<TValue>
    {
    }
}
