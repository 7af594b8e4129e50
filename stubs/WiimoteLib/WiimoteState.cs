// Stand-in for the state types of the controller library WiimoteLib, which is not served and
// drives a Bluetooth device. Only what the project uses.
using System;

namespace WiimoteLib
{
    public struct PointF
    {
        public float X;
        public float Y;

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct IRSensor
    {
        public bool Found;
        public PointF RawPosition;
    }

    public struct IRState
    {
        public IRSensor[] IRSensors;
    }

    public struct ButtonState
    {
        public bool A, B, One, Two, Plus, Minus, Home, Up, Down, Left, Right;
    }

    public struct NunchukState
    {
        public bool C, Z;
    }

    public class WiimoteState
    {
        public IRState IRState = new IRState { IRSensors = new IRSensor[4] };
        public ButtonState ButtonState;
        public NunchukState NunchukState;
    }

    public class WiimoteChangedEventArgs : EventArgs
    {
        public WiimoteState WiimoteState;
    }
}
