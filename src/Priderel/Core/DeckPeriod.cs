namespace Priderel.Core
{
    /// <summary>
    /// How often a deck of events may draw: after a wait of MinTime to MaxTime seconds.
    /// </summary>
    public class DeckPeriod
    {
        public int Deck { get; set; }
        public float MinTime { get; set; }
        public float MaxTime { get; set; }
    }
}
