/*
 * Checks what the shared configuration instance answers the host: its fixed extensions, names and
 * switches, and the document folder it derives from a serialization helper. It also checks the
 * service registered on global initialization and the scope of instrument settings user data.
 */
namespace torneTec.Visualization.Layouter.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using NUnit.Framework;
    using torneTec.Common.FrameComponent;
    using torneTec.Common.ServiceProviderInterfaces;
    using torneTec.Common.UserData;
    using torneTec.ModelDesk.PlotManagerInterfaces;
    using torneTec.Visualization;

    [TestFixture]
    public class ConfigurationTests
    {
        /// <summary>
        /// Instance is shared, so anything one test sets on it stays for the next.
        /// </summary>
        private readonly IXDeskLayouterConfiguration config = Configuration.Instance;

        [SetUp]
        public void Reset()
        {
            // Clearing the helper before each test keeps the document-folder test's empty-folder
            // assertion independent of what ran earlier.
            this.config.SerializationHelper = null;
        }

        [Test]
        public void AnswersWhatTheHostReads()
        {
            // Preset so the last assertion can show that the version queries leave it unchanged.
            string productInfo = "info";
            Assert.AreEqual(".lay", this.config.DocumentExtension);
            Assert.AreEqual(".cdc", this.config.ConnectionFileExtension);
            Assert.AreEqual("Layout", this.config.DocumentDefaultName);
            Assert.AreEqual(Color.White, this.config.DocumentBGColor);
            Assert.IsTrue(this.config.ProjectExperimentSupported && this.config.PropertyGridSupported);
            Assert.IsFalse(this.config.GridSupported || this.config.MenuSupported || this.config.ToolbarSupported || this.config.NavigatorSupported || this.config.AutomationSupported);
            Assert.AreEqual(ItemLocation.ProjectFolder, this.config.ConnectionFileLocation);
            Assert.AreEqual(ItemLocation.Local, this.config.DocumentAction.CreateDocument);
            Assert.AreEqual(ItemLocation.Local, this.config.DocumentAction.SaveDocument);
            Assert.IsTrue(this.config.PropertySwitch.LayoutName && this.config.PropertySwitch.Description);
            // Version 99 shows the layout check accepts more than version 1.
            Assert.IsTrue(this.config.LayoutVersionSupported(99, ref productInfo) && this.config.InstrumentListVersionSupported(1, ref productInfo));
            Assert.AreEqual("info", productInfo);
        }

        [Test]
        public void DocumentFolderIsTheProjectsPlotLayoutFolderOnceASerializationHelperIsSet()
        {
            // An absolute path, so the expected PlotLayout folder can be built from it directly.
            string project = Path.Combine(Path.GetTempPath(), "project");
            Assert.AreEqual(string.Empty, this.config.GetDocumentFolder(null));
            this.config.SerializationHelper = new SerializationHelper(project);
            Assert.AreEqual(Path.Combine(project, "PlotLayout"), this.config.GetDocumentFolder(null));
        }

        [Test]
        public void InitializeGlobalRegistersRedBorderInfoAndIgnoresOtherProviders()
        {
            SpServiceProvider services = new SpServiceProvider();
            this.config.InitializeGlobal((object)services);
            Assert.IsInstanceOf<RedBorderInfo>(services.GetService(typeof(RedBorderInfo).GUID));
            // A provider that is not an SpServiceProvider must be accepted without an exception.
            Assert.DoesNotThrow(() => this.config.InitializeGlobal(new object()));
        }

        /// <summary>
        /// With an experiment open the settings go to Experiment scope; with none open they go to
        /// Global, the only scope the manager accepts then.
        /// </summary>
        [TestCase(true, DataModeType.Experiment)]
        [TestCase(false, DataModeType.Global)]
        public void InstrumentSettingsRegisterAtExperimentScopeElseGlobal(bool experimentOpen, DataModeType expected)
        {
            Guid guid = Guid.NewGuid();
            DSUserDataManager userData = new DSUserDataManager { ExperimentOpen = experimentOpen };
            this.config.RegisterInstrumentSettingsUDO(userData, new[] { guid });
            Assert.AreEqual(1, userData.Registered.Count);
            Assert.AreEqual(expected, userData.Registered[0].Mode);
            // The key is the GUID's default string form wrapped in braces.
            Assert.AreEqual("{" + guid + "}", userData.Registered[0].Key);
        }
    }
}
