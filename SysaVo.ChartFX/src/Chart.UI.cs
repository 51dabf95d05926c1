using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart : IPersistable
	{
		#region Bars
		/// <summary>The second tool bar (text buttons), when shown.</summary>
		internal Base.ToolBar _toolBarRight;

		/// <summary>
		/// Shows the tool bar, whose buttons push the chart's commands.
		/// </summary>
		[DefaultValue(false)]
		public bool ToolBar
		{
			get { return Attributes.IsType(ChartType.ToolBar); }
			set { ChartBarHelper.ToggleBar(this, value, value, toolbar, ChartType.ToolBar); }
		}

		/// <summary>
		/// The frame lays out the bars docked around the plot, from the chart's first layout on,
		/// and gives the plot surface the room they leave.
		/// </summary>
		protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
		{
			base.OnLayout(e);
			barFrame.LayoutFlags |= LayerFlags.Overlay;
			using (IGraphicsEx gx = GraphicsUtil.GetControlGraphics(this))
				barFrame.RecalcLayout(gx, 0);
		}

		/// <summary>
		/// A bar counts as shown only while the chart is; once the chart shows, the tool bar marks
		/// the bars that are on.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (commandController != null && Visible)
				commandController.UpdateCommandStates(SetPropFlag.InitialSettings);
		}
		#endregion

		#region Series attributes
		/// <summary>
		/// After single series dropped attributes of the code (set back to what all series
		/// have): while no series or point sets it on its own any more, the chart stops reading
		/// it series by series.
		/// </summary>
		internal void ClearMultiFlagWhenUnused(AttributeCode code)
		{
			if (serieTags != null)
			{
				foreach (SeriesAttributes series in serieTags)
				{
					if (series != null && series.OverRideValue(code) != null)
						return;
				}
			}
			if (pointTags != null)
			{
				foreach (DictionaryEntry entry in (IEnumerable)pointTags)
				{
					PointAttributes point = entry.Value as PointAttributes;
					if (point != null && point.OverRideValue(code) != null)
						return;
				}
			}
			Attributes.MultiFlags &= ~(MultiFlag)(1 << (int)code);
		}
		#endregion

		#region Import and export
		private const string c_strSignature = "CHARTFX";

		/// <summary>
		/// Writes the chart to the file: its settings and data (Binary, Text and XML; a
		/// BinaryTemplate leaves the data out), or a picture of it (Bitmap, Metafile).
		/// </summary>
		public void Export(FileFormat format, string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				Export(format, stream);
		}

		public void Export(FileFormat format, Stream stream)
		{
			switch (format)
			{
				case FileFormat.Bitmap:
					using (Bitmap bmp = barFrame.CreateBitmap(new Size(Math.Max(Width, 1), Math.Max(Height, 1))))
						bmp.Save(stream, ImageFormat.Bmp);
					return;
				case FileFormat.Metafile:
					using (Graphics gRef = CreateGraphics())
					{
						IntPtr hdc = gRef.GetHdc();
						Size size = new Size(Math.Max(Width, 1), Math.Max(Height, 1));
						Metafile metafile = new Metafile(stream, hdc, new Rectangle(0, 0, size.Width, size.Height), MetafileFrameUnit.Pixel);
						gRef.ReleaseHdc(hdc);
						barFrame.DrawToMetafile(metafile, size).Dispose();
					}
					return;
			}
			IPersistBase persist;
			if (format == FileFormat.Binary || format == FileFormat.BinaryTemplate)
				persist = new BinaryPersister(stream);
			else
				persist = new TextPersistWriter(stream);
			Persist(format, persist, true);
		}

		/// <summary>
		/// Reads the chart's settings and data from the file, as Export wrote them (Binary,
		/// BinaryTemplate, Text and XML).
		/// </summary>
		public void Import(FileFormat format, string fileName)
		{
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				Import(format, stream);
		}

		public void Import(FileFormat format, Stream stream)
		{
			IPersistBase persist;
			switch (format)
			{
				case FileFormat.Binary:
				case FileFormat.BinaryTemplate:
					persist = new BinaryPersistReader(stream);
					break;
				case FileFormat.Text:
				case FileFormat.XML:
					persist = new XmlPersistReader(stream, this);
					break;
				default:
					throw new ArgumentException(format.ToString(), "format");
			}
			Persist(format, persist, false);
			SetPropChanged(SetPropFlag.All);
		}

		private void Persist(FileFormat format, IPersistBase persist, bool bStoring)
		{
			m_bTemplate = format == FileFormat.BinaryTemplate;
			persist.FileMask = (uint)(FileMask.Font | FileMask.Ticks | FileMask.DataRange | FileMask.DynamicValues | FileMask.TitleInfo);
			try
			{
				if (!persist.Start(this, c_strSignature, persist.Flags))
					throw new InvalidDataException(c_strSignature);
				((IPersistable)this).Serialize(bStoring, persist);
				persist.End();
			}
			finally
			{
				m_bTemplate = false;
			}
		}

		private bool m_bTemplate;

		/// <summary>
		/// The chart's settings in a fixed order, both ways: the look, the chart-wide
		/// attributes, the axes, the 3-D view, the bars shown, the series legends and, unless a
		/// template is written, the data.
		/// </summary>
		void IPersistable.Serialize(bool bStoring, IPersistBase persist)
		{
			persist.Serialize("Palette", ref m_strPalette, c_strDefaultPalette);
			persist.Serialize("InsideColor", ref m_clrInside, Color.Transparent);
			m_axesStyle = (AxesStyle)persist.Serialize("AxesStyle", m_axesStyle, AxesStyle.None);
			persist.Serialize("View3DDepth", ref m_nView3DDepth, 0);
			persist.Serialize("Attributes", Attributes, null, ObjFlags.None);
			persist.Serialize("Axes", m_axes, null, ObjFlags.None);
			persist.Serialize("View", view3DSettings, null, ObjFlags.None);
			if (!bStoring)
			{
				// What the file made anew for the axes (their label lists, lines, titles) draws
				// on this chart.
				GraphicsUtil.SetDisplayInfoRecursive(m_axes, Scale);
				// The binary reader cannot tell whether the file holds a bar: only the bars shown
				// are written, and the ones the attributes just read show are made before reading.
				ToolBar = Attributes.IsType(ChartType.ToolBar);
				DataEditor = Attributes.IsType(ChartType.DataEditor);
			}
			ChartBarHelper.SerializeBar(this, persist, bStoring, "ToolBar", ToolBar ? toolbar : null, ChartType.ToolBar);
			ChartBarHelper.SerializeBar(this, persist, bStoring, "DataEditor", DataEditor ? dataEditor : null, ChartType.DataEditor);
			persist.Serialize("SerLeg", SerLeg, "LabelList", ObjFlags.Existing);
			if (!m_bTemplate)
			{
				// The XML reader fills the data arrays the chart holds: a chart without data
				// first gets the random data it would paint.
				if (!bStoring)
					UpdatePendingData();
				persist.Serialize("Data", dataStore, null, ObjFlags.None);
			}
			if (!bStoring)
				ColorManager = new ColorPalette(m_strPalette);
		}

		#endregion
	}
}
