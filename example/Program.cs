// Example host: does the layouter host's part through the stand-in host in stubs/ and prints
// what the plug-in answers.
// Usage: Example.exe Stopped|Running [*]Name=x,y,w,h ... x,y ...  (* marks a selected instrument)
namespace torneTec.Visualization.Layouter.Example
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using torneTec.Common.ServiceProviderInterfaces;
    using torneTec.Common.UserData;
    using torneTec.ModelDesk.PlotManagerInterfaces;
    using torneTec.Visualization;

    public static class Program
    {
        public static void Main(string[] args)
        {
            IXDeskLayouterConfiguration config = Configuration.Instance;
            Console.WriteLine("Document folder without serialization helper: '{0}'", config.GetDocumentFolder(null));
            // ChangeInstrumentType cycles through these names in turn. "Time Plotter" is at index
            // 0, so a switch gives (0 + 1) % 2 = 1, "Y-X Plotter", and the next switch wraps back
            // to 0. A type not in the list gives IndexOf -1 and so the first name.
            LayoutDocument layout = new LayoutDocument("Time Plotter", "Y-X Plotter");
            config.LayoutManager = new LayoutManager { ActiveLayout = layout };
            // The first argument must name a DataAcquisitionState exactly as declared, such as
            // Running; Enum.Parse throws on an unknown name, and a missing argument throws on
            // args[0].
            config.DataAcquisition = new DataAcquisition { DataAcquisitionState = (DataAcquisitionState)Enum.Parse(typeof(DataAcquisitionState), args[0]) };
            // SerializationHelper makes the relative "Project" folder absolute against the current
            // directory, so the next line prints a full path ending in the PlotLayout folder the
            // tests expect.
            config.SerializationHelper = new SerializationHelper("Project");
            Console.WriteLine("Document folder: {0}", config.GetDocumentFolder(null));

            SpServiceProvider services = new SpServiceProvider();
            // The cast selects the object overload of InitializeGlobal, the same one the tests
            // call with an SpServiceProvider.
            config.InitializeGlobal((object)services);
            // Type.GUID reads the GuidAttribute on RedBorderInfo, the key the tests expect the
            // service under. GetService gives null for an unknown key, and this then prints False.
            Console.WriteLine("RedBorderInfo registered: {0}", services.GetService(typeof(RedBorderInfo).GUID) is RedBorderInfo);

            string productInfo = string.Empty;
            Console.WriteLine("Extensions: {0} {1}, default name: {2}, colour: {3}", config.DocumentExtension, config.ConnectionFileExtension, config.DocumentDefaultName, config.DocumentBGColor.Name);
            Console.WriteLine(
                "Supported: grid {0}, import/export {1}, menu {2}, navigator {3}, project/experiment {4}, property grid {5}, toolbar {6}, undo {7}, automation {8}, locked mode {9}, platform mapping {10}",
                config.GridSupported, config.ImportExportLayoutSupported, config.MenuSupported, config.NavigatorSupported, config.ProjectExperimentSupported, config.PropertyGridSupported, config.ToolbarSupported, config.UndoManagerSupported, config.AutomationSupported, config.LockedModeSupported, config.PlatformMappingSupported);
            IDocumentAction actions = config.DocumentAction;
            Console.WriteLine("Documents: create {0}, open {1}, save {2}, close {3}; connection file {4}", actions.CreateDocument, actions.OpenDocument, actions.SaveDocument, actions.CloseDocument, config.ConnectionFileLocation);
            ILayoutPropertiesSwitch sw = config.PropertySwitch;
            Console.WriteLine("Properties: background {0}, content size {1}, grid {2}, name {3}, locked {4}, script {5}, source path {6}, description {7}", sw.BackgroundColor, sw.ContentSize, sw.Grid, sw.LayoutName, sw.Locked, sw.Script, sw.SourcePath, sw.Description);
            Console.WriteLine("Version 1 supported: layout {0}, content {1}, instrument list {2}", config.LayoutVersionSupported(1, ref productInfo), config.LayoutContentVersionSupported(1, ref productInfo), config.InstrumentListVersionSupported(1, ref productInfo));
            // Both sides are typed object, so == compares references and is True only when the
            // layout gets the very same manager instance.
            Console.WriteLine("Variable access managers: {0}, same for the layout: {1}", config.VariableAccessManager, config.VariableAccessManager == config.VariableAccessManagerLayout(layout));
            Console.WriteLine("SelectionHelper: without layout {0}, with layout {1}", config.SelectionHelper(null), config.SelectionHelper(layout));

            DSUserDataManager userData = new DSUserDataManager();
            // No experiment is open yet, so per the tests this lands at Global scope and the call
            // after ExperimentOpen lands at Experiment scope. A fresh GUID each time leaves two
            // entries.
            config.RegisterInstrumentSettingsUDO(userData, new[] { Guid.NewGuid() });
            userData.ExperimentOpen = true;
            config.RegisterInstrumentSettingsUDO(userData, new[] { Guid.NewGuid() });
            userData.Registered.ForEach(d => Console.WriteLine("Registered {0} at {1} scope", d.Key, d.Mode));

            // The cast throws InvalidCastException unless the default mode derives from ModeBase,
            // whose container receives the instruments below.
            ModeBase mode = (ModeBase)config.DefaultUIPMode;
            foreach (string arg in args.Skip(1).Where(a => a.Contains("=")))
            {
                // For "*A=0,0,100,50" the star is trimmed before splitting, giving name A and r =
                // [0, 0, 100, 50]. Selected is read from the untrimmed argument and is true. Fewer
                // than four numbers or a non-number throws.
                string[] parts = arg.TrimStart('*').Split('=');
                int[] r = parts[1].Split(',').Select(int.Parse).ToArray();
                InstrumentCore ic = new InstrumentCore(parts[0], new Rectangle(r[0], r[1], r[2], r[3])) { Selected = arg.StartsWith("*"), PlotterType = "Time Plotter" };
                // Argument order is stacking order: later instruments lie above earlier ones where
                // they overlap.
                mode.Container_Int.ToplevelInstruments.Add(ic);
            }

            // Skip(1) leaves out the acquisition state; every argument without '=' is read as a
            // point "x,y".
            foreach (string arg in args.Skip(1).Where(a => !a.Contains("=")))
            {
                int[] p = arg.Split(',').Select(int.Parse).ToArray();
                InstrRegionType region;
                // HitTest hands the point to the mode's QueryHitPointEx; a null hit prints as
                // "nothing".
                IMessageProcessing hit = mode.HitTest(new Point(p[0], p[1]), out region);
                Console.WriteLine("Point {0}: {1}, {2}", arg, hit == null ? "nothing" : hit.ToString(), region);
            }

            // First throws when no instrument argument was given.
            InstrumentCore instrument = mode.Container_Int.ToplevelInstruments.First();
            // ShowContextMenu gives null when the mode declines the instrument; otherwise the mode
            // may change the host's menu first. The lines below rely on a menu coming back.
            ContextMenuStrip menu = mode.ShowContextMenu(instrument, HostMenu());
            Console.WriteLine("Context menu of {0}:", instrument);
            Print(menu.Items, "  ");
            // This is taken to be the entry the mode appended. If the mode added nothing, it would
            // be the host's "Instrument &Properties".
            ToolStripItem switchItem = menu.Items[menu.Items.Count - 1];
            Console.WriteLine("'{0}' enabled: {1}", switchItem.Text, switchItem.Enabled);
            Console.WriteLine("Plotter type before click: {0}", instrument.PlotterType);
            // PerformClick raises Click only for an enabled, available item, so a disabled entry
            // leaves the plotter type as printed before.
            switchItem.PerformClick();
            Console.WriteLine("Plotter type after click: {0}", instrument.PlotterType);
        }

        /// <summary>
        /// Builds a menu shaped like the host's instrument menu, with one nested Cursors submenu;
        /// &amp; marks each access key.
        /// </summary>
        private static ContextMenuStrip HostMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem cursors = new ToolStripMenuItem("C&ursors");
            cursors.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripMenuItem("Data &Cursor"), new ToolStripMenuItem("&Time Cursor"), new ToolStripSeparator(), new ToolStripMenuItem("&Reset Cursors") });
            menu.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripMenuItem("&Variable(s)"), new ToolStripSeparator(), new ToolStripMenuItem("&Copy"), new ToolStripMenuItem("&Paste"),
                new ToolStripSeparator(), new ToolStripMenuItem("&DAQ"), new ToolStripSeparator(), cursors, new ToolStripSeparator(),
                new ToolStripMenuItem("Instrument &Properties"),
            });
            return menu;
        }

        /// <summary>
        /// Walks depth first, printing separators as "----" and indenting each submenu two more
        /// spaces, so the Cursors entries appear at four spaces.
        /// </summary>
        private static void Print(ToolStripItemCollection items, string indent)
        {
            foreach (ToolStripItem item in items)
            {
                Console.WriteLine(indent + (item is ToolStripSeparator ? "----" : item.Text));
                if (item is ToolStripMenuItem)
                {
                    Print(((ToolStripMenuItem)item).DropDownItems, indent + "  ");
                }
            }
        }
    }
}
