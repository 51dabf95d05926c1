using System;
using System.Drawing;
using System.Windows.Forms;

using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Extensions;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// Represents custom mouse event.
	/// </summary>
	public sealed class MouseEventArgsX:MouseEventArgs
	{
		/// <summary>
		/// Copies the button, click count, position and wheel delta from the original event, then
		/// adds what the chart found under the cursor.
		/// </summary>
		internal MouseEventArgsX(System.Windows.Forms.MouseEventArgs args, IUIObject obj):base(args.Button,args.Clicks,args.X,args.Y,args.Delta)
		{
			if (obj!=null)
			{
				hitType=obj.HitType;
				// Only a PointTracker hit carries a series and point; any other hit object reports
				// -1 for both.
				PointTracker ch=obj as PointTracker;
				if (ch!=null)
				{
					series=ch.seriesIndex;
					point=ch.pointIndex;
				}
				else
					series=point=-1;
			}
			else
				hitType=HitType.None;
			// Stored even when null, so Object is null exactly when HitType is None.
			_object=obj;
			// The chart reads HandledFlag after raising the event; a handler sets it through
			// Handled to stop further processing.
			HandledFlag=false;
		}

		/// <summary>
		/// Handled has only a setter, so handlers cannot read back the flag; the chart uses this
		/// internal field.
		/// </summary>
		internal bool HandledFlag=false;
		/// <summary>
		/// Gets or sets if the event is processed. Set this value to True to stop event processing. Default value is False.
		/// </summary>
		public bool Handled
		{ 
			set{HandledFlag=value;}
		}
		
		private int series;
		/// <summary>
		/// Gets a zero based series index at a mouse position.
		/// </summary>
		public int Series
		{
			get{return series;}
		}

		private int point;
		/// <summary>
		/// Gets a zero based point index at a mouse position.
		/// </summary>
		public int Point
		{
			get{return point;}
		}
		
		private HitType hitType;
		/// <summary>
		/// Gets a hit item at the mouse position.
		/// </summary>
		public HitType HitType
		{
			get{return hitType;}
		}

		private object _object;
		/// <summary>
		/// Gets a reference to the object that was hit at mouse position.
		/// </summary>
		public object Object
		{
			get{return _object;}
		}
	}

	/// <summary>
	/// Get Tip event processing arguments
	/// </summary>
	public sealed class GetTipEventArgs
	{
		/// <summary>
		/// Builds the arguments the same way as MouseEventArgsX: series and point are -1 for
		/// non-point hits and 0 when nothing was hit.
		/// </summary>
		internal GetTipEventArgs(IUIObject obj, string sText)
		{
			if (obj!=null)
			{
				hitType=obj.HitType;
				PointTracker ch=obj as PointTracker;
				if (ch!=null)
				{
					series=ch.seriesIndex;
					point=ch.pointIndex;
				}
				else
					series=point=-1;
			}
			else
				hitType=HitType.None;
			_object=obj;
			// The default tip text is passed in so a handler can read it before deciding to
			// replace it.
			TipText=sText;
			// TextAssigned tells the chart whether a handler replaced the text; reading Text never
			// sets it.
			TextAssigned=false;
		}
		private int series;
		/// <summary>
		/// A zero based series index for the GetTip event.
		/// </summary>
		public int Series
		{
			get{return series;}
		}

		private int point;
		/// <summary>
		/// A zero based Point index for the GetTip event.
		/// </summary>
		public int Point
		{
			get{return point;}
		}
		
		private HitType hitType;
		/// <summary>
		/// The object type that was hit at a mouse position for the GetTip event.
		/// </summary>
		public HitType HitType
		{
			get{return hitType;}
		}

		private object _object=null;
		/// <summary>
		/// Gets a reference to the object that was hit at mouse position.
		/// </summary>
		public object Object
		{
			get{return _object;}
		}

		internal string TipText;
		/// <summary>
		/// Gets or sets the text property for the GetTip event to be displayed.
		/// </summary>
		public string Text
		{
			get{return TipText;}
			// Any assignment, even of the same string or null, marks the text as replaced.
			set{TipText=value;TextAssigned=true;}
		}

		internal bool TextAssigned=false;
	}

	/// <summary>
	/// Command UI event processing Arguments.
	/// </summary>
	public sealed class CommandUIEventArgs:EventArgs
	{
		/// <summary>
		/// Constructs a new CommandUIEventArgs object.
		/// </summary>
		/// <param name="nID">The command ID.</param>
		public CommandUIEventArgs(int nID)
		{
			// The ID is fixed at construction; handlers can only report it handled.
			id=nID;
			HandledFlag=false;
		}
		internal bool HandledFlag=false;

		/// <summary>
		/// Sets a Handled state for the CommandUI event.
		/// </summary>
		public bool Handled
		{
			set{HandledFlag=value;}
		}

		private int id;
		/// <summary>
		/// Gets the CommandUI ID.
		/// </summary>
		public int ID
		{
			get{return id;}
		}
	}

	/// <summary>
	/// ChangedByUser event processing arguments.
	/// </summary>
	public sealed class ChangedByUserEventArgs:EventArgs
	{
		/// <summary>
		/// Constructs a new ChangedByUserEventArgs object.
		/// </summary>
		public ChangedByUserEventArgs()
		{
		}
	}

	/// <summary>
	/// WH event processing arguments.
	/// </summary>
	public sealed class WHEventArgs:EventArgs
	{
		/// <summary>
		/// Constructs a new WHEventArgs object.
		/// </summary>
		/// <param name="graphics">This value will be returned by the Graphics property.</param>
		/// <param name="width">The width parameter for the Width property.</param>
		/// <param name="height">The height parameter for the Height property.</param>
		public WHEventArgs(System.Drawing.Graphics graphics, int width, int height)
		{
			_width=width;
			_height=height;
			_graphics=graphics;
			// Width and height are the chart size passed in; they are read-only here.
			HandledFlag=false;
		}

		internal bool HandledFlag=false;
		/// <summary>
		/// Sets a Handled state for the event.
		/// </summary>
		public bool Handled
		{
			set{HandledFlag=value;}
		}

		private int _width;
		/// <summary>
		/// Gets the chart width.
		/// </summary>
		public int Width
		{
			get{return _width;}
		}

		private int _height;
		/// <summary>
		/// Gets the chart height.
		/// </summary>
		public int Height
		{
			get{return _height;}
		}

		private Graphics _graphics;
		/// <summary>
		/// Gets the graphics object used by chart to paint.
		/// </summary>
		public Graphics Graphics
		{
			get{return _graphics;}
		}
	}

	/// <summary>
	/// AxisLabel event processing arguments.
	/// </summary>
	public sealed class AxisLabelEventArgs:EventArgs
	{
		
		/// <summary>
		/// Constructs a new AxisLabelEventArgs arguments.
		/// </summary>
		/// <param name="axis">The axis this label belongs to.</param>
		/// <param name="sLabel">The label for an axis.</param>
		public AxisLabelEventArgs(Axis axis, string sLabel)
		{
			_axis=axis;
			label=sLabel;
			// LabelAssigned starts false so the chart keeps its own label unless a handler sets
			// Label.
			LabelAssigned=false;
		}

		internal string label;
		/// <summary>
		/// Gets or sets an axis label text in the AxisLabel event.
		/// </summary>
		public string Label
		{
			get{return label;}
			set
			{
				label=value;
				// Assigning any value, including null or the current text, counts as a
				// replacement.
				LabelAssigned=true;
			}
		}

		Axis _axis;
		/// <summary>
		/// Gets the Axis object this label belongs to.
		/// </summary>
		public Axis Axis
		{
			get{return _axis;}
		}

		internal bool LabelAssigned=false;
	}

	/// <summary>
	/// PointLabel event processing arguments.
	/// </summary>
	public sealed class PointLabelEventArgs:EventArgs
	{
		/// <summary>
		/// Creates a new PointLabelEventArgs object.
		/// </summary>
		/// <param name="sLabel">The label text for a point in the event.</param>
		/// <param name="nSeries">The zero based series index for the PointLabel event.</param>
		/// <param name="nPoint">The zero based point index for the PointLabel event.</param>
		/// <param name="axis">Contains a horizontal value axis for which the PointLabel event is processed.</param>
		public PointLabelEventArgs(string sLabel, int nSeries, int nPoint, Axis axis)
		{
			label=sLabel;
			series=nSeries;
			point=nPoint;
			// handled and LabelAssigned are separate: a handler can replace the label text, or
			// mark the event handled, or both.
			handled=false;
			LabelAssigned=false;
			_axis=axis;
		}
		internal string label;
		/// <summary>
		/// Gets or sets a label for a point in the PointLabel event.
		/// </summary>
		public string Label
		{
			get{return label;}
			set{label=value;LabelAssigned=true;}
		}

		private int series;
		/// <summary>
		/// Gets the zero based series index for the PointLabel event.
		/// </summary>
		public int Series
		{
			get{return series;}
		}

		private int point;
		/// <summary>
		/// Gets the zero based Point index for the PointLabel event.
		/// </summary>
		public int Point
		{
			get{return point;}
		}

		/// <summary>
		/// Sets the Handled state for the PointLabel event.
		/// </summary>
		public bool Handled
		{
			set{handled=value;}
		}

		Axis _axis;
		/// <summary>
		/// Gets the Axis object for which the PointLabel event is processed.
		/// </summary>
		public Axis Axis
		{
			get{return _axis;}
		}
		

		internal bool handled=false;
		internal bool LabelAssigned=false;
	}

	/// <summary>
	/// PaintMarker event processing arguments.
	/// </summary>
	public sealed class PaintMarkerEventArgs:EventArgs
	{
		/// <summary>
		/// Creates a new PaintMarkerEventArgs object.
		/// </summary>
		/// <param name="graphics"> A graphics object to paint markers.</param>
		/// <param name="nSeries">A series of the Point.</param>
		/// <param name="nPoint">A point to paint.</param>
		/// <param name="p">A point position to paint to.</param>
		public PaintMarkerEventArgs(Graphics graphics, int nSeries, int nPoint, System.Drawing.Point p)
		{
			_graphics=graphics;
			_series=nSeries;
			_point=nPoint;
			_p=p;
			// The chart checks handled after the event to learn whether the handler painted the
			// marker itself.
			handled=false;
		}

		private int _series;
		/// <summary>
		/// Gets the number of the series to which this point belongs to.
		/// </summary>
		public int Series
		{
			get{return _series;}
		}

		private int _point;
		/// <summary>
		/// Gets the number of the point.
		/// </summary>
		public int Point
		{
			get{return _point;}
		}

		private Graphics _graphics;
		/// <summary>
		/// Gets a graphics object to draw to.
		/// </summary>
		public Graphics Graphics
		{
			get{return _graphics;}
		}

		private System.Drawing.Point _p;
		/// <summary>
		/// Gets the location of point on the canvas.
		/// </summary>
		public System.Drawing.Point Position
		{
			get{return _p;}
		}

		internal bool handled=false;
		/// <summary>
		/// Sets a Handled state for the PaintMarker event.
		/// </summary>
		public bool Handled
		{ 
			set{handled=value;}
		}
	}

	/// <summary>
	/// Axis event arguments.
	/// </summary>
	public sealed class AxisEventArgs:EventArgs
	{
		public AxisEventArgs(Axis axis)
		{
			this.axis=axis;
		}
		private Axis axis;
		/// <summary>
		/// Gets a chart axis that raised the event.
		/// </summary>
		public Axis Axis
		{
			get{return axis;}
		}
	}
}
