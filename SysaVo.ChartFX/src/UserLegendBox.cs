/*
 * Implements a user-defined legend whose entries are UserLegendBoxItem objects. Each item keeps
 * colors, border and marker settings, but its label text lives at its index in two LabelLists
 * owned by the legend. The same lists are handed to the item collection, which creates items on
 * demand when indexed. Painting runs in a fixed order: BeginPaintSession keeps the graphics,
 * SelectEntry picks the index, and DrawMarker draws that item. LoadLabels creates empty lists when
 * none exist and, when AutoContourLabels is set, rebuilds every item from the Y axis range as one
 * colored band per step.
 */
namespace SysaVo.ChartFX
{
	using System.ComponentModel;
	using System;
	using System.Drawing;
	using System.ComponentModel.Design;
	using SysaVo.ChartFX.Base;
	using SysaVo.ChartFX.Design;



	#region UserLegendBoxItem class
//=======================
	/// <summary>The UserLegendBoxItem class is the item of a <see cref="UserLegendBoxItemCollection"/> object.</summary>
	public sealed class UserLegendBoxItem : IPersistable
	{
		Color			_color;
		Line			_border;
		BorderEffect	_bordereffect;
		MarkerShape		_markershape;
		LabelList		_labels;
		LabelList		_labelskeys;
		/// <summary>
		/// Index of this item's text within the shared label lists.
		/// </summary>
		int				_nPos;

		/// <summary>
		/// A field rather than only a property, because Serialize passes it by ref.
		/// </summary>
		internal Image	picture;


		internal UserLegendBoxItem()
		{
			_markershape = MarkerShape.Square;
			_bordereffect = BorderEffect.Shadow;
			_border = new Line();
		}

		internal UserLegendBoxItem( int nPos, LabelList label, LabelList labelKey ) : this()
		{
			Attach( nPos, label, labelKey );
		}


		/// <summary>
		/// Rebinds the item to a position and to the lists; this is called again after loading.
		/// </summary>
		internal void Attach( int i, LabelList label, LabelList labelKeys )
		{
			_nPos = i;
			_labels = label;
			_labelskeys = labelKeys;
		}


#region IPersistable Members
		/// <summary>
		/// Label and KeyLabel are not written here; the legend serializes its lists separately.
		/// </summary>
		void IPersistable.Serialize( bool fWriting, IPersistBase pb )
		{
			pb.Serialize( "Color", ref _color, Color.Empty );
			// Files older than version 5 store only a border color, read into the Line's color.
			// Border and BorderEffect are handled only in newer files.
			if ( pb.FileVersion < 5 )
				pb.Serialize( "BorderColor", ref _border.lineInfo.m_clr, Color.Empty );
			else
			{
				_border = (Line)pb.Serialize( "Border", _border, "Line", ObjFlags.None );
				_bordereffect = (BorderEffect)pb.Serialize( "BorderEffect", _bordereffect, BorderEffect.Shadow );
			}
			_markershape = (MarkerShape)pb.Serialize( "MarkerShape", _markershape, MarkerShape.Square );

			pb.Serialize( "Picture", ref picture, ObjFlags.None );
		}
#endregion




		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.Color"]/*' />
		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.MarkerShape"]/*' />
		public MarkerShape MarkerShape
		{
			get { return _markershape; }
			set { _markershape = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.Border"]/*' />
		public Line Border
		{
			get { return _border; }
			set { _border = value; }
		}

//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.BorderColor"]/*' />
		[ Obsolete( "Use Border.Color instead" )]
		[ EditorBrowsable( EditorBrowsableState.Never )]
		public Color BorderColor
		{
			get { return _border.Color; }
			set { _border.Color = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.BorderEffect"]/*' />
		public BorderEffect BorderEffect
		{
			get { return _bordereffect; }
			set { _bordereffect = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.Label"]/*' />
		public string Label
		{
			// Reads and writes the shared list at _nPos, so Attach must have supplied a list
			// first.
			get { return _labels[_nPos]; }
			set { _labels[_nPos] = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.KeyLabel"]/*' />
		public string KeyLabel
		{
			get { return _labelskeys[_nPos]; }
			set { _labelskeys[_nPos] = value; }
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.Picture"]/*' />
		public Image Picture
		{
			get { return picture; }
			set { picture = value; }
		}
	}



	//=======================
	/// <summary>The UserLegendBoxItemCollection class is a collection of <see cref="UserLegendBoxItem"/> objects.</summary>
	public sealed class UserLegendBoxItemCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Appends items up to and including index i. For example, with Count 2 and i 4, it adds
		/// items 2, 3 and 4. A negative i adds nothing.
		/// </summary>
		private void CheckSize( int i )
		{
			for ( int l = base.Count; l <= i; l++ )
			{
				UserLegendBoxItem item = new UserLegendBoxItem( l, labels, keyLabels );
				base.List.Add( item );
			}
		}

		//--------------------------------------------------
		/// <include file='doc\UserLegendBoxItem.uex' path='docs/doc[@for="UserLegendBoxItem.UserLegendBoxItem.this"]/*' />
		public UserLegendBoxItem this[ int i ]
		{
			get
			{
				CheckSize( i );
				return (UserLegendBoxItem)base.List[i];
			}
		}



		/// <summary>
		/// Handed to every item CheckSize creates, so both lists must be set before indexing new
		/// positions.
		/// </summary>
		internal LabelList labels;
		internal LabelList keyLabels;
	}
	#endregion UserLegendBoxItem class



	#region UserLegendBox class
	//==========================

	/// <summary>The UserLegendBox class is the definition of a user defined legend structure.</summary>
	[ ToolboxItem(false)]
	public sealed class UserLegendBox : LegendBoxBase, IPersistable, IRequiresDisplayInfo
	{
		bool						_showmarkers;
		/// <summary>
		/// Set by BeginPaintSession and used by DrawMarker.
		/// </summary>
		Base.IGraphicsEx			_gr;
		UserLegendBoxItemCollection	_items;
		/// <summary>
		/// Entry index set by SelectEntry for the next DrawMarker call.
		/// </summary>
		int							_nPos;
		bool						_continuous;
		/// <summary>
		/// Step used by the last AutoLabels run. LoadLabels regenerates when the axis step differs
		/// from it, and SizeToFit resets it to 0.
		/// </summary>
		internal double stepSize;
		bool _autoLabels;

		internal UserLegendBox()
		{
			_showmarkers = true;
		}


		#region IRequiresDisplayInfo
		/// <summary>
		/// Passes the display info on to whichever label lists exist.
		/// </summary>
		void IRequiresDisplayInfo.SetDisplayInfo( IDisplayInfo di )
		{
			scaleInfo = (ScaleInfo)di;
			if ( labelValues != null )
				((IRequiresDisplayInfo)labelValues).SetDisplayInfo( scaleInfo );
			if ( labelSeries != null )
				((IRequiresDisplayInfo)labelSeries).SetDisplayInfo( scaleInfo );
		}
		#endregion IRequiresDisplayInfo





#region IPersistable Implementation
		/// <summary>
		/// Settings are handled first. On read, LoadLabels makes sure the lists exist. Items then
		/// replaces the collection, or sets it to null, in which case no label lists are
		/// serialized. After a read, the collection and every item are relinked to the loaded lists
		/// and renumbered in stored order.
		/// </summary>
		void IPersistable.Serialize( bool fWriting, IPersistBase pb )
		{
			SerializeSettings( fWriting, pb );
			if (!fWriting )
				LoadLabels();

			// serialize items
			pb.Serialize( "ShowMarkers", ref _showmarkers, true );
			pb.Serialize( "AutoContourLabels", ref _autoLabels, false );
			_items = (UserLegendBoxItemCollection)pb.Serialize( "Items", _items, "UserLegendBoxItemCollection", ObjFlags.AllowNull );
			if ( _items != null )
			{
				labelValues = (LabelList)pb.Serialize( "Labels", labelValues, "LabelList", ObjFlags.AllowNull );
				labelSeries = (LabelList)pb.Serialize( "LabelsKey", labelSeries, "LabelList", ObjFlags.AllowNull );

				if (!fWriting )
				{
					int iPos = 0;
					_items.labels = labelValues;
					_items.keyLabels = labelSeries;
					foreach (UserLegendBoxItem item in _items )
						item.Attach( iPos++, labelValues, labelSeries );
				}
			}
		}
#endregion//IPersistable




		#region ILegendBoxItem implementation
		internal override int GetScrollOffset()
		{
			return 0;
		}
	
		internal override string GetMaskName()
		{
			return string.Empty;
		}
	
		internal override bool HasMarkerOverlay()
		{
			return _showmarkers;
		}

		internal override PaintMarkPainter BeginPaintSession( IGraphicsEx gr )
		{
			_gr = gr;
			return null;
		}
		internal override void EndPaintSession( PaintMarkPainter ss )
		{
		}

		/// <summary>
		/// The Fixed flag reverses entry order.
		/// </summary>
		internal override bool IsReversed( PaintMarkPainter ss )
		{
			return ( (legendFlags & LegendBoxFlag.Fixed) != 0 );
		}

		internal override bool ShouldSkipEntry( PaintMarkPainter ss, int i, string str )
		{
			// With NoEmptyLabels set, entries whose text is empty are skipped.
			return (((legendFlags & LegendBoxFlag.NoEmptyLabels) != 0) && str.Length==0 );
		}

		internal override void SelectEntry( PaintMarkPainter ss, int i )
		{
			_nPos = i;
		}
		

		/// <summary>
		/// Uses the graphics saved by BeginPaintSession and the index from SelectEntry, so both must run
		/// before this.
		/// </summary>
		internal override void DrawMarker( PaintMarkPainter ss, int x, int y, int cy )
		{
			Pen pen, penWhite;
			Brush brush;
			MarkerShape ms;

			UserLegendBoxItem item = _items[_nPos];
			// Items with no marker shape draw nothing.
			if ((ms=item.MarkerShape) == MarkerShape.None)
				return;

			Color clrColor = item.Color;
			BorderEffect be = item.BorderEffect;
			Color clrBorder;
			// The border color is derived from the fill color when there is a border effect;
			// otherwise Color.Empty goes to CreatePen.
			if (be != BorderEffect.None)
				clrBorder = GraphicsUtil.GetBorderColor( be, clrColor );
			else
				clrBorder = Color.Empty;

			pen = item.Border.CreatePen( clrBorder );
			brush = new SolidBrush( clrColor );
			// Emboss uses the shared white pen, which is not disposed below.
			penWhite = (be == BorderEffect.Emboss)? Pens.White : pen;
			// When Continuous is set, cy is passed so the marker spans the entry height; otherwise
			// 0 is passed.
			PaintMarkPainter.DrawMarkerLine( _gr, ms, x, y, MarkerSize, (_continuous)? cy : 0, null, brush, pen, penWhite, null, false, item.picture );

			pen.Dispose();
			brush.Dispose();
		}


		internal override void LoadLabels()
		{
			// Creates the collection and both lists together, so the collection and the legend
			// share the same lists.
			if (_items == null)
			{
				_items = new UserLegendBoxItemCollection();
				labelValues = _items.labels = new LabelList(scaleInfo);
				labelSeries = _items.keyLabels = new LabelList(scaleInfo);
			}

			// autogenerate labels
			if ( _autoLabels && Math.Abs(scaleInfo.OwnerChart.AxisY.Step2)!=stepSize )
			{
				ChartTypeEx ct = scaleInfo.OwnerChart.TypeEx;
				scaleInfo.OwnerChart.TypeEx = ct | ChartTypeEx.CalledFromUserLegendBox;
				AutoLabels();
				scaleInfo.OwnerChart.TypeEx = ct;
			}
		}
		internal override int GetItemCount( out int iOverhead )
		{
			// Returns the item count and also reports it as the overhead.
			return iOverhead = _items.Count;
		}
		public override void SizeToFit()
		{
			// Resetting stepSize lets the next LoadLabels regenerate auto labels unless the axis
			// step is 0.
			stepSize = 0;
			base.SizeToFit ();
		}
		#endregion ILegendBoxItem implementation




		#region Public properties
//---------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.IsEmpty"]/*' />
		[ DefaultValue( true)]
		[ EldevexDescription( "UserLegendBox.IsEmpty" )]
		[ System.ComponentModel.DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsEmpty
		{
			// A legend with auto labels never reports empty; the setter does nothing.
			get { return ! _autoLabels && (_items==null || _items.Count==0); }
			set {}
		}

		//--------------------------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.ShowMarkers"]/*' />
		[ EldevexDescription( "UserLegendBox.ShowMarkers" )]
		[ System.ComponentModel.DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ DefaultValue( false )]
		public bool ShowMarkers
		{
			get { return _showmarkers; }
			set { _showmarkers = value; }
		}

		//--------------------------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.Item"]/*' />
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[ EldevexDescription( "UserLegendBox.Item" )]
		[ Browsable( false ) ]
		public UserLegendBoxItemCollection Item
		{
			get
			{
				// LoadLabels runs first, so the collection returned is never null.
				LoadLabels();
				return _items;
			}
		}

		//--------------------------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.Continuous"]/*' />
		[ DefaultValue( false )]
		[ EldevexDescription( "UserLegendBox.Continuous" )]
		[ System.ComponentModel.DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool Continuous
		{
			get { return _continuous; }
			set { _continuous = value; }
		}

		//--------------------------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.AutoLabels"]/*' />
		[ EldevexDescription( "UserLegendBox.AutoContourLabels" )]
		[ DefaultValue( false ) ]
		public bool AutoContourLabels
		{
			get { return _autoLabels; }
			set { _autoLabels=value; SizeToFit(); }
		}
		#endregion//Public properties



		//-------------------------------------------
		/// <include file='doc\UserLegendBox.uex' path='docs/doc[@for="UserLegendBox.Clear"]/*' />
		public void Clear()
		{
			// Drops the collection and both lists; the next LoadLabels creates empty ones again.
			if (_items != null)
			{
				_items.Clear();
				_items = null;
			}
			if (labelValues != null)
			{
				labelValues.Clear();
				labelValues = null;
			}
			if (labelSeries != null)
			{
				labelSeries.Clear();
				labelSeries = null;
			}
		}

		/// <summary>
		/// Relies on LoadLabels having created _items and both lists. Example with a plain integer
		/// format: ScaleMin 0, ScaleMax 100 and MinorStep2 0 give inc 10 and 10 bands, with labels
		/// padded to three characters, such as "  0 -  10" up to " 90 - 100". Colors run from the
		/// light color to the dark one in 10 steps.
		/// </summary>
		void AutoLabels()
		{
			double dCur;
			System.Text.StringBuilder strb;
			string str;
			int i, iCount, iLabelWidth;
			ColorGradient bw;
			SeriesAttributes sa;
			Color clrLight, clrDark;

			Axis axis = scaleInfo.OwnerChart.AxisY;
			_items.Clear();
			labelValues.Clear();
			labelSeries.Clear();
			// Continuous makes each band's marker span its entry height.
			Continuous = true;
			Flags |= LegendBoxFlag.OriginalSettings;

			// determine # of majorincrements
			double inc = Math.Abs(axis.MinorStep2);
			// Without a minor step, the range is split into ten parts.
			if (inc<=0)
				inc = Math.Abs( (axis.ScaleMax-axis.ScaleMin)/10.0 );
			this.stepSize = inc;
			// On a reversed axis, inc becomes negative, so the count stays positive and dCur walks
			// down from ScaleMin.
			if ( axis.ScaleMin>axis.ScaleMax )
				inc = -inc;
			// Ceiling keeps a band for a partial last step. For example, range 0 to 25 with inc 10
			// gives 3 bands, the last one labeled "20 - 30".
			iCount = (int)Math.Ceiling((axis.ScaleMax-axis.ScaleMin)/inc);

			//determine colors
			sa = scaleInfo.OwnerChart.GetSeriesAttr( 0, MultiFlag.Normal );
			clrLight = sa.Color;
			clrDark = sa.AlternateColor;
			if (clrDark == Color.Empty )
			{
				// auto-generate a dark color
				Color x, c2, c3, c4;
				GraphicsUtil.GetShades( clrLight, out x, out c2, out c3, out c4 );
				// Without an alternate color, the brightness of the series color picks the shade:
				// c2 at 0.5 or above, c4 below.
				clrDark = (clrLight.GetBrightness()>=0.5)? c2 : c4;
			}
			bw = new ColorGradient( clrLight, clrDark, iCount );
			bw.Reset();
			// done determining colors


			//labels
			strb = new System.Text.StringBuilder();
			ValueFormat vf = axis.GetFormat( true );
			// Both ends of every label are padded to the longer of the formatted minimum and
			// maximum.
			iLabelWidth =  Math.Max( vf.FormatNumber(axis.ScaleMax).Length, vf.FormatNumber(axis.ScaleMin).Length );
			dCur = axis.ScaleMin;
			for ( i=0 ; i<iCount ; i++ )
			{
				// Label
				strb.Length = 0;
				str = vf.FormatNumber( dCur );
				str = str.PadLeft( iLabelWidth, ' ' );
				strb.Append( str );
				strb.Append( " - " );
				str = vf.FormatNumber( dCur + inc );

				str = str.PadLeft( iLabelWidth, ' ' );
				strb.Append( str );
				// Indexing grows the collection through CheckSize, and the text goes into
				// labelValues at position i.
				this._items[i].Label = strb.ToString();

				this._items[i].Color = bw.Next();
				dCur+=inc;
			}

		}
	}
	#endregion
}
