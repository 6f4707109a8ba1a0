/*
 * Customises instrument interaction by changing hit testing and context menus. QueryHitPointEx
 * finds the instrument under a point and decides whether resize borders may be searched. It then
 * scans the selection tree for a border hit, and Convert relabels resize hits as application
 * regions AppPG1 and AppPG2. Before a context menu is shown, items whose dotted path text appears
 * in the blacklist are removed, and redundant separators are pruned afterwards. The blacklist is
 * filled once, in the constructor, and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using torneTec.ModelDesk.PlotManager.XDeskComponents.VariableAccess;
using System.Collections.ObjectModel;

namespace torneTec.Visualization.Layouter
{
    public class UIPModelDesk : ModeBase
    {
        /// <summary>
        /// Holds full item paths built from the displayed text, mnemonic ampersands included,
        /// joined to parent texts with "." (e.g. "&amp;Y-Axis.&amp;Delete"); only an exact string
        /// match removes an item.
        /// </summary>
        private ICollection<string> m_menuItemBlackList = new Collection<string>();

        public UIPModelDesk()
            : base()
        {
            Initialize();
        }

        /// <summary>
        ///  Determines the control and resizing borders at a screen coordinate.
        /// </summary>
        protected override IMessageProcessing QueryHitPointEx(Point point, out InstrRegionType region)
        {
            IMessageProcessing result = null;
            region = InstrRegionType.InstrumentBG;
            // mouse events are forwarded with "overrideregion=true" bool variable.
            bool searchResizeBoundaries = ((!stateReference.DraggingInsideContainer) && (!stateReference.DragStarted) && (stateReference.CurrentRubberBand == null) && (!this.InstrumentSelectorItemSelected));
            // The recursive query may overwrite region, which starts as InstrumentBG.
            result = this.QueryHitPointRecursive(this.Container_Int.ToplevelInstruments, point, searchResizeBoundaries, ref region);
            InstrumentCore ic = result as InstrumentCore;
            if (searchResizeBoundaries)
            {
                // A hit on an unselected instrument disables the border search; otherwise, when a
                // process control is present, it decides for ic, which may be null if nothing was
                // hit.
                if ((ic != null) && (!ic.IsSelected()))
                {
                    searchResizeBoundaries = false;
                }
                else
                {
                    if (this.m_InstrumentationProcessControl != null)
                    {
                        searchResizeBoundaries = this.m_InstrumentationProcessControl.IsResizingAllowed(ic);
                    }
                }
            }
            // The selection tree is scanned only if the first hit is not already a resize border.
            if (!this.IsResizeBorderRegion(region))
            {
                List<InstrumentCore> instruments = this.Container_Int.SelectionTree.Stab(point.X, point.X);
                // Walks the list from the end, and the first instrument other than ic whose own
                // border reports a resize region replaces region, ic and result; if
                // searchResizeBoundaries is false the loop changes nothing.
                for (int l = instruments.Count - 1; l >= 0; --l)
                {
                    InstrumentCore instrument = instruments[l];
                    if ((ic != instrument) && searchResizeBoundaries && (instrument.ResizeBorder != null))
                    {
                        InstrRegionType borderRegion = instrument.ResizeBorder.QueryHitPoint(point, true);
                        if (this.IsResizeBorderRegion(borderRegion))
                        {
                            region = borderRegion;
                            ic = instrument;
                            result = ic;
                            break;
                        }
                    }
                }
            }
            // When nothing was hit, region keeps the value the recursive query left and no
            // conversion is applied.
            if (result != null)
            {
                this.Convert(ic, ref region);
            }

            return result;
        }

        protected override void Convert(InstrumentCore instrument, ref InstrRegionType instrumentRegion)
        {
            // The six resize types become AppPG1 and ScaleSize becomes AppPG2, while every other
            // region passes through unchanged; e.g. ResizeBottomRight maps to AppPG1.
            switch (instrumentRegion)
            {
                // Resize borders are not supported (or better not interesting) and are therefore converted to control region.
                case InstrRegionType.ResizeRight:
                case InstrRegionType.ResizeTopRight:
                case InstrRegionType.ResizeDown:
                case InstrRegionType.ResizeBottomRight:
                case InstrRegionType.ResizeLeft:
                case InstrRegionType.ResizeUp:
                    {
                        instrumentRegion = InstrRegionType.AppPG1;
                    }
                    break;
                case InstrRegionType.ScaleSize:
                    {
                        instrumentRegion = InstrRegionType.AppPG2;
                    }
                    break;
                #region needed?
                case InstrRegionType.InstrumentBG:
                case InstrRegionType.AppPG1:
                case InstrRegionType.AppPG2:
                case InstrRegionType.AppPG3:
                case InstrRegionType.AppPG4:
                case InstrRegionType.AppPG5:
                case InstrRegionType.AppPG6:
                case InstrRegionType.ParameterGrid:
                case InstrRegionType.ScaleText:
                case InstrRegionType.ScaleZoom:
                case InstrRegionType.ScaleUnits:
                case InstrRegionType.ScaleMove:
                    {
                    }
                    break;
                #endregion
                default:
                    {
                    }
                    break;
            }
        }

        protected override void OnBeforeShowContextMenu(ref ContextMenuStrip cms)
        {
            // Filtering runs first, so the base implementation receives the already pruned menu.
            this.ModifyContextMenu(ref cms);
            base.OnBeforeShowContextMenu(ref cms);
        }

        protected override bool IsContextMenuInstrument(InstrumentCore ic)
        {
            // Every instrument qualifies for the context menu.
            return true;
        }

        private void Initialize()
        {
            this.m_menuItemBlackList.Add("Select in Instrument Navigator");
            this.m_menuItemBlackList.Add("&Instrument(s)");
            this.m_menuItemBlackList.Add("&Variable(s)");
            this.m_menuItemBlackList.Add("&Time Cursor");
            this.m_menuItemBlackList.Add("All Variables &Dec");
            this.m_menuItemBlackList.Add("All Variables &Physical");
            this.m_menuItemBlackList.Add("&Dec");
            this.m_menuItemBlackList.Add("&Physical");
            this.m_menuItemBlackList.Add("Instrument &Properties");
            this.m_menuItemBlackList.Add("&Variable Properties...");
            this.m_menuItemBlackList.Add("&Signal.&Use Trigger Rules for Display");
            this.m_menuItemBlackList.Add("Delete Plotter");
            this.m_menuItemBlackList.Add("Add New Plotter");
            this.m_menuItemBlackList.Add("Maximize Plotter");
            this.m_menuItemBlackList.Add("Minimize Plotter");
            this.m_menuItemBlackList.Add("&Y-Axis.&Delete");
        }

        private void ModifyContextMenu(ref ContextMenuStrip cms)
        {
            RemoveToolStripItemsRecursively(string.Empty, cms.Items);
            // Separators are pruned only after items are removed, so separators left next to each
            // other by those removals also collapse.
            RemoveObsoleteSeparatorsRecursively(cms.Items);
        }

        /// <summary>
        /// Works depth-first, checking a submenu's children before the parent's own path; e.g.
        /// "&amp;Use Trigger Rules for Display" under "&amp;Signal" is tested as
        /// "&amp;Signal.&amp;Use Trigger Rules for Display".
        /// </summary>
        private void RemoveToolStripItemsRecursively(string parentText, ToolStripItemCollection items)
        {
            if (items != null)
            {
                ICollection<ToolStripItem> removeItems = new Collection<ToolStripItem>();

                foreach (ToolStripItem item in items)
                {
                    ToolStripMenuItem subMenuItem = item as ToolStripMenuItem;
                    string localParentText = parentText.Length == 0 ? "" : parentText + ".";

                    if (subMenuItem != null)
                    {
                        RemoveToolStripItemsRecursively(localParentText + item.Text, subMenuItem.DropDownItems);
                    }

                    if (m_menuItemBlackList.Contains(localParentText + item.Text))
                    {
                        removeItems.Add(item);
                    }
                }

                // Removal is deferred until after the foreach, because changing the collection
                // while enumerating it would throw.
                foreach (ToolStripItem removeItem in removeItems)
                {
                    items.Remove(removeItem);
                }
            }
        }

        private void RemoveObsoleteSeparatorsRecursively(ToolStripItemCollection items)
        {
            if (items != null)
            {
                ICollection<ToolStripItem> removeItems = new Collection<ToolStripItem>();
                // Starting at true removes a separator in the first position, and after any
                // separator a following one is removed too, so runs shrink to one.
                bool lastIsSeparator = true;

                foreach (ToolStripItem item in items)
                {
                    if (item as ToolStripMenuItem != null)
                    {
                        RemoveObsoleteSeparatorsRecursively((item as ToolStripMenuItem).DropDownItems);
                    }

                    if (item as ToolStripSeparator != null)
                    {
                        if (lastIsSeparator)
                        {
                            removeItems.Add(item);
                        }
                        lastIsSeparator = true;
                    }
                    else
                    {
                        lastIsSeparator = false;
                    }
                }

                // Removes trailing separators by walking back from the end until the first
                // non-separator; e.g. [A, Sep, Sep] becomes [A]. Index 0 is not checked here,
                // because the forward pass already handles a leading separator.
                for (int i = items.Count - 1; i > 0; --i)
                {
                    if (items[i] as ToolStripSeparator == null)
                    {
                        break;
                    }
                    // Keeps each item only once in the removal list when the forward pass has
                    // already marked it.
                    if (!removeItems.Contains(items[i]))
                    {
                        removeItems.Add(items[i]);
                    }
                }

                foreach (ToolStripItem removeItem in removeItems)
                {
                    items.Remove(removeItem);
                }
            }
        }

    }
}
