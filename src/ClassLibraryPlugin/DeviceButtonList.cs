/*
 * A list of device buttons under its own name that adds nothing.
 */
using System.Collections.Generic;

namespace ClassLibraryPlugin
{
    public class DeviceButtonList : List<DeviceButton>
    {
    }
}
