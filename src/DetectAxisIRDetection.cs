/*
 * Turns a Wiimote IR frame holding a pair of LED dots into X and Y percentages on an Axis by
 * fitting the pair into calibration entries 1 to 5. detect2LEDIRPattern may first rebuild a lone
 * dot from the last good frame, then passes the frame through badLEDmode, which can swap in an
 * older buffered frame. It then widens and scales the corner entries, turns both the dots and the
 * entries to cancel tilt, and reads where the dot midpoint lies between the corners. Whenever
 * fewer than two dots remain or a reference point becomes infinite, the previous percentages are
 * returned instead. The last output, the last successful sensor array and the frame buffer carry
 * over between calls, so one instance has to be reused for a device's stream of frames.
 */
using GenericComponents;
using WiimoteLib;
using System;
using System.Collections.Generic;
using CloneExtensions;
using ClassLibraryPlugin;
using System.Linq;

namespace SpecificComponents.Detect
{
    public class DetectAxisIRDetection
    {
        private DetectAxisIRCalibrationDefaultKonfigurator detectAxisIRCalibrationDefaultKonfigurator;
        private DetectAxisIRCalibrationCalculations detectAxisIRCalibrationCalculations;
        private DetectAixsIRPreview detectAixsIRPreview;
        private CommonKonfigurator commonKonfigurator;
        /// <summary>
        /// Last percentages handed out; they are copied into the output whenever a frame can't be
        /// measured, so the output keeps its previous value instead of jumping.
        /// </summary>
        private ClassLibraryPlugin.Axis oldFourLEDAxis = new ClassLibraryPlugin.Axis(0, "2 LED system target");
        /// <summary>
        /// Rolling buffer of cloned frames used only by badLEDmode; it is trimmed to the configured
        /// buffer length and keeps its frames while the mode is off.
        /// </summary>
        private List<WiimoteState> lessBrightLEDinterpolation = new List<WiimoteState>();
        /// <summary>
        /// Cloned sensor array of the last frame that produced percentages; it is null until the
        /// first success, and while null the single-dot rebuild is skipped.
        /// </summary>
        private IRSensor[] lastWorkingState = null;

        /// <summary>
        /// Factory that wires the configurator singletons and a fresh calculation helper; the
        /// constructor is private, so instances come only from here.
        /// </summary>
        public static DetectAxisIRDetection create(DetectAixsIRPreview detectAixsIRPreview)
        {
            return new DetectAxisIRDetection(
                        DetectAxisIRCalibrationDefaultKonfigurator.getInstance(),
                        DetectAxisIRCalibrationCalculations.create(),
                        detectAixsIRPreview,
                        CommonKonfigurator.getInstance()
                    );
        }

        private DetectAxisIRDetection(
            DetectAxisIRCalibrationDefaultKonfigurator detectAxisIRCalibrationDefaultKonfigurator,
            DetectAxisIRCalibrationCalculations detectAxisIRCalibrationCalculations,
            DetectAixsIRPreview detectAixsIRPreview,
            CommonKonfigurator commonKonfigurator)
        {
            this.detectAxisIRCalibrationDefaultKonfigurator = detectAxisIRCalibrationDefaultKonfigurator;
            this.detectAxisIRCalibrationCalculations = detectAxisIRCalibrationCalculations;
            this.detectAixsIRPreview = detectAixsIRPreview;
            this.commonKonfigurator = commonKonfigurator;
        }

        /// <summary>
        /// Moves entry index's middle point and both sensor points with extendDistanceForPoint
        /// relative to middlePoint by adjustDistance. It then recomputes the entry's distance from
        /// the two moved sensors so distance and sensors stay consistent. The entry object is
        /// edited in place.
        /// </summary>
        public void adjustDistanceForCalibrationPoint(int index, PointF middlePoint, float adjustDistance, ref Dictionary<int, IRLEDCalibrationData> defaultCalibration)
        {
            defaultCalibration[index].middlePoint = MathHelper.extendDistanceForPoint(
                        middlePoint,
                        defaultCalibration[index].middlePoint,
                        adjustDistance
                    );
            defaultCalibration[index].irSensor[0] = MathHelper.extendDistanceForPoint(
                        middlePoint,
                        defaultCalibration[index].irSensor[0],
                        adjustDistance
                    );
            defaultCalibration[index].irSensor[1] = MathHelper.extendDistanceForPoint(
                        middlePoint,
                        defaultCalibration[index].irSensor[1],
                        adjustDistance
                    );
            defaultCalibration[index].distance = MathHelper.calcDistance(
                        defaultCalibration[index].irSensor[0],
                        defaultCalibration[index].irSensor[1]
                    );
        }

        /// <summary>
        /// Works like the indexed overload but on a single entry, and takes the reference point
        /// from middlePoint.middlePoint.
        /// </summary>
        public void adjustDistanceForCalibrationPoint(IRLEDCalibrationData middlePoint, float adjustDistance, ref IRLEDCalibrationData defaultCalibration)
        {
            defaultCalibration.middlePoint = MathHelper.extendDistanceForPoint(
                        middlePoint.middlePoint,
                        defaultCalibration.middlePoint,
                        adjustDistance
                    );
            defaultCalibration.irSensor[0] = MathHelper.extendDistanceForPoint(
                        middlePoint.middlePoint,
                        defaultCalibration.irSensor[0],
                        adjustDistance
                    );
            defaultCalibration.irSensor[1] = MathHelper.extendDistanceForPoint(
                        middlePoint.middlePoint,
                        defaultCalibration.irSensor[1],
                        adjustDistance
                    );
            defaultCalibration.distance = MathHelper.calcDistance(
                        defaultCalibration.irSensor[0],
                        defaultCalibration.irSensor[1]
                    );
        }

        /// <summary>
        /// Accepts a shifted sensor set when at least one found dot has raw X at most 100 or at
        /// least 923, with raw Y from 0 to 767. Otherwise it returns false, including for an array
        /// with no found dots.
        /// </summary>
        private bool checkValidLastWorking1LEDXYAdjustment(IRSensor[] sensorData)
        {
            //check outer points
            for (int i=0;i<sensorData.Length;i++){
                
                if(sensorData[i].Found){
                    if(sensorData[i].RawPosition.X <= 100 || sensorData[i].RawPosition.X >= 923){
                        if(sensorData[i].RawPosition.Y < 768 && sensorData[i].RawPosition.Y >= 0){
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //index of 0-5 of type detectAxisIRCalibration, not middlepoint coordinations!
        public void detect2LEDIRPattern(
                    ref ClassLibraryPlugin.Axis fourLEDAxis, 
                    WiimoteChangedEventArgs args, 
                    Dictionary<int, IRLEDCalibrationData> calibrationOverride = null,
                    float? lensScaleFactorOverride = null
            )
        {
            // Single-dot rebuild, skipped when a calibration override is given. With one dot now
            // and a stored good frame, the stored dots are shifted so that each found stored dot
            // in turn lands on the current dot. For example, stored dots (300,400) and (700,400)
            // with the current dot at (80,410) give, for the first, a shift of (-220,10) and dots
            // (80,410),(480,410), accepted since 80 is at most 100. The second gives (-620,10) and
            // dots (-320,410),(80,410), also accepted. Later accepted shifts overwrite earlier
            // ones, so the last wins.
            if (getAvailablePointCount(args.WiimoteState.IRState.IRSensors) == 1 && calibrationOverride == null)
            {
                IRSensor? firstIRSensor = getFirstFoundIRSensor(args.WiimoteState.IRState.IRSensors);
                if (firstIRSensor != null && lastWorkingState != null)
                {
                    IRSensor firstIrSensorValue = firstIRSensor.Value;
                    for (int i=0; i < lastWorkingState.Count(); i++)
                    {
                        if (lastWorkingState[i].Found)
                        {
                            // Cloned on each pass so rejected shifts never touch lastWorkingState.
                            // The current dot was read before the loop, so an earlier replacement
                            // of the args array doesn't change later offsets.
                            IRSensor[] sensorData = lastWorkingState.GetClone();
                            IRSensor lastIRSensorValue = lastWorkingState[i];
                            float adjustX = firstIrSensorValue.RawPosition.X - lastIRSensorValue.RawPosition.X;
                            float adjustY = firstIrSensorValue.RawPosition.Y - lastIRSensorValue.RawPosition.Y;
                            adjustRawXYPositionForSensor(ref sensorData, adjustX, adjustY);
							
                            if(checkValidLastWorking1LEDXYAdjustment(sensorData)){
                                args.WiimoteState.IRState.IRSensors = sensorData;
                            }
                        }
                    }
                }
            }

            // Runs after the rebuild so a rebuilt frame enters the buffer, and before counting,
            // since it may replace args.WiimoteState with an older buffered frame.
            badLEDmode(ref args);

            // Fewer than two dots can't form a pair; the output keeps the previous percentages and
            // lastWorkingState is left as it was.
            int availablePoints = getAvailablePointCount(args.WiimoteState.IRState.IRSensors);
            if (availablePoints < 2)
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }
            // The entries of whichever dictionary is chosen here, a caller's override included,
            // are edited in place by every step below.
            Dictionary<int, IRLEDCalibrationData> defaultCalibration = detectAxisIRCalibrationDefaultKonfigurator.getDefaultCalibrationData();
            float defaultLensScaleFactor = detectAxisIRCalibrationDefaultKonfigurator.getDefaultLensScaleFactor();
            if (calibrationOverride != null)
            {
                defaultCalibration = calibrationOverride;
            }
            if (lensScaleFactorOverride != null)
            {
                defaultLensScaleFactor = (float)lensScaleFactorOverride;
            }
            //default target -> size to corners
            sizeToCornerX(1, 2, ref defaultCalibration);
            // With the call before it, stretches the corner entries outward: 1 and 2 are paired
            // along X, 3 and 4 along X, 1 and 3 along Y, and 2 and 4 along Y. Entry 5 is not
            // touched.
            sizeToCornerX(3, 4, ref defaultCalibration);
            sizeToCornerY(1, 3, ref defaultCalibration);
            sizeToCornerY(2, 4, ref defaultCalibration);
            //args -> actual
            IRLEDCalibrationData actual = createActualDataFromWiiMoteArgs(args);
            if (actual.irSensor.Count < 2)
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }

            //set target distance = actual - default lens target
            PointF defaultCalibrationMiddlePointP = new PointF(
                    defaultCalibration[5].middlePoint.X,
                    defaultCalibration[5].middlePoint.Y
                );
            // Two copies of entry 5's middle point are taken before any rotation:
            // defaultCalibrationMiddlePointP for the final shift back, and this one as the pivot
            // for turning all entries.
            PointF defaultCalibrationStart = defaultCalibration[5].middlePoint;
            // Centre of the 1024 by 768 raw IR frame; corners are scaled about it and the dots are
            // rotated about it.
            PointF cameraFrameCenter = new PointF(
                    512,
                    384
                );
            //target erweitern
            float defaultExtendDistance = actual.distance - defaultCalibration[5].distance;
            // defaultExtendDistance is the actual dot spacing minus entry 5's spacing. Each corner
            // is moved by that amount times the lens scale factor, relative to the frame centre.
            // For example, a spacing of 150 against 200 with factor 2 passes -100.
            adjustDistanceForCalibrationPoint(1, cameraFrameCenter, defaultExtendDistance * defaultLensScaleFactor, ref defaultCalibration);
						
            adjustDistanceForCalibrationPoint(2, cameraFrameCenter, defaultExtendDistance * defaultLensScaleFactor, ref defaultCalibration);
						
            adjustDistanceForCalibrationPoint(3, cameraFrameCenter, defaultExtendDistance * defaultLensScaleFactor, ref defaultCalibration);
						
            adjustDistanceForCalibrationPoint(4, cameraFrameCenter, defaultExtendDistance * defaultLensScaleFactor, ref defaultCalibration);
						
						
            //Middle des Bildes / Kalibrierungs
            PointF actualP0 = new PointF(
                actual.middlePoint.X - (actual.distance / 2),
                actual.middlePoint.Y
            );
            // Reference for tilt: actualP0 starts half the dot spacing left of the midpoint on the
            // same row, and actualP1 is built from irSensor[0]. Both are pushed out by 10, then
            // each by the difference of their distances to the midpoint, before their angles are
            // compared.
            actualP0 = MathHelper.extendDistanceForPoint(
                actual.middlePoint,
                actualP0,
                10
            );
            PointF actualP1 = MathHelper.extendDistanceForPoint(
                actual.middlePoint,
                actual.irSensor[0],
                10
            );
            float distanceP0Actual = MathHelper.calcDistance(
                    actualP0,
                    actual.middlePoint
                );
            float distanceP1Actual = MathHelper.calcDistance(
                    actualP1,
                    actual.middlePoint
                );
            actualP0 = MathHelper.extendDistanceForPoint(
                    actual.middlePoint,
                    actualP0,
                   (distanceP0Actual - distanceP1Actual)
                );
            actualP1 = MathHelper.extendDistanceForPoint(
                    actual.middlePoint,
                    actualP1,
                (distanceP1Actual - distanceP0Actual)
                );
            // If any coordinate of the two reference points came out infinite, no angle can be
            // taken and the previous percentages are returned.
            if (float.IsInfinity(actualP0.X))
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }
            if (float.IsInfinity(actualP0.Y))
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }
            if (float.IsInfinity(actualP1.X))
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }
            if (float.IsInfinity(actualP1.Y))
            {
                fourLEDAxis.percentX = oldFourLEDAxis.percentX;
                fourLEDAxis.percentY = oldFourLEDAxis.percentY;
                return;
            }
            // actualSwingAngle is the normalized difference between the two reference angles; it
            // turns both the dots and the calibration.
            float defaultCalibrationAngle = MathHelper.CalcAngle(actualP0, actual.middlePoint);
            float actualAngle = MathHelper.CalcAngle(actualP1, actual.middlePoint);
            float actualSwingAngle = MathHelper.getAngleDifference(actualAngle, defaultCalibrationAngle);
            float actualSwingAngleInvert = MathHelper.getAngleDifference(defaultCalibrationAngle, actualAngle);
            actualSwingAngle = MathHelper.normalizeAngle(actualSwingAngle);
            actualSwingAngleInvert = MathHelper.normalizeAngle(actualSwingAngleInvert);
            // The dots and their midpoint are turned about the frame centre, which moves the
            // actual.middlePoint used by the final percentages.
            actual.irSensor[0] = MathHelper.RotatePoint(
                    actual.irSensor[0],
                    cameraFrameCenter,
                    actualSwingAngle
                );
            actual.irSensor[1] = MathHelper.RotatePoint(
                    actual.irSensor[1],
                    cameraFrameCenter,
                    actualSwingAngle
                );
            actual.middlePoint = MathHelper.RotatePoint(
                    actual.middlePoint,
                    cameraFrameCenter,
                    actualSwingAngle
                );

            // All five entries turn by the same angle about entry 5's original middle, so the
            // calibration keeps its shape relative to the turned dots.
            for (int i = 1; i <= 5; i++)
            {
                defaultCalibration[i].irSensor[0] = MathHelper.RotatePoint(
                    defaultCalibration[i].irSensor[0],
                    defaultCalibrationStart,
                    actualSwingAngle
                );
                defaultCalibration[i].irSensor[1] = MathHelper.RotatePoint(
                        defaultCalibration[i].irSensor[1],
                        defaultCalibrationStart,
                        actualSwingAngle
                    );
                defaultCalibration[i].middlePoint = MathHelper.RotatePoint(
                        defaultCalibration[i].middlePoint,
                        defaultCalibrationStart,
                        actualSwingAngle
                    );
                
            }

            // The pivot for the second turn is entry 5's middle after the first turn.
            defaultCalibrationStart = defaultCalibration[5].middlePoint;


            //mittelpunkte -> swing

            PointF defaultCalibrationDisp = new PointF(defaultCalibration[5].middlePoint.X + (defaultCalibration[5].distance / 2), defaultCalibration[5].middlePoint.Y);
            // Repeats the tilt construction on entry 5 itself, with a point half its spacing to
            // the right on its row against its irSensor[0], giving the calibration's own remaining
            // tilt.
            defaultCalibrationDisp = MathHelper.extendDistanceForPoint(
                    defaultCalibration[5].middlePoint,
                    defaultCalibrationDisp,
                    10
                );
            PointF defaultCalibrationStartP1 = MathHelper.extendDistanceForPoint(
                    defaultCalibration[5].middlePoint,
                    defaultCalibration[5].irSensor[0],
                    10
                );
            float distanceP0Default = MathHelper.calcDistance(
                    defaultCalibrationDisp,
                    defaultCalibration[5].middlePoint
                );
            float distanceP1Default = MathHelper.calcDistance(
                    defaultCalibrationStartP1,
                    defaultCalibration[5].middlePoint
                );
            defaultCalibrationDisp = MathHelper.extendDistanceForPoint(
                    defaultCalibration[5].middlePoint,
                    defaultCalibrationDisp,
                   (distanceP0Default - distanceP1Default)
                );
            defaultCalibrationStartP1 = MathHelper.extendDistanceForPoint(
                    defaultCalibration[5].middlePoint,
                    defaultCalibrationStartP1,
                (distanceP1Default - distanceP0Default)
                );

            // defaultCalibrationAngleDispAngle is the normalized difference between entry 5's
            // sensor angle and the horizontal reference angle.
            float defaultCalibrationAngleStart = MathHelper.CalcAngle(
                    defaultCalibrationDisp,
                    defaultCalibration[5].middlePoint
                );
            float defaultCalibrationAngleDispAngle = MathHelper.getAngleDifference(
                MathHelper.CalcAngle(defaultCalibrationStartP1, defaultCalibration[5].middlePoint),
                defaultCalibrationAngleStart
            );
            defaultCalibrationAngleDispAngle = MathHelper.normalizeAngle(defaultCalibrationAngleDispAngle);

            // Only corners 1 to 4 get this second turn; entry 5 stays put, so it remains the pivot
            // and the measure for the shift below.
            for (int i = 1; i <= 4; i++)
            {
                defaultCalibration[i].irSensor[0] = MathHelper.RotatePoint(
                   defaultCalibration[i].irSensor[0],
                   defaultCalibrationStart,
                   defaultCalibrationAngleDispAngle
               );
                defaultCalibration[i].irSensor[1] = MathHelper.RotatePoint(
                        defaultCalibration[i].irSensor[1],
                        defaultCalibrationStart,
                        defaultCalibrationAngleDispAngle
                    );
                defaultCalibration[i].middlePoint = MathHelper.RotatePoint(
                        defaultCalibration[i].middlePoint,
                        defaultCalibrationStart,
                        defaultCalibrationAngleDispAngle
                    );
                
            }
            //set new middle
            float adjustMiddlePointX = defaultCalibrationMiddlePointP.X - defaultCalibration[5].middlePoint.X;
            float adjustMiddlePointY = defaultCalibrationMiddlePointP.Y - defaultCalibration[5].middlePoint.Y;
            // When entry 5's middle no longer matches the saved copy, the whole calibration and
            // actual are passed to the move helpers with the same offset, from the current middle
            // to the saved one.
            if (adjustMiddlePointY != 0 || adjustMiddlePointX != 0)
            {
                detectAxisIRCalibrationCalculations.moveCalibrationData(
                    adjustMiddlePointX,
                    adjustMiddlePointY,
                    ref defaultCalibration
                );
                detectAxisIRCalibrationCalculations.moveCalibrationDataItem(
                    adjustMiddlePointX,
                    adjustMiddlePointY,
                    ref actual
                );
            }
            //detect x = p2x; y = p3y
            float lensAdjustXFrom = 0;
            float lensAdjustXTo = 0;
            // percentX places the actual midpoint between corners 1 and 2 and inverts it: 100 -
            // 100/(c2.X - c1.X) * (a.X - c1.X). With c1.X 166.7, c2.X 833.3 and a.X 300, the span
            // is 666.6 and the position 133.3, so percentX is 80. Both lensAdjust values are zero,
            // which leaves the formula plain. percentY does the same with corners 1 and 3 on Y.
            fourLEDAxis.percentX = 100 - ((100 / ((defaultCalibration[2].middlePoint.X + lensAdjustXTo) - (defaultCalibration[1].middlePoint.X + lensAdjustXFrom))) * (actual.middlePoint.X - (defaultCalibration[1].middlePoint.X + lensAdjustXFrom)));
            fourLEDAxis.percentY = 100 - ((100 / (defaultCalibration[3].middlePoint.Y - defaultCalibration[1].middlePoint.Y)) * (actual.middlePoint.Y - defaultCalibration[1].middlePoint.Y));
            // A midpoint outside the corner span gives a result below 0 or above 100, so both axes
            // are clamped into 0 to 100.
            if (fourLEDAxis.percentX < 0)
            {
                fourLEDAxis.percentX = 0;
            }
            if (fourLEDAxis.percentY < 0)
            {
                fourLEDAxis.percentY = 0;
            }
            if (fourLEDAxis.percentX > 100)
            {
                fourLEDAxis.percentX = 100;
            }
            if (fourLEDAxis.percentY > 100)
            {
                fourLEDAxis.percentY = 100;
            }

            // Only a completed measurement updates the fallback values and the good frame used for
            // the single-dot rebuild. lastWorkingState is cloned from args after badLEDmode, so it
            // may be a buffered frame.
            oldFourLEDAxis = fourLEDAxis;
            
            lastWorkingState = args.WiimoteState.IRState.IRSensors.GetClone();

        }

        /// <summary>
        /// Y counterpart of sizeToCornerX. The Y values of firstIndex decrease by the raw span /
        /// 100 * (100 - its target percent - gameOffset.bottom). Those of secondIndex increase by
        /// the raw span / 100 * (its percent + gameOffset.top). X values are untouched.
        /// </summary>
        private void sizeToCornerY(int firstIndex, int secondIndex, ref Dictionary<int, IRLEDCalibrationData> defaultCalibration)
        {

            IRLEDOffsetData gameOffset = detectAxisIRCalibrationDefaultKonfigurator.getDefaultGameOffset();

            float YPercentDistance = 100 - (100 - CalibrationConst.calibrationTargetsPercent[firstIndex].Y + CalibrationConst.calibrationTargetsPercent[secondIndex].Y);
            float YOffsetRaw = (defaultCalibration[secondIndex].middlePoint.Y - defaultCalibration[firstIndex].middlePoint.Y) / YPercentDistance * 100f;
            float YOffsetPercend = (YOffsetRaw / 100) * (100 - CalibrationConst.calibrationTargetsPercent[firstIndex].Y - gameOffset.bottom);
            defaultCalibration[firstIndex].middlePoint.Y = defaultCalibration[firstIndex].middlePoint.Y - (YOffsetPercend);
            defaultCalibration[firstIndex].irSensor[0] = new PointF(
                defaultCalibration[firstIndex].irSensor[0].X,
                defaultCalibration[firstIndex].irSensor[0].Y - YOffsetPercend
            );
            defaultCalibration[firstIndex].irSensor[1] = new PointF(
                defaultCalibration[firstIndex].irSensor[1].X,
                defaultCalibration[firstIndex].irSensor[1].Y - YOffsetPercend
            );

            YOffsetPercend = (YOffsetRaw / 100) * (CalibrationConst.calibrationTargetsPercent[secondIndex].Y + gameOffset.top);
            defaultCalibration[secondIndex].middlePoint.Y = defaultCalibration[secondIndex].middlePoint.Y + (YOffsetPercend);
            defaultCalibration[secondIndex].irSensor[0] = new PointF(
                defaultCalibration[secondIndex].irSensor[0].X,
                defaultCalibration[secondIndex].irSensor[0].Y + YOffsetPercend
            );
            defaultCalibration[secondIndex].irSensor[1] = new PointF(
                defaultCalibration[secondIndex].irSensor[1].X,
                defaultCalibration[secondIndex].irSensor[1].Y + YOffsetPercend
            );
        }

        /// <summary>
        /// Shifts firstIndex's middle and sensor X values down by the raw span / 100 * (100 - its
        /// percent - gameOffset.right). secondIndex's X values go up by the raw span / 100 * (its
        /// percent + gameOffset.left). Y values are untouched.
        /// </summary>
        private void sizeToCornerX(int firstIndex, int secondIndex, ref Dictionary<int, IRLEDCalibrationData> defaultCalibration)
        {

            IRLEDOffsetData gameOffset = detectAxisIRCalibrationDefaultKonfigurator.getDefaultGameOffset();

            // XPercentDistance reduces to the first percent minus the second, and XOffsetRaw is
            // the raw length of a full 100 percent. For example, with percents 80 and 20, middles
            // at X 300 and 700 and zero offsets, 400 / 60 * 100 = 666.7. The first moves by 6.667
            // * 20 = 133.3 to 166.7, and the second to 833.3.
            float XPercentDistance = 100 - (100 - CalibrationConst.calibrationTargetsPercent[firstIndex].X + CalibrationConst.calibrationTargetsPercent[secondIndex].X);
            float XOffsetRaw = (defaultCalibration[secondIndex].middlePoint.X - defaultCalibration[firstIndex].middlePoint.X) / XPercentDistance * 100f;
            float XOffsetPercend = (XOffsetRaw / 100) * (100 - CalibrationConst.calibrationTargetsPercent[firstIndex].X - gameOffset.right);
            defaultCalibration[firstIndex].middlePoint.X = defaultCalibration[firstIndex].middlePoint.X - (XOffsetPercend);
            defaultCalibration[firstIndex].irSensor[0] = new PointF(
                defaultCalibration[firstIndex].irSensor[0].X - XOffsetPercend,
                defaultCalibration[firstIndex].irSensor[0].Y
            );
            defaultCalibration[firstIndex].irSensor[1] = new PointF(
                defaultCalibration[firstIndex].irSensor[1].X - XOffsetPercend,
                defaultCalibration[firstIndex].irSensor[1].Y
            );

            XOffsetPercend = (XOffsetRaw / 100) * (CalibrationConst.calibrationTargetsPercent[secondIndex].X + gameOffset.left);
            defaultCalibration[secondIndex].middlePoint.X = defaultCalibration[secondIndex].middlePoint.X + (XOffsetPercend);
            defaultCalibration[secondIndex].irSensor[0] = new PointF(
                defaultCalibration[secondIndex].irSensor[0].X + XOffsetPercend,
                defaultCalibration[secondIndex].irSensor[0].Y
            );
            defaultCalibration[secondIndex].irSensor[1] = new PointF(
                defaultCalibration[secondIndex].irSensor[1].X + XOffsetPercend,
                defaultCalibration[secondIndex].irSensor[1].Y
            );
        }

        /// <summary>
        /// Builds a new entry from found raw dots only. With at least two after sortSensorsByX, the
        /// sorted list replaces irSensor, and distance and middlePoint come from its first two.
        /// Otherwise the unsorted list is returned and this method leaves those fields unset. The
        /// full result is returned as a clone.
        /// </summary>
        private IRLEDCalibrationData createActualDataFromWiiMoteArgs(WiimoteChangedEventArgs args)
        {
            IRLEDCalibrationData actual = new IRLEDCalibrationData();
            foreach (IRSensor I in args.WiimoteState.IRState.IRSensors)
            {
                if (I.Found == false)
                {
                    continue;
                }
                actual.irSensor.Add(I.RawPosition);
            }
            detectAxisIRCalibrationCalculations.sortSensorsByX(ref actual);
            if (actual.bigSmallSortIRSensor.Count < 2)
            {
                return actual;
            }
            actual.irSensor = actual.bigSmallSortIRSensor;
            actual.distance = MathHelper.calcDistance(
                actual.irSensor[0],
                actual.irSensor[1]
            );
            actual.middlePoint = MathHelper.calcMiddlePoint(
                actual.irSensor[0],
                actual.irSensor[1]
            );
            return actual.GetClone();
        }

        /// <summary>
        /// Adds the same offset to every found sensor's raw X and Y and leaves unfound ones as they
        /// are; the array elements are changed in place.
        /// </summary>
        private void adjustRawXYPositionForSensor(ref IRSensor[] sensorData, float adjustX, float adjustY)
        {
            for (int i = 0; i < sensorData.Length; i++)
            {
                if (sensorData[i].Found == false)
                {
                    continue;
                }
                sensorData[i].RawPosition.X = sensorData[i].RawPosition.X + adjustX;
                sensorData[i].RawPosition.Y = sensorData[i].RawPosition.Y + adjustY;

            }
        }

        //not used anymore but maybe needed again in some cases
        private int findNearByPointIndex(IRSensor[] sensorData, IRSensor irSensor)
        {
            // Finds the index of the found sensor nearest to irSensor by raw position. -1 marks no
            // match for both the result and the distance, and ties keep the earlier index.
            float lastDistance = -1;
            int lastBestIndex = -1;
            for (int i = 0; i < sensorData.Length; i++)
            {
                if (sensorData[i].Found == false)
                {
                    continue;
                }
                float distance = MathHelper.calcDistance(sensorData[i].RawPosition, irSensor.RawPosition);
                if (lastDistance == -1 || distance < lastDistance)
                {
                    lastBestIndex = i;
                    lastDistance = distance;
                }
            }
            return lastBestIndex;
        }

        /// <summary>
        /// Counts the sensors marked Found; an empty array gives 0.
        /// </summary>
        private int getAvailablePointCount(IRSensor[] sensorData)
        {
            int availablePoints = 0;
            for (int i = 0; i < sensorData.Length; i++)
            {
                if (sensorData[i].Found == false)
                {
                    continue;
                }
                availablePoints += 1;
            }
            return availablePoints;
        }

        /// <summary>
        /// Returns the first sensor marked Found, or null when none is, which the caller treats as
        /// no single dot to rebuild.
        /// </summary>
        private IRSensor? getFirstFoundIRSensor(IRSensor[] sensorData)
        {
            for (int i = 0; i < sensorData.Length; i++)
            {
                if (sensorData[i].Found == false)
                {
                    continue;
                }
                return sensorData[i];
            }
            return null;
        }
        
        /// <summary>
        /// Smooths flickering dots. It buffers cloned frames, fills a short gap between frames with
        /// the same dot count by repeating the frame before the gap, and outputs the first buffered
        /// frame holding any dot. The output therefore lags by about the buffer length.
        /// </summary>
        public void badLEDmode(ref WiimoteChangedEventArgs args)
        {
            // Does nothing unless the mode is on with a positive buffer length; otherwise the
            // frame passes through and the buffer is not touched.
            if (commonKonfigurator.getLessBrightLEDModeEnabled() && commonKonfigurator.getLessBrightLEDModeBufferLength() > 0)
            {
                WiimoteState beforeData = args.WiimoteState.GetClone();//buffer since its changed afterwards, with cloning its not passed by reference
                lessBrightLEDinterpolation.Add(beforeData);

                int lastFoundIRSensors = 0;
                int lastLostIRSensors = 0;
                int lastFoundIRSensorsChange = 0;

                // Work starts once the buffer holds one frame less than the configured length.
                // Oldest frames are dropped until at most that length remain, which also covers a
                // length setting lowered between calls.
                if (commonKonfigurator.getLessBrightLEDModeBufferLength() - 1 <= lessBrightLEDinterpolation.Count)
                {
                    int removeCount = lessBrightLEDinterpolation.Count - commonKonfigurator.getLessBrightLEDModeBufferLength();
                    if (removeCount > 0)
                    {
                        for (; removeCount > 0; removeCount--)
                        {
                            lessBrightLEDinterpolation.RemoveAt(0);
                        }
                    }

                    // For each dot count from 4 down, a gap is found when a run of at least two
                    // frames with that count is followed by other frames, no more than the merge
                    // distance, and then another frame with that count. A count of 1 never
                    // qualifies because of the > 1 test.
                    foreach (int i in Enumerable.Range(1, 4).Reverse())
                    {//start from the highest count: 4 LEDs, then 3, then 2, then 1

                        lastFoundIRSensors = 0;
                        lastLostIRSensors = 0;
                        lastFoundIRSensorsChange = 0;
                        //find point with fond index with own ir count change

                        foreach ((WiimoteState value, int index) in lessBrightLEDinterpolation.Select((value, index) => (value, index)))
                        {
                            int foundIRSensorsCount = getAvailablePointCount(value.IRState.IRSensors);
                            // lastFoundIRSensorsChange ends at the last matching frame before the
                            // gap, because the break comes before it would update. For example,
                            // with merge distance 2 and counts 2,2,0,2, frames 0 and 1 match,
                            // frame 2 adds one lost, and frame 3 breaks with change 1 and lost 1.
                            if (foundIRSensorsCount == i && foundIRSensorsCount > 1)
                            {
                                if (lastFoundIRSensors > 0 && lastLostIRSensors > 0)
                                {
                                    break;
                                }
                                lastFoundIRSensors += 1;
                                lastFoundIRSensorsChange = index;
                            }
                            else if (lastFoundIRSensors > 1)
                            {
                                // Gap frames count only after two matching frames; a gap longer
                                // than the merge distance drops the run so that a later run can
                                // start fresh.
                                lastLostIRSensors += 1;
                                //try to keep it stable in some frames, after that its not recalculated since not good resulting the same merge condition in the next loop
                                int mergeMaxLengthConfigValue = commonKonfigurator.getLessBrightLEDModeIRMergeDistance();
                                if (lastLostIRSensors > mergeMaxLengthConfigValue)
                                {
                                    lastFoundIRSensors = 0;
                                    lastLostIRSensors = 0;
                                }

                            }
                            // Reaching the final frame without a closing match clears the gap, so
                            // an open gap at the end of the buffer is never filled.
                            if (index == lessBrightLEDinterpolation.Count - 1)
                            {
                                lastFoundIRSensorsChange = 0;
                                lastLostIRSensors = 0;
                            }
                        }
                        // The highest count with a closed gap is filled; later passes would reset it.
                        if (lastFoundIRSensors > 0 && lastLostIRSensors > 0)
                        {
                            break;
                        }
                    }
                }
                
                // The copy covers the lastLostIRSensors indexes after the run's last frame.
                if (lastFoundIRSensors > 0 && lastLostIRSensors > 0)
                {
                    // Copies the reference of the frame before the gap into each gap slot, so
                    // those slots share one WiimoteState; in the 2,2,0,2 example, slot 2 gets
                    // frame 1.
                    for (int n = lastFoundIRSensorsChange + 1; n <= lastFoundIRSensorsChange + lastLostIRSensors; n++)
                    {
                        lessBrightLEDinterpolation[n] = lessBrightLEDinterpolation[lastFoundIRSensorsChange];
                    }
                }
                // Until the buffer holds the full length, args keeps the current frame unchanged.
                if (commonKonfigurator.getLessBrightLEDModeBufferLength() > lessBrightLEDinterpolation.Count)
                {
                    return;// If we do not have enough data fill the buffer
                }
                // When no buffered frame has a dot, fillIndex stays 0 and the oldest frame is
                // output.
                int fillIndex = 0;//pick the first list tha contains ir sensor data
                foreach ((WiimoteState value, int index) in lessBrightLEDinterpolation.Select((value, index) => (value, index)))
                {
                    if (getAvailablePointCount(value.IRState.IRSensors) > 0)
                    {
                        fillIndex = index;
                        break;
                    }
                }
                // Replaces the state on the caller's event args object, so later readers of args
                // see the buffered frame.
                args.WiimoteState = lessBrightLEDinterpolation.ElementAt(fillIndex);
                
            }
        }
    }
}
