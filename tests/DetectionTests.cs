/*
 * Feeds reports to the aim detector and checks the screen percentages it sets, and checks the
 * lines Main prints. Each test gets its own detector and axis, so state built up by earlier
 * reports carries into later calls within that test. Parallel runs are off because some tests
 * change the shared settings singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ClassLibraryPlugin;
using GenericComponents;
using SpecificComponents;
using SpecificComponents.Detect;
using WiimoteLib;
using Xunit;

// The settings are singletons that a test may change and put back.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DetectionTests
{
    private readonly DetectAxisIRDetection detector = DetectAxisIRDetection.create(new DetectAixsIRPreview());
    private Axis axis = new Axis(0, "2 LED system target");

    /// <summary>
    /// A report with a found dot at each (x, y) pair of coordinates.
    /// </summary>
    private static WiimoteChangedEventArgs report(params float[] coordinates)
    {
        WiimoteState state = new WiimoteState();
        // Coordinates pair up, so an odd trailing value is dropped, and more than four pairs would
        // overrun the four sensor slots.
        for (int i = 0; i < coordinates.Length / 2; i++)
        {
            state.IRState.IRSensors[i].Found = true;
            state.IRState.IRSensors[i].RawPosition = new PointF(coordinates[2 * i], coordinates[2 * i + 1]);
        }
        return new WiimoteChangedEventArgs { WiimoteState = state };
    }

    private (float, float) aim(WiimoteChangedEventArgs args, Dictionary<int, IRLEDCalibrationData> calibrationOverride = null, float? lensScaleFactorOverride = null)
    {
        detector.detect2LEDIRPattern(ref axis, args, calibrationOverride, lensScaleFactorOverride);
        // Rounding to two places lets exact equality hold despite float error in the detector's
        // arithmetic.
        return ((float)Math.Round(axis.percentX, 2), (float)Math.Round(axis.percentY, 2));
    }

    [Fact]
    public void StartPrintsOneLineAReportWithThePressedButtons()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        try
        {
            // The first line has the pair read as entry 1 plus Home and Z. The empty second line
            // has no dots and no buttons, so its aim repeats the last one.
            Console.SetIn(new StringReader("212,584 412,584 Home Z\n\n"));
            Console.SetOut(printed);
            Program.Main(new string[0]);
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        Assert.Equal(
            "x=90.00 y=90.00 buttons=home > wiimote, Z > nunchuck\nx=90.00 y=90.00 buttons=\n",
            printed.ToString().Replace("\r\n", "\n"));
    }

    [Fact]
    public void AimReadsTheTargetsAlsoWhenRolledAndAgain()
    {
        // The pair centred at (312, 584) reads as target 1, (90, 90), and the pair at (712, 184)
        // reads as target 4, (10, 10).
        Assert.Equal((90f, 90f), aim(report(212, 584, 412, 584)));
        Assert.Equal((10f, 10f), aim(report(612, 184, 812, 184)));
        // The same dots turned around the frame centre by about 37 degrees.
        Assert.Equal((90f, 90f), aim(report(152, 364, 312, 484)));
        Assert.Equal((10f, 10f), aim(report(712, 284, 872, 404)));
        // The repeat checks that the same report, asked again, gives the same answer.
        Assert.Equal((10f, 10f), aim(report(712, 284, 872, 404)));
    }

    [Fact]
    public void ReportsWithoutAPairKeepTheLastAim()
    {
        aim(report(212, 584, 412, 584));
        Assert.Equal((90f, 90f), aim(report()));
        // Neither an empty report nor a single dot away from the edge moves the axis.
        Assert.Equal((90f, 90f), aim(report(500, 400)));
    }

    [Fact]
    public void OneDotNearTheEdgeIsRebuiltFromTheLastGoodReport()
    {
        Assert.Equal((50f, 50f), aim(report(412, 384, 612, 384)));
        // The lone dot is completed from the previous report's centred pair, not ignored like the
        // dot at (500, 400).
        Assert.Equal((100f, 33.2f), aim(report(60, 300)));
    }

    [Fact]
    public void CallersCalibrationAndLensScaleAreUsed()
    {
        DetectAxisIRCalibrationDefaultKonfigurator konfigurator = DetectAxisIRCalibrationDefaultKonfigurator.getInstance();
        Dictionary<int, IRLEDCalibrationData> shifted = konfigurator.getDefaultCalibrationData();
        // Only the copy is shifted, so the next aim without an override still uses the stored
        // entries and misses.
        DetectAxisIRCalibrationCalculations.create().moveCalibrationData(50, 0, ref shifted);
        Assert.Equal((90f, 90f), aim(report(262, 584, 462, 584), shifted));
        Assert.NotEqual(90f, aim(report(262, 584, 462, 584)).Item1);

        // A pair 300 apart where entry 1 sits.
        WiimoteChangedEventArgs wide = report(162, 584, 462, 584);
        Assert.Equal((90f, 90f), aim(wide, null, 0));
        // Scale 0 reads the 300-wide pair as entry 1, and two different scales give two different
        // aims.
        Assert.NotEqual(aim(wide, null, 1), aim(wide, null, 0.5f));
    }

    [Fact]
    public void AdjustingAnEntryMovesItAwayFromTheCentre()
    {
        // Both dots lie 125 from the centre (0, 0): pushed out by 125 they lie twice as far.
        IRLEDCalibrationData entry() => new IRLEDCalibrationData { middlePoint = new PointF(0, 100), irSensor = new List<PointF> { new PointF(-75, 100), new PointF(75, 100) }, distance = 150 };
        Dictionary<int, IRLEDCalibrationData> calibration = new Dictionary<int, IRLEDCalibrationData> { { 1, entry() } };
        IRLEDCalibrationData single = entry();
        // Centre (0, 0) with 125: the middle point goes from (0, 100) to (0, 225), and the dot
        // spacing doubles from 150 to 300.
        detector.adjustDistanceForCalibrationPoint(1, new PointF(0, 0), 125, ref calibration);
        detector.adjustDistanceForCalibrationPoint(new IRLEDCalibrationData { middlePoint = new PointF(0, 0) }, 125, ref single);
        foreach (IRLEDCalibrationData moved in new[] { calibration[1], single })
        {
            Assert.Equal(0, moved.middlePoint.X, 3);
            Assert.Equal(225, moved.middlePoint.Y, 3);
            Assert.Equal(-150, moved.irSensor[0].X, 3);
            Assert.Equal(200, moved.irSensor[0].Y, 3);
            Assert.Equal(150, moved.irSensor[1].X, 3);
            Assert.Equal(200, moved.irSensor[1].Y, 3);
            Assert.Equal(300, moved.distance, 3);
        }
    }

    [Fact]
    public void LessBrightLEDModeLagsPassesOverReportsWithoutDotsAndFillsShortGaps()
    {
        CommonKonfigurator konfigurator = CommonKonfigurator.getInstance();
        bool enabled = konfigurator.lessBrightLEDModeEnabled;
        int bufferLength = konfigurator.lessBrightLEDModeBufferLength;
        konfigurator.lessBrightLEDModeEnabled = true;
        // With three slots, the third call answers with the first report and the fourth call with
        // the second.
        konfigurator.lessBrightLEDModeBufferLength = 3;
        try
        {
            Assert.Equal((90f, 90f), aim(report(212, 584, 412, 584)));
            Assert.Equal((10f, 10f), aim(report(612, 184, 812, 184)));
            Assert.Equal((90f, 90f), aim(report()));
            Assert.Equal((10f, 10f), aim(report(412, 384, 612, 384)));
            // The head of the buffer is now the report without dots: the centre report follows.
            Assert.Equal((50f, 50f), aim(report(612, 584, 812, 584)));

            // A stray third dot between pairs is replaced by the pair before it.
            konfigurator.lessBrightLEDModeBufferLength = 5;
            // Four equal pairs, then one with a stray dot at (900, 100). The five reports after it
            // carry it through every slot, and each answer stays (90, 90).
            for (int n = 0; n < 4; n++)
            {
                aim(report(212, 584, 412, 584));
            }
            Assert.Equal((90f, 90f), aim(report(212, 584, 412, 584, 900, 100)));
            for (int n = 0; n < 5; n++)
            {
                Assert.Equal((90f, 90f), aim(report(212, 584, 412, 584)));
            }
        }
        finally
        {
            // Restored so that other tests see the values read from the file.
            konfigurator.lessBrightLEDModeEnabled = enabled;
            konfigurator.lessBrightLEDModeBufferLength = bufferLength;
        }
    }
}
