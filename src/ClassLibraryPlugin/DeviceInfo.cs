namespace ClassLibraryPlugin
{
    /// <summary>
    /// What the device reports besides its axes.
    /// </summary>
    public class DeviceInfo
    {
        public DeviceButtonList buttonStates;
    }
}
