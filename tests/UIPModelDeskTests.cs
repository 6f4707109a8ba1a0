/*
 * Tests the ModelDesk interaction mode taken from the layouter configuration. It covers two
 * behaviours: hit testing of instruments and their caption and border regions, and the context
 * menu the mode rebuilds with a plotter-type switch entry. Before each test, Reset clears the
 * configuration's layout manager and data acquisition and builds two overlapping instruments. The
 * Mode helper then installs them in an instrument container on the default mode. Hit and Describe
 * turn results into single strings such as "A Inside" or "Copy|-|View(Zoom)", so each assertion
 * compares one value.
 */
namespace torneTec.Visualization.Layouter.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using NUnit.Framework;
    using torneTec.ModelDesk.PlotManagerInterfaces;
    using torneTec.Visualization;

    [TestFixture]
    public class UIPModelDeskTests
    {
        /// <summary>
        /// Tests assign to this configuration object and Reset reuses it, which is why Reset nulls
        /// its layout manager and data acquisition before each test.
        /// </summary>
        private readonly IXDeskLayouterConfiguration config = Configuration.Instance;

        private InstrumentCore lower;

        private InstrumentCore upper;

        [SetUp]
        public void Reset()
        {
            this.config.LayoutManager = null;
            this.config.DataAcquisition = null;
            // Spans x 0 to 100 and starts as "Time", which the switch tests expect to become "XY"
            // when the active layout is built from "Time" and "XY".
            this.lower = new InstrumentCore("A", new Rectangle(0, 0, 100, 40)) { Selected = true, PlotterType = "Time" };
            // Spans x 50 to 150, so x 50 to 100 is covered by both instruments.
            this.upper = new InstrumentCore("B", new Rectangle(50, 0, 100, 40)) { Selected = true };
        }

        [Test]
        public void HitTestGivesTheInstrumentAndFoldedRegion()
        {
            // A bottom-right caption on the 40-high instrument puts y 35 in the caption, reported
            // folded as CaptionTop, while y 1 hits the top border and y 10 the interior.
            this.lower.CaptionPosition = InstrRegionType.CaptionBottomRight;
            // The 300 by 300 background instrument also covers every probed point, yet each
            // expectation names A.
            ModeBase mode = this.Mode(new InstrumentCore("Back", new Rectangle(0, 0, 300, 300)), this.lower);
            Assert.AreEqual("A CaptionTop", Hit(mode, 20, 35));
            Assert.AreEqual("A ResizeUp", Hit(mode, 20, 1));
            Assert.AreEqual("A Inside", Hit(mode, 20, 10));
        }

        /// <summary>
        /// Top and bottom caption variants fold to CaptionTop, left and right variants fold to
        /// CaptionLeft, and the centre point (50, 50) stays Inside even with a top caption.
        /// </summary>
        [TestCase(InstrRegionType.CaptionTopLeft, 50, 5, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionTopMiddle, 50, 5, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionBottom, 50, 95, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionBottomLeft, 50, 95, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionBottomMiddle, 50, 95, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionBottomRight, 50, 95, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionRight, 95, 50, InstrRegionType.CaptionLeft)]
        [TestCase(InstrRegionType.CaptionLeft, 5, 50, InstrRegionType.CaptionLeft)]
        [TestCase(InstrRegionType.CaptionTop, 50, 5, InstrRegionType.CaptionTop)]
        [TestCase(InstrRegionType.CaptionTop, 50, 50, InstrRegionType.Inside)]
        public void CaptionRegionsFoldToTopOrLeft(InstrRegionType caption, int x, int y, InstrRegionType expected)
        {
            InstrumentCore ic = new InstrumentCore("C", new Rectangle(0, 0, 100, 100)) { CaptionPosition = caption };
            Assert.AreEqual("C " + expected, Hit(this.Mode(ic), x, y));
        }

        [Test]
        public void SelectedInstrumentComesFirstAndItsBorderWinsOverAnothersInside()
        {
            // With B unselected, (70, 20) lies inside both instruments and A is reported.
            this.upper.Selected = false;
            Assert.AreEqual("A Inside", Hit(this.Mode(this.lower, this.upper), 70, 20));
            this.upper.Selected = true;
            // With both selected, x 98 is two pixels inside A's right edge at 100 and inside B,
            // and A's resize border is reported rather than B's interior.
            Assert.AreEqual("A ResizeRight", Hit(this.Mode(this.lower, this.upper), 98, 20));
        }

        /// <summary>
        /// Each case turns on one condition: a drag, a drag inside the container, an active rubber
        /// band, or a running instrumentation process control. Under any of these, the point near
        /// A's right edge is reported as B's interior instead of A's border.
        /// </summary>
        [TestCase("drag")]
        [TestCase("dragInside")]
        [TestCase("rubberBand")]
        [TestCase("resizingLocked")]
        public void NoBorderSearchWhileDraggingOrWhenResizingIsNotAllowed(string state)
        {
            ModeBase mode = this.Mode(this.lower, this.upper);
            mode.StateReference.DragStarted = state == "drag";
            mode.StateReference.DraggingInsideContainer = state == "dragInside";
            mode.StateReference.CurrentRubberBand = state == "rubberBand" ? new Rectangle(0, 0, 5, 5) : (Rectangle?)null;
            mode.InstrumentationProcessControl = new InstrumentationProcessControl { Running = state == "resizingLocked" };
            Assert.AreEqual("B Inside", Hit(mode, 98, 20));
        }

        [Test]
        public void ContextMenuDropsBlacklistedEntriesAndObsoleteSeparatorsAndAppendsSwitch()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            // Includes a leading separator, a doubled separator, a trailing separator inside the
            // submenu and entries that are expected to be removed, so all of the pruning paths are
            // checked.
            menu.Items.AddRange(new ToolStripItem[]
            {
                new ToolStripSeparator(), new ToolStripMenuItem("&Variable(s)"), new ToolStripMenuItem("Copy"),
                new ToolStripSeparator(), new ToolStripSeparator(),
                new ToolStripMenuItem("View", null, new ToolStripMenuItem("Data &Cursor"), new ToolStripSeparator(), new ToolStripMenuItem("Zoom"), new ToolStripSeparator()),
                new ToolStripSeparator(), new ToolStripMenuItem("Instrument &Properties"),
            });
            // The returned menu is the one inspected.
            menu = this.Mode(this.lower).ShowContextMenu(this.lower, menu);
            Assert.AreEqual("Copy|-|View(Zoom)|-|Switch Plotter Type", Describe(menu.Items));
        }

        [Test]
        public void ClickingSwitchPlotterTypeChangesTheInstrumentInTheActiveLayout()
        {
            this.config.LayoutManager = new LayoutManager { ActiveLayout = new LayoutDocument("Time", "XY") };
            this.SwitchItem(this.Mode(this.lower)).PerformClick();
            Assert.AreEqual("XY", this.lower.PlotterType);
        }

        [Test]
        public void MenuIsOfferedForEveryInstrumentAndMoveAndResizeStaysOff()
        {
            // The menu is expected even for an unselected instrument.
            this.lower.Selected = false;
            ModeBase mode = this.Mode(this.lower);
            Assert.IsNotNull(mode.ShowContextMenu(this.lower, new ContextMenuStrip()));
            mode.MoveAndResizeModeEnabled = true;
            // Setting the flag to true must not stick.
            Assert.IsFalse(mode.MoveAndResizeModeEnabled);
        }

        [Test]
        public void ModeKeepsTheLayoutManagerAndAcquisitionSetWhenItWasRead()
        {
            this.config.LayoutManager = new LayoutManager { ActiveLayout = new LayoutDocument("Time", "XY") };
            this.config.DataAcquisition = new DataAcquisition { DataAcquisitionState = DataAcquisitionState.Running };
            // The configuration is replaced after the mode is created. The switch stays disabled
            // and a direct click still switches to "XY", so the mode keeps the values it read
            // earlier.
            UIPModelDesk mode = (UIPModelDesk)this.Mode(this.lower);
            this.config.LayoutManager = new LayoutManager();
            this.config.DataAcquisition = null;
            Assert.IsFalse(this.SwitchItem(mode).Enabled);
            mode.SwitchTypeClick(null, EventArgs.Empty);
            Assert.AreEqual("XY", this.lower.PlotterType);
        }

        [TestCase(DataAcquisitionState.Running, false)]
        [TestCase(DataAcquisitionState.Stopped, true)]
        [TestCase(null, true)]
        public void SwitchIsEnabledOnlyWithoutRunningAcquisition(DataAcquisitionState? state, bool enabled)
        {
            // A null state means no acquisition object at all, which leaves the switch enabled.
            this.config.DataAcquisition = state.HasValue ? new DataAcquisition { DataAcquisitionState = state.Value } : null;
            Assert.AreEqual(enabled, this.SwitchItem(this.Mode(this.lower)).Enabled);
        }

        [TestCase(false)]
        [TestCase(true)]
        public void ClickWithoutActiveLayoutDoesNothing(bool withLayoutManager)
        {
            // Covers both a missing layout manager and one without an active layout; the click
            // must not throw and the plotter type stays "Time".
            this.config.LayoutManager = withLayoutManager ? new LayoutManager() : null;
            ToolStripItem item = this.SwitchItem(this.Mode(this.lower));
            Assert.DoesNotThrow(item.PerformClick);
            Assert.AreEqual("Time", this.lower.PlotterType);
        }

        private static string Hit(ModeBase mode, int x, int y)
        {
            InstrRegionType region;
            // The string joins the hit object's text with the region, and the expectations such as
            // "A Inside" match it against the instrument name.
            IMessageProcessing hit = mode.HitTest(new Point(x, y), out region);
            return hit + " " + region;
        }

        private static string Describe(ToolStripItemCollection items)
        {
            // Separators become "-", menu items with children recurse in parentheses, and other
            // items give their text; every non-separator is cast to ToolStripMenuItem.
            return string.Join("|", items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-"
                : ((ToolStripMenuItem)i).DropDownItems.Count > 0 ? i.Text + "(" + Describe(((ToolStripMenuItem)i).DropDownItems) + ")" : i.Text));
        }

        private ModeBase Mode(params InstrumentCore[] instruments)
        {
            ModeBase mode = (ModeBase)this.config.DefaultUIPMode;
            // Each call replaces the container on the mode obtained from the configuration.
            mode.Container_Int = new InstrumentContainer(instruments);
            return mode;
        }

        private ToolStripItem SwitchItem(ModeBase mode)
        {
            // Builds a fresh menu for the lower instrument each time; the switch entry is expected
            // as the last item.
            ToolStripItemCollection items = mode.ShowContextMenu(this.lower, new ContextMenuStrip()).Items;
            return items[items.Count - 1];
        }
    }
}
