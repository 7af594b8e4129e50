namespace ClassLibraryPlugin
{
    /// <summary>
    /// One button of the device and whether it is pressed.
    /// </summary>
    public class DeviceButton
    {
        public int id;
        public string name;
        public bool state;

        public DeviceButton(int id, string name, bool state)
        {
            this.id = id;
            this.name = name;
            this.state = state;
        }
    }
}
