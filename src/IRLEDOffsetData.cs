namespace SpecificComponents.Detect
{
    /// <summary>
    /// Percentages by which the game's screen area is shifted from each edge.
    /// </summary>
    public class IRLEDOffsetData
    {
        public float top;
        public float bottom;
        public float left;
        public float right;
    }
}
