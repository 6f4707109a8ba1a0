/*
 * Supplies a single shared configuration that an embedded layouter reads to decide its behaviour.
 * Nearly every member returns a fixed answer that switches a feature off or leaves a hook empty.
 * The only computed value is the document folder, which GenerateStoragePath resolves for the
 * current experiment on each request. The object also serves as its own document-action provider,
 * and each time its default mode is read it creates a fresh UIPModelDesk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.FrameComponent;
using torneTec.Common.UserData;
using torneTec.MDLDProjectManagerInternalLib;
using torneTec.ModelDesk.PlotManager.Adapter;
using torneTec.ModelDesk.PlotManager.DSVarAccess.Interfaces;
using torneTec.ModelDesk.PlotManager.Serialization;
using torneTec.ModelDesk.PlotManager.XDeskComponents.VariableAccess;
using torneTec.ModelDesk.PlotManagerInterfaces;
using torneTec.ModelDesk.PlotManagerInterfaces.Visualization;


namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// Implements three interfaces on one object, so the layouter, library registration and
    /// document actions all reach the same instance.
    /// </summary>
    public class Configuration : IXDeskLayouterConfiguration, ILibraryManagerRegistration, IDocumentAction
    {
        /// <summary>
        /// The private constructor leaves Instance as the only way to obtain an object from outside
        /// the class.
        /// </summary>
        private Configuration() { }
        /// <summary>
        /// Typed as IXDeskLayouterConfiguration, so a caller needing ILibraryManagerRegistration or
        /// IDocumentAction must cast this reference.
        /// </summary>
        public static readonly IXDeskLayouterConfiguration Instance = new Configuration();

        // IXDeskLayouterConfiguration implementation
        public string ConnectionFileExtension
        {
            get { return ".cdc"; }
        }

        public torneTec.Common.FrameComponent.ItemLocation ConnectionFileLocation
        {
            get { return torneTec.Common.FrameComponent.ItemLocation.Experiment; }
        }

        public object DefaultUIPMode
        {
            // Each read constructs a new UIPModelDesk with its own menu blacklist, so no mode
            // object is shared between reads.
            get { return new UIPModelDesk(); }
        }

        public IDocumentAction DocumentAction
        {
            // Returns the singleton itself, so the four ItemLocation properties at the end of this
            // class answer the document actions.
            get { return this; }
        }

        public Color DocumentBGColor
        {
            get { return Color.White; }
        }

        public string DocumentDefaultName
        {
            get { return "Layout"; }
        }

        public string DocumentExtension
        {
            get { return ".lay"; }
        }

        public int DocumentFlagsExt
        {
            get
            {
                // Zero means no extension flags are set.
                return 0;
            }
        }

        /// <summary>
        /// The settings passed by ref are left exactly as the caller supplied them, whether or not
        /// this is the initial call.
        /// </summary>
        public void GetDocumentWindowSettings(ref torneTec.Common.FrameComponent.DocumentWindowSettings settings, bool initial)
        { }

        public bool GridEnabled
        {
            get { return false; }
        }

        public Size GridSize
        {
            get { return Size.Empty; }
        }

        public bool GridSupported
        {
            get { return false; }
        }

        public bool ImportExportLayoutSupported
        {
            get { return false; }
        }

        public List<LayouterCommands> InitialToolbarItems
        {
            // Returns null rather than an empty list, unlike NavigatorOpenLayoutCommands and
            // NavigatorClosedLayoutCommands, which return a fresh empty list.
            get { return null; }
        }

        public bool InstrumentSelectorSupported
        {
            get { return false; }
        }

        public bool MenuSupported
        {
            get { return false; }
        }

        public bool NavigatorSupported
        {
            get { return false; }
        }

        public bool ProjectExperimentSupported
        {
            get { return true; }
        }

        public bool PropertyGridSupported
        {
            get { return false; }
        }

        public ILayoutPropertiesSwitch PropertySwitch
        {
            get { return null; }
        }

        public List<LayouterMenus> SupportedMenus
        {
            get { return null; }
        }

        public bool ToolbarSupported
        {
            get { return false; }
        }

        public object VariableAccessManager
        {
            // Hands out the shared variable-access manager instance rather than creating one per
            // layouter.
            get { return torneTec.ModelDesk.PlotManager.DSVarAccess.DsCVariableAccessManager.Instance; }
        }

        public string GetDocumentFolder(object application)
        {
            // The application argument is not consulted; the folder depends only on the experiment
            // GenerateStoragePath resolves, and it is an empty string if that resolution throws.
            return this.GenerateStoragePath();
        }

        public void InitializeGlobal(IServiceProvider serviceProvider)
        { }

        public bool UndoManagerSupported
        {
            get { return false; }
        }

        public string AutomationEventsExperimentContext
        {
            get { return string.Empty; }
        }

        public string AutomationObjectName
        {
            get { return string.Empty; }
        }

        public bool AutomationSupported
        {
            get { return false; }
        }

        public object GetAutomationInterfaceImpl(int dispID, object parentObject)
        {
            return null;
        }

        public object GetAutomationInterfaceImpl(Guid guid, object parentObject)
        {
            return null;
        }

        public void InitializeGlobal(object serviceProvider)
        { }

        public bool InstrumentNavigatorSupported
        {
            get { return false; }
        }

        public bool LayoutNavigatorSupported
        {
            get { return false; }
        }

        public object LockedLayoutMode
        {
            get { return null; }
        }

        public bool LockedModeSupported
        {
            get { return false; }
        }

        public List<LayouterCommands> NavigatorClosedLayoutCommands
        {
            // A new list on each read means a caller that adds to it does not affect later reads.
            get { return new List<LayouterCommands>(); }
        }

        public List<LayouterCommands> NavigatorOpenLayoutCommands
        {
            get { return new List<LayouterCommands>(); }
        }

        public void UninitializeGlobal(object serviceProvider)
        { }

        public void VisualizeVariables()
        { }

        public List<LayouterCommands> GetDocumentTabContextMenuEntries()
        {
            return new List<LayouterCommands>();
        }

        public object GetAutomationObject(object parentObject)
        {
            return null;
        }


        // Available but not used by Multiple Plotter Control
        public string GetCommandDisplayName(LayouterCommands command)
        {
            return string.Empty;
        }

        public string GetCommandInfoText(LayouterCommands command)
        {
            return string.Empty;
        }

        public void InitializeDocument(IClientComponentCollection2 clientComponents)
        { }

        public bool VisualizeVariables(object variableInfos, object container)
        {
            return false;
        }

        public string GetCommandDescriptionText(LayouterCommands command)
        {
            return string.Empty;
        }

        public void OnLegacyExperimentLoaded()
        { }

        public void OnLegacyExperimentLoading(object serviceProvider)
        { }

        public void RegisterInstrumentSettingsUDO(IDSUserDataManager userDataManager, Guid[] udoGUIDs)
        { }

        //// Currently not used
        public torneTec.Common.FrameComponent.ItemLocation CloseDocument
        {
            // These document-action locations all answer User, while connection files are placed
            // at Experiment scope.
            get { return ItemLocation.User; }
        }

        public torneTec.Common.FrameComponent.ItemLocation CreateDocument
        {
            get { return ItemLocation.User; }
        }

        public torneTec.Common.FrameComponent.ItemLocation OpenDocument
        {
            get { return ItemLocation.User; }
        }

        public torneTec.Common.FrameComponent.ItemLocation SaveDocument
        {
            get { return ItemLocation.User; }
        }

        /// <summary>
        /// Rebuilds the whole chain on every call: a frame factory gives the current project's data
        /// supply, that is wrapped in a project-manager adapter whose other arguments are null, and
        /// a serialization helper built on the adapter returns the absolute Layout path at
        /// Experiment scope.
        /// </summary>
        private string GenerateStoragePath()
        {
            // Any exception from any step in the chain is swallowed, and the method then returns
            // an empty string.
            try
            {
                XDeskFrameInterfaceFactory bridge = new XDeskFrameInterfaceFactory();
                IDSProjectDataSupply currentcProject = bridge.GetProjectDataSupplyInterface();
                IMDLDProjectManagerAdapter projectManagerAdapter = new MDLDProjectManagerAdapter(null, currentcProject, null, null, null, null, null, null);
                SerializationHelper serializationHelper = new SerializationHelper(projectManagerAdapter, null, null);
                return serializationHelper.GenerateAbsoluteFilePath(FileTypes.Layout, null, null, DSScopeType.Experiment);
            }
            catch
            {
            }
            return string.Empty;
        }
    }
}
