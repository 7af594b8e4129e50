namespace ClassLibraryPlugin
{
    /// <summary>
    /// One aim axis of the device, as percentages of the screen.
    /// </summary>
    public class Axis
    {
        public int id;
        public string name;
        public float percentX;
        public float percentY;

        public Axis(int id, string name)
        {
            this.id = id;
            this.name = name;
        }
    }
}
