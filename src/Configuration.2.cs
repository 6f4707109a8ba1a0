#pragma warning disable 1591

namespace torneTec.Visualization.Layouter
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using torneTec.Common.FrameComponent;
    using torneTec.Common.ProductInfo;
    using torneTec.Common.ServiceProviderInterfaces;
    using torneTec.Common.UserData;
    using torneTec.ModelDesk.PlotManager.DSVarAccess;
    using torneTec.ModelDesk.PlotManagerInterfaces;
    using torneTec.Visualization;
    using torneTec.Visualization.Automation.Internal;


    /// <summary>
    /// Implements IXDeskLayouterConfiguration interface.
    /// </summary>
    public class Configuration : IXDeskLayouterConfiguration, ILayoutPropertiesSwitch, IDocumentAction
    {
        /// <summary>
        /// Backing field for the lazily created singleton. The private constructor also writes it,
        /// so it always holds the last instance constructed.
        /// </summary>
        private static Configuration instance;

        /// <summary>
        /// Gets instance.
        /// </summary>
        public static Configuration Instance
        {
            // The instance is created on first access. The null check and assignment are not
            // synchronized, so two threads reading this at the same moment could each construct
            // one; the last assignment wins.
            get { return instance ?? (instance = new Configuration()); }
        }

        /// <summary>
        /// Initializes a new instance of the Configuration class.
        /// </summary>
        private Configuration()
        {
            // Redundant with the assignment in Instance, but it keeps the field pointing at this
            // object even if the constructor is reached by another route.
            instance = this;
        }

        /// <summary>
        /// Gets connection file extension.
        /// </summary>
        public string ConnectionFileExtension
        {
            get
            {
                return ".cdc";
            }
        }

        /// <summary>
        /// Gets connection file location.
        /// </summary>
        public ItemLocation ConnectionFileLocation
        {
            get
            {
                return ItemLocation.ProjectFolder;
            }
        }

        /// <summary>
        /// Gets data version requirement strength.
        /// </summary>
        public int DataVersionRequirementStrength
        {
            get
            {
                // Cast to int because the interface exposes the strength as a plain integer. None
                // means layout data is loaded without any version requirement.
                return (int)DataRequirementStrength.None;
            }
        }

        /// <summary>
        /// Gets a value indicating whether restore document positions.
        /// </summary>
        public bool RestoreDocumentPositions
        {
            get
            {
                // Document window positions are not persisted or restored between sessions.
                return false;
            }
        }

        /// <summary>
        /// Gets the ui mode.
        /// </summary>
        public object DefaultUIPMode
        {
            get
            {
                // A new mode object is built on every read, capturing LayoutManager and
                // DataAcquisition as they are at that moment. Set both properties before the host
                // reads this, or the mode keeps nulls. UIPModelDesk tolerates null for both.
                return new UIPModelDesk(LayoutManager, DataAcquisition);
            }
        }

        /// <summary>
        /// Gets the document action.
        /// </summary>
        public IDocumentAction DocumentAction
        {
            get
            {
                // This class serves as its own IDocumentAction, so the Local locations below
                // answer for create, open, save and close.
                return this;
            }
        }

        /// <summary>
        /// Gets document background color.
        /// </summary>
        public Color DocumentBGColor
        {
            get
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Gets default document name.
        /// </summary>
        public string DocumentDefaultName
        {
            get
            {
                return "Layout";
            }
        }

        /// <summary>
        /// Gets document extension.
        /// </summary>
        public string DocumentExtension
        {
            get
            {
                return ".lay";
            }
        }

        /// <summary>
        /// Gets document flags extension.
        /// </summary>
        public int DocumentFlagsExt
        {
            get
            {
                // No extended document flags are requested.
                return 0;
            }
        }

        /// <summary>
        /// Gets document tab context menu entries.
        /// </summary>
        /// <returns>Entries.</returns>
        List<string> IXDeskLayouterConfiguration.GetDocumentTabContextMenuEntries()
        {
            // Returns a new empty list on each call, so the document tab gets no extra
            // context-menu entries and callers may modify the result freely.
            return new List<string>();
        }

        /// <summary>
        /// Gets document window settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="initial">Is initial.</param>
        public void GetDocumentWindowSettings(ref DocumentWindowSettings settings, bool initial)
        {
        }

        /// <summary>
        /// Gets command description text.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Command description.</returns>
        public string GetKbCommandDescriptionText(string command)
        {
            // An empty string means no description for any keyboard command.
            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether grid is enabled.
        /// </summary>
        public bool GridEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets grid size.
        /// </summary>
        public Size GridSize
        {
            get
            {
                // Size.Empty matches GridEnabled and GridSupported being false; no grid spacing
                // applies.
                return Size.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether grid is supported.
        /// </summary>
        public bool GridSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether import/export layout is supported.
        /// </summary>
        public bool ImportExportLayoutSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether menu is supported.
        /// </summary>
        public bool MenuSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether navigator is supported.
        /// </summary>
        public bool NavigatorSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether project experiment is supported.
        /// </summary>
        public bool ProjectExperimentSupported
        {
            get
            {
                // Project and experiment handling stays enabled, unlike most other editor features
                // here.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether property grid is supported.
        /// </summary>
        public bool PropertyGridSupported
        {
            get
            {
                // The property grid stays enabled. Which layout properties it shows is controlled
                // by the ILayoutPropertiesSwitch members further down, all of which return true.
                return true;
            }
        }

        /// <summary>
        /// Gets the property switch.
        /// </summary>
        public ILayoutPropertiesSwitch PropertySwitch
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets supported menus.
        /// </summary>
        public List<LayouterMenus> SupportedMenus
        {
            get
            {
                // Null rather than an empty list; MenuSupported is false, so the host is not
                // expected to read this.
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether toolbar is supported.
        /// </summary>
        public bool ToolbarSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets variable access manager.
        /// </summary>
        public object VariableAccessManager
        {
            get
            {
                // The same shared variable access manager instance is used globally and per layout
                // (see VariableAccessManagerLayout).
                return DsCVariableAccessManager.Instance;
            }
        }

        /// <summary>
        /// Gets command info text.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Command info.</returns>
        public string GetCommandInfoText(string command)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets document folder.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <returns>Document folder.</returns>
        public string GetDocumentFolder(object application)
        {
            // SerializationHelper is injected from outside and may not be set yet. Until it is,
            // the folder is reported as an empty string instead of throwing.
            if (SerializationHelper == null)
            {
                return string.Empty;
            }

            // Resolves the plot-layout folder at project scope. The two nulls leave the remaining
            // path parts unspecified.
            return SerializationHelper.GenerateAbsoluteFilePath(
                FileTypes.PlotLayout,
                null,
                null,
                torneTec.ScenarioManagement.ScenarioAccess.Data.Core.Utils.Interfaces.ScopeType.Project);
        }

        /// <summary>
        /// Initializes global.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public void InitializeGlobal(IServiceProvider serviceProvider)
        {
        }

        /// <summary>
        /// Gets a value indicating whether UndoManagerSupported.
        /// </summary>
        public bool UndoManagerSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets automation context.
        /// </summary>
        public string AutomationEventsExperimentContext
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets automation object name.
        /// </summary>
        public string AutomationObjectName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether automation is supported.
        /// </summary>
        public bool AutomationSupported
        {
            get
            {
                // Automation is off, so every automation getter below returns null or an empty
                // string.
                return false;
            }
        }

        /// <summary>
        /// Gets automation interface impl.
        /// </summary>
        /// <param name="dispID">The dispID.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>Automation object.</returns>
        public object GetAutomationInterfaceImpl(int dispID, object parentObject)
        {
            return null;
        }

        /// <summary>
        /// Gets automation interface impl.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>Automation object.</returns>
        public object GetAutomationInterfaceImpl(Guid guid, object parentObject)
        {
            return null;
        }

        /// <summary>
        /// Initializes global.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public void InitializeGlobal(object serviceProvider)
        {
            // Only hosts that implement ISpServiceProvider get the RedBorderInfo service; any
            // other provider is ignored without error.
            ISpServiceProvider spServiceProvider = serviceProvider as ISpServiceProvider;
            if (spServiceProvider != null)
            {
                // The service is registered under the GUID of the RedBorderInfo type, so consumers
                // must look it up with that same GUID.
                spServiceProvider.RegisterService(new RedBorderInfo(), typeof(RedBorderInfo).GUID);
            }
        }

        /// <summary>
        /// Gets locked layout mode.
        /// </summary>
        public object LockedLayoutMode
        {
            get
            {
                // Null matches LockedModeSupported being false.
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether locked mode is supported.
        /// </summary>
        public bool LockedModeSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Uninitializes global.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public void UninitializeGlobal(object serviceProvider)
        {
        }

        /// <summary>
        /// Visualize variables.
        /// </summary>
        public void VisualizeVariables()
        {
        }

        /// <summary>
        /// Gets automation object.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <returns>Automation object.</returns>
        public object GetAutomationObject(object parentObject)
        {
            return null;
        }

        /// <summary>
        /// Gets command display name.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Display name.</returns>
        public string GetCommandDisplayName(string command)
        {
            return string.Empty;
        }

        /// <summary>
        /// Initializes document.
        /// </summary>
        /// <param name="clientComponents">Client components.</param>
        public void InitializeDocument(IClientComponentCollection2 clientComponents)
        {
        }

        /// <summary>
        /// Visualize variables.
        /// </summary>
        /// <param name="variableInfos">Variable info.</param>
        /// <param name="container">Container.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool VisualizeVariables(object variableInfos, object container)
        {
            // Returning false tells the caller that variables were not visualized by this
            // configuration.
            return false;
        }

        /// <summary>
        /// Gets command description.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Description text.</returns>
        public string GetCommandDescriptionText(string command)
        {
            return string.Empty;
        }

        /// <summary>
        /// Legacy experiment is loaded.
        /// </summary>
        public void OnLegacyExperimentLoaded()
        {
        }

        /// <summary>
        /// Legacy experiment is loading.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        public void OnLegacyExperimentLoading(object serviceProvider)
        {
        }

        /// <summary>
        /// Gets a value indicating whether platform mapping is supported.
        /// </summary>
        public bool PlatformMappingSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether version of the layout data is supported.
        /// </summary>
        /// <param name="version">Version to check.</param>
        /// <param name="productInfo">Product info.</param>
        /// <returns>Supported or not.</returns>
        public bool LayoutVersionSupported(int version, ref string productInfo)
        {
            // Every layout version is accepted, and productInfo is left unchanged. The two checks
            // below behave the same way.
            return true;
        }

        /// <summary>
        /// Returns whether version of the layout content data is supported.
        /// </summary>
        /// <param name="version">Version to check.</param>
        /// <param name="productInfo">Product info.</param>
        /// <returns>Supported or not.</returns>
        public bool LayoutContentVersionSupported(int version, ref string productInfo)
        {
            return true;
        }

        /// <summary>
        /// Returns whether version of the instrument list data is supported.
        /// </summary>
        /// <param name="version">Version to check.</param>
        /// <param name="productInfo">Product info.</param>
        /// <returns>Supported or not.</returns>
        public bool InstrumentListVersionSupported(int version, ref string productInfo)
        {
            return true;
        }

        /// <summary>
        /// Gets variable access manager.
        /// </summary>
        /// <param name="layout">Layout document.</param>
        /// <returns>Variable manager.</returns>
        public object VariableAccessManagerLayout(ILayoutDocument layout)
        {
            return DsCVariableAccessManager.Instance;
        }

        private static IInstrumentDefaultsInternal instrumentDefaults;

        /// <summary>
        /// Registers the UDOs for the instrument settings of the layout document (new and old settings model)
        /// </summary>
        /// <param name="userDataManager">UserData manager</param>
        /// <param name="udoGUIDs">The guids to register</param>
        public void RegisterInstrumentSettingsUDO(IDSUserDataManager userDataManager, Guid[] udoGUIDs)
        {
            // udoGUIDs must not be null; an empty array registers nothing.
            foreach (Guid udoGUID in udoGUIDs)
            {
                // Braces are added so the key has the "{xxxxxxxx-...}" form, since Guid.ToString()
                // gives the plain "D" form without them.
                string key = "{" + udoGUID.ToString() + "}";
                // Registration at experiment scope is tried first. Only when it returns null does
                // the GUID fall back to global scope.
                if (userDataManager.RegisterUserData(DataModeType.Experiment, key) == null)
                {
                    IDSUserDataInternal data = userDataManager.RegisterUserData(DataModeType.Global, key);
                    // Only the first global registration that implements
                    // IInstrumentDefaultsInternal is kept. The field is static, so it is shared by
                    // all instances and is never replaced once set.
                    if (instrumentDefaults == null)
                    {
                        instrumentDefaults = data as IInstrumentDefaultsInternal;
                    }
                }
            }
        }

        /// <summary>
        /// Gets close document.
        /// </summary>
        public ItemLocation CloseDocument
        {
            get { return ItemLocation.Local; }
        }

        /// <summary>
        /// Gets create document.
        /// </summary>
        public ItemLocation CreateDocument
        {
            get { return ItemLocation.Local; }
        }

        /// <summary>
        /// Gets open document.
        /// </summary>
        public ItemLocation OpenDocument
        {
            get { return ItemLocation.Local; }
        }

        /// <summary>
        /// Gets save document.
        /// </summary>
        public ItemLocation SaveDocument
        {
            get { return ItemLocation.Local; }
        }

        /// <summary>
        /// Selection helper.
        /// </summary>
        /// <param name="lay">Layout document.</param>
        /// <returns>True on success, otherwise false.</returns>
        public bool SelectionHelper(ILayoutDocument lay)
        {
            // The result is simply whether a layout document was passed in.
            if (lay != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a value indicating whether background color.
        /// </summary>
        public bool BackgroundColor
        {
            // Every ILayoutPropertiesSwitch member returns true, which makes the matching layout
            // property available in the property grid.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether content size.
        /// </summary>
        public bool ContentSize
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether grid.
        /// </summary>
        public bool Grid
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether layout name.
        /// </summary>
        public bool LayoutName
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether locked.
        /// </summary>
        public bool Locked
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether script.
        /// </summary>
        public bool Script
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether source path.
        /// </summary>
        public bool SourcePath
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether description.
        /// </summary>
        public bool Description
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the layout manager.
        /// </summary>
        public ILayoutManager LayoutManager { get; set; }

        /// <summary>
        /// Gets or sets the serialization helper.
        /// </summary>
        public ISerializationHelper SerializationHelper { get; set; }

        /// <summary>
        /// Gets or sets data acquisition.
        /// </summary>
        public IDataAcquisition DataAcquisition { get; set; }
    }
}
