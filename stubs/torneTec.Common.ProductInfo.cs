// Stand-in for the layouter host (namespace torneTec.Common.ProductInfo). Not the host itself.
namespace torneTec.Common.ProductInfo
{
    /// <summary>
    /// How strictly a data version is required.
    /// </summary>
    public enum DataRequirementStrength
    {
        None,
    }
}
