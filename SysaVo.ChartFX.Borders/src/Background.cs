/*
 * Provides two frame background adornments: GradientBackground fills the frame with a linear,
 * angled or radial GDI+ gradient, and DefaultBackground draws nothing. GradientBackground keeps
 * its colors in a ColorCollection whose first and last entries serve as start and end colors,
 * falling back to the host's ambient Background and ShadowFrame colors when unset. The host
 * reaches that collection only through the IAdornment.Host setter. RecalcLayout records the frame
 * rectangle that Draw later uses to size linear brushes, and Serialize writes or reads type,
 * angle, colors, positions and factors by name through the same calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.Borders
{
	///////////////////////////////////////////////////////////////////////////
	// GradientBackground
	//
	[TypeConverter(typeof(SysaVo.ChartFX.Borders.Design.InstanceDescriptorConverter))]	
	public class GradientBackground : IAdornment, IDisposable, IPersistable, IBackAdornment
	{		
		//-----------------------------------------------------------------------
		public class ColorCollection : CollectionBase 
		{			
			/// <summary>
			/// Assigned by GradientBackground's IAdornment.Host setter; read only by StartColor and
			/// EndColor to find ambient fallback colors.
			/// </summary>
			internal IAdornmentHost host;
			/// <summary>
			/// Reading past the end yields Color.Empty instead of throwing, and writing past the
			/// end pads with Empty. Example: on an empty collection, setting index 2 adds Empty at
			/// 0 and 1, then stores at 2, leaving Count at 3.
			/// </summary>
			public Color this[int index]
			{
				get 
				{
					if (index < InnerList.Count)
						return (Color) InnerList[index];
					return System.Drawing.Color.Empty;
				}
				set 
				{
					for (int i = InnerList.Count; i <= index; i++) 
						InnerList.Add(System.Drawing.Color.Empty);
					InnerList[index] = value;
				}
			}
			//
			internal Color StartColor 
			{
				get 
				{ 
					// Any first entry wins, even a stored Color.Empty; the ambient fallback is
					// used only when the list is empty, and Empty is returned when there is no
					// host or ambient.
					if (InnerList.Count > 0)
						return (Color) InnerList[0];
					if (host != null) 
					{
						IFrameAmbient frameAmbient = host.FrameAmbient;
						if (frameAmbient != null)
							return frameAmbient.GetElementColor(ElementColor.Background, System.Drawing.Color.Empty);
					}
					return System.Drawing.Color.Empty;
				}
				set 
				{ 
					// Replaces entry 0, or creates it when the list is empty.
					if (InnerList.Count > 0)
						InnerList[0] = value;
					else
						InnerList.Add(value);
				} 
			}

			//
			internal Color EndColor 
			{
				get 
				{ 
					int count = InnerList.Count;
					// Needs at least two entries, because a lone entry already serves as the start
					// color; with one entry the end color comes from the ambient ShadowFrame
					// color.
					if (count > 1)
						return (Color) InnerList[count - 1];
					if (host != null) 
					{
						IFrameAmbient frameAmbient = host.FrameAmbient;
						if (frameAmbient != null)
							return frameAmbient.GetElementColor(ElementColor.ShadowFrame, System.Drawing.Color.Empty);
					}
					return System.Drawing.Color.Empty;
				}
				set 
				{ 
					int count = InnerList.Count;
					// With fewer than two entries the value is appended. Example: on an empty
					// list, EndColor = Red gives [Red], so Red becomes the start color and the end
					// still reads the fallback; on [Blue] it gives [Blue, Red].
					if (count > 1)
						InnerList[count - 1] = value;
					else
						InnerList.Add(value);
				} 
			}

			//
			internal int ColorCount 
			{
				get 
				{
					return InnerList.Count;
				}
			}
			//
			internal Color[] ColorArray 
			{
				get 
				{
					// Copies into a typed array, which Draw hands to ColorBlend.Colors.
					return (Color[]) InnerList.ToArray(typeof(Color));
				}
			}
		}

		//-----------------------------------------------------------------------
		public class FloatCollection : CollectionBase 
		{
			/// <summary>
			/// Same padding rules as the color indexer, with 0F as the filler and as the value read
			/// past the end.
			/// </summary>
			public float this[int index]
			{
				get 
				{
					if (index < InnerList.Count)
						return (float) InnerList[index];
					return 0F;
				}
				set 
				{
					for (int i = InnerList.Count; i <= index; i++) 
						InnerList.Add(0F);
					InnerList[index] = value;
				}
			}
			//
			internal int ItemCount 
			{
				get 
				{
					return InnerList.Count;
				}
			}
			//
			internal float[] Values 
			{
				get 
				{
					// Supplies the Positions and Factors arrays of the GDI+ Blend and ColorBlend
					// built in Draw.
					return (float[]) InnerList.ToArray(typeof(float));
				}
			}
		}

		//-----------------------------------------------------------------------
		public GradientBackground()	: this(GradientType.Horizontal)
		{}

		//-----------------------------------------------------------------------
		public GradientBackground(GradientType type)
		{
			// m_Position and m_Factor stay null until their properties are read or they are
			// deserialized; Draw treats null as no blend.
			m_Colors = new ColorCollection();
			m_Type = type;
			m_Angle = DefAngle;
		}

		//-----------------------------------------------------------------------		
		void IPersistable.Serialize(bool store, IPersistBase persist)
		{			
			// Each persist.Serialize call both stores and loads depending on the store flag, so
			// the returned or ref value is always written back.
			m_Type = (GradientType) persist.Serialize("Type", (Enum) m_Type, (Enum) GradientType.Horizontal);
			persist.Serialize("Angle", ref m_Angle, DefAngle);
			Color clr = System.Drawing.Color.Empty;
			if (store) 
			{
				int count = m_Colors.Count;
				// Colors are laid out as a ColorCount value followed by entries named Color0 to
				// ColorN-1.
				persist.Serialize("ColorCount", ref count, 0);
				for (int i = 0; i < count; i++) 
				{
					clr = m_Colors[i];
					persist.Serialize("Color" + i.ToString(), ref clr, System.Drawing.Color.Empty);
				}
			} 
			else 
			{
				int count = 0;
				// Clearing first lets the padding indexer rebuild the list to exactly the stored
				// count.
				m_Colors.Clear();				
				persist.Serialize("ColorCount", ref count, 0);
				for (int i = 0; i < count; i++) 
				{
					persist.Serialize("Color" + i.ToString(), ref clr, System.Drawing.Color.Empty);
					m_Colors[i] = clr;
				}
			}
			// Positions and factors are serialized as whole objects, and the result replaces the
			// field.
			m_Position = (FloatCollection) persist.Serialize("Position", m_Position, "FloatCollection", ObjFlags.Object | ObjFlags.Recursive);
			m_Factor = (FloatCollection) persist.Serialize("Factor", m_Factor, "FloatCollection", ObjFlags.Object | ObjFlags.Recursive);
		}			

		/////////////////////////////////////////////////////////////////////////
		// IAdornment implementation
		/////////////////////////////////////////////////////////////////////////

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx graphicsEx, 
			ref Rectangle boundsFrame, ref AdornmentInfo info, ref PaintInfo ptInfo)
		{
			
			Rectangle rect;
			// m_Rect is filled by RecalcLayout; before that it is empty and the incoming frame
			// rectangle is used.
			if (m_Rect.IsEmpty)
				rect = boundsFrame;
			else
				rect = m_Rect;
			// The shifted rectangle only sizes the linear brush; the fill below still targets the
			// unshifted boundsFrame.
			rect.Offset(-info.ptOffset.X, -info.ptOffset.Y);
			LinearGradientBrush brushL = null;
			PathGradientBrush brushP = null;
			Brush brush = null;
			Color clrFrom = m_Colors.StartColor;
			Color clrTo = m_Colors.EndColor;
			IAdornmentHost host = ptInfo.adornmentInfo.host;
			IFrameAmbient frameAmbient = (host != null) ? host.FrameAmbient : null;
			// Repeats the ambient fallback using the paint-time host, then falls back to White and
			// Black when no ambient is available.
			if (clrFrom == System.Drawing.Color.Empty)
				clrFrom = (frameAmbient != null) ? frameAmbient.GetElementColor(ElementColor.Background, clrFrom) : System.Drawing.Color.White;
			if (clrTo == System.Drawing.Color.Empty)
				clrTo = (frameAmbient != null) ? frameAmbient.GetElementColor(ElementColor.ShadowFrame, clrTo) : System.Drawing.Color.Black;
			// Every GradientType value between Horizontal and BackwardDiagonal takes this branch;
			// a value the switch does not match keeps the Horizontal mode.
			if (m_Type >= GradientType.Horizontal && m_Type <= GradientType.BackwardDiagonal) 
			{
				LinearGradientMode mode = LinearGradientMode.Horizontal;
				switch (m_Type) {
				case GradientType.Horizontal:
					mode = LinearGradientMode.Horizontal;
					break;
				case GradientType.Vertical:
					mode = LinearGradientMode.Vertical;
					break;
				case GradientType.ForwardDiagonal:
					mode = LinearGradientMode.ForwardDiagonal;
					break;
				case GradientType.BackwardDiagonal:
					mode = LinearGradientMode.BackwardDiagonal;
					break;
				}				
				brush = brushL = new LinearGradientBrush(rect, clrFrom,	clrTo, mode);
			} 
			else if (m_Type == GradientType.Angled) 
			{
				// The angle is in degrees, and the final true argument makes it scale with the
				// rectangle's aspect ratio.
				brush = brushL = new LinearGradientBrush(rect, clrFrom, clrTo, m_Angle, true);
			} 
			else if (m_Type == GradientType.Radial) 
			{
				// The ellipse is inscribed in boundsFrame, so m_Rect and the offset play no part
				// in radial gradients.
				GraphicsPath path = new GraphicsPath();
				path.AddEllipse(boundsFrame);
				brush = brushP = new PathGradientBrush(path);
				// Start color goes to the rim and end color to the center, but only when no Factor
				// collection exists, even an empty one.
				if (m_Factor == null) 
				{					
					brushP.SurroundColors = new Color[] { clrFrom };
					brushP.CenterColor = clrTo;
				}
				path.Dispose();
			}
			if (brush != null) 
			{
				// With factors present, a Blend is applied only when position and factor counts
				// match; without factors, a ColorBlend needs one position per color. Example:
				// colors [Red, Yellow, Green] with positions [0, 0.5, 1] give a three-stop
				// gradient.
				if (m_Position != null) 
				{
					int posCount = m_Position.ItemCount;
					if (m_Factor != null) 
					{
						// Reading the Factor property creates an empty collection, so from then on
						// this branch is taken and any non-empty Position list mismatches, meaning
						// neither blend is applied.
						if (posCount == m_Factor.ItemCount) 
						{
							Blend blend = new Blend(posCount);
							blend.Factors = m_Factor.Values;
							blend.Positions = m_Position.Values;
							if (brushL != null)
								brushL.Blend = blend;
							else
								brushP.Blend = blend;
						}
					} 
					else if (posCount == m_Colors.ColorCount) 
					{
						ColorBlend colBlend = new ColorBlend(posCount);
						colBlend.Colors = m_Colors.ColorArray;
						colBlend.Positions = m_Position.Values;
						if (brushL != null)
							brushL.InterpolationColors = colBlend;
						else
							brushP.InterpolationColors = colBlend;
					}
				}
				// The ellipse leaves the frame's corners unpainted, so they are first filled solid
				// with the start color.
				if (brushP != null) 
				{
					SolidBrush brushSol = new SolidBrush(m_Colors.StartColor);
					graphicsEx.FillRectangle(brushSol, boundsFrame);
					brushSol.Dispose();
				}
				graphicsEx.FillRectangle(brush, boundsFrame);
				brush.Dispose();
			}
			// Returns Lining whether or not a brush was created.
			return AdornmentFlags.Lining;
		}

		//-----------------------------------------------------------------------		
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle boundsOut, 
			ref Rectangle boundsFrame, int smallElemSize)
		{
			// Records the frame so the next Draw sizes linear brushes from it.
			m_Rect = boundsFrame;
		}

		//-----------------------------------------------------------------------
		void IAdornment.GetInternalOffset(IAdornment adornment, InternalBorder border, out int left, out int top)
		{
			left = top = 0;
		}

		//-----------------------------------------------------------------------
		AdornmentFlags IAdornment.Flags
		{
			get { return AdornmentFlags.None; }
		}
				
		//-----------------------------------------------------------------------
		IAdornmentHost IAdornment.Host 
		{
			get { return m_Host; }
			set 
			{ 
				m_Host = value;
				// Passes the host to the color collection so StartColor and EndColor can read
				// ambient colors.
				m_Colors.host = value;
			}
		}

		Color IAdornment.Color 
		{
			// The getter reads the start color, while the setter goes through EndColor and so
			// appends when fewer than two colors exist.
			get 
			{
				return m_Colors.StartColor;
			}
			set 
			{
				m_Colors.EndColor = value;
			}
		}

		/////////////////////////////////////////////////////////////////////////
		// accessors
		/////////////////////////////////////////////////////////////////////////

		/// <summary>Internal usage only - do not use.</summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string AssemblyName
		{
			// Fixed value; assignments are ignored.
			get { return "ChartFX.Borders"; }
			set {}
		}

		/// <summary>The initial color of the gradient.</summary>		
		[NotifyParentProperty(true)]
		[ChartFX.Design.EldevexDescription("GradientBackground.ColorFrom")]
		public Color ColorFrom
		{
			get { return m_Colors.StartColor; }
			set 
			{ 
				// Each public setter asks the host to redraw; edits made through the Color,
				// Position or Factor collections do not notify it.
				m_Colors.StartColor = value;
				if (m_Host != null)
					m_Host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>The final color of the gradient.</summary>		
		[NotifyParentProperty(true)]
		[ChartFX.Design.EldevexDescription("GradientBackground.ColorTo")]
		public Color ColorTo
		{
			get { return m_Colors.EndColor; }
			set 
			{ 
				m_Colors.EndColor = value; 
				if (m_Host != null)
					m_Host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>References the collection of colors for the gradient.</summary>		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ColorCollection Color
		{
			get { return m_Colors; }
		}

		/// <summary>References the collection of positions of the colors 
		/// in the gradient.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FloatCollection Position
		{
			get 
			{ 
				// Created lazily; once read, the field is non-null even if empty, which changes
				// the branch Draw takes.
				if (m_Position == null)				
					m_Position = new FloatCollection();
				return m_Position;
			}
		}

		/// <summary>References the collection of factors for the gradient.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FloatCollection Factor
		{
			get 
			{ 
				if (m_Factor == null)				
					m_Factor = new FloatCollection();
				return m_Factor;
			}
		}

		/// <summary>Gets and sets the direction in which the gradient goes. Does not apply for the Radial gradient.</summary>		
		[DefaultValue(DefAngle)]
		[ChartFX.Design.EldevexDescription("GradientBackground.Angle")]		
		[NotifyParentProperty(true)]
		public float Angle
		{ 
			get { return m_Angle; }
			set 
			{ 
				m_Angle = value; 
				if (m_Host != null)
					m_Host.OnAdornmentDirty(false, false);
			}
		}
		
		/// <summary>Gets and sets the type of the gradient.</summary>		
		[DefaultValue(GradientType.Horizontal)]
		[ChartFX.Design.EldevexDescription("GradientBackground.Type")]		
		[NotifyParentProperty(true)]
		public GradientType Type
		{ 
			get { return m_Type; }
			set 
			{ 
				m_Type = value;
				if (m_Host != null)
					m_Host.OnAdornmentDirty(false, false);
			}
		}
        
        //--------------------------------------------------------------------------
        /// <summary>Internal usage only - do not use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColorFrom() 
		{ 
			// True only for an explicit non-Empty first entry, so ambient fallback colors are
			// never serialized.
			int count = m_Colors.Count;
			if (count == 0)
				return false;
			return m_Colors[0] != System.Drawing.Color.Empty;
		}

        //--------------------------------------------------------------------------
        /// <summary>Internal usage only - do not use.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColorTo() 
		{ 
			int count = m_Colors.Count;
			if (count == 0)
				return false;
			// With a single entry this checks the same element as ShouldSerializeColorFrom.
			return m_Colors[count - 1] != System.Drawing.Color.Empty;
		}

		/// <summary>Internal usage only - do not use.</summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAssemblyName() 
		{ 
			// Keeps the fixed AssemblyName out of designer serialization.
			return false;
		}
		
		//--------------------------------------------------------------------------
		/// <summary>Internal usage only - do not use.</summary>
		void IDisposable.Dispose()
		{
		}

		/////////////////////////////////////////////////////////////////////////
		// members and constants
		/////////////////////////////////////////////////////////////////////////
				
		private ColorCollection	m_Colors;
		private FloatCollection	m_Position;
		private FloatCollection m_Factor;
		private Rectangle		m_Rect;
		private IAdornmentHost	m_Host;
		private GradientType	m_Type;
		private float			m_Angle;
		private const float		DefAngle = 45F;
	}

	///////////////////////////////////////////////////////////////////////
	// DefaultBackground
	//
	[TypeConverter(typeof(SysaVo.ChartFX.Borders.Design.InstanceDescriptorConverter))]	
	public class DefaultBackground : IAdornment, IDisposable, IPersistable, IBackAdornment
	{
		//-----------------------------------------------------------------------
		public DefaultBackground()
		{
		}

		//-----------------------------------------------------------------------		
		void IPersistable.Serialize(bool store, IPersistBase persist)
		{			
		}			

		/////////////////////////////////////////////////////////////////////////
		// IAdornment implementation
		/////////////////////////////////////////////////////////////////////////

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx graphicsEx, 
			ref Rectangle boundsFrame, ref AdornmentInfo info, ref PaintInfo ptInfo)
		{
			// Paints nothing and reports no flags, leaving the area to whatever the host draws.
			return AdornmentFlags.None;
		}

		//-----------------------------------------------------------------------		
		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle boundsOut, 
			ref Rectangle boundsFrame, int smallElemSize)
		{
		}

		//-----------------------------------------------------------------------
		void IAdornment.GetInternalOffset(IAdornment adornment, InternalBorder border, out int left, out int top)
		{
			left = top = 0;
		}

		//-----------------------------------------------------------------------
		AdornmentFlags IAdornment.Flags
		{
			get { return AdornmentFlags.None; }
		}
				
		//-----------------------------------------------------------------------
		IAdornmentHost IAdornment.Host 
		{
			get { return m_Host; }
			set 
			{ 
				m_Host = value;
			}
		}
		
		Color IAdornment.Color 
		{
			get 
			{
				// Always Empty; the setter discards the value.
				return Color.Empty;
			}
			set 
			{
			}
		}

		//-----------------------------------------------------------------------		
		void IDisposable.Dispose()
		{
		}

		/////////////////////////////////////////////////////////////////////////
		// members and constants
		/////////////////////////////////////////////////////////////////////////
				
		private IAdornmentHost	m_Host;
	}
}
