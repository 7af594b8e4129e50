using System.Collections.Generic;
using WiimoteLib;

namespace SpecificComponents.Detect
{
    /// <summary>
    /// Where the two dots of the sensor bar lie in the raw camera frame for one calibration
    /// target, or for the live frame.
    /// </summary>
    public class IRLEDCalibrationData
    {
        public PointF middlePoint;
        public List<PointF> irSensor = new List<PointF>();
        public float distance;
        public List<PointF> bigSmallSortIRSensor = new List<PointF>();
    }
}
