// Stand-in for the layouter host (namespace torneTec.ModelDesk.PlotManager.DSVarAccess). Not the host itself.
namespace torneTec.ModelDesk.PlotManager.DSVarAccess
{
    /// <summary>
    /// The shared variable access manager.
    /// </summary>
    public class DsCVariableAccessManager
    {
        private static readonly DsCVariableAccessManager SharedInstance = new DsCVariableAccessManager();

        private DsCVariableAccessManager()
        {
        }

        public static DsCVariableAccessManager Instance
        {
            get { return SharedInstance; }
        }
    }
}
