/*
 * Wires a button detector, an IR aim detector, one device info and one axis to the controller's
 * change event, then connects. Each report first updates the button states and then the axis. It
 * then prints the aim with two decimals and a dot separator, followed by the names of the pressed
 * buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using ClassLibraryPlugin;
using SpecificComponents.Detect;
using WiimoteLib;

namespace SpecificComponents
{
    /// <summary>
    /// Start of the program: joins the button and aim detectors to the controller and prints one
    /// line for each report.
    /// </summary>
    internal class Program
    {
        internal static void Main(string[] args)
        {
            DetectButtons detectButtons = DetectButtons.create();
            DetectAxisIRDetection detectAxisIRDetection = DetectAxisIRDetection.create(new DetectAixsIRPreview());
            DeviceInfo deviceInfo = new DeviceInfo();
            Axis axis = new Axis(0, "2 LED system target");
            Wiimote wiimote = new Wiimote();
            wiimote.WiimoteChanged += (sender, e) =>
            {
                detectButtons.detect(ref deviceInfo, e);
                detectAxisIRDetection.detect2LEDIRPattern(ref axis, e);
                string buttons = string.Join(", ", deviceInfo.buttonStates.Where(button => button.state).Select(button => button.name));
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "x={0:F2} y={1:F2} buttons={2}", axis.percentX, axis.percentY, buttons));
            };
            // Connect raises the event once for each line read from standard input, so Main
            // returns only when input ends.
            wiimote.Connect();
        }
    }
}
