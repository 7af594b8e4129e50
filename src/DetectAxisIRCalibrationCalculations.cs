/*
 * Edits calibration entries in place. The sort method fills an entry's second dot list from its
 * dots, ordered by X. The move methods shift the middle point and each dot by the same offset,
 * either for one entry or for every entry of a dictionary. Instances come only from create,
 * because the constructor is private.
 */
using System.Collections.Generic;
using System.Linq;
using WiimoteLib;

namespace SpecificComponents.Detect
{
    public class DetectAxisIRCalibrationCalculations
    {
        public static DetectAxisIRCalibrationCalculations create()
        {
            return new DetectAxisIRCalibrationCalculations();
        }

        private DetectAxisIRCalibrationCalculations()
        {

        }

        /// <summary>
        /// Fills bigSmallSortIRSensor with the irSensor points, biggest X first.
        /// </summary>
        public void sortSensorsByX(ref IRLEDCalibrationData calibrationData)
        {
            // ToList builds a new list, so later moves of irSensor do not show up here until this
            // runs again.
            calibrationData.bigSmallSortIRSensor = calibrationData.irSensor.OrderByDescending(point => point.X).ToList();
        }

        public void moveCalibrationDataItem(float x, float y, ref IRLEDCalibrationData calibrationData)
        {
            calibrationData.middlePoint = new PointF(calibrationData.middlePoint.X + x, calibrationData.middlePoint.Y + y);
            for (int i = 0; i < calibrationData.irSensor.Count; i++)
            {
                // PointF is a struct and the list indexer returns a copy, so each dot is replaced
                // with a new value instead of being edited.
                calibrationData.irSensor[i] = new PointF(calibrationData.irSensor[i].X + x, calibrationData.irSensor[i].Y + y);
            }
        }

        public void moveCalibrationData(float x, float y, ref Dictionary<int, IRLEDCalibrationData> calibrationData)
        {
            foreach (IRLEDCalibrationData item in calibrationData.Values)
            {
                // IRLEDCalibrationData is a class, so this copy still refers to the dictionary's
                // entry, and that entry is the one that moves.
                IRLEDCalibrationData calibrationDataItem = item;
                moveCalibrationDataItem(x, y, ref calibrationDataItem);
            }
        }
    }
}
