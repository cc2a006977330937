public partial class Light_Variation2
{
    /// <summary>
    /// Intensity range, speed and direction flags for the light's variation.
    /// </summary>
    public float minIntensity;
    public float maxIntensity;
    public float variationSpeed;
    public bool enableVariation;
    public bool increase;
    public bool decrease;
}
