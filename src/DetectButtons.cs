/*
 * Copies the button states of one Wiimote report, eleven Wiimote buttons plus the Nunchuk's C and
 * Z, into a new list on the device info.
 */
using WiimoteLib;
using ClassLibraryPlugin;

namespace SpecificComponents.Detect
{
    class DetectButtons
    {
        /// <summary>
        /// This factory is the only way to get an instance, since the constructor is private; the
        /// class holds no fields.
        /// </summary>
        public static DetectButtons create()
        {
            return new DetectButtons();
        }

        private DetectButtons()
        {
            
        }

        /// <summary>
        /// Replaces deviceInfo.buttonStates with a fresh list on every call, so nothing from
        /// earlier reports is kept. The first argument of each entry is its id, 0 to 10 for the
        /// Wiimote and 11 and 12 for the Nunchuk, so changing one changes the id a button reports
        /// under.
        /// </summary>
        public void detect(
                    ref DeviceInfo deviceInfo,
                    WiimoteChangedEventArgs args
            )
        {
            DeviceButtonList buttonStates = new DeviceButtonList();
            buttonStates.Add(new DeviceButton(0, "home > wiimote", args.WiimoteState.ButtonState.Home));
            buttonStates.Add(new DeviceButton(1, "A > wiimote", args.WiimoteState.ButtonState.A));
            buttonStates.Add(new DeviceButton(2, "B > wiimote", args.WiimoteState.ButtonState.B));
            buttonStates.Add(new DeviceButton(3, "1 > wiimote", args.WiimoteState.ButtonState.One));
            buttonStates.Add(new DeviceButton(4, "2 > wiimote", args.WiimoteState.ButtonState.Two));
            buttonStates.Add(new DeviceButton(5, "+ > wiimote", args.WiimoteState.ButtonState.Plus));
            buttonStates.Add(new DeviceButton(6, "- > wiimote", args.WiimoteState.ButtonState.Minus));
            buttonStates.Add(new DeviceButton(7, "up > wiimote", args.WiimoteState.ButtonState.Up));
            buttonStates.Add(new DeviceButton(8, "down > wiimote", args.WiimoteState.ButtonState.Down));
            buttonStates.Add(new DeviceButton(9, "left > wiimote", args.WiimoteState.ButtonState.Left));
            buttonStates.Add(new DeviceButton(10, "right > wiimote", args.WiimoteState.ButtonState.Right));
            buttonStates.Add(new DeviceButton(11, "C > nunchuck", args.WiimoteState.NunchukState.C));
            buttonStates.Add(new DeviceButton(12, "Z > nunchuck", args.WiimoteState.NunchukState.Z));
            deviceInfo.buttonStates = buttonStates;
        }
    }
}
