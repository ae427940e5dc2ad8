namespace TorbeRo.Client.Options
{
    /// <summary>
    /// The regions of SoftLayer object storage.
    /// </summary>
    public enum SoftLayerRegion
    {
        Dallas,
        SanJose,
        Amsterdam,
        Singapore
    }
}
