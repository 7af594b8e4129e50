// Stand-in for the controller of the library WiimoteLib, which is not served and drives a
// Bluetooth device. In place of the device, Connect() reads reports from standard input, one line
// a report: a token "x,y" is the next found IR dot at raw position (x, y), up to four; any other
// token names a pressed button; a token it does not know is skipped.
using System;
using System.Globalization;

namespace WiimoteLib
{
    public class Wiimote
    {
        public event EventHandler<WiimoteChangedEventArgs> WiimoteChanged;

        public void Connect()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                WiimoteState state = new WiimoteState();
                int found = 0;
                foreach (string token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = token.Split(',');
                    if (xy.Length == 2
                        && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                    {
                        if (found < state.IRState.IRSensors.Length)
                        {
                            state.IRState.IRSensors[found].Found = true;
                            state.IRState.IRSensors[found].RawPosition = new PointF(x, y);
                            found++;
                        }
                        continue;
                    }
                    pressButton(state, token);
                }
                WiimoteChanged?.Invoke(this, new WiimoteChangedEventArgs { WiimoteState = state });
            }
        }

        private static void pressButton(WiimoteState state, string token)
        {
            switch (token)
            {
                case "A": state.ButtonState.A = true; break;
                case "B": state.ButtonState.B = true; break;
                case "One": state.ButtonState.One = true; break;
                case "Two": state.ButtonState.Two = true; break;
                case "Plus": state.ButtonState.Plus = true; break;
                case "Minus": state.ButtonState.Minus = true; break;
                case "Home": state.ButtonState.Home = true; break;
                case "Up": state.ButtonState.Up = true; break;
                case "Down": state.ButtonState.Down = true; break;
                case "Left": state.ButtonState.Left = true; break;
                case "Right": state.ButtonState.Right = true; break;
                case "C": state.NunchukState.C = true; break;
                case "Z": state.NunchukState.Z = true; break;
            }
        }
    }
}
