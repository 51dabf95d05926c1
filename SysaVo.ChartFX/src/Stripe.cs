using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// A collection of <see cref="SysaVo.ChartFX.Stripe">Stripes</see>.</br>
	/// </summary>
	public sealed class StripeCollection : CollectionBaseDisplay, IDisposable
	{
		#region Indexors
		/// <summary>
		/// Gets a reference to an item at the specified zero-based index.
		/// </summary>
		public new Stripe this[int n]
		{
			get
			{
				// EnsureItems runs before the List lookup, so an index can be read before the item
				// exists in List.
				EnsureItems(n);
				return (Stripe)List[n];
			}
		}
		#endregion
		#region Accessors
		/// <summary>
		/// Gets a new instance of the collection element.
		/// </summary>
		protected override IRequiresDisplayInfo NewItem()
		{
			return new Stripe();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Adds a range of items to the collection.  Adding items to the collection automatically renders the series in the <see cref="SysaVo.ChartFX.Chart" /> control.
		/// </summary>
		/// <param name="items">Stripes to add.</param>
		public void AddRange(Stripe[] items)
		{
			AddItems(items);
		}
		/// <summary>
		/// Appends a stripe to the collection. 
		/// </summary>
		/// <param name="stripe">The <see cref="SysaVo.ChartFX.Stripe" /> to add.</param>
		public void Add(Stripe stripe)
		{
			AddRange(new Stripe[] {stripe});
		}
		#endregion
		#region Implementation
		/// <summary>
		/// Stripes are drawn in collection order, so a later stripe paints over an earlier one
		/// where they overlap.
		/// </summary>
		internal void DrawStripes(PaintMarkPainter painter, IGraphicsEx g)
		{
			foreach (Stripe stripe in List)
				stripe.DrawStripe(painter, g);
		}
		/// <summary>
		/// Hit testing redraws each stripe in turn and checks the painter after each one. The first
		/// stripe that reports a hit is returned, so earlier stripes win over later ones, and null
		/// means no stripe was hit.
		/// </summary>
		internal IUIObject HitTestStripes(PaintMarkPainter painter, IGraphicsEx g)
		{
			foreach (Stripe stripe in List)
			{
				stripe.DrawStripe(painter, g);
				if (painter.DetectCheck())
					return stripe;
			}
			return null;
		}
		#endregion
		#region Misc.
		void System.IDisposable.Dispose()
		{
			// dispose of stripes in the collection
			foreach (IDisposable stripe in List)
				stripe.Dispose();
		}
		#endregion
	}

	/// <summary>
	/// A colored band drawn across the chart between two values of an axis.</br></br>
	/// TypicalUseCase: each axis holds a collection of stripes plotted against it.
	/// </summary>
	[TypeConverter("SysaVo.ChartFX.Designer.InstanceDescriptorConverter,ChartFX.Designer")]
	[DefaultProperty("From")]
	public sealed class Stripe : IPersistable, IRequiresDisplayInfo, IUIObject, IPositionable, IDisposable
	{
		#region Members
		internal Color			BaseColor		= Color.Empty;
		internal double			FromValue		= 0;
		internal double			ToValue			= 0;
		// internal
		internal AxisBase		AxisObject;
		/// <summary>
		/// Holds the index into OwnerChart.Axis until SetDisplayInfo or the Axis setter turns it
		/// into AxisObject.
		/// </summary>
		internal int			AxisIndex = 0;		// temp. for deserialization
		// private
		private string			m_sURL;
		private bool			m_bVisible		= true;	// internal only
		private int				m_nPosition		= 0;	// our position in the collection
		private bool			m_bPostback		= false;
		internal ScaleInfo		ChartScale;
		#endregion
		#region Construction
		/// <summary>
		/// Constructs a stripe
		/// </summary>
		public Stripe()
		{
			FromValue = ToValue = 0;
			m_bVisible = true;
			m_bPostback = false;
		}
		#endregion
		#region IRequiresDisplayInfo implementation
		/// <summary>
		/// AxisIndex must already be a valid index into OwnerChart.Axis here, because AxisObject
		/// is read straight from that collection.
		/// </summary>
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo pdi)
		{
			ChartScale = (ScaleInfo)pdi;
			AxisObject = ChartScale.OwnerChart.Axis[AxisIndex];
		}
		#endregion
		#region IDisposable Members

		void System.IDisposable.Dispose()
		{
		}

		#endregion
		#region IPersistable implementation
		/// <summary>
		/// Each field is written or read under its own key with the default shown, so a value equal
		/// to its default behaves as absent.
		/// </summary>
		void IPersistable.Serialize(bool fProps, IPersistBase p)
		{
			p.Serialize("Color", ref BaseColor, Color.Empty);
			p.Serialize("To", ref ToValue, 0);
			p.Serialize("From", ref FromValue, 0);
			p.Serialize("Postback", ref m_bPostback, false);
			p.Serialize("Axis", ref AxisIndex, 0);
		}
		#endregion
		#region IUIObject implementation
		int IPositionable.Position
		{
			set { m_nPosition = value; }
		}

		string IUIObject.GetString(UIString ustr)
		{
			switch (ustr)
			{
				case UIString.Name:
					return null;
				case UIString.URL:
					return m_sURL;
			}
			return null;
		}
		Color IUIObject.GetColor(UIColor uclr)
		{
			switch (uclr)
			{
				case UIColor.Element:
						return this.Color;
			}
			return Color.Empty;
		}
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e)
		{
			// Only the stripe color command is handled. Its nID2 picks the palette entry, and
			// other commands are ignored.
			CommandID cnt = (CommandID)e.nID;
			switch (cnt)
			{
				case CommandID.ContextStripeColor:
					Color = ChartScale.OwnerChart.ColorManager.Colors[e.nID2];
					break;
				default:
					break;
			}
		}
		int IUIObject.GetCommandMenu(object sender, int x, int y)
		{
			return 43;
		}

		HitType IUIObject.HitType
		{
			get
			{
				return (HitType.Stripes);
			}
		}
		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}
		#endregion
		#region Implementation
		internal void DrawStripe(PaintMarkPainter dpx, IGraphicsEx g)
		{
			Point3D[]  pt2d = new Point3D[4], 
				pt3d = new Point3D[4];

			// A hidden stripe returns before CurrentObject is set, so it can never be reported as
			// hit.
			if (!m_bVisible)
				return;

			g.CurrentObject = this;

			// Bezier3d charts always draw stripes in light gray, whatever Color holds.
			Brush  brush = new SolidBrush(dpx.IsTypeEx(ChartTypeEx.BlackAndWhite) ? Color.LightGray : Color);

			dpx.m_px3D.SelectColor(g, brush, dpx.IsTypeEx(ChartTypeEx.BlackAndWhite) ? Color.LightGray : Color, BorderEffect.None);

			// The floor projection is only drawn for bar charts. On a horizontal axis,
			// ChartScale.m_bFloor must also be set.
			bool bFloor = dpx.IsType(ChartType.Bar);
			if (AxisObject.IsHorizontal())
			{
				// The face spans the full plot height at wall depth. The floor quad lies along the
				// bottom edge and runs from depth 0 to m_zMax.
				pt2d[0].y = pt2d[1].y = ChartScale.m_rcChart.top;
				pt2d[2].y = pt2d[3].y = ChartScale.m_rcChart.bottom;
				pt2d[0].z = pt2d[1].z = pt2d[2].z = pt2d[3].z = ChartScale.m_zWall;

				pt3d[0].y = pt3d[1].y = pt3d[2].y = pt3d[3].y = ChartScale.m_rcChart.bottom;
				pt3d[0].z = pt3d[1].z = 0;
				pt3d[2].z = pt3d[3].z = ChartScale.m_zMax;

				// From is shifted one pixel right of its mapped position. Both ends are clamped to
				// the plot rectangle, so out-of-range values give a band cut off at the edge, and
				// a fully outside range gives a zero-width band.
				int nx = AxisObject.ValueToPixel(FromValue) + 1;
				int nx3d = AxisObject.ValueToPixel(ToValue);
				nx = GraphicsUtil.Clamp(nx, ChartScale.m_rcChart.left, ChartScale.m_rcChart.right);
				nx3d = GraphicsUtil.Clamp(nx3d, ChartScale.m_rcChart.left, ChartScale.m_rcChart.right);

				pt3d[0].x = pt3d[3].x = pt2d[0].x = pt2d[3].x = nx;
				pt3d[1].x = pt3d[2].x = pt2d[1].x = pt2d[2].x = nx3d;

				bFloor &= ChartScale.m_bFloor;
			
			}
			else
			{
				// The face spans the full plot width. The floor quad sits at m_xWall and runs from
				// depth m_zMax down to 0.
				pt2d[0].x = pt2d[3].x = ChartScale.m_rcChart.left;
				pt2d[1].x = pt2d[2].x = ChartScale.m_rcChart.right;
				pt2d[0].z = pt2d[1].z = pt2d[2].z = pt2d[3].z = ChartScale.m_zWall;

				pt3d[0].x = pt3d[1].x = pt3d[2].x = pt3d[3].x = ChartScale.m_xWall;
				pt3d[1].z = pt3d[2].z = 0;
				pt3d[0].z = pt3d[3].z = ChartScale.m_zMax;


				// From maps to the lower edge and sits one pixel above it. To maps to the upper
				// edge. Both are clamped to the plot's top and bottom.
				int ny = AxisObject.ValueToPixel(ToValue);
				int ny3d = AxisObject.ValueToPixel(FromValue) - 1;
				ny = GraphicsUtil.Clamp(ny, ChartScale.m_rcChart.top, ChartScale.m_rcChart.bottom);
				ny3d = GraphicsUtil.Clamp(ny3d, ChartScale.m_rcChart.top, ChartScale.m_rcChart.bottom);

				pt3d[0].y = pt3d[1].y = pt2d[0].y = pt2d[1].y = ny;
				pt3d[2].y = pt3d[3].y = pt2d[2].y = pt2d[3].y = ny3d;
			}

			// The brush is created per call and disposed after both planes are drawn.
			dpx.m_px3D.Plane(g, pt2d, 4, brush, null);
			if (bFloor)
				dpx.m_px3D.Plane(g, pt3d, 4, brush, null);
				
			brush.Dispose();
			g.CurrentObject = null;
		}
		/// <summary>
		/// This does nothing until the stripe is attached to a scale, so property changes made
		/// before attachment are only stored.
		/// </summary>
		private void __setpropflag()
		{
			if (ChartScale != null)
				ChartScale.ApplyProperties(SetPropFlag.Stripe);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Specifies minimum value bounding the vertical (y <see cref="SysaVo.ChartFX.Chart" /> axis) or horizontal (x axis) stripe</br>
		/// </summary>
		[DefaultValue(0d)]
		public double From
		{
			get
			{
				return FromValue;
			}
			set
			{
				FromValue = value;
				__setpropflag();
			}
		}
		/// <summary>
		/// Specifies upper value bounding the vertical (y <see cref="SysaVo.ChartFX.Chart" /> axis) or horizontal (x axis) stripe</br>
		/// </summary>
		[DefaultValue(0d)]
		public double To
		{
			get
			{
				return ToValue;
			}
			set
			{
				ToValue = value;
				__setpropflag();
			}
		}
		/// <summary>
		/// Color of a stripe using the <see cref="System.Drawing.Color" /> data type.</br></br>
		/// </summary>
		public Color Color
		{
			get
			{
				// Once the stripe is attached, the scale decides the final color from BaseColor.
				// Before that, BaseColor is returned as is.
				return ChartScale != null ? ChartScale.GetElementColor(ElementColor.StripeColor, BaseColor) : BaseColor;
			}
			set
			{
				BaseColor = value;
				__setpropflag();
			}
		}
		/// <summary>
		/// Specifies the <see cref="SysaVo.ChartFX.AxisItem" /> against which the stripe is plotted.
		/// </summary>
		[DefaultValue(AxisItem.Y)]
		public AxisItem Axis
		{
			get
			{
				return (AxisItem)AxisIndex;
			}
			set
			{
				// The index is stored even while the stripe is detached. Once attached, AxisObject
				// changes only when Extend returns an axis.
				AxisIndex = (int)value;
				if( ChartScale == null )
					return;
				Axis	axis = ChartScale.OwnerChart.Axis.GetAxis((int)value);
				if (axis != null)
				{
					AxisObject = axis;
					__setpropflag();
				}
			}
		}
		/// <summary>
		/// Gets or sets the URL associated with the stripe.
		/// </summary>
		[DefaultValue(null)]
		public string URL
		{
			get
			{
				return this.m_sURL;
			}
			set
			{
				// Setting a URL on an attached stripe marks the chart as needing HTML output. A
				// URL set while detached does not set this flag.
				if (ChartScale != null)
					ChartScale.OwnerChart.PendingRender |= RenderFlags.HtmlRequired;
				this.m_sURL = value;
			}
		}
		/// <summary>
		/// Makes the selected stripe visible or hides it.
		/// </summary>
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				m_bVisible = value;
				__setpropflag();
			}
		}
		#endregion
		#region Misc
		/// <summary>
		/// Implements a <see cref="System.Object.ToString" /> property.
		/// </summary>
		/// <returns>A <see cref="System.String" /> containing a brief description of this instantiation.</returns>
		public override string ToString()
		{
			return string.Format("From {0} To {1}", FromValue, ToValue);
		}
		/// <summary>
		/// Permits inspection of serialization issues at runtime.
		/// </summary>
		/// <returns>True if the stripe's color differs from the default and should be serialized, false if not.</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeColor() 
		{
			return BaseColor != Color.Empty;
		}
		#endregion
	}
}
