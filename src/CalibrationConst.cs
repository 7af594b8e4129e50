using System.Collections.Generic;
using WiimoteLib;

namespace SpecificComponents.Detect
{
    public static class CalibrationConst
    {
        /// <summary>
        /// Screen position in percent of each calibration target, keyed by calibration entry.
        /// </summary>
        public static readonly Dictionary<int, PointF> calibrationTargetsPercent = new Dictionary<int, PointF>
        {
            { 1, new PointF(90, 90) },
            { 2, new PointF(10, 90) },
            { 3, new PointF(90, 10) },
            { 4, new PointF(10, 10) },
            { 5, new PointF(50, 50) }
        };
    }
}
