/*
 * Holds the settings of the less-bright LED mode. They are deserialized from JSON on the first
 * getInstance call and then kept in a static field. The fields are public and writable, so a
 * change made through the instance is seen by every later reader, and the tests depend on that.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GenericComponents
{
    /// <summary>
    /// Settings shared by the components, read once from CommonKonfigurator.json in the
    /// program's folder.
    /// </summary>
    public class CommonKonfigurator
    {
        private static CommonKonfigurator instance;

        public bool lessBrightLEDModeEnabled;
        public int lessBrightLEDModeBufferLength;
        public int lessBrightLEDModeIRMergeDistance;

        public static CommonKonfigurator getInstance()
        {
            if (instance == null)
            {
                // If the file is missing, ReadAllText throws and instance stays null, so the next
                // call tries again.
                string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CommonKonfigurator.json"));
                instance = JsonSerializer.Deserialize<CommonKonfigurator>(json, new JsonSerializerOptions { IncludeFields = true });
            }
            return instance;
        }

        [JsonConstructor]
        private CommonKonfigurator()
        {

        }

        public bool getLessBrightLEDModeEnabled()
        {
            return lessBrightLEDModeEnabled;
        }

        public int getLessBrightLEDModeBufferLength()
        {
            return lessBrightLEDModeBufferLength;
        }

        public int getLessBrightLEDModeIRMergeDistance()
        {
            return lessBrightLEDModeIRMergeDistance;
        }
    }
}
