/*
 * Holds the stored calibration entries, lens scale factor and game offset. They are deserialized
 * from JSON on the first getInstance call and kept in a static field for all later calls.
 * IncludeFields lets the serializer fill these public fields. The private constructor marked
 * JsonConstructor lets the serializer build the object while other code cannot. Callers that edit
 * entries work on copies, while the offset is shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using CloneExtensions;

namespace SpecificComponents.Detect
{
    /// <summary>
    /// The stored calibration, read once from DetectAxisIRCalibrationDefaultKonfigurator.json in
    /// the program's folder.
    /// </summary>
    public class DetectAxisIRCalibrationDefaultKonfigurator
    {
        private static DetectAxisIRCalibrationDefaultKonfigurator instance;

        public Dictionary<int, IRLEDCalibrationData> defaultCalibrationData;
        public float defaultLensScaleFactor;
        public IRLEDOffsetData defaultGameOffset;

        public static DetectAxisIRCalibrationDefaultKonfigurator getInstance()
        {
            if (instance == null)
            {
                // If the file is missing or unreadable, ReadAllText throws and instance stays
                // null, so the next call reads the file again.
                string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DetectAxisIRCalibrationDefaultKonfigurator.json"));
                instance = JsonSerializer.Deserialize<DetectAxisIRCalibrationDefaultKonfigurator>(json, new JsonSerializerOptions { IncludeFields = true });
            }
            return instance;
        }

        [JsonConstructor]
        private DetectAxisIRCalibrationDefaultKonfigurator()
        {

        }

        /// <summary>
        /// A deep copy on every call, because the detector edits the entries it gets in place.
        /// </summary>
        public Dictionary<int, IRLEDCalibrationData> getDefaultCalibrationData()
        {
            return defaultCalibrationData.GetClone();
        }

        public float getDefaultLensScaleFactor()
        {
            return defaultLensScaleFactor;
        }

        public IRLEDOffsetData getDefaultGameOffset()
        {
            // The offset comes back as the shared object, not a copy, so a change to it reaches
            // every caller.
            return defaultGameOffset;
        }
    }
}
