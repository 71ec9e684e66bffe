namespace Priderel.Core
{
    /// <summary>
    /// A shop within a port.
    /// </summary>
    public class Shop
    {
        public int Id;
        public string Name;
    }
}
