/*
 * Creates, registers, shows or hides, and persists the chart's docked bars: the two legend boxes,
 * both toolbars, the data editor and the user legend. It also builds the shared command bar that
 * toolbars and gallery entries draw on. CreateBar stores each new client in its matching Chart
 * field and wraps it in a ChartBarControl. ToggleBar uses CreateBar and AddBar to add a bar, keeps
 * chart.Attributes.m_dwTypeMask in step with visibility, and reapplies the scale properties.
 * GetCommandBar creates chart.commandSet and its controller on first use, and both
 * InitToolBarElements and AddGalleryPictures call it before they touch the command set.
 */
namespace SysaVo.ChartFX
{
    using System.Drawing;
    using System.Resources;
    using SysaVo.ChartFX.Base;

    /// <summary>
    /// Only static members; it holds no state of its own.
    /// </summary>
    internal struct ChartBarHelper
    {
        internal static bool IsBarVisible(
            IBarClient visibleIfVisibleFieldIsTrue)
        {
            // A null client counts as not visible.
            return ((visibleIfVisibleFieldIsTrue != null) && visibleIfVisibleFieldIsTrue.Visible);
        }

        internal static IBar CreateBar(
            Chart chart,
            ChartType chartType)
        {
            IBarClient client = null;
            Base.ToolBar toolbar = null;
            IBar bar = null;
            ChartType type = chartType;
            // Each case stores the new client in the chart field that owns it. Toolbar cases also
            // set toolbar, so their commands get filled in after the wrapper is built.
            switch (type)
            {
                case ChartType.SerLegBox:
                {
                    client = chart.seriesLegend = new LegendBox(false);
                    break;
                }
                case ChartType.LegendBox:
                {
                    client = chart.valuesLegend = new LegendBox(true);
                    break;
                }
                case ChartType.ToolBar:
                {
                    client = toolbar = chart.toolbar = new Base.ToolBar();
                    break;
                }
                case ChartType.ToolBarRight:
                {
                    client = toolbar = chart._toolBarRight = new Base.ToolBar();
                    break;
                }
                case ChartType.DataEditor:
                {
                    client = chart.dataEditor = new DataEditor();
                    break;
                }
                case ChartType.UserLegend:
                {
                    client = chart.userLegend = new UserLegendBox();
                    break;
                }
                default:
                {
                    // Types without a bar return null, and ToggleBar then adds nothing and returns
                    // null.
                    return null;
                }
            }
            bar = new ChartBarControl(client);
            if (toolbar != null)
            {
                // Only the two toolbar types get a command list.
                InitToolBarElements(chart, toolbar, chartType);
            }
            return bar;
        }

        internal static void AddBar(
            Chart chart,
            IBar element,
            bool legend)
        {
            chart.barFrame.Add(element, legend, chart.IsInDesigner);
            // While the chart's Loading flag is set, the Initialize event is skipped, so the bar
            // is only placed in the frame.
            if ((chart.TypeEx & ChartTypeEx.Loading) == 0)
            {
                ((IBarClient) element).BarEvent(BarEvent.Initialize, false);
            }
        }

        /// <summary>
        /// With bAddRemove true, a new bar is created and added when ibcle is null; otherwise the
        /// existing bar only changes visibility. With bAddRemove false, the client is hidden and
        /// the type's mask bit is cleared. Example: ToggleBar(chart, true, true, null,
        /// ChartType.ToolBar) creates the toolbar, sets its ID to (int)ChartType.ToolBar, adds it,
        /// sets the mask bit and calls PostAdd.
        /// </summary>
        internal static IBar ToggleBar(
            Chart chart,
            bool bAddRemove,
            bool bShow,
            IBarClient ibcle,
            ChartType type)
        {
            IBar bar;
            if (bAddRemove)
            {
                if (ibcle == null)
                {
                    bar = CreateBar(chart, type);
                    if (bar == null)
                    {
                        return null;
                    }
                    bar.ID = (int) type;
                    ((IBarClient) bar).Visible = bShow;
                    AddBar(chart, bar, true);
                }
                else
                {
                    bar = (IBar) ibcle.Bar;
                    ((IBarClient) bar).Visible = bShow;
                    // The bar is already in the frame, so clearing the flag keeps PostAdd below
                    // from running for it again.
                    bAddRemove = false;
                }
            }
            else
            {
                if (ibcle != null)
                {
                    ibcle.Visible = false;
                }
                bar = null;
                chart.Attributes.m_dwTypeMask &= ~type;
            }
            // The mask bit tracks shown bars; PostAdd runs only for a bar this call just added.
            if (bShow)
            {
                chart.Attributes.m_dwTypeMask |= type;
                if (bAddRemove)
                {
                    chart.barFrame.PostAdd(bar);
                }
            }
            // Runs on every path, so any toggle refreshes the chart's properties.
            chart.Scale.ApplyProperties(SetPropFlag.PropertiesUpdated);
            return bar;
        }

        /// <summary>
        /// On write, a missing client serializes a null bar. On read, when the stream holds szName,
        /// the bar is first created hidden (bShow false) so that Serialize has an object to load
        /// into.
        /// </summary>
        internal static void SerializeBar(
            Chart chart,
            IPersistBase pb,
            bool fWriting,
            string szName,
            IBarClient ibcle,
            ChartType type)
        {
            IBar bar = null;
            if (ibcle != null)
            {
                bar = (IBar) ibcle.Bar;
            }
            else if (!fWriting && pb.CanSerialize(szName))
            {
                bar = ToggleBar(chart, true, false, ibcle, type);
            }
            pb.Serialize(szName, bar, "LegendBox", ObjFlags.None);
        }

        internal static Command GetGalleryCommand(
            ICommandBar cBar,
            Gallery type)
        {
            // Gallery value 1 maps to command position 0x2c (44); for example, Gallery value 3
            // maps to position 46.
            return cBar.GetCommandFromPos(((int) (type - 1)) + 0x2c);
        }

        internal static void EnsureCommandUI()
        {
            // CmdUI is static, so one host serves every command bar.
            if (CommandBar.CmdUI == null)
            {
                CommandBar.CmdUI = new ContextMenuHost();
            }
        }

        internal static CommandBar GetCommandBar(
            Chart chart,
            bool bCreate)
        {
            CommandBar commandBar;
            // Rebuilds when asked, or when no command set exists yet; otherwise the existing set
            // is returned unchanged.
            if ((bCreate == true) || (chart.commandSet == null))
            {
                EnsureCommandUI();
                ResourceSet resources = chart.GetResourceSet("Tools.Commands", null);
                if (chart.commandSet == null)
                {
                    chart.commandSet = new CommandBar();
                }
                commandBar = chart.commandSet;
                if (chart.commandController == null)
                {
                    chart.commandController = new ChartCommandController(chart);
                }
                ((ICommandBar) commandBar).Init(resources, 16, 29440, 30207, 29952);
                // Refreshes command states right after Init, so they match the chart's current
                // settings.
                chart.commandController.UpdateCommandStates(SetPropFlag.PropertiesUpdated | SetPropFlag.Gallery | SetPropFlag.PALCOLORS | SetPropFlag.Style | SetPropFlag.SERIES);
            }
            return chart.commandSet;
        }

        /// <summary>
        /// Initializes the commands of a toolbar.
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="toolBar"></param>
        /// <param name="typeElement"></param>
        private static void InitToolBarElements(Chart chart, Base.ToolBar toolBar, ChartType typeElement)
        {
            // Makes sure chart.commandSet exists before it is assigned below.
            GetCommandBar(chart, false);
            int[] ids;
            switch (typeElement)
            {
                case ChartType.ToolBar:
                    {
                        ids = new int[] { 
                            29516, 29460, 29443, -1, 29470, 29520, 29521, -1, 29445, 29524, 29522, 29523, 29447, -1, 29525, 29469, 29455, 29459, 29448, -1, 29449
                        };
                        break;
                    }
                case ChartType.ToolBarRight:
                    {
                        // The right toolbar shows text without images.
                        toolBar.ShowImages = false;
                        ids = new int[] { 
                            29473, 29460, 29474, 29461, 29475
                        };
                        break;
                    }
                default:
                    {
                        // Other types pass null ids to Init.
                        ids = null;
                        break;
                    }
            }
            toolBar.Commands = chart.commandSet;
            ((IToolBar) toolBar).Init(ids);
        }

        internal static void AddGalleryPictures(
            Chart chart,
            IGalleryType galleryType)
        {
            // Gallery types without a picture add no commands.
            Bitmap bitmap = (Bitmap) galleryType.GetAttr(0, GalleryAttribute.Picture, 0, null);
            if (bitmap == null)
            {
                return;
            }
            string[] names = (string[]) galleryType.GetAttr(0, GalleryAttribute.Names, 0, null);
            int count = (int) galleryType.GetAttr(0, GalleryAttribute.Count, 0, null);
            CommandBar commandBar = GetCommandBar(chart, false);
            ICommandBar cBar = commandBar;
            // IgnoreDirty is saved here and restored at the end, so the additions below run with
            // it set to true.
            bool ignoreDirty = cBar.IgnoreDirty;
            cBar.IgnoreDirty = true;
            int picture = commandBar.AddPicture(bitmap);
            Command galleryCommand = cBar.GetCommandFromPos(30);
            // New subcommand slots are filled starting at the old count, after any existing
            // entries.
            int pos = galleryCommand.SubCommandID.Count;
            galleryCommand.InsertSubCommands(count, -1);
            for (int i = 0; i < count; i++)
            {
                int id = cBar.GetNextReservedID();
                Command command = commandBar.AddCommand(id);
                // Command i gets picture index picture+i, counted from the index AddPicture
                // returned.
                command.Picture = picture++;
                // names must hold at least count entries.
                command.Text = names[i];
                galleryCommand.SubCommandID[pos++] = id;
                // Maps each reserved command ID to its gallery type and sub-index.
                chart.extensionList.SetGallery(id, galleryType, i);
            }
            cBar.IgnoreDirty = ignoreDirty;
        }
    }
}
