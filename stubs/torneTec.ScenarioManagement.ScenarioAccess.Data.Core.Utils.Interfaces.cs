// Stand-in for the layouter host (namespace torneTec.ScenarioManagement.ScenarioAccess.Data.Core.Utils.Interfaces). Not the host itself.
namespace torneTec.ScenarioManagement.ScenarioAccess.Data.Core.Utils.Interfaces
{
    /// <summary>
    /// The scope a file belongs to.
    /// </summary>
    public enum ScopeType
    {
        Project,
    }
}
