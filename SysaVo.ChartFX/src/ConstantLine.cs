using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// A constant line being displayed on the chart.
	/// </summary>
	[TypeConverter("SysaVo.ChartFX.Designer.InstanceDescriptorConverter,ChartFX.Designer")]
	[DefaultProperty("Value")]
	public sealed class ConstantLine : Line, IRequiresDisplayInfo, IPersistable, IUIObject, IPositionable, IDisposable
	{
		private Axis m_axis = null;
		private int m_nAxis = 0;
		private double m_dValue = 0;
		private ConstantFlag m_flags = 0;
		private string m_strText = String.Empty;
		private Color m_clr = Color.Empty;
		private Font m_font = null;
		private string m_strURL = null;
		private StringAlignment m_align = 0;
		private StringAlignment m_lalign = 0;
		private int m_nYPos = 0;
		private bool m_bLB = false;
		private ScaleInfo m_siScale = null;

		/// <summary>
		/// Initializes a new instance of a ConstantLine.
		/// </summary>
		public ConstantLine()
		{
			m_dValue = 0;
			m_flags = 0;
			m_strText = string.Empty;
			m_bLB = false;
			// The colour slot is set here and again when display info arrives, so both detached
			// and attached lines resolve through the constant-line slot.
			colorSlot = ElementColor.ConstantLine;
		}
		void IDisposable.Dispose()
		{
			// Only a font the user assigned is disposed; the chart's shared font and default fonts
			// are never stored in m_font.
			if (m_font != null)
			{
				m_font.Dispose();
				m_font = null;
			}
		}

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo b)
		{
			// Assumes the display info is a ScaleInfo; any other IDisplayInfo throws an
			// InvalidCastException here.
			m_siScale = (ScaleInfo)b;
			// The axis is resolved by the stored index, so a loaded or default axis number must
			// already be valid in the chart's available axes.
			m_axis = m_siScale.OwnerChart.Axis[m_nAxis];
			SetDisplayInfo(b);
			colorSlot = ElementColor.ConstantLine;
		}

		void IPersistable.Serialize(bool b, IPersistBase d)
		{
			// The URL and position are not persisted; only the fields listed here survive a save
			// and load.
			d.Serialize("Axis", ref m_nAxis, 0);
			d.Serialize("Value", ref m_dValue, (double)0);
			m_flags = (ConstantFlag) d.Serialize("Flags", (Enum) m_flags, (Enum)(ConstantFlag)0);
			d.Serialize("Text", ref m_strText, string.Empty);
			m_font = (Font)d.SerializeAsFont("Font", m_font, 0);
			d.Serialize("TextColor", ref m_clr, Color.Empty);
			m_align = (StringAlignment)d.Serialize("Alignment", (Enum)m_align, (Enum)StringAlignment.Near);
			m_lalign = (StringAlignment)d.Serialize("LineAlignment", (Enum)m_lalign, (Enum)StringAlignment.Near);
			d.Serialize("Postback", ref m_bLB, false);
			// Base line properties are persisted after the constant-line fields, so the stored
			// order must stay the same for loading to match saving.
			Serialize(b, d);
		}

		string IUIObject.GetString(UIString us)
		{
			switch (us)
			{
			case UIString.ToolTip:
				return m_strText;
			case UIString.URL:
				return m_strURL;
			}
			return null;
		}

		Color IUIObject.GetColor(UIColor uc)
		{
			switch (uc)
			{
			case UIColor.Fill:
				return this.Color;
			case UIColor.Border:
				return this.TextColor;
			}
			return Color.Empty;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e)
		{
			switch ((CommandID)e.nID)
			{
			case CommandID.EditFont:
				Font = GraphicsUtil.ShowFontDialog(this.Font);
				return;
			case CommandID.FillColor:
				// The menu's colour table is indexed by the secondary command id.
				Color = m_siScale.OwnerChart.ColorManager.Colors[e.nID2];
				return;
			case CommandID.BorderColor:
				TextColor = m_siScale.OwnerChart.ColorManager.Colors[e.nID2];
				return;
			}
		}

		int IUIObject.GetCommandMenu(object sender, int a, int b)
		{
			return 42;
		}

		HitType IUIObject.HitType
		{
			get
			{
				return HitType.ConstantLine;
			}
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}
		int IPositionable.Position
		{
			set
			{
				m_nYPos = value;
			}
		}
		/// <summary>
		/// Called once for normal painting and once for threshold painting; the flags decide which
		/// pass draws the line, so it is never drawn twice.
		/// </summary>
		internal void Draw(PaintMarkPainter caiChartArea, IGraphicsEx gr, bool bPaintingThresh)
		{
			// A line flagged with YAxis0 is never drawn by this method.
			if ( (m_flags & ConstantFlag.YAxis0) != 0 )
				return;

			gr.CurrentObject = this;

			int nX, nY;
			bool bSideways = m_axis.IsHorizontal();
			// Test for all the options to show the constant
			nY = -1;
			// Draw the line first
			if ((!bPaintingThresh && (m_flags & ConstantFlag.OutsideLimits) == 0) ||
				(bPaintingThresh &&
				((m_flags & ConstantFlag.OutsideLimits) != 0 || caiChartArea.IsType(ChartType.ThresholdLine))) )
			{
				// Returns the screen coordinate of the line, or -1 when nothing was placed; text
				// is skipped on -1.
				nY = caiChartArea.DrawLimitLine(bPaintingThresh, m_dValue, m_axis, bSideways, this, ElementColor.ConstantLine, (m_flags & ConstantFlag.HideLine) == 0);
			}
			if( !caiChartArea.m_b3DViewVal && (m_flags & ConstantFlag.HideText) == 0 && nY != -1 )
			{
				StringAlignment sa;
				Rectangle rc;
				Font font = this.Font;
				// 900 is a rotation in tenths of a degree, that is 90 degrees, for a horizontal
				// axis.
				int nSideways = bSideways ? 900 : 0;
				Color txtClr;
				if( caiChartArea.IsTypeEx(ChartTypeEx.Printer) )
					txtClr = Color.Black;
				else
				{
					// With NoBorder the text uses the raw line colour instead of the resolved text
					// colour.
					txtClr = (m_flags & ConstantFlag.NoBorder) != 0 ?
						this.lineInfo.m_clr : this.TextColor;
				}
				sa = m_align;
				// Outside text takes the rectangle on the opposite side of the plot and flips the
				// alignment so the text hugs the plot edge; centred text stays inside.
				if( (m_flags & ConstantFlag.LimitsOutsideText) != 0
					&& m_align != StringAlignment.Center )
				{
					Rectangle[] rcs = m_siScale.GetChartRects();
					if( m_align == StringAlignment.Near )
					{
						sa = StringAlignment.Far;
						rc = bSideways ? rcs[3] : rcs[0];
					}
					else
					{
						sa = StringAlignment.Near;
						rc = bSideways ? rcs[1] : rcs[2];
					}
				}
				else
					rc = m_siScale.m_rcChart;
				DrawText drText = new DrawText(txtClr, sa, m_lalign, DT.SingleLine, nSideways, nSideways, true);
				Size szTextCalc = gr.MeasureString(m_strText, font).ToSize();
				// A 2-pixel margin converted to printer units so the padding is the same on screen
				// and paper.
				nX = m_siScale.ScreenToPrinterX(2);
				if( bSideways )
				{
					// The band is centred on the line: it starts one text height before the line
					// and spans two, e.g. line at 100 with height 12 gives 88 to 112.
					rc.X = nY - szTextCalc.Height;
					rc.Width = szTextCalc.Height*2;
					rc.Inflate(0, -nX);
				}
				else
				{
					rc.Y = nY - szTextCalc.Height;
					rc.Height = szTextCalc.Height*2;
					rc.Inflate(-nX, 0);
				}
				// During hit detection the text area is filled instead of drawn, so a click on the
				// label registers as this object.
				if( caiChartArea.m_bDetecting )
				{
					// Rotated text occupies swapped width and height.
					if( bSideways )
						GraphicsUtil.SwapSize(ref szTextCalc);

					Rectangle rcText = GraphicsUtil.AlignRectangle(ref rc, ref szTextCalc, (bSideways ? m_lalign :m_align), (bSideways ? m_align :m_lalign), bSideways, false);
					gr.FillRectangle( caiChartArea.m_brushFill, rcText );
				}
				else
				{
					// fill in rotated text position along the axis
					if( bSideways )
						GraphicsUtil.RotateRectangle(ref rc);
					drText.DrawString(gr, font, m_strText, ref rc);
				}
				// The DrawText object is disposed in both branches, so it must not be kept beyond
				// this block.
				drText.Dispose();
			}

			gr.CurrentObject = null;
		}

		private void OnPropChange()
		{
			// Changes made before the line is attached to a chart are only stored.
			if (m_siScale != null)
				m_siScale.ApplyProperties(SetPropFlag.SFXFLAG_CONSTANTLINE);
		}

		/// <summary>
		/// Gets or sets the axis of the constant line.
		/// </summary>
		/// <value>
		/// <para>
		/// If the chosen axis does not exist in the chart, the line keeps drawing against its current axis.
		/// </para>
		/// </value>
		[DefaultValue(AxisItem.Y)]
		public AxisItem Axis
		{
			set
			{
				m_nAxis = (int)value;
				if (m_siScale != null)
				{
					// An axis missing from the chart leaves m_axis unchanged, yet the index is
					// still stored and is used on the next attach.
					Axis ax = m_siScale.OwnerChart.Axis.GetAxis((int)value);
					if (ax != null)
					{
						m_axis = ax;
						OnPropChange();
					}
				}
			}
			get
			{
				return (AxisItem)m_nAxis;
			}
		}

		/// <summary>
		/// Gets or sets the value of the constant line.
		/// </summary>
		[DefaultValue(0d)]
		public double Value
		{
			set {m_dValue = value;  OnPropChange();}
			get {return m_dValue;}
		}

		/// <summary>
		/// Gets or sets the flags affecting the constant display.
		/// </summary>
		[Editor("SysaVo.ChartFX.Designer.ExternalEditor,ChartFX.Designer", typeof(UITypeEditor))]
		[DefaultValue((ConstantFlag)0)]
		public ConstantFlag Flags {
			set {m_flags = value;  OnPropChange();}
			get {return m_flags;}
		}

		/// <summary>
		/// Gets or sets the color of the text associated with the constant line.
		/// </summary>
		public Color TextColor {
			set {m_clr = value;  OnPropChange();}
			get
			{
				if (m_siScale != null)
					return m_siScale.GetElementColor(ElementColor.ConstantText, m_clr);
				return m_clr;
			}
		}

		/// <summary>
		/// Gets or sets the text associated with the constant line.
		/// </summary>
		[DefaultValue("")]
		public string Text {
			set {m_strText = value;  OnPropChange();}
			get {return m_strText;}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text.
		/// </summary>
		[DefaultValue(StringAlignment.Near)]
		public StringAlignment Alignment {
			set {m_align = value;  OnPropChange();}
			get {return m_align;}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the text.
		/// </summary>
		[DefaultValue(StringAlignment.Near)]
		public StringAlignment LineAlignment {
			set {m_lalign = value;  OnPropChange();}
			get {return m_lalign;}
		}

		/// <summary>
		/// Gets or sets the font of the text associated with the constant line.
		/// </summary>
		public Font Font {
			set {m_font = value;  OnPropChange();}
			get {return ResolvedFont;}
		}

		internal Font ResolvedFont {
			get {
				if (m_font != null)
					return m_font;
				// With no chart attached a new default font is created on each read; the caller
				// cannot tell whether it owns it.
				return m_siScale == null ? GraphicsUtil.CreateDefaultFont() : m_siScale.OwnerChart.Font;
			}
		}
	
		/// <summary>
		/// Gets or sets whether to show the text associated with the constant line.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ShowText {
			set {
				if (value)
					m_flags &= ~ConstantFlag.HideText;
				else
					m_flags |= ConstantFlag.HideText;
				OnPropChange();
			}
			get { 
				return (m_flags & ConstantFlag.HideText) == 0;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the constant line and its text or only the text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ShowLine {
			set {
				if (value)
					m_flags &= ~ConstantFlag.HideLine;
				else
					m_flags |= ConstantFlag.HideLine;
				OnPropChange();
			}
			get {
				return (m_flags & ConstantFlag.HideLine) == 0;
			}
		}

		/// <summary>
		/// Gets or sets whether the text associated with the constant line is displayed outside of the plotting area limits.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		public bool OutsideText {
			set {
				if( value )
					m_flags |= ConstantFlag.LimitsOutsideText;
				else
					m_flags &= ~ConstantFlag.LimitsOutsideText;
				OnPropChange();
			}
			get {
				return (m_flags & ConstantFlag.LimitsOutsideText) != 0;
			}
		}
		/// <summary>
		/// Gets or sets the URL for the constant line.
		/// </summary>
		/// <value>
		/// <para>
		/// Setting this property enables handling of chart objects.
		/// </para>
		/// </value>
		[System.ComponentModel.DefaultValue(null)]
		public string URL {
			set {
				// Setting a URL turns on object handling for the whole chart and does not turn it
				// off when cleared; no repaint is requested.
				if (m_siScale != null)
					m_siScale.OwnerChart.PendingRender |= RenderFlags.HandleObjects;
				m_strURL = value;
			}
			get {
				return m_strURL;
			}
		}

		/// <summary>
		/// Gets the string representation of the constant line.
		/// </summary>
		/// <returns>The string that represents the constant line.</returns>
		public override string ToString()
		{
			// An empty text falls back to "Constant <value>", e.g. "Constant 2.5".
			if (m_strText != string.Empty)
				return m_strText;
			return string.Format("Constant {0}", m_dValue);
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeFont()
		{
			return m_font != null;
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeTextColor()
		{
			return m_clr != Color.Empty;
		}
	}
}
