using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// Base class for all line objects.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Line : SysaVo.ChartFX.Base.IPersistable, SysaVo.ChartFX.Base.IRequiresDisplayInfo
	{
		/// <summary>
		/// The display info object that's responsible for scaling operations.
		/// </summary>
		protected IDisplayInfo m_displayInfo = null;
		internal ElementColor colorSlot;
		internal LineInfo lineInfo = new LineInfo();

		/// <summary>
		/// Initializes a new instance of a Line.
		/// </summary>
		public Line()
		{
			// Width starts at 1 to match the Width property's DefaultValue(1), so a fresh line is
			// visible and not serialized as changed.
			lineInfo.m_nWidth = 1;
		}
		/// <summary>
		/// Initializes a new instance of a Line.
		/// </summary>
		/// <param name="displayInfo">Some display information object.</param>
		/// <param name="clr">Default color.</param>
		public Line(IDisplayInfo displayInfo, ElementColor clr)
		{
			m_displayInfo = displayInfo;
			colorSlot = clr;
			lineInfo.m_nWidth = 1;
		}

		/// <summary>
		/// Sets the display info.
		/// </summary>
		/// <param name="displayInfo">The new display info to set.</param>
		protected void SetDisplayInfo(IDisplayInfo displayInfo)
		{
			m_displayInfo = displayInfo;
		}

		/// <summary>
		/// Explicit interface form so collections can attach the display info without exposing a
		/// public setter; derived classes may re-implement it.
		/// </summary>
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo b)
		{
			m_displayInfo = b;
		}

		/// <summary>
		/// Gets or sets the line style.
		/// </summary>
		[EldevexDescription("Line.Style"), DefaultValue(DashStyle.Solid), NotifyParentProperty(true)]
		public DashStyle Style {
			// Every setter asks the display to repaint only when one is attached; a detached line
			// just stores the value.
			set {lineInfo.m_nStyle = value;  if (m_displayInfo != null) m_displayInfo.Repaint(); }
			get {return lineInfo.m_nStyle;}
		}

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		[NotifyParentProperty(true), EldevexDescription("Line.Color")]
		public Color Color {
			set {lineInfo.m_clr = value;  if (m_displayInfo != null) m_displayInfo.Repaint(); }
			// The stored colour is passed through the display so the chart can substitute a colour
			// for this slot; the raw value is returned only when detached.
			get
			{
				if (m_displayInfo != null)
					return m_displayInfo.GetElementColor(colorSlot, lineInfo.m_clr);
				return lineInfo.m_clr;
			}
		}

		/// <summary>
		/// Gets or sets the line width.
		/// </summary>
		[EldevexDescription("Line.Width"), DefaultValue(1), NotifyParentProperty(true)]
		public int Width {
			set {lineInfo.m_nWidth = value;  if (m_displayInfo != null) m_displayInfo.Repaint(); }
			get {return lineInfo.m_nWidth;}
		}

		/// <summary>
		/// Gets or sets the line cap style at the start of the line.
		/// </summary>
		[DefaultValue(LineCap.Flat), EldevexDescription("Line.StartCap"), NotifyParentProperty(true)]
		public LineCap StartCap {
			set {lineInfo.m_nStartCap = value;  if (m_displayInfo != null) m_displayInfo.Repaint(); }
			get {return lineInfo.m_nStartCap;}
		}

		/// <summary>
		/// Gets or sets the line cap style at the end of the line.
		/// </summary>
		[DefaultValue(LineCap.Flat), EldevexDescription("Line.EndCap"), NotifyParentProperty(true)]
		public LineCap EndCap { 
			set {lineInfo.m_nEndCap = value;  if (m_displayInfo != null) m_displayInfo.Repaint(); }
			get {return lineInfo.m_nEndCap;}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool ShouldSerializeColor() {
			// Color.Empty means "use the chart's colour", so only an explicit colour is written
			// out.
			return lineInfo.m_clr != Color.Empty;
		}

		/// <include file='CommonDocs.xml' path='Persistence/Members[@name="Serialize"]/*'/>
		protected void Serialize(bool bSaving, IPersistBase pers)
		{
			lineInfo.Serialize(bSaving, pers);
		}

		void SysaVo.ChartFX.Base.IPersistable.Serialize(bool b, IPersistBase d)
		{
			Serialize(b,d) ;
		}

		/// <summary>
		/// Creates a pen with the Line properties.
		/// </summary>
		/// <returns>A valid GDI+ Pen object.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public Pen CreatePen(Color clr)
		{
			// An empty argument falls back to the resolved Color property rather than the raw
			// stored colour. The caller owns the returned Pen and must dispose it.
			Pen pen = new Pen(clr == Color.Empty ? Color : clr, lineInfo.m_nWidth);
			pen.DashStyle = lineInfo.m_nStyle;
			pen.StartCap = lineInfo.m_nStartCap;
			pen.EndCap = lineInfo.m_nEndCap;
			return pen;
		}

		/// <summary>
		/// Creates a copy of a line object.
		/// </summary>
		/// <returns>A copy of the current line object.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public Line Clone()
		{
			// LineInfo is a struct, so the copy gets its own style, width and caps; only the
			// display info is shared.
			return (Line)MemberwiseClone();
		}
	}
}
