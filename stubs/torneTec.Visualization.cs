// Stand-in for the layouter host (namespace torneTec.Visualization): the configuration interfaces
// the plug-in implements and the host's mouse mode with its instruments. Not the host itself.
namespace torneTec.Visualization
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using torneTec.Common.FrameComponent;
    using torneTec.Common.UserData;
    using torneTec.ModelDesk.PlotManagerInterfaces;

    /// <summary>
    /// The layouter's configuration as the host reads it.
    /// </summary>
    public interface IXDeskLayouterConfiguration
    {
        string ConnectionFileExtension { get; }
        ItemLocation ConnectionFileLocation { get; }
        int DataVersionRequirementStrength { get; }
        bool RestoreDocumentPositions { get; }
        object DefaultUIPMode { get; }
        IDocumentAction DocumentAction { get; }
        Color DocumentBGColor { get; }
        string DocumentDefaultName { get; }
        string DocumentExtension { get; }
        int DocumentFlagsExt { get; }
        List<string> GetDocumentTabContextMenuEntries();
        void GetDocumentWindowSettings(ref DocumentWindowSettings settings, bool initial);
        string GetKbCommandDescriptionText(string command);
        bool GridEnabled { get; }
        Size GridSize { get; }
        bool GridSupported { get; }
        bool ImportExportLayoutSupported { get; }
        bool MenuSupported { get; }
        bool NavigatorSupported { get; }
        bool ProjectExperimentSupported { get; }
        bool PropertyGridSupported { get; }
        ILayoutPropertiesSwitch PropertySwitch { get; }
        List<LayouterMenus> SupportedMenus { get; }
        bool ToolbarSupported { get; }
        object VariableAccessManager { get; }
        string GetCommandInfoText(string command);
        string GetDocumentFolder(object application);
        void InitializeGlobal(IServiceProvider serviceProvider);
        bool UndoManagerSupported { get; }
        string AutomationEventsExperimentContext { get; }
        string AutomationObjectName { get; }
        bool AutomationSupported { get; }
        object GetAutomationInterfaceImpl(int dispID, object parentObject);
        object GetAutomationInterfaceImpl(Guid guid, object parentObject);
        void InitializeGlobal(object serviceProvider);
        object LockedLayoutMode { get; }
        bool LockedModeSupported { get; }
        void UninitializeGlobal(object serviceProvider);
        void VisualizeVariables();
        object GetAutomationObject(object parentObject);
        string GetCommandDisplayName(string command);
        void InitializeDocument(IClientComponentCollection2 clientComponents);
        bool VisualizeVariables(object variableInfos, object container);
        string GetCommandDescriptionText(string command);
        void OnLegacyExperimentLoaded();
        void OnLegacyExperimentLoading(object serviceProvider);
        bool PlatformMappingSupported { get; }
        bool LayoutVersionSupported(int version, ref string productInfo);
        bool LayoutContentVersionSupported(int version, ref string productInfo);
        bool InstrumentListVersionSupported(int version, ref string productInfo);
        object VariableAccessManagerLayout(ILayoutDocument layout);
        void RegisterInstrumentSettingsUDO(IDSUserDataManager userDataManager, Guid[] udoGUIDs);
        bool SelectionHelper(ILayoutDocument lay);
        ILayoutManager LayoutManager { get; set; }
        ISerializationHelper SerializationHelper { get; set; }
        IDataAcquisition DataAcquisition { get; set; }
    }

    /// <summary>
    /// Which layout properties the property grid shows.
    /// </summary>
    public interface ILayoutPropertiesSwitch
    {
        bool BackgroundColor { get; }
        bool ContentSize { get; }
        bool Grid { get; }
        bool LayoutName { get; }
        bool Locked { get; }
        bool Script { get; }
        bool SourcePath { get; }
        bool Description { get; }
    }

    /// <summary>
    /// Where documents are created, opened, saved and closed.
    /// </summary>
    public interface IDocumentAction
    {
        ItemLocation CloseDocument { get; }
        ItemLocation CreateDocument { get; }
        ItemLocation OpenDocument { get; }
        ItemLocation SaveDocument { get; }
    }

    /// <summary>
    /// The layouter's menus.
    /// </summary>
    public enum LayouterMenus
    {
    }

    /// <summary>
    /// The red-border service the configuration registers with the host.
    /// </summary>
    [Guid("6C0E5B8A-2F4D-4E1B-9A57-3D8F1C2B7E90")]
    public class RedBorderInfo
    {
    }

    /// <summary>
    /// Regions of an instrument.
    /// </summary>
    public enum InstrRegionType
    {
        Outside,
        Inside,
        CaptionTop,
        CaptionTopLeft,
        CaptionTopMiddle,
        CaptionTopRight,
        CaptionBottom,
        CaptionBottomLeft,
        CaptionBottomMiddle,
        CaptionBottomRight,
        CaptionLeft,
        CaptionRight,
        ResizeLeft,
        ResizeRight,
        ResizeUp,
        ResizeDown,
        ResizeTopLeft,
        ResizeTopRight,
        ResizeBottomLeft,
        ResizeBottomRight,
    }

    /// <summary>
    /// Something that takes mouse messages.
    /// </summary>
    public interface IMessageProcessing
    {
    }

    /// <summary>
    /// An instrument: bounds, caption band, selection, children (drawn above it) and plotter type.
    /// </summary>
    public class InstrumentCore : IMessageProcessing
    {
        public const int CaptionSize = 16;

        public InstrumentCore(string name, Rectangle bounds, params InstrumentCore[] children)
        {
            this.Name = name;
            this.Bounds = bounds;
            this.Children = new List<InstrumentCore>(children);
            this.CaptionPosition = InstrRegionType.CaptionTop;
            this.ResizeBorder = new ResizeBorder(this);
        }

        public string Name { get; private set; }

        public Rectangle Bounds { get; set; }

        public InstrRegionType CaptionPosition { get; set; }

        public bool Selected { get; set; }

        public string PlotterType { get; set; }

        public List<InstrumentCore> Children { get; private set; }

        public ResizeBorder ResizeBorder { get; private set; }

        /// <summary>
        /// Gets the caption band along the edge that CaptionPosition names.
        /// </summary>
        public Rectangle CaptionBounds
        {
            get
            {
                Rectangle b = this.Bounds;
                switch (this.CaptionPosition)
                {
                    case InstrRegionType.CaptionLeft:
                        return new Rectangle(b.X, b.Y, CaptionSize, b.Height);
                    case InstrRegionType.CaptionRight:
                        return new Rectangle(b.Right - CaptionSize, b.Y, CaptionSize, b.Height);
                    case InstrRegionType.CaptionBottom:
                    case InstrRegionType.CaptionBottomLeft:
                    case InstrRegionType.CaptionBottomMiddle:
                    case InstrRegionType.CaptionBottomRight:
                        return new Rectangle(b.X, b.Bottom - CaptionSize, b.Width, CaptionSize);
                    default:
                        return new Rectangle(b.X, b.Y, b.Width, CaptionSize);
                }
            }
        }

        public bool IsSelected()
        {
            return this.Selected;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// The grips along an instrument's edges.
    /// </summary>
    public class ResizeBorder
    {
        public const int Width = 4;

        private readonly InstrumentCore owner;

        public ResizeBorder(InstrumentCore owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Answers the resize region under the point; Inside or Outside when it is on none, and
        /// always Outside for an unselected instrument when selectedOnly is set.
        /// </summary>
        public InstrRegionType QueryHitPoint(Point point, bool selectedOnly)
        {
            Rectangle b = this.owner.Bounds;
            if (!b.Contains(point) || (selectedOnly && !this.owner.IsSelected()))
            {
                return InstrRegionType.Outside;
            }

            bool left = point.X < b.Left + Width;
            bool right = point.X >= b.Right - Width;
            if (point.Y < b.Top + Width)
            {
                return left ? InstrRegionType.ResizeTopLeft : right ? InstrRegionType.ResizeTopRight : InstrRegionType.ResizeUp;
            }

            if (point.Y >= b.Bottom - Width)
            {
                return left ? InstrRegionType.ResizeBottomLeft : right ? InstrRegionType.ResizeBottomRight : InstrRegionType.ResizeDown;
            }

            return left ? InstrRegionType.ResizeLeft : right ? InstrRegionType.ResizeRight : InstrRegionType.Inside;
        }
    }

    /// <summary>
    /// The instruments of a layout, later ones above earlier ones.
    /// </summary>
    public class InstrumentContainer
    {
        public InstrumentContainer(params InstrumentCore[] instruments)
        {
            this.ToplevelInstruments = new List<InstrumentCore>(instruments);
            this.SelectionTree = new SelectionTree(this);
        }

        public List<InstrumentCore> ToplevelInstruments { get; private set; }

        public SelectionTree SelectionTree { get; private set; }
    }

    /// <summary>
    /// Spatial look-up over a container's instruments.
    /// </summary>
    public class SelectionTree
    {
        private readonly InstrumentContainer container;

        public SelectionTree(InstrumentContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Gives the instruments whose bounds hold (x, y), bottom-most first.
        /// </summary>
        public List<InstrumentCore> Stab(int x, int y)
        {
            List<InstrumentCore> hits = new List<InstrumentCore>();
            Collect(this.container.ToplevelInstruments, new Point(x, y), hits);
            return hits;
        }

        private static void Collect(List<InstrumentCore> instruments, Point point, List<InstrumentCore> hits)
        {
            foreach (InstrumentCore ic in instruments)
            {
                if (ic.Bounds.Contains(point))
                {
                    hits.Add(ic);
                    Collect(ic.Children, point, hits);
                }
            }
        }
    }

    /// <summary>
    /// The mouse state the host keeps for a mode.
    /// </summary>
    public class ModeState
    {
        public bool DraggingInsideContainer { get; set; }

        public bool DragStarted { get; set; }

        public Rectangle? CurrentRubberBand { get; set; }
    }

    /// <summary>
    /// The host's process control; no instrument may be resized while its process runs.
    /// </summary>
    public class InstrumentationProcessControl
    {
        public bool Running { get; set; }

        public bool IsResizingAllowed(InstrumentCore ic)
        {
            return !this.Running;
        }
    }

    /// <summary>
    /// The host's mouse mode. The host calls HitTest on mouse moves and ShowContextMenu on a right click.
    /// </summary>
    public abstract class ModeBase
    {
        protected ModeBase()
        {
            this.StateReference = new ModeState();
            this.Container_Int = new InstrumentContainer();
            this.MoveAndResizeModeEnabled = true;
        }

        public ModeState StateReference { get; private set; }

        public InstrumentContainer Container_Int { get; set; }

        public InstrumentationProcessControl InstrumentationProcessControl { get; set; }

        public virtual bool MoveAndResizeModeEnabled { get; set; }

        public IMessageProcessing HitTest(Point point, out InstrRegionType region)
        {
            return this.QueryHitPointEx(point, out region);
        }

        /// <summary>
        /// Gives the menu to show for the instrument, or null when it gets none.
        /// </summary>
        public ContextMenuStrip ShowContextMenu(InstrumentCore ic, ContextMenuStrip cms)
        {
            if (!this.IsContextMenuInstrument(ic))
            {
                return null;
            }

            this.OnBeforeShowContextMenu(ic, ref cms);
            return cms;
        }

        protected abstract IMessageProcessing QueryHitPointEx(Point point, out InstrRegionType region);

        protected abstract void Convert(InstrumentCore instrument, ref InstrRegionType instrumentRegion);

        protected abstract bool IsContextMenuInstrument(InstrumentCore ic);

        protected virtual void OnBeforeShowContextMenu(InstrumentCore ic, ref ContextMenuStrip cms)
        {
        }

        protected bool IsResizeBorderRegion(InstrRegionType region)
        {
            return region >= InstrRegionType.ResizeLeft && region <= InstrRegionType.ResizeBottomRight;
        }

        /// <summary>
        /// Finds the topmost instrument under the point, selected ones first when asked, and its
        /// region: a selected instrument's resize border (only when selected ones come first), its
        /// caption, else Inside. Leaves the region as it is when nothing is hit.
        /// </summary>
        protected IMessageProcessing QueryHitPointRecursive(List<InstrumentCore> instruments, Point point, bool selectedFirst, ref InstrRegionType region)
        {
            InstrumentCore hit = (selectedFirst ? Topmost(instruments, point, true) : null) ?? Topmost(instruments, point, false);
            if (hit != null)
            {
                region = selectedFirst ? hit.ResizeBorder.QueryHitPoint(point, true) : InstrRegionType.Inside;
                if (!this.IsResizeBorderRegion(region))
                {
                    region = hit.CaptionBounds.Contains(point) ? hit.CaptionPosition : InstrRegionType.Inside;
                }
            }

            return hit;
        }

        private static InstrumentCore Topmost(List<InstrumentCore> instruments, Point point, bool selectedOnly)
        {
            for (int i = instruments.Count - 1; i >= 0; --i)
            {
                InstrumentCore ic = instruments[i];
                if (ic.Bounds.Contains(point))
                {
                    InstrumentCore child = Topmost(ic.Children, point, selectedOnly);
                    if (child != null)
                    {
                        return child;
                    }

                    if (!selectedOnly || ic.IsSelected())
                    {
                        return ic;
                    }
                }
            }

            return null;
        }
    }
}
