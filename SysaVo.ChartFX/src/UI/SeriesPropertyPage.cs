/*
 * Edits the attributes of one series, or the shared attributes of all series when the clicked
 * object is not a PointTracker. SetPageInfo chooses the source attributes and seriesIndex. The
 * controls are built the first time the page becomes visible; Init fills the combo boxes and
 * ChangeAttributes loads the attribute values into the controls and the current* fields. Change
 * handlers update those fields, rerun the visibility and enable rules in
 * CheckAttributesChange0/1/2 and repaint the owner-drawn combo items, whose previews use the
 * pending colours. Apply writes the pending values back to the target; for a single series it then
 * removes overrides that match the all-series values.
 */
namespace SysaVo.ChartFX.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Resources;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using SysaVo.ChartFX;
	using SysaVo.ChartFX.Base;

	internal sealed class SeriesPropertyPage : PropertyPage
	{
		private GroupBox groupBorder;
		private GroupBox groupMarker;
		private CheckBox checkPointLabels;
		private Label lbMarkerShape;
		private GroupBox groupFill;
		private Label lbFillColor;
		private CheckBox checkColorLine;
		private Label lbSeries;
		private ComboBox cbBorderStyle;
		private Label lbBorderWeight;
		private ComboBox cbBorderWeight;
		private Label lbMarkerSize;
		private Label lbBorderStyle;
		private Label lbBorderColor;
		private Label lbGallery;
		private Label lbScheme;
		private Label lbPattern;
		private Label lbAlternateColor;
		private Label lbBorderEffect;
		private ComboBox cbMarkerShape;
		private ComboBox cbPattern;
		private ComboBox cbBorderEffect;
		private NumericUpDown udMarkerSize;
		private CheckBox checkBorder;
		private RadioButton radioSquare;
		private RadioButton radioCylinder;
		private RadioButton radioCone;
		private Label lbGapWidth;
		private NumericUpDown udGapWidth;
		private GroupBox groupBar;
		private CommandDropDown cbAlternateColor;
		private CommandDropDown cbFillColor;
		private CommandDropDown cbBorderColor;
		private CommandComboBox cbGallery;
		private CommandComboBox cbScheme;
		private ResourceSet resourceSet;

		private Chart chart;
		private SeriesAttributes seriesAttributes;
		private Brush selectionBrush;
		/// <summary>
		/// -1 means the page edits all series; 0 or more is the series being edited.
		/// </summary>
		private int seriesIndex;
		/// <summary>
		/// The current* fields hold pending edits that reach the chart only in Apply; the
		/// owner-drawn previews read them.
		/// </summary>
		private Gallery currentGallery;
		private bool fastMode;
		private Scheme currentScheme;
		private Color currentColor, currentAlternateColor, currentBorderColor;
		private BorderEffect currentBorderEffect;

		public SeriesPropertyPage(ResourceSet resSet)
		{
			resourceSet = resSet;
		}

		/// <summary>
		/// Without serieTags a new SeriesAttributes is built for the hit series; otherwise the
		/// chart's stored one is edited. Any other hit object switches the page to the all-series
		/// mode.
		/// </summary>
		public override void SetPageInfo(object obj, IUIObject objHit, PropertyFrame frame)
		{
			chart = (Chart)obj;
			Text = chart.ResourceString("Series");

			PointTracker hit = objHit as PointTracker;
			if(hit != null)
			{
				seriesAttributes = chart.serieTags == null ? new SeriesAttributes(chart.Attributes, hit.seriesIndex) : chart.serieTags[hit.seriesIndex];
				seriesIndex = hit.seriesIndex;
			}
			else
			{
				seriesAttributes = new UiSeriesAttributes(chart.Attributes);
				seriesIndex = -1;
			}
		}

		public override bool CanApply()
		{
			return true;
		}

		/// <summary>
		/// Controls.Count is zero only before Init has run, so the controls are created once, on
		/// first show, and SetPageInfo must already have set chart and seriesAttributes.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs ev)
		{
			if(Visible)
			{
				if(Controls.Count == 0)
				{
					Init();
				}
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
			// selectionBrush is created in Init and released together with the window handle.
			if(selectionBrush != null)
			{
				selectionBrush.Dispose();
			}
		}

		/// <summary>
		/// The order matters: combo items are filled before ChangeAttributes sets SelectedIndex,
		/// and handlers are attached after it, so setting checkBorder.Checked during loading does
		/// not call OnBorderCheckedChanged.
		/// </summary>
		private void Init()
		{
			SuspendLayout();
			ResourceLocalizer resMgr = new ResourceLocalizer(resourceSet, typeof(SeriesPropertyPage));
			CommandBar commands = chart.Commands;
			lbBorderColor = PropertyFrame.NewLabel(resMgr, "lbBorderColor");
			checkColorLine = PropertyFrame.NewCheckBox(resMgr, "checkColorLine");
			lbFillColor = PropertyFrame.NewLabel(resMgr, "lbFillColor");
			cbFillColor = PropertyFrame.NewCommandDropDown(resMgr, "cbFillColor", commands, 22, seriesAttributes.Color.ToArgb());
			checkPointLabels = PropertyFrame.NewCheckBox(resMgr, "checkPointLabels");
			udMarkerSize = PropertyFrame.NewNumericUpDown(resMgr, "udMarkerSize");
			lbMarkerSize = PropertyFrame.NewLabel(resMgr, "lbMarkerSize");
			cbMarkerShape = PropertyFrame.NewComboBox(resMgr, "cbMarkerShape");
			lbMarkerShape = PropertyFrame.NewLabel(resMgr, "lbMarkerShape");
			lbGallery = PropertyFrame.NewLabel(resMgr, "lbGallery");
			cbGallery = PropertyFrame.NewCommandComboBox(resMgr, "cbGallery", commands, 30, 44, -1);
			cbBorderStyle = PropertyFrame.NewComboBox(resMgr, "cbBorderStyle");
			cbBorderColor = PropertyFrame.NewCommandDropDown(resMgr, "cbBorderColor", commands, 22, seriesAttributes.BorderColor.ToArgb());
			lbBorderWeight = PropertyFrame.NewLabel(resMgr, "lbBorderWeight");
			lbBorderStyle = PropertyFrame.NewLabel(resMgr, "lbBorderStyle");
			cbBorderWeight = PropertyFrame.NewComboBox(resMgr, "cbBorderWeight");
			lbSeries = PropertyFrame.NewLabel(resMgr, "lbSeries");
			lbBorderEffect = PropertyFrame.NewLabel(resMgr, "lbBorderEffect");
			cbBorderEffect = PropertyFrame.NewComboBox(resMgr, "cbBorderEffect");
			lbScheme = PropertyFrame.NewLabel(resMgr, "lbScheme");
			cbScheme = PropertyFrame.NewCommandComboBox(resMgr, "cbScheme", commands, -1, 71, -1);
			lbPattern = PropertyFrame.NewLabel(resMgr, "lbPattern");
			cbPattern = PropertyFrame.NewComboBox(resMgr, "cbPattern");
			lbAlternateColor = PropertyFrame.NewLabel(resMgr, "lbAlternateColor");
			cbAlternateColor = PropertyFrame.NewCommandDropDown(resMgr, "cbAlternateColor", commands, 22, seriesAttributes.AlternateColor.ToArgb());
			checkBorder = PropertyFrame.NewCheckBox(resMgr, "checkBorder");
			lbGapWidth = PropertyFrame.NewLabel(resMgr, "lbGapWidth");
			udGapWidth = PropertyFrame.NewNumericUpDown(resMgr, "udGapWidth");
			radioSquare = PropertyFrame.NewRadioButton(resMgr, "radioSquare");
			radioCylinder = PropertyFrame.NewRadioButton(resMgr, "radioCylinder");
			radioCone = PropertyFrame.NewRadioButton(resMgr, "radioCone");

			// The decimal built from {1, 0, 0, 0} is 1, so the marker size cannot go below 1; the
			// gap width then steps by 10.
			udMarkerSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			udGapWidth.Increment = new decimal(new int[] {10, 0, 0, 0});
			groupFill = PropertyFrame.NewGroupBox(resMgr, "groupFill", new Control[] {lbFillColor, cbFillColor, lbScheme, cbScheme, lbPattern, cbPattern, lbAlternateColor, cbAlternateColor});
			groupMarker = PropertyFrame.NewGroupBox(resMgr, "groupMarker", new Control[] {udMarkerSize, lbMarkerSize, cbMarkerShape, lbMarkerShape, checkColorLine});
			groupBar = PropertyFrame.NewGroupBox(resMgr, "groupBar", new Control[] {lbGapWidth, udGapWidth, radioSquare, radioCylinder, radioCone});
			groupBorder = PropertyFrame.NewGroupBox(resMgr, "groupBorder", new Control[] {cbBorderStyle, cbBorderColor, lbBorderWeight, lbBorderStyle, lbBorderColor, cbBorderWeight, lbBorderEffect, cbBorderEffect, checkBorder});
			Controls.AddRange(new Control[] {checkPointLabels, groupMarker, groupBar, groupBorder, groupFill, lbSeries, lbGallery, cbGallery});
			GraphicsUtil.FillComboWithEnum(cbMarkerShape, typeof(MarkerShape));
			GraphicsUtil.FillComboWithEnum(cbPattern, typeof(HatchStyle));
			GraphicsUtil.FillComboWithEnum(cbBorderStyle, typeof(DashStyle));
			// Weights 1 to 5 are listed in order, so SelectedIndex is always the weight minus one,
			// both here and in Apply.
			GraphicsUtil.FillComboWithRange(cbBorderWeight, 1, 5);
			GraphicsUtil.FillComboWithEnum(cbBorderEffect, typeof(BorderEffect));
			ChangeAttributes();

			cbMarkerShape.DrawMode = DrawMode.OwnerDrawFixed;
			cbPattern.DrawMode = DrawMode.OwnerDrawFixed;
			cbBorderStyle.DrawMode = DrawMode.OwnerDrawFixed;
			cbBorderWeight.DrawMode = DrawMode.OwnerDrawFixed;
			cbBorderEffect.DrawMode = DrawMode.OwnerDrawFixed;

			cbMarkerShape.DrawItem 			+= new DrawItemEventHandler(PaintItemMarker);
			cbPattern.DrawItem 				+= new DrawItemEventHandler(PaintItemHatch);
			cbBorderStyle.DrawItem 			+= new DrawItemEventHandler(PaintItemDash);
			cbBorderWeight.DrawItem 		+= new DrawItemEventHandler(PaintItemBorder);
			cbBorderEffect.DrawItem 		+= new DrawItemEventHandler(PaintItemString);

			cbBorderEffect.SelectionChangeCommitted	+= new EventHandler(OnBorderEffectChanged);
			cbScheme.SelectionChangeCommitted		+= new EventHandler(OnSchemeChanged);
			cbGallery.SelectionChangeCommitted 		+= new EventHandler(OnGalleryChanged);
			cbAlternateColor.SelectedIdChanged 		+= new EventHandler(OnAlternateColorChanged);
			cbFillColor.SelectedIdChanged 			+= new EventHandler(OnFillColorChanged);
			cbBorderColor.SelectedIdChanged 		+= new EventHandler(OnBorderColorChanged);
			checkBorder.CheckedChanged 				+= new EventHandler(OnBorderCheckedChanged);
			if(selectionBrush == null)
			{
				selectionBrush = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));
			}
			ResumeLayout(false);
		}

		/// <summary>
		/// The live series is written when one series is edited; otherwise seriesAttributes, the
		/// all-series object, is the target.
		/// </summary>
		public override void Apply()
		{
			SeriesAttributes target;
			if(seriesIndex >= 0)
			{
				target = chart.Series[seriesIndex];
			}
			else
			{
				target = seriesAttributes;
			}
			// A gallery change goes through chart.FindPropMarker instead of a plain assignment to
			// Gallery.
			if(target.Gallery != currentGallery)
			{
				chart.FindPropMarker(seriesIndex, (int)currentGallery);
			}
			if(target.Color != currentColor)
			{
				target.Color = currentColor;
			}
			if(target.AlternateColor != currentAlternateColor)
			{
				target.AlternateColor = currentAlternateColor;
			}
			if(target.BorderColor != currentBorderColor)
			{
				target.BorderColor = currentBorderColor;
			}
			target.BorderEffect = currentBorderEffect;
			// The enum casts rely on each combo listing its enum values in order starting at zero,
			// as ChangeAttributes assumes in reverse.
			target.MarkerShape = (MarkerShape)cbMarkerShape.SelectedIndex;
			target.LineWidth = (short)(cbBorderWeight.SelectedIndex + 1);
			target.Scheme = currentScheme;
			HatchStyle pattern = (HatchStyle)cbPattern.SelectedIndex;
			if(target.Pattern != pattern)
			{
				target.Pattern = pattern;
			}
			target.LineStyle = (DashStyle)cbBorderStyle.SelectedIndex;
			target.Border = checkBorder.Checked;
			target.PointLabels = checkPointLabels.Checked;
			target.MarkerSize = Convert.ToInt16(udMarkerSize.Value);
			// Gap width is stored inverted: a gap of 30 becomes a Volume of 70.
			target.Volume = (short)(100 - Convert.ToInt16(udGapWidth.Value));
			// The sign of CylSides encodes the bar shape: 0 square, 64 cylinder, -64 cone;
			// ChangeAttributes reads only the sign back.
			target.CylSides = (short)(radioSquare.Checked ? 0 : (radioCylinder.Checked ? 64 : -64));
			ChartType prevType = target.TypeMask;
			ChartType type = prevType;
			// Only the Lines bit is toggled, the other TypeMask bits are kept, and TypeMask is
			// written only when it changes.
			if(checkColorLine.Checked)
			{
				type |= ChartType.Lines;
			}
			else
			{
				type &= ~ChartType.Lines;
			}
			if(type != prevType)
			{
				target.TypeMask = type;
			}
			// For a single series, each attribute code from 0 to (number of codes - 1) is compared
			// with fresh all-series attributes; a series override is cleared when the all-series
			// side has no value or an equal one.
			if(seriesIndex != -1)
			{
				AttributeCode a;
				AttributeCode s_AllAttributesMask = (AttributeCode)(Enum.GetValues(typeof(AttributeCode)).Length - 1);
				UiSeriesAttributes ar = new UiSeriesAttributes(chart.Attributes);
				for(a = 0; a <= s_AllAttributesMask; a++)
				{
					object o1 = ar.OverRideValue(a);
					object o2 = target.OverRideValue(a);
					if(o2 != null)
					{
						if(o1 == null || o1.Equals(o2))
						{
							target.SetAttribute(a, null);
						}
					}
				}
				chart.ClearMultiFlagWhenUnused(AttributeCode.TypeMask);
			}
			// Tells the chart its properties changed once every value has been written.
			chart.SetPropChanged(SetPropFlag.kcj);

		}

		private void ChangeAttributes()
		{
			if(seriesIndex >= 0)
			{
				lbSeries.Text = seriesAttributes.ToString();
			}
			else
			{
				lbSeries.Text = chart.ResourceString("AllSeries");
			}

			currentScheme = seriesAttributes.Scheme;
			currentColor = seriesAttributes.Color;
			// An empty fill colour is shown and kept as black.
			if(currentColor == Color.Empty)
			{
				currentColor = Color.Black;
			}
			currentAlternateColor = seriesAttributes.AlternateColor;
			currentBorderEffect = seriesAttributes.BorderEffect;
			currentBorderColor = seriesAttributes.BorderColor;
			currentGallery = seriesAttributes.Gallery;

			cbBorderWeight.SelectedIndex = seriesAttributes.LineWidth - 1;
			cbScheme.SelectedIndex = (int)currentScheme;
			cbPattern.SelectedIndex = (int)seriesAttributes.Pattern;
			cbBorderEffect.SelectedIndex = (int)currentBorderEffect;
			cbBorderStyle.SelectedIndex = (int)seriesAttributes.LineStyle;
			int idPos;
			// Built-in galleries up to TStock map straight onto menu positions, e.g. gallery 1
			// maps to Cmm and gallery 3 to Cmm + 2; other galleries are looked up by command ID.
			if(currentGallery <= Gallery.TStock)
			{
				idPos = ((int)currentGallery - 1) + (int)StyleMenuCommand.Cmm;
			}
			else
			{
				ICommandBar commands = chart.commandSet;
				idPos = commands.GetCommandPosFromID((int)currentGallery);
			}
			// cbGallery items are menu positions; a position that is not listed gives an index of
			// -1 and no selection.
			cbGallery.SelectedIndex = cbGallery.Items.IndexOf(idPos);
			checkBorder.Checked = seriesAttributes.Border;
			checkPointLabels.Checked = seriesAttributes.PointLabels;

			cbMarkerShape.SelectedIndex = (int)seriesAttributes.MarkerShape;
			udMarkerSize.Value = seriesAttributes.MarkerSize;
			checkColorLine.Checked = (seriesAttributes.TypeMask & ChartType.Lines) != 0;

			// Inverse of the Volume mapping in Apply: a Volume of 70 shows a gap of 30.
			udGapWidth.Value = 100 - seriesAttributes.Volume;
			int sideCount = seriesAttributes.CylSides;
			if(sideCount == 0)
			{
				radioSquare.Checked = true;
			}
			else if(sideCount < 0)
			{
				radioCone.Checked = true; // cone
			}
			else
			{
				radioCylinder.Checked = true; // cylinder
			}

			// The gallery combo follows the chart's Gallery style for all series and its Series
			// style for a single series.
			cbGallery.Enabled = chart.GetStyle(seriesIndex == -1 ? ChartStyle.Gallery : ChartStyle.Series);

			CheckAttributesChange0();
			CheckAttributesChange1();
			CheckAttributesChange2();
		}

		/// <summary>
		/// Reads the gallery's properties from the built-in type or from the extension list.
		/// Markers are shown for galleries with CoordInY; the bar group only when markers are
		/// hidden and cylinder series are supported. fastMode is recomputed here and used by
		/// CheckAttributesChange1.
		/// </summary>
		private void CheckAttributesChange0()
		{
			IGalleryType g;
			IGalleryTypeEx g2;
			int id1;
			if(currentGallery <= Gallery.TStock)
			{
				chart.Attributes.CreateGalleryType(currentGallery, out g, out g2);
				id1 = (int)currentGallery;
			}
			else
			{
				g = chart.extensionList.GetGallery((int)currentGallery, out id1);
			}
			GalleryProp gProp = g.GetProperties(id1);
			bool bMarkerVisible = (gProp & GalleryProp.CoordInY) != 0;
			bool bGapWidthVisible = (gProp & GalleryProp.SupportsCylinderSeries) != 0;
			groupMarker.Visible = bMarkerVisible;
			groupBar.Visible = bMarkerVisible ? false : bGapWidthVisible; 
			fastMode = (gProp & GalleryProp.SupportsFastMode) != 0;
		}

		/// <summary>
		/// Fill controls stay disabled on the all-series page and for fast-mode galleries;
		/// otherwise the pattern goes with hatch or image fill, the fill colour with any scheme but
		/// hatch, and the alternate colour with image or gradient fill.
		/// </summary>
		private void CheckAttributesChange1()
		{
			cbPattern.Enabled = seriesIndex >= 0 && (currentScheme == Scheme.HatchPatterned || currentScheme == Scheme.ImageFill) && !fastMode;
			cbFillColor.Enabled = seriesIndex >= 0 && currentScheme != Scheme.HatchPatterned && !fastMode;
			cbAlternateColor.Enabled = seriesIndex >= 0 && (currentScheme == Scheme.ImageFill || currentScheme == Scheme.GradFill) && !fastMode;
		}

		/// <summary>
		/// Border controls follow the border check box; the border colour is usable only without a
		/// border effect, because an effect derives its colour from the fill colour.
		/// </summary>
		private void CheckAttributesChange2()
		{
			bool wValue = checkBorder.Checked;
			cbBorderEffect.Enabled = wValue;
			cbBorderColor.Enabled = wValue && currentBorderEffect == BorderEffect.None;
			cbBorderWeight.Enabled = wValue;
			cbBorderStyle.Enabled = wValue;
		}

		/// <summary>
		/// Bit 1 of the state is Selected: selected items get the translucent highlight brush,
		/// disabled combos the control colour.
		/// </summary>
		private void PaintItem(object sender, DrawItemEventArgs e)
		{
			e.Graphics.FillRectangle(((Control)sender).Enabled ? (((int)e.State & 1) != 0 ? selectionBrush : SystemBrushes.Window) : SystemBrushes.Control, e.Bounds);
		}

		private void PaintItemString(object sender, DrawItemEventArgs e)
		{
			PaintItem(sender, e);
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			// Item text is the enum name translated through the chart's resource strings.
			e.Graphics.DrawString(chart.ResourceString(cbBorderEffect.Items[e.Index].ToString()), e.Font, SystemBrushes.WindowText, e.Bounds, sf);
		}

		private void PaintItemHatch(object sender, DrawItemEventArgs e)
		{
			PaintItem(sender, e);
			// An index below zero draws only the background.
			if(e.Index >= 0)
			{
				HatchStyle hs = (HatchStyle)(e.Index % 53);
				Brush brush = new HatchBrush(hs,
					currentScheme == Scheme.HatchPatterned ? Color.Black : currentColor,
					currentScheme == Scheme.HatchPatterned ? Color.White : currentAlternateColor);
				Rectangle rect = e.Bounds;
				rect.Inflate(-3, -3);
				e.Graphics.FillRectangle(brush, rect);
				e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, rect);
				brush.Dispose();
			}
		}

		/// <summary>
		/// With a border effect the pen colour is derived from the fill colour, black if it is
		/// empty; without one the chosen border colour is used as it is.
		/// </summary>
		private Pen CreatePen(int width, DashStyle dash)
		{
			Color borderColor = currentColor;
			if(borderColor == Color.Empty)
			{
				borderColor = Color.Black;
			}
			if(currentBorderEffect != BorderEffect.None)
			{
				borderColor = GraphicsUtil.GetBorderColor(currentBorderEffect, borderColor);
			}
			else
			{
				borderColor = currentBorderColor;
			}
			Pen pen = new Pen(borderColor, (float)width);
			pen.DashStyle = dash;
			return pen;
		}

		private void PaintItemDash(object sender, DrawItemEventArgs e)
		{
			PaintItem(sender, e);
			Pen pen = CreatePen(2, (DashStyle)e.Index);
			int y = (e.Bounds.Y + e.Bounds.Bottom) / 2;
			e.Graphics.DrawLine(pen, e.Bounds.X + 2, y, e.Bounds.Right - 2, y);
			pen.Dispose();
		}

		private void PaintItemBorder(object sender, DrawItemEventArgs e)
		{
			PaintItem(sender, e);
			// Item index i draws a line of width i + 1, matching the 1 to 5 weight list.
			Pen pen = CreatePen(e.Index + 1, DashStyle.Solid);
			int y = (e.Bounds.Y + e.Bounds.Bottom) / 2;
			e.Graphics.DrawLine(pen, e.Bounds.X + 2, y, e.Bounds.Right - 2, y);
			pen.Dispose();
		}

		private void PaintItemMarker(object sender, DrawItemEventArgs e)
		{
			PaintItem(sender, e);

			Brush brush = new SolidBrush(currentColor);
			Pen pen = CreatePen(1, DashStyle.Solid);
			PaintMarkPainter.DrawMarkerShape(new GraphicsEx(e.Graphics), e.Bounds.X + e.Bounds.Width / 2,
				e.Bounds.Y + e.Bounds.Height / 2, e.Bounds.Height / 2 - 2, (MarkerShape)e.Index, brush, pen, pen, false, null, null);
			pen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Inverse of the mapping in ChangeAttributes: a position of Cmm + 2 gives gallery 3;
		/// positions outside Cmm to TWall resolve through the command's ID. Border rules do not
		/// depend on the gallery, so CheckAttributesChange2 is not rerun.
		/// </summary>
		private void OnGalleryChanged(object sender, EventArgs e)
		{
			int gallery = (int)cbGallery.SelectedItem;
			if(gallery >= (int)StyleMenuCommand.Cmm && gallery <= (int)StyleMenuCommand.TWall)
			{
				currentGallery = (Gallery)(gallery - (int)StyleMenuCommand.Cmm + 1);
			}
			else
			{
				ICommandBar commands = chart.commandSet;
				currentGallery = (Gallery)commands.GetCommandFromPos(gallery).ID;
			}
			CheckAttributesChange0();
			CheckAttributesChange1();
		}

		private void OnSchemeChanged(object sender, EventArgs e)
		{
			currentScheme = (Scheme)cbScheme.SelectedIndex;
			CheckAttributesChange1();
		}

		/// <summary>
		/// The border previews depend on the effect through CreatePen, so they are repainted.
		/// </summary>
		private void OnBorderEffectChanged(object sender, EventArgs e)
		{
			currentBorderEffect = (BorderEffect)cbBorderEffect.SelectedIndex;
			cbMarkerShape.Invalidate();
			cbBorderWeight.Invalidate();
			cbBorderStyle.Invalidate();
			CheckAttributesChange2();
		}

		private void OnFillColorChanged(object sender, EventArgs e)
		{
			// A negative SelectedId means a custom colour whose ARGB value is in ParamId;
			// otherwise it indexes the chart's colour palette.
			int index = cbFillColor.SelectedId;
			currentColor = (index < 0 ? Color.FromArgb(cbFillColor.ParamId) : chart.ColorManager.Colors[index]);
			// Every preview that uses the fill colour is repainted: hatches, markers and the
			// border lines through CreatePen.
			cbPattern.Invalidate();
			cbMarkerShape.Invalidate();
			cbBorderWeight.Invalidate();
			cbBorderStyle.Invalidate();
		}

		private void OnAlternateColorChanged(object sender, EventArgs e)
		{
			int index2 = cbAlternateColor.SelectedId;
			currentAlternateColor = (index2 < 0 ? Color.FromArgb(cbAlternateColor.ParamId) : chart.ColorManager.Colors[index2]);
			cbPattern.Invalidate();
		}

		private void OnBorderColorChanged(object sender, EventArgs e)
		{
			int index1 = cbBorderColor.SelectedId;
			currentBorderColor = (index1 < 0 ? Color.FromArgb(cbBorderColor.ParamId) : chart.ColorManager.Colors[index1]);
			cbMarkerShape.Invalidate();
			cbBorderWeight.Invalidate();
			cbBorderStyle.Invalidate();
		}

		private void OnBorderCheckedChanged(object sender, EventArgs e)
		{
			CheckAttributesChange2();
		}
	}
}
