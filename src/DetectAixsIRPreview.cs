namespace SpecificComponents.Detect
{
    /// <summary>
    /// Handed to the detector, which keeps it and calls nothing on it.
    /// </summary>
    public class DetectAixsIRPreview
    {
    }
}
