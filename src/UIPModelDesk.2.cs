namespace torneTec.Visualization.Layouter
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using torneTec.ModelDesk.PlotManagerInterfaces;

    /// <summary>
    /// Mouse and context-menu mode of the layouter, built on ModeBase.
    /// </summary>
    public class UIPModelDesk : ModeBase
    {
        private ILayoutManager layoutManager;
        private IDataAcquisition dataAcquisition;
        /// <summary>
        /// Menu captions to remove from instrument context menus. Entries are compared to
        /// ToolStripItem.Text exactly, including the '&amp;' mnemonic markers and case.
        /// </summary>
        private ICollection<string> menuItemBlackList = new List<string>();
        /// <summary>
        /// Set when a context menu opens and cleared after a plotter type switch. It stays set if
        /// the menu closes without a click.
        /// </summary>
        private InstrumentCore contextMenuInstrument; // used to remember the current context menu instrument

        /// <summary>
        /// Initializes a new instance of the UIPModelDesk class.
        /// </summary>
        /// <param name="layoutManager">Layout manager.</param>
        /// <param name="dataAcquisition">Data acquisition.</param>
        public UIPModelDesk(ILayoutManager layoutManager, IDataAcquisition dataAcquisition)
            : base()
        {
            // Initialize runs before the fields are assigned, but it only fills the blacklist and
            // does not use them.
            this.Initialize();
            this.layoutManager = layoutManager;
            this.dataAcquisition = dataAcquisition;
        }

        /// <summary>
        /// Query hit point.
        /// </summary>
        /// <param name="point">Point to query.</param>
        /// <param name="region">Queried parameter.</param>
        /// <returns>IMessageProcessing instance.</returns>
        protected override IMessageProcessing QueryHitPointEx(Point point, out InstrRegionType region)
        {
            IMessageProcessing retVal = null;
            region = InstrRegionType.Inside;

            // First check only the selected instruments in selection order
            bool checkSelectedElementsFirstAndFirstOnly =
                !(this.StateReference.DraggingInsideContainer
                || this.StateReference.DragStarted
                || this.StateReference.CurrentRubberBand != null);
            retVal = this.QueryHitPointRecursive(
                this.Container_Int.ToplevelInstruments,
                point,
                checkSelectedElementsFirstAndFirstOnly,
                ref region);

            // resizable for selected instruments only
            var selInstr = retVal as InstrumentCore;

            // The selected-first rule stays on only when the hit is on a selected instrument (or
            // on nothing) and the process control allows resizing it. When it stays on, the border
            // search below is enabled.
            if (checkSelectedElementsFirstAndFirstOnly)
            {
                if ((selInstr != null) && !selInstr.IsSelected())
                {
                    checkSelectedElementsFirstAndFirstOnly = false;
                }
                else if (this.InstrumentationProcessControl != null)
                {
                    checkSelectedElementsFirstAndFirstOnly = this.InstrumentationProcessControl.IsResizingAllowed(selInstr);
                }
            }

            // When the first pass did not land on a resize border, the instruments under the point
            // are checked for resize borders from the end of the list backwards. The first border
            // hit replaces the result, so a selected instrument's border wins over another
            // instrument's interior.
            if (!IsResizeBorderRegion(region))
            {
                // find the topmost instrument region
                // prefer ResizeBorder regions of selected instruments
                var hitInstruments = this.Container_Int.SelectionTree.Stab(point.X, point.Y);

                // special handling for selected instruments: The border region
                // is more important than the inner region.
                for (int i = hitInstruments.Count - 1; i >= 0; --i)
                {
                    var ic = hitInstruments[i];

                    // Skip the already checked instrument select or not to allow selection
                    // of multiple instruments and resizing by one mouse click.
                    if (!ReferenceEquals(selInstr, ic) && checkSelectedElementsFirstAndFirstOnly)
                    {
                        // only for selected instruments at first
                        if (ic.ResizeBorder != null)
                        {
                            // check if we hit the border
                            var resBorderRegion = ic.ResizeBorder.QueryHitPoint(point, true);

                            // found the top most instrument that has the resize border under the mouse pointer
                            if (IsResizeBorderRegion(resBorderRegion))
                            {
                                region = resBorderRegion;
                                selInstr = ic; // is 'topmost'
                                retVal = selInstr;
                                break;
                            }
                        }
                    }
                }
            }

            // The region is normalized only when something was hit; otherwise the default Inside
            // is returned.
            if (retVal != null)
            {
                this.Convert(selInstr, ref region);
            }

            return retVal;
        }

        /// <summary>
        /// Convert.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="instrumentRegion">The instrument region.</param>
        protected override void Convert(InstrumentCore instrument, ref InstrRegionType instrumentRegion)
        {
            // Folds caption positions down to two: top, bottom and corner variants become
            // CaptionTop, and right becomes CaptionLeft. Every other region passes through
            // unchanged.
            switch (instrumentRegion)
            {
                case InstrRegionType.CaptionTopLeft:
                case InstrRegionType.CaptionBottom:
                case InstrRegionType.CaptionBottomLeft:
                case InstrRegionType.CaptionTopMiddle:
                case InstrRegionType.CaptionTopRight:
                case InstrRegionType.CaptionBottomMiddle:
                case InstrRegionType.CaptionBottomRight:
                    instrumentRegion = InstrRegionType.CaptionTop;
                    break;
                case InstrRegionType.CaptionRight:
                    instrumentRegion = InstrRegionType.CaptionLeft;
                    break;
            }
        }

        /// <summary>
        /// Called on before show context menu.
        /// </summary>
        /// <param name="ic">Selected instrument.</param>
        /// <param name="cms">Context menu strip.</param>
        protected override void OnBeforeShowContextMenu(InstrumentCore ic, ref ContextMenuStrip cms)
        {
            // The menu is trimmed before the base handler runs, and the instrument is recorded
            // last so that SwitchTypeClick acts on it.
            this.ModifyContextMenu(ref cms);
            base.OnBeforeShowContextMenu(ic, ref cms);
            this.contextMenuInstrument = ic;
        }

        /// <summary>
        /// Determines whether the specified ic is context menu instrument.
        /// </summary>
        /// <param name="ic">The instrument.</param>
        /// <returns>Value indicating the success.</returns>
        protected override bool IsContextMenuInstrument(InstrumentCore ic)
        {
           // Every instrument counts as a context-menu instrument, so the menu is offered for all
           // of them.
           return true;
        }
        /// <summary>
        /// Initialize.
        /// </summary>
        private void Initialize()
        {
            this.menuItemBlackList.Add("&Variable(s)");
            this.menuItemBlackList.Add("&Instrument(s)");
            this.menuItemBlackList.Add("Instrument &Script...");
            this.menuItemBlackList.Add("Select in Instrument &Navigator");
            this.menuItemBlackList.Add("Data &Cursor");
            this.menuItemBlackList.Add("&Time Cursor");
            this.menuItemBlackList.Add("&DAQ");
            this.menuItemBlackList.Add("&Save Displayed Data as New Measurement");
            this.menuItemBlackList.Add("Configure Connection &Assignment");
            this.menuItemBlackList.Add("&Select in Variable Browser");
            this.menuItemBlackList.Add("Instrument &Properties");
        }

        /// <summary>
        /// Modify context menu.
        /// </summary>
        /// <param name="cms">Context menu strip.</param>
        private void ModifyContextMenu(ref ContextMenuStrip cms)
        {
            // Blacklisted items are removed first. Separators are cleaned up only afterwards,
            // because removing items can leave separators adjacent or trailing.
            this.RemoveToolStripItemsRecursively(string.Empty, cms.Items);
            this.RemoveObsoleteSeparatorsRecursively(cms.Items);
            ToolStripMenuItem switchItem = new ToolStripMenuItem("Switch Plotter Type", null, new EventHandler(this.SwitchTypeClick));
            // Switching is allowed only while acquisition is stopped, or when no data acquisition
            // is attached.
            switchItem.Enabled = this.dataAcquisition == null || this.dataAcquisition.DataAcquisitionState == DataAcquisitionState.Stopped;
            // Appended after the cleanup, so this separator and the switch item are never removed
            // by it.
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(switchItem);
        }

        /// <summary>
        /// Is called when user clicks 'switch plotter type' item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        public void SwitchTypeClick(object sender, EventArgs e)
        {
            // The action is skipped when there is no layout manager or no active layout. The
            // remembered instrument is cleared in every case.
            if (this.layoutManager != null)
            {
                if (this.layoutManager.ActiveLayout != null)
                {
                    this.layoutManager.ActiveLayout.ChangeInstrumentType(this.contextMenuInstrument);
                }
            }

            this.contextMenuInstrument = null;
        }

        /// <summary>
        /// Removes tool strip items recursively.
        /// </summary>
        /// <param name="parentText">The parent text.</param>
        /// <param name="items">Tool strip items to process.</param>
        private void RemoveToolStripItemsRecursively(string parentText, ToolStripItemCollection items)
        {
            if (items != null)
            {
                ICollection<ToolStripItem> toBeRemovedItems = new System.Collections.ObjectModel.Collection<ToolStripItem>();
                foreach (ToolStripItem item in items)
                {
                    ToolStripMenuItem dropdownItem = item as ToolStripMenuItem;
                    // The dotted parent path is built up, but matching uses only item.Text, so a
                    // blacklisted caption is removed at any depth.
                    string currentText = parentText.Length == 0 ? string.Empty : parentText + ".";

                    if (dropdownItem != null)
                    {
                        // Child menus are cleaned before the parent item is itself considered for
                        // removal.
                        this.RemoveToolStripItemsRecursively(currentText + item.Text, dropdownItem.DropDownItems);
                    }

                    if (this.menuItemBlackList.Contains(item.Text))
                    {
                        // Items are collected and removed after the loop, because changing the
                        // collection while enumerating it throws an InvalidOperationException.
                        toBeRemovedItems.Add(item); // Would raise an exception when executed here, therefore remove afterwards...
                    }
                }

                foreach (ToolStripItem item in toBeRemovedItems)
                {
                    items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes obsolete separators recursively.
        /// </summary>
        /// <param name="items">Tool strip items.</param>
        private void RemoveObsoleteSeparatorsRecursively(ToolStripItemCollection items)
        {
            if (items != null)
            {
                ICollection<ToolStripItem> toBeRemovedItems = new System.Collections.ObjectModel.Collection<ToolStripItem>();
                // Starts as true, so a separator at the very top is removed, and so is any
                // separator that directly follows another separator.
                bool itemBeforeSeparator = true;

                foreach (ToolStripItem item in items)
                {
                    if (item is ToolStripMenuItem)
                    {
                        this.RemoveObsoleteSeparatorsRecursively((item as ToolStripMenuItem).DropDownItems);
                    }

                    if (item is ToolStripSeparator)
                    {
                        if (itemBeforeSeparator)
                        {
                            toBeRemovedItems.Add(item);
                        }

                        itemBeforeSeparator = true;
                    }
                    else
                    {
                        itemBeforeSeparator = false;
                    }
                }

                // Trailing separators are removed from the end backwards. Because the loop stops
                // at index 0, a menu made only of separators keeps its first entry; that entry was
                // already queued by the first pass, though.
                for (int index = items.Count - 1; index > 0; --index)
                {
                    if (!(items[index] is ToolStripSeparator))
                    {
                        break;
                    }

                    // The check avoids queuing the same separator twice; a duplicate Remove would
                    // do nothing anyway.
                    if (!toBeRemovedItems.Contains(items[index]))
                    {
                        toBeRemovedItems.Add(items[index]);
                    }
                }

                foreach (ToolStripItem item in toBeRemovedItems)
                {
                    items.Remove(item);
                }
            }
        }

        public override bool MoveAndResizeModeEnabled
        {
            get
            {
                // Move and resize mode is always reported as off, and any value assigned to it is
                // ignored.
                return false;
            }

            set { }
        }
    }
}
#pragma warning restore 1591
