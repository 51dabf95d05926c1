/*
 * Supplies static helpers and the menu and persistence logic for a chart control.
 * ChartCommandController subscribes to the chart's command bar and keeps each command's checked
 * and enabled state in step with the chart's settings. It routes menu commands to the chart's
 * internal or user handlers and marks the chart modified, which can capture a binary template
 * snapshot in templateStream for ApplyTemplateStream to restore later. Static methods save and
 * load such templates in isolated storage. TextPersistWriter implements IPersistBase by writing
 * tag-based text, holding opening tags in a buffer so elements with only default values leave no
 * output.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using System.IO.IsolatedStorage;

using SysaVo.ChartFX.Base;
using CommandID = SysaVo.ChartFX.Base.CommandID;

namespace SysaVo.ChartFX
{
//----------------------------------------------------------------------------
//	ChartHelpers
//----------------------------------------------------------------------------
internal sealed class ChartHelpers
{
	internal static Docked DockTop = Docked.Top;

	internal static Docked DockLeft = Docked.Left;

	internal static Docked DockBottom = Docked.Bottom;

	internal static Docked DockRight = Docked.Right;

	/// <summary>
	/// Shrinks r by the bar's size. A docking value with the Top bit reduces the height, and one
	/// with the Left bit reduces the width. Only exact Top or Left also moves the origin past the
	/// bar; other values sharing those bits cut from the far side only.
	/// </summary>
	internal static void ApplyDocking(IBar bar, ref Rectangle r)
	{
		Docked docked = ((IBarClient)bar).Docked;
		if ((docked & DockTop) != 0)
		{
			int x = ((IBarClient)bar).Height;
			if (docked == Docked.Top)
			{
				r.Y += x;
			}
			r.Height -= x;
		}
		else if ((docked & DockLeft) != 0)
		{
			int x = ((IBarClient)bar).Width;
			if (docked == Docked.Left)
			{
				r.X += x;
			}
			r.Width -= x;
		}
	}

	internal static DateTime DateFromOle(double dbl)
	{
		return DateTime.FromOADate(dbl);
	}
	
	internal static double DateToOle(ref DateTime dt)
	{
		return dt.ToOADate();
	}

	/// <summary>
	/// Reads up to nMaxCount digits starting at nIndex and advances nIndex past each digit it
	/// consumes. It stops at the first non-digit without consuming it. For example, hex "1F" gives
	/// 1*16+15 = 31. The string must hold a non-digit or nMaxCount characters from nIndex, or
	/// indexing past the end throws.
	/// </summary>
	internal static int ParseDigits(string str, ref int nIndex, int nMaxCount, bool bHex)
	{
		int n = 0;

		int result = 0;
		int nBase = (bHex) ? 0x10 : 10;
		for (n = 0;n < nMaxCount;n++)
		{
			char ch = str[nIndex];
			if ((ch >= '0') && (ch <= '9'))
			{
				result = result * nBase + (ch - '0');
			}
			else
			if (!bHex)
			{
				break;
			}
			else
			if ((ch >= 'A') && (ch <= 'F'))
			{
				result = result * nBase + (ch - 'A' + 10);
			}
			else
			if ((ch >= 'a') && (ch <= 'f'))
			{
				result = result * nBase + (ch - 'a' + 10);
			}
			else
			{
				break;
			}

			++nIndex;
		}

		return result;
	}

	/// <summary>
	/// "#RRGGBB" gets alpha 255, and "#AARRGGBB" reads alpha first, so "#80FF0000" gives A=128,
	/// R=255, G=0, B=0. Any other length after '#' yields Black. An empty or blank string throws at
	/// str[0].
	/// </summary>
	internal static Color ParseColor(string strColor)
	{
		string str = strColor.Trim();
		if (str[0] == '#')
		{
			int nMaxCount = str.Length - 1;
			int nIndex = 1;

			int aArgb;
			if (nMaxCount == 8)
			{
				aArgb = ParseDigits(str, ref nIndex, 2, true);
			}
			else
			if (nMaxCount == 6)
			{
				aArgb = 255;
			}
			else
			{
				return Color.Black;
			}

			// After an invalid hex character, nIndex stops advancing, so this and the remaining
			// components read nothing and become 0.
			int nRed = ParseDigits(str, ref nIndex, 2, true);
			int nGreen = ParseDigits(str, ref nIndex, 2, true);
			int nBlue = ParseDigits(str, ref nIndex, 2, true);

			return Color.FromArgb(aArgb, nRed, nGreen, nBlue);
		}
		else
		{
			// The untrimmed original string is passed here, not the trimmed copy.
			return Color.FromName(strColor);
		}
	}

	/// <summary>
	/// Scales each channel by 3/4 after adding 1: 255 becomes 256*3/4 = 192 and 0 stays 0. The
	/// result is opaque, because the three-argument FromArgb sets alpha to 255 and drops the input
	/// alpha.
	/// </summary>
	internal static Color DarkenColor(Color colorOuter)
	{
		int ra = (colorOuter.R + 1);
		int ga = (colorOuter.G + 1);
		int ba = (colorOuter.B + 1);
		return Color.FromArgb(ra * 3 / 4, ga * 3 / 4, ba * 3 / 4);
	}


	/// <summary>
	/// Uses a public parameterless constructor when one exists. Otherwise it creates the object
	/// without running any constructor, so every field starts zeroed or null.
	/// </summary>
	internal static object CreateInstance(Type t)
	{
		Type[] types = new Type[0];
		ConstructorInfo ci = t.GetConstructor(types);
		if (ci != null)
		{
			return ci.Invoke(null);
		}
		else
		{
			return FormatterServices.GetUninitializedObject(t);
		}
	}

	/// <summary>
	/// Adds odd numbers 1, 3, 5..., so after m steps i equals m squared and m is the smallest value
	/// with m*m &gt;= n. Columns are m, and rows drop to m-1 when m*(m-1) already holds n. For n=5,
	/// m=3 and 6 &gt;= 5, giving a 2x3 grid; n=7 gives 3x3; n=0 gives cols 0 and rows -1.
	/// </summary>
	internal static void SplitTriangularIndex(int n, out int rows, out int cols)
	{
		int m, i, j;
		m = i = 0;
		for (j = 1; i < n; j += 2)
		{
			i += j;
			++m;
		}

		cols = m;
		rows = (((m * (m - 1)) < n) ? m : m - 1);
	}

	internal static  DrawItemCmdEventArgs ToDrawItemCmdArgs(DrawItemEventArgs e,
		System.Drawing.Font font, 
		int nParam) 
	{
		return new DrawItemCmdEventArgs( 
			e .Graphics, 
			font, 
			e .Bounds, 
			e .Index, 
			e .State,
			nParam,
			0	
			);
		}

	internal static MeasureItemCmdEventArgs ToMeasureItemCmdArgs (
		System.Windows.Forms.MeasureItemEventArgs e, 
		System.Drawing.Font font,
		int nWidth, 
		int nHeight) 
	{
		return new MeasureItemCmdEventArgs (

			e. Graphics,
			font, 
			nWidth,
			nHeight
			);
	}

	private const string strKeyName = @"Software\SysaVo, Inc.\ChartFX for .NET\6.0";
	private const string strKeyHome = "PathName";

	internal static string GetInstalledFileUrl(string n)
	{
		RegistryKey rk = Registry.LocalMachine.OpenSubKey(strKeyName);
		if (rk == null)
		{
			return "";
		}
		object s = rk.GetValue(strKeyHome);
		string strPath = n;
		if ((s != null) && (s is string))
		{
			strPath = (string)s;
			if (strPath != "")
			{
				string strFile = Path.Combine(Path.Combine(strPath, "bin"), n);
				strPath = "file:///" + strFile.Replace("\\", "/");
			}
		}
		rk.Close();
		return strPath;
	}
}

//----------------------------------------------------------------------------
//	ChartCommandController						A helper class
//----------------------------------------------------------------------------
internal	partial class ChartCommandController 
	{
	private 	Chart m_chart;
	/// <summary>
	/// Holds the binary template snapshot taken by NotifyChanged or set elsewhere. While it is
	/// non-null, the Serial command is enabled; ApplyTemplateStream consumes it and sets it back to
	/// null.
	/// </summary>
	internal 	System.IO.Stream templateStream;
	/// <summary>	
	/// 	Constructor
	/// </summary>
	internal ChartCommandController (Chart chart) 
		{
		m_chart = chart;
		// Events come from the chart's own command bar, so every draw, measure and command
		// callback below is for items on that bar.
		CommandBar mainMenu = ChartBarHelper .GetCommandBar (chart, false);
		mainMenu .CommandEvent += new Base .CommandEventHandler (OnMenuCommand);
		mainMenu .DrawItem += new DrawItemCmdEventHandler (HandleDrawItem);
		mainMenu .MeasureItem += new MeasureItemCmdEventHandler (HandleMeasureItem);
		}

	/// <summary>
	/// Command positions are IDs minus CommandID.Separator. The six commands from
	/// ScreenMarksVertical or ScreenMarksHorizontal onward must stay consecutive in this order:
	/// gridlines, interlaced, visible, no double arrow, padding, centered. Only the first takes its
	/// enabled state from the ScreenMarks style.
	/// </summary>
	internal void UpdateAxisCommands (ICommandBar bar, bool bVertical)
		{
		Axis axis;
		CommandID nID;
		if (bVertical)
			{
			axis = m_chart.AxisY;
			nID = CommandID .ScreenMarksVertical;
			}
		else
			{
			axis = m_chart.AxisX;
			nID = CommandID .ScreenMarksHorizontal;
			}
		Command command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = axis .GridlinesEnabled;
		command .Enabled = m_chart.GetStyle (ChartStyle .ScreenMarks);
		nID++;
		command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = axis .Interlaced;
		nID++;
		command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = axis .Visible;
		nID++;
		command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = (axis .Style & AxisStyle .DoubleArrow) == 0;
		nID++;
		command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = axis .PaddingPixels != 0;
		nID++;
		command = bar .GetCommandFromPos ((int)nID - (int)CommandID .Separator);
		command .Checked = (axis .Style & AxisStyle .Centered) != 0;
		}

	/// <summary>
	/// A null or hidden bar client unchecks the command. The result is returned so callers can
	/// reuse it for commands that depend on that bar.
	/// </summary>
	internal bool UpdateBarChecked (ICommandBar bar, IBarClient bc, 
		CommandID nCmdID)
		{
		Command command = bar .GetCommandFromPos ((int)nCmdID - (int)CommandID .Separator);
		bool bOk = bc != null && bc .Visible;
		command .Checked = bOk;
		return bOk;
		}
	
	/// <summary>
	/// Each section runs only when its SetPropFlag bit is set, and a chart without a command set is
	/// skipped entirely.
	/// </summary>
	internal void UpdateCommandStates (SetPropFlag nFlags)
		{
		CommandBar mainMenu = m_chart .commandSet;
		if (mainMenu == null)
			{
			return;
			}
		ICommandBar bar = mainMenu;
		if ((nFlags & SetPropFlag .Gallery3D) != 0)
			{
			Command command;
			Gallery n3D = m_chart.Attributes .m_nGallery;
			// Gallery values up to 20 are looked up by ChartBarHelper. Higher values are looked up
			// by treating the gallery value as a command ID, and a missing ID (-1) leaves nothing
			// checked.
			if ((int)n3D <= 20)
				command = ChartBarHelper .GetGalleryCommand (bar, n3D);
			else
				{
				int nPos = bar .GetCommandPosFromID ((int)m_chart.Attributes .m_nGallery);
				command = nPos != -1 ? bar .GetCommandFromPos (nPos) : null;
				}
			if (command != null)
				command .Checked = true;
			}
		bool bView3D = (m_chart.Attributes .m_dwTypeMask & (ChartType)ChartDataFlags .View3D) != 0;
		if ((nFlags & SetPropFlag .InitialSettings) != 0)
			{
			Command command = bar .GetCommandFromPos (
				(int)CommandID .View3DToggle - (int)CommandID .Separator);
			command .Enabled = m_chart.GetStyle (ChartStyle .View3DToggle);
			bool yesNo = m_chart.GetStyle (ChartStyle .Permit);
			command = bar .GetCommandFromPos (
				(int)CommandID .Permitted - (int)CommandID .Separator);
			command .Enabled = yesNo;
			yesNo = m_chart.GetStyle (ChartStyle .DropShadow);
			command = bar .GetCommandFromPos ((int)CommandID .DropShadow - (int)CommandID .Separator);
			command .Enabled = yesNo;
			yesNo = m_chart.GetStyle (ChartStyle .Graduate);
			command = bar .GetCommandFromPos ((int)CommandID .Graduate - (int)CommandID .Separator);
			command .Enabled = yesNo;
			// The Rotate style also governs the AutoElevation and Outline commands below, because
			// yesNo is reused unchanged.
			yesNo = m_chart.GetStyle (ChartStyle .Rotate);
			command = bar .GetCommandFromPos ((int)CommandID .Rotate - (int)CommandID .Separator);
			command .Enabled = yesNo;
			command = bar .GetCommandFromPos (
				(int)CommandID .AutoElevation - (int)CommandID .Separator);
			command .Enabled = yesNo;
			command = bar .GetCommandFromPos ((int)CommandID .Outline - (int)CommandID .Separator);
			command .Enabled = yesNo;
			command = bar .GetCommandFromPos ((int)CommandID .Stacked - (int)CommandID .Separator);
			command .Checked = (m_chart.Attributes .m_dwTypeMask & (ChartType)ChartDataFlags .Stacked) != 0;
			command .Enabled = (m_chart.Attributes .m_dwTypeProp & (GalleryProp)ChartProperties .NoStacked) == 0;
			// Radio-style groups pick their item by adding the enum value to the group's first ID.
			// The Stacked, AxesStyle and scheme enums must therefore line up with consecutive
			// command IDs.
			command = bar .GetCommandFromPos ((int)CommandID .StackedNone + (int)m_chart .Stacked - (int)CommandID .Separator);
			command .Checked = true;
			command = bar .GetCommandFromPos ((int)CommandID .View3DPerspective + (int)m_chart.AxesStyle - (int)CommandID .Separator);
			command .Checked = true;
			command = bar .GetCommandFromPos ((int)CommandID .Scheme + (int)m_chart.Attributes .m_nScheme - (int)CommandID .Separator);
			command .Checked = true;
			command = bar .GetCommandFromPos ((int)CommandID .Smooth - (int)CommandID .Separator);
			command .Checked = m_chart.Attributes .m_nSmoothFlags != SmoothFlags .None;
			command = bar .GetCommandFromPos ((int)CommandID .Legend - (int)CommandID .Separator);
			command .Enabled = (m_chart.Attributes .m_dwTypeProp & (GalleryProp)ChartProperties .AllowLegend) != 0;
			command .Checked = m_chart .zoomDrag;
			bool bColorChecked;
			bool bTeeBoxChecked;
			bool bMarksChecked;

			UpdateBarChecked (bar, m_chart .toolbar, CommandID .Source);
			bColorChecked = UpdateBarChecked (bar, m_chart .seriesLegend, CommandID .TeeBox);
			bTeeBoxChecked = UpdateBarChecked (bar, m_chart .valuesLegend, CommandID .Foot);
			UpdateBarChecked (bar, m_chart ._toolBarRight, CommandID .Gallery);
			bMarksChecked = UpdateBarChecked (bar, m_chart .userLegend, CommandID .Label);
			command = bar .GetCommandFromPos ((int)CommandID .PlotStyle - (int)CommandID .Separator);
			// A non-empty user legend takes precedence. Otherwise the label source follows
			// UsesLabelListSource: X-axis value labels for pie or bar types, paired with the
			// valuesLegend check, and series labels otherwise, paired with the seriesLegend check.
			// The command is enabled only when that list has entries.
			if (m_chart .userLegend != null && !m_chart .userLegend .IsEmpty)
				{
				command .Enabled = true;
				command .Checked = bMarksChecked;
				}
			else
				{
				LabelList ll;
				bool temp;
				if (UsesLabelListSource ())
					{
					ll = m_chart.AxisX .ValueLabels;
					temp = bTeeBoxChecked;
					}
				else
					{
					ll = m_chart.serieLabels;
					temp = bColorChecked;
					}
				command .Enabled = ll != null && ll .Count != 0;
				command .Checked = temp;
				}
			UpdateBarChecked (bar, m_chart .dataEditor, CommandID .LegendAxisX);
			command = bar .GetCommandFromPos ((int)CommandID .Serial - (int)CommandID .Separator);
			command .Enabled = templateStream != null;
			command = bar .GetCommandFromPos ((int)CommandID .PrintPreview - (int)CommandID .Separator);
			command .Enabled = m_chart.GetStyle (ChartStyle .Printable);
			command = bar .GetCommandFromPos ((int)CommandID .Undo - (int)CommandID .Separator);
			command .State = CommandState .Enabled | CommandState .Chart;
			command = bar .GetCommandFromPos ((int)CommandID .Redo - (int)CommandID .Separator);
			command .State = CommandState .Enabled | CommandState .Chart;
			}

		if ((nFlags & SetPropFlag .ScreenMarksVert) != 0)
			{
			UpdateAxisCommands (bar, true);
			}

		if ((nFlags & SetPropFlag .ScreenMarksHoriz) != 0)
			{
			UpdateAxisCommands (bar, false);
			}
		
		if ((nFlags & SetPropFlag .Type) != 0)
			{
			Command command;
			command = bar .GetCommandFromPos ((int)CommandID .View3D - (int)CommandID .Separator);
			// 3D is offered only if the gallery does not forbid it and the View3D style allows it.
			// The lighting, rotation and perspective commands below also need the 3D type bit and
			// the Light3D style, and rotation and perspective further require m_chart.View3D.
			command .Enabled = (m_chart.Attributes .m_dwTypeProp & (GalleryProp)ChartProperties .No3D) == 0
				&& m_chart.GetStyle (ChartStyle .View3D);
			command .Checked = bView3D;

			bool bLight = bView3D && m_chart.GetStyle (ChartStyle .Light3D);
			command = bar .GetCommandFromPos ((int)CommandID .Light3DToggle - (int)CommandID .Separator);
			command .Enabled = bLight;
			command .Checked = m_chart .View3D;
			bLight = bLight && m_chart .View3D;
			command = bar .GetCommandFromPos ((int)CommandID .Rotate3DToggle - (int)CommandID .Separator);
			command .Enabled = bLight;

			command = bar .GetCommandFromPos ((int)CommandID .Perspective - (int)CommandID .Separator);
			command .Enabled = bLight;
			}
		// The bar is notified once, after all the requested sections have changed their commands.
		bar .OnCommandChange (null, -1, -1, -1, -1);
		}

	internal bool UsesLabelListSource ()
		{
		return
			(m_chart.Scale .m_dwTypeProp & (GalleryProp)ChartProperties .Pie) != 0 
			|| m_chart.Attributes .IsType (ChartType .Bar);
		}

	/// <summary>
	/// FilterIndex is 1-based, so the order of this array must match the order of the entries in
	/// the ImportFilter resource string. A filter entry beyond the third would index past the end.
	/// </summary>
	internal void ImportFromFile()
		{
		OpenFileDialog ofd = new OpenFileDialog();
		ofd.Filter = m_chart.ResourceString("ImportFilter");
		if (ofd.ShowDialog() == DialogResult.OK)
			{
			FileFormat[] arFF = {FileFormat.Binary, FileFormat.Text,FileFormat.XML};
			m_chart.Import(arFF[ofd.FilterIndex-1], ofd.FileName);
			}
		}

	internal void ExportToFile()
		{
		SaveFileDialog sfd = new SaveFileDialog();
		sfd.Filter = m_chart.ResourceString("ExportFilter");
		if (sfd.ShowDialog() == DialogResult.OK)
			{
			// The same rule applies here: the five formats must follow the order of the entries in
			// the ExportFilter resource string.
			FileFormat[] arFF = {FileFormat.Binary, FileFormat.Text, FileFormat.XML,
									FileFormat.Bitmap, FileFormat.Metafile};
			m_chart.Export(arFF[sfd.FilterIndex-1], sfd.FileName);
			}
		}

	/// <summary>
	/// Notifications return true without marking the chart modified. Chart-range IDs at or above
	/// 0x7300 go to the internal handler, and return false if it handles them. Lower IDs go to the
	/// user handler and always return false. Everything else, including IDs above MaxChartCommandID
	/// and unhandled internal ones, marks the chart modified and returns true.
	/// </summary>
	internal bool HandleCommand (CommandsEventArgs e)
		{
		if (e.nNotify != 0)
			{
			return true;
			}
		else 
		if (e .nID <= (int)CommandID .MaxChartCommandID)
			{
			int nID = e .nID;
			if (e .nID2 > 0)
				{
				// A positive nID2 is added as an offset to select one item within a command group.
				nID += e .nID2;
				}
			CommandUIEventArgs ue = new CommandUIEventArgs (nID);
			if (e .nID >= 0x7300)
				{
				m_chart .OnInternalCommand (ue);
				if (ue .HandledFlag)
					{
					return false;
					}
				}
			else
				{
				m_chart .OnUserCommand (ue);
				return false;
				}
			}

		MarkModified ();
		return true;
		}

	internal void DrawColorSwatch (DrawItemCmdEventArgs e, CommandID id)
		{
		Rectangle r = e. Bounds;
		int nSubIndex = e .SubIndex;
		// Palette swatches use SubIndex, and a negative index falls back to palette entry 0.
		Color nColor = m_chart.ColorManager.Colors [(nSubIndex < 0) ? 0 : nSubIndex];
		IUIObject ioColors = m_chart.PlotArea .MouseTarget != null
			? m_chart.PlotArea .MouseTarget : m_chart.PlotArea;
		// Every swatch except BorderColor is squared to the item height, then inset 3 pixels on
		// each side.
		if (id != CommandID .BorderColor)
			r. Width = r. Height;
		r. Inflate (-3, -3);
		// The combo box edit area shows the current value instead of a palette entry. Background
		// and border colors come from the plot area's mouse target, or the plot area itself. A
		// custom entry with no sub-index takes its ARGB value from e.Param.
		if ((e .State & DrawItemState .ComboBoxEdit) != 0)
			{
			if (id == CommandID .BackgroundColor)
				{
				nColor = ioColors .GetColor (UIColor .Background);
				}
			else
			if (id == CommandID .BorderColor)
				{
				nColor = ioColors .GetColor (UIColor .Border);
				}
			else
			if (nSubIndex < 0)
				{
				nColor = Color.FromArgb (e .Param);
				}
			}
	
		SolidBrush brush = new SolidBrush (nColor);
		e .Graphics .FillRectangle (brush, r);
		// The system pen is shared, so only the brush created here is disposed.
		e .Graphics .DrawRectangle (SystemPens .ControlDark, r);
		brush. Dispose ();
		}

	/// <summary>
	/// Drops everything up to the first dot, so "a.b.c" becomes "b.c". A name without a dot is
	/// returned whole, because IndexOf gives -1 and Substring(0) keeps everything.
	/// </summary>
	internal string StripPrefix(string strFullName)
		{
		int dot = strFullName.IndexOf('.');
		return strFullName.Substring(dot + 1);
		}

	internal void DrawPreview (DrawItemCmdEventArgs e, CommandID id)
		{

		if ((e. State & DrawItemState .ComboBoxEdit) != 0)
			return;

		GraphicsUtil .DrawSkinPreview (e .Graphics, e. Bounds, e .SubIndex, (e. State & DrawItemState .Selected) != 0);
		}


	/// <summary>
	/// Only color and skin-preview commands are drawn here; other indexes are left to the bar's
	/// default drawing.
	/// </summary>
	internal void HandleDrawItem (object sender, DrawItemCmdEventArgs e)
		{
		CommandID id = (CommandID)e .Index;
		switch (id)
			{
			case CommandID .BorderColor:
			case CommandID .BackgroundColor:
			case CommandID .ColorCustom1:
			case CommandID .ColorCustom2:
				DrawColorSwatch (e, id);
				break;
			case CommandID .Gallery3D:
				DrawPreview (e, id);
				break;
			}
		}

	internal void HandleMeasureItem (object sender, MeasureItemCmdEventArgs e)
		{
		CommandID id = (CommandID)e .Index;
		switch (id)
			{
			case CommandID .Gallery3D:
				e. ItemWidth = 90;
				e. ItemHeight = 20;
				break;
			}

		}

	/// <summary>
	/// The InChartChanged flag makes NotifyChanged run once per modification cycle. Later commands
	/// do nothing until ApplyTemplateStream clears the flag.
	/// </summary>
	internal void MarkModified ()
		{
		if ((m_chart.PendingRender & RenderFlags .InChartChanged) == 0)
			{
			m_chart.PendingRender |= RenderFlags .InChartChanged;
			NotifyChanged (true);
			}
		}

	/// <summary>
	/// Tell the world that chart has changed
	/// </summary>
	internal void NotifyChanged (bool bByUser)
		{
		if (bByUser)
			{
			m_chart .OnChangedByUser (new ChangedByUserEventArgs ());
			}

		// The snapshot is taken only the first time, while templateStream is still null. Raising
		// InitialSettings is the group under which UpdateCommandStates enables the Serial command
		// from templateStream.
		if ((m_chart .personalizedFlags & PersonalizedFlags .AutomaticDesign) != 0
			&& templateStream == null)
			{
			// no import or buffer was not created
			templateStream = new MemoryStream ();
			m_chart. Export (FileFormat .BinaryTemplate, templateStream);
			m_chart.SetPropChanged (SetPropFlag .InitialSettings);		// automatic design
			}
		}

	/// <summary>
	/// Uses PersonalizedName when set; otherwise it combines the parent name and the chart name,
	/// with an empty chart name becoming "Chart1". A leading '/' is dropped and the remaining '/'
	/// become '.', so "/app/sales" becomes "app.sales.chf" and a parent "Form1" with an unnamed
	/// chart gives "Form1.Chart1.chf". An empty PersonalizedName throws at strKey[0].
	/// </summary>
	internal static string GetStorageFileName (Chart chart)
		{
		string strKey = chart .PersonalizedName;
		if (strKey == null)
			{
			// name it using its parent name and chart name
			string strParent = null;
			strKey = chart .Name;
			if (strKey == null || strKey == string.Empty)
				{
				strKey = "Chart1";
				}
			if (chart .Parent != null)
				{
				strParent = chart .Parent .Name;
				}
			if (strParent != null)
				{
				strKey = strParent + "." + strKey;
				}
			}
		if (strKey[0] == '/')
			{
			strKey = strKey .Substring (1);
			}
		strKey = strKey .Replace ("/", ".");
		return strKey + ".chf";
		}

	internal static void SaveToIsolatedStorage (Chart chart, bool bRemove)
		{
		IsolatedStorageFile sf = IsolatedStorageFile .GetUserStoreForDomain ();
		string strKey = GetStorageFileName (chart);
	
		try
			{
			// The old file is deleted first because FileMode.CreateNew fails if the file exists.
			// Failures in either step are swallowed, so a save can fail silently.
			sf .DeleteFile (strKey);
			}
		catch {}

		try
			{
			IsolatedStorageFileStream stream = new IsolatedStorageFileStream (strKey,
				FileMode .CreateNew,
				sf);
			chart .Export (FileFormat .BinaryTemplate, stream);
			stream. Close ();
			}
		catch
			{}
		sf .Close ();
		}

	/// <summary>
	/// Returns false on any failure, including a missing storage file.
	/// </summary>
	internal static bool LoadFromIsolatedStorage (Chart chart, bool bRemove, bool bNotByUser)
		{
		bool bOk = true;
		IsolatedStorageFile sf = IsolatedStorageFile .GetUserStoreForDomain ();
		try
			{
			IsolatedStorageFileStream stream = new IsolatedStorageFileStream (GetStorageFileName (chart),
				FileMode .Open,
				sf);
			// With bRemove set, the command bar is ensured and the chart is flagged before
			// importing. MarkModified is skipped when bNotByUser is true, so no user-change event
			// is raised.
			if (bRemove)
				{
				ChartBarHelper .GetCommandBar (chart, false);
				if (!bNotByUser)
					{
					chart .commandController .MarkModified ();
					}
				chart.SetPropChanged (SetPropFlag .InitialSettings);		// automatic design
				}

			// personalizedFlags are saved and restored around Import so the stored template cannot
			// overwrite them.
			PersonalizedFlags nStorageFlag = chart .personalizedFlags;
			chart .Import (FileFormat .BinaryTemplate, stream);
			chart .personalizedFlags = nStorageFlag;
			stream. Close ();
			}
		catch 
			{
			bOk = false;
			}
		sf .Close ();
		return bOk;
		}

	internal void ApplyTemplateStream ()
		{
		if (templateStream != null)
			{
			// The stream is rewound because the export in NotifyChanged left its position at the
			// end.
			templateStream .Position = 0;
			m_chart .Import (FileFormat .BinaryTemplate, templateStream);

			// Clearing InChartChanged and nulling the stream lets the next MarkModified raise a
			// change and take a new snapshot.
			m_chart.PendingRender &= ~RenderFlags .InChartChanged;
			templateStream .Close ();
			templateStream = null;
			}
		}
	}


//----------------------------------------------------------------------------
//	TextPersistWriter
//----------------------------------------------------------------------------
internal sealed class TextPersistWriter : IPersistBase
{
/// <summary>
/// Opening tags wait in m_sbMain until some value below them is written. That write flushes the
/// buffer to _ss; otherwise the buffer is cut back, so empty elements leave no output.
/// </summary>
TextWriter _ss;
PersFlags _flags = PersFlags.OnlySerialized;
uint maskFile = 0;
/// <summary>
/// Prefix added to tag names while an object is serialized inline; SerializeObject sets it and
/// restores the previous value.
/// </summary>
string m_strSigName;
StringBuilder m_sbMain;
int m_nIndentation;
int nFileVersion;

public TextPersistWriter(Stream stream)
{
	_ss = new StreamWriter(stream, System.Text.Encoding.UTF8);
	_flags = PersFlags.OnlySerialized;
	m_sbMain = new System.Text.StringBuilder (256);
}

void WriteLine (string s, params object[] param)
{
	StringBuilder sb = new StringBuilder ();
	sb .Append ('\t', m_nIndentation);
	_ss .Write (sb);
	_ss .WriteLine (s, param);
}

/// <summary>
/// Writes nothing for null or default values; the Equals check needs the boxed value and default to
/// be the same type. The first real value flushes the pending opening tags. A named value becomes a
/// single line, so with prefix "AXIS", name "Min" and value 5 the output is
/// "&lt;AXISMIN&gt;5&lt;/AXISMIN&gt;". A null name writes the bare value.
/// </summary>
bool WriteEx (string sName, object objValue, object objDefault)
{
	if (objValue != null && !objValue .Equals (objDefault))
	{
		if (m_sbMain .Length != 0)
		{
			_ss .Write (m_sbMain);
			m_sbMain .Length = 0;
		}
		if (sName != null)
		{
			WriteLine ("<{2}{0}>{1}</{2}{0}>", sName .ToUpper (), objValue, m_strSigName);
		}
		else
			WriteLine ("{0}", objValue .ToString ());
		return true;
	}

	return false;
}

public bool Serialize (string sName, ref bool b, bool bDefault)
{
	return WriteEx (sName, b, bDefault);
}

public bool Serialize (string sName, ref int n, int nDefault)
{
	return WriteEx (sName, n, nDefault);
}

public bool Serialize (string sName, ref short n, short nDefault)
{
	return WriteEx (sName, n, nDefault);
}

public bool Serialize (string sName, ref double d, double dDefault)
{
	return WriteEx (sName, d, dDefault);
}

public bool Serialize (string sName, ref float f, float fDefault)
{
	return WriteEx (sName, f, fDefault);
}

public bool Serialize (string sName, ref string s, string sDefault)
{
	return WriteEx (sName, s, sDefault);
}

public bool Serialize (string sName, ref Color	clr, Color clrDefault)
{
	// A non-named Color's Name is its eight-digit ARGB hex, so the output is "#AARRGGBB", the form
	// ParseColor reads back.
	if (!clr .Equals (clrDefault))
	{
		if (clr .IsNamedColor)
			return WriteEx (sName, clr .Name, null);
		else
			return WriteEx (sName, "#" + clr .Name, null);
	}
	return false;
}

// just eat the image
public bool Serialize (string sName, ref Image img, ObjFlags flags)
{
	return false;
}

/// <summary>
/// Queues the font tag and writes only properties that differ from Arial, 8 points and plain style.
/// Size is cast to double so it compares equal to the 8.0 default. If nothing was written, the
/// queued tag is cut back and the font leaves no output.
/// </summary>
public object SerializeAsFont (string sName, object objFont, ObjFlags flags)
{
	if (objFont == null)
	{
		return null;
	}
	Font font = (Font)objFont;
	int nLength = m_sbMain .Length;
    m_sbMain .Append ('\t', m_nIndentation++);
	m_sbMain .Append(string.Format("<{0}>\r\n", sName .ToUpper ()));

    string strFontName = font .Name;
    float flSize = font .Size;
    bool bBold = font .Bold;
    bool bItalic = font .Italic;
    bool bUnderline = font .Underline;
    bool bStrikeout = font .Strikeout;

    WriteEx ("Name", strFontName, "Arial");
    WriteEx ("Size", (double)flSize, 8.0);
    WriteEx ("Bold", bBold, false);
    WriteEx ("Italic", bItalic, false);
    WriteEx ("Underline", bUnderline, false);
    WriteEx ("Strikeout", bStrikeout, false);

	--m_nIndentation;
	// An empty buffer means WriteEx flushed the opening tag, so a closing tag is needed.
	if (m_sbMain .Length == 0)
		{
		WriteLine ("</{0}>", sName .ToUpper ());
		}
	else
		m_sbMain .Length = nLength;

	return objFont;
}

public Enum Serialize (string sName, Enum obj, Enum objDefault)
{
	WriteEx (sName, obj, objDefault);
	return obj;
}

public Object Serialize (string sName, Object obj, string sType, ObjFlags flags)
{
	return SerializeObject (sName, obj, sType, flags, null);
}

public PersFlags Flags
{
	get { return _flags; }
	set { _flags = value; }
}

public uint FileMask
{
	get { return maskFile; }
	set { maskFile = value; }
}

public int FileVersion
{
	get
	{
		return nFileVersion;
	}
	set
	{
		nFileVersion = value;
	}
}

/// <summary>
/// Only writes the root tag; the signature and flags arguments are not used.
/// </summary>
public bool Start (object objMain, string sSignature, PersFlags flagsInit)
{
	_ss .WriteLine ("<CHARTFX>");
	++m_nIndentation;
	return true;
}

public void End()
{
	--m_nIndentation;
	_ss .WriteLine ("</CHARTFX>");
	// The writer is flushed but not closed, so the caller's stream stays open.
	_ss .Flush ();
}

public bool CanSerialize (string sName)
{
	return true;
}

/// <summary>
/// Named objects that are neither inline nor child get a queued opening tag. It carries a type
/// attribute when sType is null, and an assembly attribute when EmbedAssemblyName is set.
/// IPersistable objects then write their own members, and list flags add one ITEM element per
/// non-null entry. Closing tags are written only when something inside was flushed.
/// </summary>
public object SerializeObject (
	string sName, 
	object objList, 
	string sType, 
	ObjFlags flags,
	object objParent)
{
	if (objList == null)
	{
		return null;
	}

	bool bChanged = false;
	int nLength = m_sbMain .Length;

	if (sName != null && (flags & (ObjFlags .PersistInline|ObjFlags .PersistAsChild)) == 0)
	{
    m_sbMain .Append ('\t', m_nIndentation++);
		if (sType == null)
		{
			Type t = objList .GetType ();
			if ((flags & ObjFlags .EmbedAssemblyName) != 0)
				{
				Assembly assembly = t .Assembly;
				m_sbMain .Append(string.Format("<{0} type=\"{1}\" assembly=\"{2}\">\r\n", 
					sName .ToUpper(), t, GetAssemblyName (assembly)));
				}
			else
				m_sbMain .Append(string.Format("<{0} type=\"{1}\">\r\n", sName .ToUpper(), t));
			}
		else
			{
			m_sbMain .Append(string.Format("<{0}>\r\n", sName .ToUpper()));
			}
		bChanged = true;
		}

	IPersistable ip = objList as IPersistable;
	string strOldSigName;
	if (ip != null)
	{
		// Inline objects write their members into the parent element, with tag names prefixed by
		// this name added to any outer prefix.
		if ((flags & ObjFlags .PersistInline) != 0)
			{
			strOldSigName = m_strSigName;
			string strNewSigName = sName .ToUpper();
			if (m_strSigName != null)
				m_strSigName += strNewSigName;
			else 
				m_strSigName = strNewSigName;
			}
		else
			strOldSigName = null;
		ip .Serialize (true, this);
		if ((flags & ObjFlags .PersistInline) != 0)
			m_strSigName = strOldSigName;
	}

	if ((flags & (ObjFlags .EnumAsList | ObjFlags .EnumAsIndexedList)) != 0)
	{
		IEnumerable list = objList as IEnumerable;
		IListPersist lp = objList as IListPersist;
		if (list != null)
		{
			string [] arnames = null;
			int nCount = 0;
			if (lp != null)
				{
				// IListPersist supplies the index attribute names written on each ITEM.
				nCount = lp .GetIndexes (out arnames);
				}

			// nIndex also counts null entries, so the written indexes match positions in the list.
			int nIndex = 0;
			foreach (object o in list)
			{
				if (o == null)
					{
					nIndex++;
					continue;
					}
				object objIndividual = o;
				int nLengthAux = m_sbMain .Length;
    			m_sbMain .Append ('\t', m_nIndentation++);
				Type t = o .GetType ();
				if (sType == null)
					m_sbMain .Append (string .Format ("<ITEM type=\"{0}\"", t));
				else
					m_sbMain .Append ("<ITEM");
				if (lp != null)
					{
					int [] arIndexes;
					lp .EnumaratedItemToIndex (o, out arIndexes, out objIndividual);
					for (int i = 0; i < nCount; i++)
						m_sbMain .Append (string .Format (" {0}=\"{1}\"", arnames [i], arIndexes != null ? arIndexes [i] : nIndex));
					m_sbMain .Append (">\r\n");
					SerializeObject (null, objIndividual, null, ObjFlags .None, null);
					}
				else
					{
					if ((flags & ObjFlags.EnumAsIndexedList) != 0)
						{
						m_sbMain .Append (string .Format (" index=\"{0}\">\r\n", nIndex));
						}
					else
						{
						m_sbMain .Append (">\r\n");
						}
					// Value types are written as the text from their TypeConverter, strings as
					// themselves, and other objects recursively without a tag of their own.
					if (t .IsValueType)
						{
						TypeConverter tc = TypeDescriptor .GetConverter(t);
						WriteEx (null, tc .ConvertTo (objIndividual, typeof(string)), null);
						}
					else
					if (objIndividual is string)
						{
						WriteEx (null, objIndividual as string, null);
						}
					else
						SerializeObject (null, objIndividual, null, ObjFlags .None, null);
					}
				--m_nIndentation;
				if (m_sbMain .Length == 0)
					{
					WriteLine ("</ITEM>");
					}
				else
					m_sbMain .Length = nLengthAux;
				nIndex++;
				}
			}
		}
	
	if (bChanged)
		--m_nIndentation;
	if (m_sbMain .Length == 0)
		{
		if (bChanged)
			WriteLine ("</{0}>", sName .ToUpper ());
		}
	else m_sbMain .Length = nLength;

	return objList;
}

/// <summary>
/// Without UseVersionInfo, only the simple name before the first comma is kept, dropping the
/// version, culture and key parts.
/// </summary>
protected string GetAssemblyName (Assembly assembly)
{
	string strName = assembly .FullName;
	if ((_flags & PersFlags .UseVersionInfo) == 0)
		{
		int nAux = strName .IndexOf (',');
		if (nAux != -1)
			{
			strName = strName .Substring (0, nAux);
			}
		}
	return strName;
}
}
}
