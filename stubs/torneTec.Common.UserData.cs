// Stand-in for the layouter host (namespace torneTec.Common.UserData). Not the host itself.
namespace torneTec.Common.UserData
{
    using System.Collections.Generic;
    using torneTec.Visualization.Automation.Internal;

    /// <summary>
    /// The scope user data is kept in.
    /// </summary>
    public enum DataModeType
    {
        Global,
        Experiment,
    }

    /// <summary>
    /// A registered user data object.
    /// </summary>
    public interface IDSUserDataInternal
    {
    }

    /// <summary>
    /// Registers user data objects by key and scope.
    /// </summary>
    public interface IDSUserDataManager
    {
        IDSUserDataInternal RegisterUserData(DataModeType mode, string key);
    }

    /// <summary>
    /// A user data object; the host's ones also carry instrument defaults.
    /// </summary>
    public class DSUserData : IDSUserDataInternal, IInstrumentDefaultsInternal
    {
        public DSUserData(DataModeType mode, string key)
        {
            this.Mode = mode;
            this.Key = key;
        }

        public DataModeType Mode { get; private set; }

        public string Key { get; private set; }
    }

    /// <summary>
    /// Keeps the registered user data; experiment scope exists only while an experiment is open.
    /// </summary>
    public class DSUserDataManager : IDSUserDataManager
    {
        public DSUserDataManager()
        {
            this.Registered = new List<DSUserData>();
        }

        public bool ExperimentOpen { get; set; }

        public List<DSUserData> Registered { get; private set; }

        /// <summary>
        /// Registers the key in the scope, or gives the object already registered there; null for
        /// experiment scope while no experiment is open.
        /// </summary>
        public IDSUserDataInternal RegisterUserData(DataModeType mode, string key)
        {
            if (mode == DataModeType.Experiment && !this.ExperimentOpen)
            {
                return null;
            }

            DSUserData data = this.Registered.Find(d => d.Mode == mode && d.Key == key);
            if (data == null)
            {
                data = new DSUserData(mode, key);
                this.Registered.Add(data);
            }

            return data;
        }
    }
}
