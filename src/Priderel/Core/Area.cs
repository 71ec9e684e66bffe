namespace Priderel.Core
{
    /// <summary>
    /// A place a captain can go to within a port.
    /// </summary>
    public class Area
    {
        public int Id;
        public string Name;
    }
}
