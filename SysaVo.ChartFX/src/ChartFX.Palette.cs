/*
 * Loads chart color palettes from packed byte resources and prints charts through a
 * System.Drawing.Printing document. A palette resource holds a fixed table of 49 RGB colors
 * followed by named entries, and each entry maps series and chart elements to table slots or
 * system colors. The printer object lazily builds a PrintDocument and wires its BeginPrint,
 * PrintPage and EndPrint events. BeginPrint saves the chart's type, style and axis scroll
 * positions and adjusts them for output. PrintPage pages through the X axis, and EndPrint restores
 * the saved state. Both classes persist their settings through IPersistable.Serialize.
 */
using System;
using System.Resources;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX
{
	/// <summary>
	/// Holds a 49-color table plus two index maps: 16 series slots and 22 element slots. Every
	/// color lookup goes through these maps.
	/// </summary>
	internal sealed class ColorPalette:IPersistable
	{
		public ColorPalette()
		{
		}

		public ColorPalette(string sName)
		{
			Load(sName);
		}

		/// <summary>
		/// A user-defined palette is stored as its raw arrays, because it cannot be reloaded by
		/// name. Other palettes store only the name and are rebuilt by Load when reading.
		/// </summary>
		void IPersistable.Serialize(bool writing,IPersistBase persist)
		{
			persist.Serialize("User",ref isUserDefined,false);
			if(isUserDefined)
			{
				colors=(Color[])persist.Serialize("Colors",this.colors,null,ObjFlags.NoResetIfNull);
				seriesIndices=(byte[])persist.Serialize("Series",this.seriesIndices,null,ObjFlags.NoResetIfNull);
				elementIndices=(byte[])persist.Serialize("Elem",this.elementIndices,null,ObjFlags.NoResetIfNull);
				return;
			}
			persist.Serialize("Name",ref name,string.Empty);
			if(writing)return;
			Load(name);
		}

		public string Name
		{get{return this.name;}}
		private const short SeriesColorCount=16;
		private const short ColorCount=49;
		private Color[] colors;
		private byte[] seriesIndices;
		private byte[] elementIndices;
		private string name;
		internal bool isUserDefined;
		/// <summary>
		/// An explicit color wins. For Color.Empty the element's index is used: values below 49
		/// pick a palette color, the listed codes from 245 to 255 pick system colors, and any other
		/// value gives black.
		/// </summary>
		public Color ResolveColor(ElementColor element,Color color)
		{
			if(color==Color.Empty)
			{
				byte index=elementIndices[(short)element];
				if(index<ColorCount)return colors[index];
				switch(index)
				{
					case 255:
						return Color.Transparent;
					case 254:
						return SystemColors.Window;
					case 253:
						return SystemColors.Control;
					case 252:
						return SystemColors.ControlDark;
					case 251:
						return SystemColors.WindowText;
					case 250:
						return SystemColors.ControlText;
					case 249:
						// High-contrast mode substitutes Control for the lighter shades, which may
						// not stay distinct in that mode.
						return(SystemInformation.HighContrast
                            ? SystemColors.Control
                            : SystemColors.ControlLight);
					case 248:
						return(SystemInformation.HighContrast
                            ? SystemColors.Control
                            : SystemColors.ControlLightLight);
					case 247:
						return SystemColors.ControlDarkDark;
					case 246:
						return SystemColors.ActiveCaption;
					case 245:
						return SystemColors.ActiveCaptionText;
				}
				return Color.Black;
			}
			return color;
		}

		/// <summary>
		/// Series numbers wrap every 16 slots, so series 17 uses seriesIndices[1]. Any negative
		/// series yields Color.Empty.
		/// </summary>
		public Color GetSeriesColor(int series)
		{
			if(series<0)return Color.Empty;
			return this.colors[this.seriesIndices[series%16]];
		}

		public Color[] Colors
		{get{return this.colors;}}
		/// <summary>
		/// Splits "Resource.Entry" at the last dot and loads "Resource.pal". With no dot, entryName
		/// stays null, so the first entry is used.
		/// </summary>
		private byte[] LoadPaletteData(string paletteName,out string entryName)
		{
            byte[] data = null;
            string resourceName;
			int dot=paletteName.LastIndexOf('.');
			if(dot==-1)
			{
				entryName=null;
				resourceName=paletteName;
			}
			else
			{
				resourceName=paletteName.Substring(0,dot);
				entryName=paletteName.Substring(dot+1);
			}
			data=(byte[])GraphicsUtil.GetResource(resourceName+".pal",true);
			// Fallback form "setFile|key|entry": reads the bytes from a resource set and marks the
			// palette user-defined. Any exception leaves data null.
			if(data==null)try
			{
				string[]parts;
				ResourceSet resourceSet;
				parts=paletteName.Split('|');
				if(parts.Length>=3)
				{
					entryName=parts[2];
					resourceSet=new ResourceSet(parts[0]);
					data=(byte[])GraphicsUtil.GetResourceFromSet(resourceSet,parts[1],true);
					this.isUserDefined=true;
					resourceSet.Close();
				}
			}
			catch{}
			return data;
		}

		/// <summary>
		/// If the requested palette fails, "Default" is tried. TryLoad sets name before loading, so
		/// the name then reads "Default".
		/// </summary>
		private void Load(string paletteName)
		{
			if(TryLoad(paletteName))return;
			TryLoad("Default");
		}

		/// <summary>
		/// Layout: 147 bytes of RGB triples, then entries. Each entry is one skipped byte, a name
		/// ended by '.', and then 38 index bytes (16 series followed by 22 elements).
		/// </summary>
		private bool TryLoad(string paletteName)
		{
			int index,pos,length;
			this.name=paletteName;
			string entryName;
			byte[] data=LoadPaletteData(paletteName,out entryName);
			if(data==null)return false;
			this.colors=new Color[ColorCount];
			index=pos=0;
			for(;index<ColorCount;index++)
			{
				ref Color color=ref this.colors[index];
				color = Color.FromArgb(data[pos],data[pos + 1],data[pos + 2]);
				pos+=3;
			}
			StringBuilder builder;
			length=data.Length;
			builder=new StringBuilder(20);
			while(true)
			{
				builder.Length=0;
				// Running past the end without matching entryName fails the load. The color table
				// is already replaced by then.
				if(++pos>length)return false;
				for(;pos<length && data[pos]!='.';pos++)
				{
					builder.Append((char)data[pos]);
				}
				++pos;
				if(entryName==null || builder.ToString().CompareTo(entryName)==0)break;
				// Skips the 38 index bytes of a non-matching entry. The next loop pass then skips
				// that entry's leading byte.
				pos+=38;
			}
			this.seriesIndices=new byte[16];
			index=0;
			while(index<16)
			{
				this.seriesIndices[index]=data[pos];
				index++;pos++;
			}
			int elementCount=22;
			elementIndices=new byte[(uint)elementCount];
			index=0;
			while(index<elementCount)
			{
				elementIndices[index]=data[pos];
				index++;pos++;
			}
			return true;
		}

		/// <summary>
		/// Walks the same entry layout as TryLoad, starting after the color table. It appends
		/// "paletteName.entry" for each entry; the 39-byte skip covers the '.' plus the 38 index
		/// bytes.
		/// </summary>
		internal void ListPaletteNames(string paletteName,System.Collections.ArrayList names)
		{
			string entryName;
            byte[] data = LoadPaletteData(paletteName, out entryName);

            if (data == null)
            {
                return;
            }
            int length = data.Length;
			int pos=147;
			StringBuilder builder=new StringBuilder(20);
			while(pos<length)
			{
				builder.Length=0;
				pos++;
				for(;pos<length && data[pos]!='.';pos++)
				{
					builder.Append((char)data[pos]);
				}
				names.Add(paletteName+"."+builder.ToString());
				pos+=39;
			}
		}
	}

	/// <summary>
	/// Printing margins that take part in chart persistence, with a default of 50 on each side.
	/// </summary>
	internal class PrintMargins:System.Drawing.Printing.Margins,IPersistable
	{
		public PrintMargins(int nLeft,int nTop,int nRight,int nBottom): base(
			nLeft,nTop,nRight,nBottom){}
		
		public PrintMargins(System.Drawing.Printing.Margins margins): base(
			margins.Left,margins.Top,margins.Right,margins.Bottom){}
		
		void SysaVo.ChartFX.Base.IPersistable.Serialize(bool writing,IPersistBase persist)
		{
			// Properties cannot be passed by ref, so each side goes through a local and is written
			// back.
			int value=Left;
			persist.Serialize("Left",ref value,50);
			Left=value;
			value=Right;
			persist.Serialize("Right",ref value,50);
			Right=value;
			value=Top;
			persist.Serialize("Top",ref value,50);
			Top=value;
			value=Bottom;
			persist.Serialize("Bottom",ref value,50);
			Bottom=value;
		}
	}
	/// <summary>
	/// Printing front end for one chart. Each Print, PrintDialog and PrintPreview call disposes the
	/// document afterwards, so the next call builds a fresh one from the current settings.
	/// </summary>
	public class Printer:IPersistable,IRequiresDisplayInfo
	{
		internal Printer()
		{
			margins=new PrintMargins(50,50,50,50);
		}

		internal Printer(Chart chart):this()
		{
			this.chart=chart;
		}
		
		/// <summary>
		/// Binds to the owning chart when the display info is a ScaleInfo. Any other display info
		/// leaves the chart unchanged.
		/// </summary>
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo displayInfo)
		{
			ScaleInfo scaleInfo=displayInfo as ScaleInfo;
			if(scaleInfo!=null)this.chart=scaleInfo.OwnerChart;
		}
		
		void IPersistable.Serialize(bool writing,IPersistBase persist)
		{
			persist.Serialize("ForceColors",ref forceColors,false);
			persist.Serialize("UsePrinterResolution",ref usePrinterResolution,false);
			persist.Serialize("Compress",ref compress,false);
			orientation=(PageOrientation)persist.Serialize("Orientation",(Enum)orientation,(Enum)PageOrientation.Default);
			margins=(PrintMargins)persist.Serialize("margins",margins,"MyMargins",0);
		}
		Chart chart;
		bool forceColors,usePrinterResolution,compress;
		PageOrientation orientation;
		PrintMargins margins;
		ChartTypeEx savedChartType;
		ChartStyle savedStyle;
		int[]savedFirstTicks;
		int fromPage,toPage;
		private System.Drawing.Printing.PrintDocument document;
		
		/// <summary>
		/// Does nothing if a document exists. The title comes from the first legend entry when
		/// present, otherwise from a resource string. Orientation is applied only when it is not
		/// Default.
		/// </summary>
		private void CreateDocument()
		{
			if(document!=null)return;
			this.document=new System.Drawing.Printing.PrintDocument();
			if(chart.legend!=null && chart.legend[0]!=null)
			{
				document.DocumentName=this.chart.legend[0].Text;
			}
			else
			{
				document.DocumentName=chart.ResourceString("Chart");
			}
			if(orientation!=PageOrientation.Default)
			{
				document.DefaultPageSettings.Landscape=(orientation==PageOrientation.Landscape);
			}
			if(margins!=null)
			{
				document.DefaultPageSettings.Margins=margins;
			}
			document.BeginPrint+=new System.Drawing.Printing.PrintEventHandler(
				this.OnBeginPrint);
			document.EndPrint+=new System.Drawing.Printing.PrintEventHandler(
				this.OnEndPrint);
			document.PrintPage+=new System.Drawing.Printing.PrintPageEventHandler(
				this.OnPrintPage);
			printAll=false;
		}

		public System.Drawing.Printing.PrintDocument Document
		{
			get
			{
				if(document==null)CreateDocument();
				return document;
			}
			// Disposes the old document and hooks this printer's handlers onto the new one. A null
			// value just clears it, and the next use creates a default document.
			set
			{
				if(document!=null)document.Dispose();
				this.document=value;
				if(document!=null)
				{
					document.BeginPrint+=new System.Drawing.Printing.PrintEventHandler(
						this.OnBeginPrint);
					document.EndPrint+=new System.Drawing.Printing.PrintEventHandler(
						this.OnEndPrint);
					document.PrintPage+=new System.Drawing.Printing.PrintPageEventHandler(
						this.OnPrintPage);
					printAll=false;
				}
			}
		}
		
		public void Print()
		{Print(0,0);}
		/// <summary>
		/// (-1,-1) prints a single page at the current scroll position. Otherwise non-negative
		/// values set the range, and 0 lets OnBeginPrint and the first page expand it to all pages.
		/// </summary>
		public void Print(int nFrom,int nTo)
		{
			CreateDocument();
			if(nFrom==-1 && nTo==-1)
			{
				printAll=true;
			}
			else
			{
				if(nFrom>=0)document.PrinterSettings.FromPage=nFrom;
				if(nTo>=0)document.PrinterSettings.ToPage=nTo;
			}
			document.Print();
			document.Dispose();
			document=null;
		}
		
		public DialogResult PrintDialog()
		{
			return PrintDialog(false);
		}

		/// <summary>
		/// With bFromTo the dialog opens on "Some pages". The document is printed only on OK and is
		/// disposed either way.
		/// </summary>
		public DialogResult PrintDialog(bool bFromTo)
		{
			CreateDocument();
			DialogResult result;
			PrintDialog dialog=new PrintDialog();
			dialog.Document=this.document;
			if(bFromTo)
			{
				dialog.AllowSomePages=true;
				document.PrinterSettings.PrintRange=
					System.Drawing.Printing.PrintRange.SomePages;
			}
			result=dialog.ShowDialog();
			if(result==DialogResult.OK)
			{
				document=dialog.Document;
				document.Print();
			}
			dialog.Dispose();
			document.Dispose();
			document=null;
			return result;
		}

		public DialogResult PrintPreview()
		{
			CreateDocument();
			DialogResult result;
			PrintPreviewDialog dialog=new PrintPreviewDialog();
            dialog.Document = this.document;
			result=dialog.ShowDialog();
			dialog.Dispose();
			document.Dispose();
			document=null;
			return result;
		}

		/// <summary>
		/// Edits a standalone PageSettings, so no document is created. Paper and printer choices
		/// are disabled. On OK, margins are copied and orientation becomes Landscape or Portrait,
		/// never Default.
		/// </summary>
		public DialogResult PageSetup()
		{
			DialogResult result;
			PageSetupDialog dialog=new PageSetupDialog();
			System.Drawing.Printing.PageSettings 
				settings=new System.Drawing.Printing.PageSettings();
			if(margins!=null)
			{
				settings.Margins=margins;
			}
			if(orientation!=PageOrientation.Default)
			{
				settings.Landscape=(orientation==PageOrientation.Landscape);
			}
			dialog.PageSettings=settings;
			dialog.AllowPaper=false;
			dialog.AllowPrinter=false;
			result=dialog.ShowDialog();
			if(result==DialogResult.OK)
			{
				margins=new PrintMargins(settings.Margins);
				orientation=settings.Landscape ? PageOrientation.Landscape:PageOrientation.Portrait;
			}
			return result;
		}

		/// <summary>
		/// printAll forces pages 1..1, so the chart prints once without scrolling. Chart state is
		/// saved here so OnEndPrint can restore it.
		/// </summary>
		private void OnBeginPrint(object sender,System.Drawing.Printing.PrintEventArgs e)
		{
			if(printAll)
			{
				fromPage=toPage=1;
			}
			else
			{
				fromPage=document.PrinterSettings.FromPage;
				toPage=document.PrinterSettings.ToPage;
				if(fromPage<=0)fromPage=1;
			}
			currentPage=fromPage;
			currentCopy=1;
			copies=document.PrinterSettings.Copies;
			savedChartType=this.chart.TypeEx;
			savedStyle=chart.styleFlags;
			savedFirstTicks=new int[chart.Axis.Count];
			int index=0;
			// Only non-null axes are saved, in enumeration order. OnEndPrint relies on the same
			// order.
			foreach(Axis axis in chart.Axis)
			{
				if(axis!=null)
					savedFirstTicks[index++]=axis.FirstTickIndex;
			}
			if(compress)
			{
				chart.styleFlags&=~ChartStyle.AntiAlias;
			}
			// Switches to black and white unless the printer supports color or ForceColors is set.
			if(!document.PrinterSettings.SupportsColor && !forceColors)
			{
				chart.TypeEx|=ChartTypeEx.BlackAndWhite;
			}
			if(this.usePrinterResolution)
			{
				this.chart.Scale.m_nLogX=document.DefaultPageSettings.
					PrinterResolution.X;
				this.chart.Scale.m_nLogY=document.DefaultPageSettings.
					PrinterResolution.Y;
			}
			else
			{
				this.chart.Scale.m_nLogX=this.chart.Scale.m_nLogY=0;
			}
			firstPage=true;
		}

		/// <summary>
		/// Undoes the print-time changes and forces a full recalculation so the screen rendering is
		/// rebuilt.
		/// </summary>
		private void OnEndPrint(object sender,System.Drawing.Printing.PrintEventArgs e)
		{
			chart.Scale.m_nLogX=chart.Scale.m_nLogY=0;
			chart.TypeEx=this.savedChartType;
			chart.styleFlags=this.savedStyle;
			int index=0;
			foreach(Axis axis in chart.Axis)
			{
				if(axis!=null)
				{
					axis.FirstTickIndex=this.savedFirstTicks[index++];
					axis.UpdateViewRange();
				}
			}
			chart.SetPropChanged(SetPropFlag.RecalcAll);
		}
		private int currentPage,currentCopy,copies;
		private bool firstPage,printAll;

		/// <summary>
		/// Lays out the chart in the margin bounds. Each page shows a window of m_nNumMark X-axis
		/// ticks.
		/// </summary>
		private void OnPrintPage(object sender,System.Drawing.Printing.PrintPageEventArgs e)
		{
			Rectangle bounds=e.MarginBounds;
			if(this.usePrinterResolution)
			{
				e.Graphics.PageUnit=System.Drawing.GraphicsUnit.Pixel;
				Rectangle marginBounds=bounds;
				// MarginBounds are in hundredths of an inch, so scaling by DPI/100 gives device
				// pixels; for example, 100 at 600 DPI becomes 600.
				bounds.X=GraphicsUtil.MulDiv(marginBounds.X,chart.Scale.m_nLogX,100);
				bounds.Width=GraphicsUtil.MulDiv(marginBounds.Width,chart.Scale.m_nLogX,100);
				bounds.Y=GraphicsUtil.MulDiv(marginBounds.Y,chart.Scale.m_nLogY,100);
				bounds.Height=GraphicsUtil.MulDiv(marginBounds.Height,chart.Scale.m_nLogY,100);
			}
			IGraphicsEx graphics=new GraphicsEx(e.Graphics);
			if(firstPage)
			{
				firstPage=false;
				chart.SetPropChanged(SetPropFlag.RecalcAll);
				chart.LayoutInRect(graphics,true,ref bounds);
				// For 25 ticks and 10 per page, this gives (25+9)/10+1 = 4. A toPage of zero or
				// past that count is clamped to it.
				int pageCount=(chart.AxisX.TickCount+chart.Scale.m_nNumMark-1)/
					chart.Scale.m_nNumMark+1;
				if(this.toPage<=0 || this.toPage>pageCount)
					this.toPage=pageCount;
				if(this.fromPage>toPage)
					this.currentPage=fromPage=pageCount;
			}
			if(!this.printAll)
			{
				// Scrolls the axis to this page's first tick; page 3 with 10 ticks per page starts
				// at tick 20.
				chart.AxisX.FirstTickIndex=(this.currentPage-1)*chart.Scale.m_nNumMark;
				chart.AxisX.UpdateViewRange();
			}
			this.chart.barFrame.LayoutAndPaint(graphics,ref bounds,PaintBar.O1|PaintBar.Title|PaintBar.AxisX);
			// Collated output cycles through all pages before the next copy. Uncollated output
			// repeats each page for every copy before advancing.
			if(document.PrinterSettings.Collate)
			{
				currentPage++;
				if(this.currentPage>this.toPage)
				{
					currentCopy++;
					currentPage=fromPage;
				}
			}
			else
			{
				currentCopy++;
				if(currentCopy>copies)
				{
					currentPage++;
					currentCopy=1;
				}
			}
			e.HasMorePages=(this.currentPage<=this.toPage && currentCopy<=copies);
		}

		public bool ForceColors
		{
			get
			{
				return forceColors;
			}
			set
			{
				forceColors=value;
			}
		}

		public bool Compress
		{
			get
			{
				return compress;
			}
			set
			{
				compress=value;
			}
		}

		public bool UsePrinterResolution
		{
			get
			{
				return usePrinterResolution;
			}
			set
			{
				usePrinterResolution=value;
			}
		}

		public PageOrientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation=value;
			}
		}

		public System.Drawing.Printing.Margins Margins
		{
			get
			{
				return margins;
			}
			set
			{
				// Stores a copy, so later changes to the caller's Margins object do not affect
				// this printer.
				margins=new PrintMargins(value);
			}
		}
	}
}
