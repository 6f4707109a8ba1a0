// Stand-in for the layouter host (namespace torneTec.Common.FrameComponent). Not the host itself.
namespace torneTec.Common.FrameComponent
{
    /// <summary>
    /// Where a document or file is kept.
    /// </summary>
    public enum ItemLocation
    {
        Local,
        ProjectFolder,
    }

    /// <summary>
    /// A document window's settings as the host hands them to the configuration.
    /// </summary>
    public struct DocumentWindowSettings
    {
    }

    /// <summary>
    /// The client components of a document.
    /// </summary>
    public interface IClientComponentCollection2
    {
    }
}
