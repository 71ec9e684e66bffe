namespace Priderel.Core
{
    /// <summary>
    /// A story event.
    /// </summary>
    public class Event
    {
        public int Id;
        public string Name;
    }
}
