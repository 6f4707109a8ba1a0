// Stand-in for the layouter host (namespace torneTec.Visualization.Automation.Internal). Not the host itself.
namespace torneTec.Visualization.Automation.Internal
{
    /// <summary>
    /// Instrument defaults held in user data.
    /// </summary>
    public interface IInstrumentDefaultsInternal
    {
    }
}
