// Stand-in for the layouter host (namespace torneTec.ModelDesk.PlotManagerInterfaces). Not the host itself.
namespace torneTec.ModelDesk.PlotManagerInterfaces
{
    using System;
    using System.IO;
    using torneTec.ScenarioManagement.ScenarioAccess.Data.Core.Utils.Interfaces;
    using torneTec.Visualization;

    /// <summary>
    /// State of the data acquisition.
    /// </summary>
    public enum DataAcquisitionState
    {
        Stopped,
        Running,
    }

    /// <summary>
    /// Kinds of files the serialization helper places.
    /// </summary>
    public enum FileTypes
    {
        PlotLayout,
    }

    public interface ILayoutDocument
    {
        void ChangeInstrumentType(InstrumentCore instrument);
    }

    public interface ILayoutManager
    {
        ILayoutDocument ActiveLayout { get; }
    }

    public interface IDataAcquisition
    {
        DataAcquisitionState DataAcquisitionState { get; }
    }

    public interface ISerializationHelper
    {
        string GenerateAbsoluteFilePath(FileTypes fileType, string subFolder, string fileName, ScopeType scope);
    }

    /// <summary>
    /// A layout whose instruments switch between the plotter types it knows, in turn.
    /// </summary>
    public class LayoutDocument : ILayoutDocument
    {
        private readonly string[] plotterTypes;

        public LayoutDocument(params string[] plotterTypes)
        {
            this.plotterTypes = plotterTypes;
        }

        public void ChangeInstrumentType(InstrumentCore instrument)
        {
            if (instrument != null)
            {
                int index = Array.IndexOf(this.plotterTypes, instrument.PlotterType);
                instrument.PlotterType = this.plotterTypes[(index + 1) % this.plotterTypes.Length];
            }
        }
    }

    public class LayoutManager : ILayoutManager
    {
        public ILayoutDocument ActiveLayout { get; set; }
    }

    public class DataAcquisition : IDataAcquisition
    {
        public DataAcquisitionState DataAcquisitionState { get; set; }
    }

    /// <summary>
    /// Places files below the project folder, one folder a file type.
    /// </summary>
    public class SerializationHelper : ISerializationHelper
    {
        private readonly string projectFolder;

        public SerializationHelper(string projectFolder)
        {
            this.projectFolder = projectFolder;
        }

        public string GenerateAbsoluteFilePath(FileTypes fileType, string subFolder, string fileName, ScopeType scope)
        {
            string path = Path.GetFullPath(Path.Combine(this.projectFolder, fileType.ToString()));
            return Path.Combine(path, subFolder ?? string.Empty, fileName ?? string.Empty);
        }
    }
}
