/*
 * Draws image-based frames around chart areas and legends, using a painter built from a border
 * representation. That representation comes either from a static per-type cache filled from
 * embedded resources by Reset, or from a bitmap, resource file or text description named in the
 * constructor. When the host asks, IAdornment routes the draw and layout calls for the background,
 * internal dividing borders and inner frame to private helpers. DrawImpl paints a frame in three
 * passes: the top strip, then the two sides, then the bottom strip. Layout methods shrink the
 * given rectangles by the same insets that the draw methods paint into.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Borders.Design;
using SysaVo.ChartFX.Design;

namespace SysaVo.ChartFX.Borders
{
/// <summary>
/// ImageBorder defines the image-based border around the ChartArea, Legend, and other
/// FX objects.
/// </summary>
[TypeConverter(typeof(ImageBorder.ImageBorderConverter))]
public sealed class ImageBorder : IAdornment, IDisposable, IPersistable, IBorderAdornment
	{
#region Fields
	/// <summary>
	/// Default image name passed to BorderImages for resource-based and text-described borders.
	/// </summary>
	internal const string DefaultBorderImage = "border01.bmp";
	internal const string MaskImage = "Mask01.bmp";
	internal const string MaskExtImage = "MaskExt01.bmp";

	/// <summary>
	/// Painter built from m_rep; it holds the colors and the frame ambient that Reset carries over
	/// when the type changes.
	/// </summary>
	BorderPainter m_painter;
	BorderBase m_rep;
	/// <summary>
	/// True when m_rep came from the shared static cache; Dispose then leaves m_rep alone because
	/// other instances may use the same object.
	/// </summary>
	bool m_created;
	ImageBorderType m_type;
	IAdornmentHost m_host;
	/// <summary>
	/// Cache with one slot per ImageBorderType value, indexed by the type's integer value. Reset
	/// fills it on first use of each type.
	/// </summary>
	static BorderBase[] sm_defReps;
#endregion // Fields

#region Constructors
	static ImageBorder()
		{
		// The array length equals the number of enum members.
		int nTypes = Enum.GetValues(typeof(ImageBorderType)).Length;
		sm_defReps = new BorderBase[nTypes];
		}

	public ImageBorder()	: this(ImageBorderType.Emboss)
		{
		}

	/// <summary>
	/// The type is read or written first. On load, Reset then rebuilds the painter for that type,
	/// and Reset carries the current BaseColor over.
	/// </summary>
	void IPersistable.Serialize(bool bSaving, IPersistBase pb)
		{
		m_type = (ImageBorderType)pb.Serialize("Type", m_type, ImageBorderType.Emboss);
		pb.Serialize("Color", ref m_painter.BaseColor, Color.Empty);

		if (!bSaving)
			Reset(m_type, true);
		}

	/// <summary>
	/// Создать объект из стандартного объекта графического рисунка.
	/// </summary>
	/// <param name="type">Type of the border.</param>
	public ImageBorder(ImageBorderType type) : this(type, Color.Empty)
		{
		}

	public ImageBorder(ImageBorderType type, Color clr)
		{
		Reset(type, false);
		// Reset has already built the painter, so the color is set on it here.
		m_painter.Color = clr;
		}

	/// <summary>
	/// Builds the border from a file chosen by its lower-cased extension: ".resources", ".bmp" or
	/// ".txt". Any other extension leaves rep null, and an Exception is thrown.
	/// </summary>
	public ImageBorder(string sFileName)
		{
		BorderBase rep = null;

		string sExtension = Path.GetExtension(sFileName).ToLower();
		// The representation built here belongs to this instance alone, so Dispose will free it.
		m_created = false;
		if (sExtension == ".resources")
			{
			ResourceBorderSource extractor = new ResourceBorderSource(null, sFileName);

			rep = new BorderImages(extractor, null, extractor, DefaultBorderImage, null, null);
			extractor.Dispose();
			}
		else if (sExtension == ".bmp")
			{
			FileResourceProvider extractor = new FileResourceProvider(sFileName);

			rep = new BorderImages(extractor, null, extractor, sFileName, null, null);
			extractor.Dispose();
			}
		else if (sExtension == ".txt")
			{
			string sBorder;
			FileResourceProvider extractor = new FileResourceProvider(sFileName);
			// The text file's header names a chain of further sources, which GetExtractorChain
			// links so that BorderImages can read images through it.
			BorderBase.ReadHeader(extractor, sFileName, out sBorder);
			IBorderSource adorn = BorderHelper.GetExtractorChain(extractor, sBorder);
			rep = new BorderImages(adorn, null, extractor, DefaultBorderImage, sFileName, null);
			extractor.Dispose();
			}

		if (rep != null)
			{
			m_painter = rep.BuildPainter();
			m_rep = rep;
			}
		else
			throw new Exception();
		}

	/// <summary>
	/// Always frees the painter, but frees the representation only when it was not taken from the
	/// shared cache.
	/// </summary>
	void IDisposable.Dispose()
		{
		m_painter.Dispose();
		if (!m_created)
			m_rep.Dispose();
		}
#endregion // Constructors

#region Interface implementation
	/// <summary>
	/// Switches to a built-in border type and makes a new painter for it. The old painter's base
	/// color and frame ambient are read before any dispose and copied to the new painter. With
	/// bDispose the old painter is released as well.
	/// </summary>
	void Reset(ImageBorderType type, bool bDispose)
		{
		const string RPB_Prefix = "Res.";

		int iType = (int)type;
		BorderBase rep;
		Color clr = Color.Empty;
		IFrameAmbient frame = null;
		if (m_painter != null)
			{
			clr = m_painter.BaseColor;
			frame = m_painter.FrameAmbient;
			}

		if (bDispose)
			((IDisposable)this).Dispose();

		m_type = type;
		// A type loaded once is served from the static cache from then on, so resources are read
		// at most once per type per process.
		if (sm_defReps[iType] != null)
			rep = sm_defReps[iType];
		else
			{
			string sName = type.ToString();

			bool bExtraInfo = true;
			// Resources are looked up with the "Res." prefix and the type's name, e.g.
			// "Res.Emboss".
			IBorderSource extractor = new ResourceBorderSource(RPB_Prefix, sName);
			IBorderSource extractorRes = extractor;
			if (bExtraInfo)
				{
				string sExtraInfo;
				BorderBase.ReadHeader(extractor, "border.txt", out sExtraInfo);
				// An empty header means no extra sources, and the plain resource extractor is used
				// alone.
				if (sExtraInfo != "")
					extractor = BorderHelper.GetExtractorChain(extractor, sExtraInfo);
				}
			rep = new BorderImages(extractor, null, extractorRes, DefaultBorderImage, null, null);
			sm_defReps[iType] = rep;
			extractorRes.Dispose();
			// When a chain was built it is a separate object, so both it and the base extractor
			// are disposed.
			if (extractor != extractorRes)
				extractor.Dispose();
			}
		m_painter = rep.BuildPainter();
		m_rep = rep;

		// Marks m_rep as shared so Dispose does not free a cached representation.
		m_created = true;
		m_painter.BaseColor = clr;
		m_painter.FrameAmbient = frame;
		}
#endregion // Interface implementation

#region Properties
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public string AssemblyName
		{
		get
			{
			// Constant value; the setter ignores what it is given, and ShouldSerializeAssemblyName
			// keeps it out of saved output.
			return "ChartFX.Borders";
			}
		set
			{
			}
		}

	/// <summary>
	/// Get or set the base border color.
	/// </summary>
	[EldevexDescription("ImageBorder.Color")]
	[NotifyParentProperty(true)]
	public Color Color
		{
		get
			{
			return m_painter.Color;
			}
		set
			{
			// The host is told to repaint without a layout change, unlike Type, which passes true
			// for both flags.
			m_painter.Color = value;
			if (m_host != null)
				m_host.OnAdornmentDirty(false, false);
			}
		}

	/// <summary>Get or set the border type.</summary>
	[EldevexDescription("ImageBorder.Type")]
	[DefaultValue(ImageBorderType.Emboss)]
	[NotifyParentProperty(true)]
	public ImageBorderType Type
		{
		get
			{
			return m_type;
			}
		set
			{
			// Setting the current type does nothing, so no painter is rebuilt and the host is not
			// notified.
			if (m_type == value)
				return;

			Reset(value, true);
			if (m_host != null)
				m_host.OnAdornmentDirty(true, true);
			}
		}
#endregion // Properties

#region Reset IxxSerialize override
[EditorBrowsable(EditorBrowsableState.Never)]
public bool ShouldSerializeColor()
	{
	// Only a base color that is not Color.Empty is persisted; ResetColor goes back to that state
	// through the Color setter, which also notifies the host.
	return m_painter.BaseColor != Color.Empty;
	}

[EditorBrowsable(EditorBrowsableState.Never)]
public bool ShouldSerializeAssemblyName()
	{
	return false;
	}

[EditorBrowsable(EditorBrowsableState.Never)]
public void ResetColor()
	{
	Color = Color.Empty;
	}
#endregion // Reset IxxSerialize override

#region IAdornment members
	AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx graph, ref Rectangle rectFull, ref AdornmentInfo info, ref PaintInfo pi)
		{
		// Smoothing is switched off while the border images are drawn and restored afterwards,
		// whatever item was drawn.
		SmoothFlags smooth_old = graph.Smooth;
		graph.Smooth = SmoothFlags.None;
		switch (item)
			{
		case AdornmentItem.Back:
			Draw(ref info, ref pi, ref rectFull, true);
			break;

		case AdornmentItem.InternalBorder:
			Draw(ref pi, ref rectFull, (InternalBorder)info.nParam, ref info);
			break;

		case AdornmentItem.InnerPart:
			// The inner frame is drawn only for representations that have the Adorn_Back option.
			if ((m_rep.Options & BorderDrawFlags.Adorn_Back) != 0)
				DrawInner( ref info, ref pi, ref rectFull);

			break;
			}
		graph.Smooth = smooth_old;

		// Every draw call reports DoNotScrollWithContent.
		return AdornmentFlags.DoNotScrollWithContent;
		}
		
	void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle orig, ref Rectangle cont, int nParam)
		{
		switch (item)
			{
		case AdornmentItem.Back:
			{
			// Each element first probes the host, before any inset is computed.
			if (m_host != null && m_rep.Elements != null)
				foreach (BorderElement obj in m_rep.Elements)
					obj.ProbeElement(m_host);
				
			// Borders without adornments change orig only when nParam is non-zero. Otherwise cont
			// gets the rectangle inset by Edge, and orig gets the content inset only when nParam
			// is zero.
			if ((m_rep.Options & BorderDrawFlags.NoAdornments) != 0)
				{
				if (nParam != 0)
					m_painter.ApplyContentInset(ref orig, true, m_rep);
				}
			else
				{
				cont = m_painter.InsetRectangle(ref orig, ref m_rep.Edge);
				if (nParam == 0)
					m_painter.ApplyContentInset(ref orig, true, m_rep);
				}
			}
			break;
				
		case AdornmentItem.InternalBorder:
			RecalcLayoutInternal(ref orig, ref cont, (InternalBorder)nParam);
			break;

		case AdornmentItem.InnerPart:
			if ((m_rep.Options & BorderDrawFlags.Adorn_Back) != 0)
				RecalculateInner(ref orig);
			break;
			}
		}

	void IAdornment.GetInternalOffset(IAdornment adorn, InternalBorder intrBorder, out int iPos, out int iSize)
		{
		// A border with the FlagHorizontal bit reports the vertical offsets (Top and Height); any
		// other border reports Left and Width.
		if (((int)intrBorder & (int)InternalBorder.FlagHorizontal) != 0)
			{
			iPos = m_rep.Offset.Top;
			iSize = m_rep.Offset.Height;
			}
		else
			{
			iPos = m_rep.Offset.Left;
			iSize = m_rep.Offset.Width;
			}
		}
		
	AdornmentFlags IAdornment.Flags
		{
		get
			{
			// Calc is always set; the other flags follow the representation's options.
			AdornmentFlags dwFlags = AdornmentFlags.Calc;

			if ((m_rep.Options & BorderDrawFlags.NoInternalBorders) != 0)
				dwFlags |= AdornmentFlags.NoInternalBorders;
			if ((m_rep.Options & BorderDrawFlags.NoAdornments) == 0)
				dwFlags |= AdornmentFlags.NoScale;
			if ((m_rep.Options & BorderDrawFlags.UseMask) != 0)
				dwFlags |= AdornmentFlags.UseMask;
			return dwFlags;
			}
		}

	IAdornmentHost IAdornment.Host
		{
		get
			{
			return m_host;
			}
			
		set
			{
			m_host = value;
			// The host's frame ambient is passed to the painter, which later uses it to resolve
			// element colors in Draw.
			m_painter.FrameAmbient = value.FrameAmbient;
			}
		}
#endregion // IAdornment members

#region Internal members
	/// <summary>
	/// Draws one horizontal strip of the frame as a left piece, a tiled middle and a right piece,
	/// taking source row ibh.Y and destination top ibh.X. It returns the heights of the two end
	/// pieces. For rect.Width 100, a left piece 10 wide and a right piece 12 wide, the middle is
	/// tiled across 78 pixels. The source rectangle moves right by each piece's width, so the
	/// pieces sit side by side in the source image. With the Bottom bit and ibh.X 200, a piece 15
	/// high starts at y 185, unless ibh.PaddingRight is larger.
	/// </summary>
	void RecalcLayoutFrames(ref PaintInfo pi, ref Rectangle rect, ref BorderLayoutInfo ibh, BorderStyleFlags imageLeft, BorderStyleFlags imageMiddle, BorderStyleFlags imageRight, out int iHeightLeft, out int iHeightRight)
		{
		Size sizeTopLeft		= m_painter.GetElementSize(imageLeft);
		Size sizeTopRight		= m_painter.GetElementSize(imageMiddle);
		Size sizeTopRightSmall	= m_painter.GetElementSize(imageRight);

		// With the Bottom bit, each piece is bottom-aligned on ibh.X. It is clamped so it never sits
		// above ibh.PaddingRight, the top band height that DrawImpl has stored by then.
		bool bIsSizeByX = (imageLeft & BorderStyleFlags.Bottom) != 0;

		int iWidthTopLeft		= sizeTopLeft.Width;
		int iHeightTopLeft		= sizeTopLeft.Height;
		int iPosBottom			= ibh.X;
		Rectangle rectSrc = new Rectangle(0, ibh.Y, iWidthTopLeft, iHeightTopLeft);
		Rectangle rectDst = new Rectangle(rect.Left, iPosBottom, iWidthTopLeft, iHeightTopLeft);

		if (bIsSizeByX)
			rectDst.Y = System.Math.Max(iPosBottom - sizeTopLeft.Height, ibh.PaddingRight);

		m_painter.DrawBorder(ref pi, imageLeft, ref rectSrc, ref rectDst, ref ibh);

		rectSrc.Offset(iWidthTopLeft, 0);
		rectDst.Offset(iWidthTopLeft, 0);
		rectDst.Width = rect.Width - iWidthTopLeft - sizeTopRightSmall.Width;
		rectDst.Height = sizeTopRight.Height;
		if (bIsSizeByX)
			rectDst.Y = System.Math.Max(iPosBottom - sizeTopRight.Height, ibh.PaddingRight);

		// Tiles are shifted by Inset.Width for bottom-aligned strips and by Inset.Top for the
		// others.
		m_painter.DrawTiled(ref pi, imageMiddle, ref rectSrc, ref rectDst, bIsSizeByX ? m_rep.Inset.Width : m_rep.Inset.Top, true, ref ibh);

		rectSrc.Offset(sizeTopRight.Width, 0);
		rectDst.X = rectDst.Right;
		rectDst.Size = sizeTopRightSmall;
		if (bIsSizeByX)
			rectDst.Y = System.Math.Max(iPosBottom - sizeTopRightSmall.Height, ibh.PaddingRight);

		m_painter.DrawBorder(ref pi, imageRight, ref rectSrc, ref rectDst, ref ibh);

		iHeightLeft = iHeightTopLeft;
		iHeightRight = sizeTopRightSmall.Height;

		// When the external area is filled, the paddings grow to at least the end-piece widths, so
		// padding set by earlier calls is never reduced.
		if ((ibh.Side & BorderSide.FillingExternal) != 0)
			{
			ibh.PaddingLeft = System.Math.Max(ibh.PaddingLeft, iWidthTopLeft);
			ibh.PaddingTop = System.Math.Max(ibh.PaddingTop, sizeTopRightSmall.Width);
			}
		}

	/// <summary>
	/// Tiles one vertical side down rect, taking its source from row iPos, and returns the
	/// element's height. The caller adds that height to find the bottom strip's source row. A side
	/// with zero or negative height is not drawn, but its height is still returned. rect is changed
	/// by reference: its width becomes the element width, and its X moves left for right-hand
	/// sides.
	/// </summary>
	int RecalcLayoutOneSide(ref PaintInfo pi, ref Rectangle rect, int iPos, BorderStyleFlags imageLong, ref BorderLayoutInfo ibh)
		{
		int iShift;
		Size sizeRepString = m_painter.GetElementSize(imageLong);
		if (rect.Height > 0)
			{
			Rectangle rectSrc = new Rectangle(0, iPos, sizeRepString.Width, sizeRepString.Height);

			// The left side is shifted by Inset.Left; the right side by Inset.Width.
			if (imageLong == BorderStyleFlags.Frame_Left)
				iShift = m_rep.Inset.Left;
			else
				iShift = m_rep.Inset.Width;

			// Sides with the Right bit are drawn leftward from rect.X, so a right side starting at
			// rect.Right stays inside the frame.
			if ((imageLong & BorderStyleFlags.Right) != 0)
				rect.X -= sizeRepString.Width;

			rect.Width = sizeRepString.Width;
			m_painter.DrawTiled(ref pi, imageLong, ref rectSrc, ref rect, iShift, false, ref ibh);
			}

		return sizeRepString.Height;
		}

	void DrawImpl(ref PaintInfo pi, ref Rectangle rect, ref BorderLayoutInfo ibh)
		{
		Rectangle rectLeftBack, rectTopBack;
		rectLeftBack = rectTopBack = new Rectangle(0, 0, 0, 0);

		// The rectangle is first adjusted for the representation's elements, so all later
		// positions are relative to the adjusted frame.
		m_painter.AdjustForElements(ref rect, m_rep);

		int iHeightLeft, iHeightRight;
		RecalcLayoutFrames(ref pi, ref rect, ref ibh, ibh.LeftStyle, ibh.TopStyle, ibh.RightStyle, out iHeightLeft, out iHeightRight);

		// This stores the top strip's height, which the bottom strip uses as the highest Y its
		// pieces may take when they are bottom-aligned.
		ibh.PaddingRight = System.Math.Max(iHeightLeft, iHeightRight);

		rectLeftBack.X = rect.Left;
		rectLeftBack.Y = rect.Top + iHeightLeft;
		// A side fills the space between the corner pieces: with rect.Height 200, a top-left
		// corner 10 high and a bottom-left corner 12 high, the left side is 178 high.
		rectLeftBack.Height = rect.Height - (iHeightLeft + m_painter.GetElementSize(ibh.BottomStyle).Height);

		// The sides' source rows start just below the top strip, at iHeightLeft.
		int iSideHeight = RecalcLayoutOneSide(ref pi, ref rectLeftBack, iHeightLeft, ibh.CaptionStyle, ref ibh);
		rectTopBack.X = rect.Right;
		rectTopBack.Y = rect.Top + iHeightRight;
		rectTopBack.Height = rect.Height - (iHeightRight + m_painter.GetElementSize(ibh.OuterStyle).Height);

		RecalcLayoutOneSide(ref pi, ref rectTopBack, iHeightLeft, ibh.ShadowStyle, ref ibh);
		iHeightLeft += iSideHeight;
		// The bottom strip's source row follows the top strip and the side: a top height of 10 and
		// a side height of 20 put it at row 30. Its destination is the frame's bottom edge.
		ibh.Y = iHeightLeft;
		ibh.X = rect.Bottom;
		RecalcLayoutFrames(ref pi, ref rect, ref ibh, ibh.BottomStyle, ibh.InnerStyle, ibh.OuterStyle, out iHeightLeft, out iHeightRight);
		ibh.PaddingBottom = System.Math.Max(iHeightLeft, iHeightRight);
		}

	/// <summary>
	/// Paints the whole background frame. The steps are a gradient over the element rectangles,
	/// bands in the external color, the back area inset by Edge, the three-pass frame from DrawImpl
	/// and optionally the elements. On return rectFull has had the content inset applied. The back
	/// rectangle is saved in info.rBack, and the internal-border Draw overload later carves pieces
	/// out of it.
	/// </summary>
	void Draw(ref AdornmentInfo info, ref PaintInfo pi, ref Rectangle rectFull, bool bCallObjectsDraw)
		{
		Rectangle rectOrig = rectFull;
		IGraphicsEx graph = pi.gx;
		if ((m_rep.Options & BorderDrawFlags.Adorn_Back) != 0)
			{
			Rectangle[] rects = m_painter.ComputeElementRects(m_rep.GradientAnchors, rectFull);
			if (rects != null)
				{
				// The gradient runs from the ambient's frame color, based on BaseColor, to the
				// color of the representation's fill source.
				Color clrLeft = m_painter.FrameAmbient.GetElementColor(ElementColor.Frame, m_painter.BaseColor);
				Color clrRight = m_painter.FrameAmbient.GetElementColor(m_rep.FillSource, Color.Empty);
				
				Brush brush = new LinearGradientBrush(rectFull, clrLeft, clrRight, m_rep.GradientMode);
				pi.gx.FillRectangles(brush, rects);
				brush.Dispose();
				}
			}

		m_painter.UpdateColorAttributes(m_rep, ref info);
		m_painter.AdjustForElements(ref rectFull, m_rep);

		// Space removed by AdjustForElements: a rectOrig 300 wide that shrinks to 290 gives 10,
		// which widens the right band below so the removed strip is also filled.
		int iRectHorzExtraSpace = rectOrig.Width - rectFull.Width;
		int iRectVertExtraSpace = rectOrig.Height - rectFull.Height;

		Rectangle rect;
		// A transparent external color skips the bands and also the decor adornments.
		if (info.clrExternal != Color.Transparent)
			{
			Brush brushExternal = new SolidBrush(info.clrExternal);
			Rectangle rectFrame = m_rep.Frame;
			if (rectFrame.Top != 0)
				{
				rect = new Rectangle(rectOrig.Left, rectOrig.Top, rectOrig.Width, rectFrame.Top);
				graph.FillRectangle(brushExternal, rect);
				}
			if (rectFrame.Left != 0)
				{
				rect = new Rectangle(rectOrig.Left, rectOrig.Top, rectFrame.Left, rectOrig.Height);
				graph.FillRectangle(brushExternal, rect);
				}
			if (rectFrame.Height != 0)
				{
				rect = new Rectangle(rectOrig.Left, rectOrig.Bottom - rectFrame.Height - iRectVertExtraSpace, rectOrig.Width, rectFrame.Height + iRectVertExtraSpace);
				graph.FillRectangle(brushExternal, rect);
				}
			if (rectFrame.Width != 0)
				{
				rect = new Rectangle(rectOrig.Right - rectFrame.Width - iRectHorzExtraSpace, rectOrig.Top, rectFrame.Width + iRectHorzExtraSpace, rectOrig.Height);
				graph.FillRectangle(brushExternal, rect);
				}
			brushExternal.Dispose();

			if ((m_rep.Options & BorderDrawFlags.Adorn_Decor) != 0)
				m_painter.DrawAdornments(ref pi, ref rectOrig);
			}

		// The back area is the adjusted frame inset by the Edge margins; it is painted unless
		// info.bNoBack is set.
		rect = m_painter.InsetRectangle(ref rectFull, ref m_rep.Edge);
		if (!info.bNoBack)
			BorderHelper.PaintBorder(ref pi, ref rect, info.adornmentBack, info.clrBack, null);

		info.rBack = rect;

		BorderLayoutInfo ibh = new BorderLayoutInfo();
		ibh.Side = 0;
		ibh.Y = 0;
		// The top strip is drawn at the frame's top edge, taken from source row 0.
		ibh.X = rectFull.Top;
		ibh.PrimaryColor = info.clrBack;
		ibh.SecondaryColor = info.clrExternal;
		ibh.LeftStyle = BorderStyleFlags.Frame_TopLeft;
		ibh.TopStyle = BorderStyleFlags.Frame_Top;
		ibh.RightStyle = BorderStyleFlags.Frame_TopRight;
		ibh.BottomStyle = BorderStyleFlags.Frame_BottomLeft;
		ibh.InnerStyle = BorderStyleFlags.Frame_Bottom;
		ibh.OuterStyle = BorderStyleFlags.Frame_BottomRight;
		ibh.CaptionStyle = BorderStyleFlags.Frame_Left;
		ibh.ShadowStyle = BorderStyleFlags.Frame_Right;

		DrawImpl(ref pi, ref rectFull, ref ibh);

		// The internal-border overload calls this with bCallObjectsDraw false, so the elements are
		// drawn only by the background call.
		if (bCallObjectsDraw && info.host != null && m_rep.Elements != null)
			foreach (BorderElement obj in m_rep.Elements)
				obj.DrawElement(info.host, pi.gx, ref rectFull);

		m_painter.ApplyContentInset(ref rectFull, false, m_rep);
		}

	/// <summary>
	/// Draws one internal dividing border on the side named by bClearRect and removes its width
	/// from rectFull. Without adornments it paints a plain band in the external color and redraws
	/// the full frame in what remains. Otherwise it paints the matching piece of the saved back
	/// area, shrinks info.rBack by it, and draws corner and expand images along the divider.
	/// </summary>
	void Draw(ref PaintInfo pi, ref Rectangle rectFull, InternalBorder bClearRect, ref AdornmentInfo info)
		{
		int iBorder;
		if ((m_rep.Options & BorderDrawFlags.NoAdornments) != 0)
			{
			int iPos;
			Rectangle rect;

			// The band is Layout wide for borders with FlagHorizontal and Kind high for the
			// others. With rectFull X 0, width 100 and Layout 8, Right puts the band at 0 to 8 and
			// leaves 8 to 100, while Left leaves 0 to 92 and puts the band at 92 to 100.
			if (((int)bClearRect & (int)InternalBorder.FlagHorizontal) != 0)
				{
				iBorder = m_rep.Layout;
				rectFull.Width -= iBorder;
				if (bClearRect == InternalBorder.Right)
					{
					iPos = rectFull.X;
					rectFull.X += iBorder;
					}
				else
					iPos = rectFull.Right;
					
				rect = new Rectangle(iPos, rectFull.Y, iBorder, rectFull.Height);
				}
			else
				{
				iBorder = m_rep.Kind;
				rectFull.Height -= iBorder;
				if (bClearRect == InternalBorder.Bottom)
					{
					iPos = rectFull.Y;
					rectFull.Y += iBorder;
					}
				else
					iPos = rectFull.Bottom;
					
				rect = new Rectangle(rectFull.X, iPos, rectFull.Width, iBorder);
				}

			BorderHelper.PaintBorder(ref pi, ref rect, null, info.clrExternal, null);
			Draw(ref info, ref pi, ref rectFull, false);
			return;
			}

		Rectangle rectClear = new Rectangle(0, 0, 0, 0);
		Rectangle rectBack = info.rBack;
		BorderLayoutInfo ibh = new BorderLayoutInfo();

		if (((int)bClearRect & (int)InternalBorder.FlagHorizontal) != 0)
			{
			if (bClearRect == InternalBorder.Left)
				{
				if ((m_rep.Options & BorderDrawFlags.UseMask) == 0)
					{
					rectBack.Width = rectBack.Left - rectFull.Left + rectFull.Width;
					rectBack.Width += m_rep.Gap.Left;
					iBorder = rectBack.Width + m_rep.Spacing.Left;
					}
				else
					{
					rectBack.Width = rectFull.Left - rectBack.Left + rectFull.Width;
					iBorder = rectBack.Width;
					}

				// info.rBack is reduced after each internal border, so a following call works on
				// what is left of the back area.
				info.rBack.X += iBorder;
				}
			else
				{
				// The piece ends at the back area's right edge: with both right edges at 300 and
				// rectFull 100 wide, it spans from 200 plus Gap.Width to 300.
				rectBack.Width = rectBack.Right - rectFull.Right + rectFull.Width - m_rep.Gap.Width;
				rectBack.X = info.rBack.Right - rectBack.Width;
				iBorder = rectBack.Width + m_rep.Spacing.Width;
				}

			info.rBack.Width -= iBorder;
			}
		else
			{
			if (bClearRect == InternalBorder.Top)
				{
				if ((m_rep.Options & BorderDrawFlags.UseMask) == 0)
					{
					rectBack.Height = rectBack.Top - rectFull.Top + rectFull.Height;
					rectBack.Height += m_rep.Gap.Top;
					iBorder = rectBack.Height + m_rep.Spacing.Top;
					}
				else
					{
					rectBack.Height = rectFull.Top - rectBack.Top + rectFull.Height;
					iBorder = rectBack.Height;
					}

				info.rBack.Y += iBorder;
				}
			else
				{
				rectBack.Height = rectBack.Bottom - rectFull.Bottom + rectFull.Height - m_rep.Gap.Height;
				rectBack.Y = info.rBack.Bottom - rectBack.Height;
				iBorder = rectBack.Height + m_rep.Spacing.Height;
				}

			info.rBack.Height -= iBorder;
			}

		if (!info.bNoBack)
			BorderHelper.PaintBorder(ref pi, ref rectBack, info.adornmentBack, info.clrBack, info.host);

		rectBack = rectFull;
		if (((int)bClearRect & (int)InternalBorder.FlagHorizontal) != 0)
			{
			if (!info.bNoAdornment)
				{
				Size sizeExtra = m_painter.GetElementSize(BorderStyleFlags.Frame_Corner_Outer_TopLeft);
				Size sizeWHSm = m_painter.GetElementSize(BorderStyleFlags.Frame_Corner_Inner_TopLeft);
				if (bClearRect == InternalBorder.Left)
					{
					rectBack.X = rectBack.Right - m_rep.Layout;
					// The IsVisible value passed to the painter is false for Left and Top dividers
					// and true for Right and Bottom ones.
					ibh.IsVisible = false;
					}
				else
					{
					rectBack.X += m_rep.Offset.Left;
					ibh.IsVisible = true;
					}

				rectBack.Y -= m_rep.Offset.Top;
				rectBack.Size = sizeExtra;
				m_painter.DrawBorder(ref pi, BorderStyleFlags.Frame_Corner_Outer_TopLeft, ref rectClear, ref rectBack, ref ibh);

				rectBack.Y += sizeExtra.Height;
				// The tiled middle fills what the two corners leave: a height of 200 with
				// Offset.Top 5, Offset.Height 5 and corners 10 and 8 high gives 192.
				rectBack.Height = rectFull.Height + m_rep.Offset.Top + m_rep.Offset.Height - (sizeExtra.Height + sizeWHSm.Height);
				rectBack.Width = m_painter.GetElementSize(BorderStyleFlags.Frame_CornerExpand_LeftTop).Width;

				m_painter.DrawTiled(ref pi, BorderStyleFlags.Frame_CornerExpand_LeftTop, ref rectClear, ref rectBack, m_rep.Inset.Left, false, ref ibh);

				rectBack.Y = rectFull.Bottom - sizeWHSm.Height + m_rep.Offset.Height;
				rectBack.Size = sizeWHSm;
				m_painter.DrawBorder(ref pi, BorderStyleFlags.Frame_Corner_Inner_TopLeft, ref rectClear, ref rectBack, ref ibh);
				}

			// rectFull loses Offset.Width, the same amount RecalcLayoutInternal removes for an
			// adorned vertical divider.
			iBorder = m_rep.Offset.Width;
			if (bClearRect == InternalBorder.Right)
				rectFull.X += iBorder;

			rectFull.Width -= iBorder;
			}
		else
			{
			if (!info.bNoAdornment)
				{
				Size sizeExtra = m_painter.GetElementSize(BorderStyleFlags.Frame_Corner_Outer_TopRight);
				Size sizeWHSm = m_painter.GetElementSize(BorderStyleFlags.Frame_Corner_Inner_TopRight);
				if (bClearRect == InternalBorder.Top)
					{
					rectBack.Y = rectBack.Bottom - m_rep.Kind;
					ibh.IsVisible = false;
					}
				else
					{
					rectBack.Y += m_rep.Clip.Top;
					ibh.IsVisible = true;
					}

				rectBack.X -= m_rep.Clip.Left;
				rectBack.Size = sizeExtra;
				m_painter.DrawBorder(ref pi, BorderStyleFlags.Frame_Corner_Outer_TopRight, ref rectClear, ref rectBack, ref ibh);

				rectBack.X += sizeExtra.Width;
				rectBack.Width = rectFull.Width + m_rep.Clip.Left + m_rep.Clip.Width - (sizeExtra.Width + sizeWHSm.Width);
				rectBack.Height = m_painter.GetElementSize(BorderStyleFlags.Frame_CornerExpand_TopLeft).Height;

				m_painter.DrawTiled(ref pi, BorderStyleFlags.Frame_CornerExpand_TopLeft, ref rectClear, ref rectBack, m_rep.Inset.Left, true, ref ibh);

				rectBack.X = rectFull.Right - sizeWHSm.Width + m_rep.Clip.Width;
				rectBack.Size = sizeWHSm;
				m_painter.DrawBorder(ref pi, BorderStyleFlags.Frame_Corner_Inner_TopRight, ref rectClear, ref rectBack, ref ibh);
				}

			// rectFull loses Clip.Height here, as RecalcLayoutInternal does for an adorned
			// horizontal divider.
			iBorder = m_rep.Clip.Height;
			if (bClearRect == InternalBorder.Bottom)
				rectFull.Y += iBorder;

			rectFull.Height -= iBorder;
			}
		}

	/// <summary>
	/// Removes the space of one internal border from the layout without drawing. rectFull loses
	/// Layout or Kind without adornments, or Offset.Width or Clip.Height with them, which are the
	/// amounts Draw removes. rectFullInned loses the matching Spacing value. Both rectangles are
	/// moved only for Right and Bottom dividers.
	/// </summary>
	void RecalcLayoutInternal(ref Rectangle rectFull, ref Rectangle rectFullInned, InternalBorder bClearRect)
		{
		int iShiftInternal = 0;
		bool bNoAdornments = (m_rep.Options & BorderDrawFlags.NoAdornments) != 0;

		if (bNoAdornments)
			m_painter.ApplyContentInset(ref rectFull, true, m_rep);

		if (((int)bClearRect & (int)InternalBorder.FlagHorizontal) != 0)
			{
			int iAlign;
			if (bNoAdornments)
				iAlign = m_rep.Layout;
			else
				iAlign = m_rep.Offset.Width;
				
			if (bClearRect == InternalBorder.Right)
				{
				iShiftInternal = m_rep.Spacing.Width;
				rectFull.X += iAlign;
				rectFullInned.X += iShiftInternal;
				}
			else
				iShiftInternal = m_rep.Spacing.Left;

			rectFull.Width -= iAlign;
			rectFullInned.Width -= iShiftInternal;
			}
		else
			{
			int iAlign;
			if (bNoAdornments)
				iAlign = m_rep.Kind;
			else
				iAlign = m_rep.Clip.Height;

			if (bClearRect == InternalBorder.Bottom)
				{
				iShiftInternal = m_rep.Spacing.Height;
				rectFull.Y += iAlign;
				rectFullInned.Y += iShiftInternal;
				}
			else
				iShiftInternal = m_rep.Spacing.Top;

			rectFull.Height -= iAlign;
			rectFullInned.Height -= iShiftInternal;
			}
		}

	/// <summary>
	/// Draws the inner frame around the content. When the painter has a nested adornment, the work
	/// is passed to it. Otherwise the inner corner images are drawn with DrawImpl, and rectFull is
	/// then shrunk to the visible inner area.
	/// </summary>
	void DrawInner(ref AdornmentInfo info, ref PaintInfo pi, ref Rectangle rectFull)
		{
		IAdornment adornInt;

		adornInt = m_painter.Adornment;
		if (adornInt != null)
			{
			// The nested adornment sees the painter color as the external color for this call
			// only; the caller's value is put back afterwards.
			Color clr = info.clrExternal;
			info.clrExternal = m_painter.Color;
			adornInt.Draw( AdornmentItem.Back, pi.gx, ref rectFull, ref info, ref pi);
			info.clrExternal = clr;
			return;
			}

		m_painter.AdjustForElements(ref rectFull, m_rep);

		// Draw internal or external frame
		BorderStyleFlags iLeftRect, iTopRect, iRightRect, iBottomRect;
		// Without Adorn_Images3D, opposite sides share one corner-expand image; with it, each side
		// has its own decor image.
		if ((m_rep.Options & BorderDrawFlags.Adorn_Images3D) == 0)
			{
			iLeftRect		= BorderStyleFlags.Frame_CornerExpand_LeftTop;
			iTopRect		= BorderStyleFlags.Frame_CornerExpand_TopLeft;
			iRightRect		= BorderStyleFlags.Frame_CornerExpand_LeftTop;
			iBottomRect		= BorderStyleFlags.Frame_CornerExpand_TopLeft;
			}
		else
			{
			iLeftRect		= BorderStyleFlags.Frame_DecorExpand_Left;
			iTopRect		= BorderStyleFlags.Frame_DecorExpand_Up;
			iRightRect		= BorderStyleFlags.Frame_DecorExpand_Right;
			iBottomRect		= BorderStyleFlags.Frame_DecorExpand_Down;
			}

		BorderLayoutInfo ibh = new BorderLayoutInfo();

		ibh.Side = BorderSide.Inner;
		// The external area is filled only when the back color is not transparent and differs from
		// the external color. This also makes RecalcLayoutFrames widen the paddings.
		if (info.clrBack != info.clrExternal && info.clrBack != Color.Transparent)
			ibh.Side |= BorderSide.FillingExternal;

		ibh.Y = 0;
		ibh.X = rectFull.Top;
		ibh.PrimaryColor = info.clrBack;
		ibh.SecondaryColor = info.clrExternal;

		ibh.LeftStyle		= BorderStyleFlags.Frame_Inner_TopLeft;
		ibh.TopStyle		= iTopRect;
		ibh.RightStyle		= BorderStyleFlags.Frame_Inner_TopRight;
		ibh.BottomStyle		= BorderStyleFlags.Frame_Inner_BottomLeft;
		ibh.InnerStyle		= iBottomRect;
		ibh.OuterStyle		= BorderStyleFlags.Frame_Inner_BottomRight;
		ibh.CaptionStyle	= iLeftRect;
		ibh.ShadowStyle		= iRightRect;

		if ((ibh.Side & BorderSide.FillingExternal) != 0)
			{
			Rectangle[] rInnerRects = m_painter.ComputeElementRects(m_rep.Anchors, rectFull);
			if (rInnerRects != null)
				{
				Brush brush = new SolidBrush(info.clrBack);
				pi.gx.FillRectangles(brush, rInnerRects);
				brush.Dispose();
				}
			}

		DrawImpl(ref pi, ref rectFull, ref ibh);

		// Recalc visible rectangle
		RecalculateInner(ref rectFull);
		}

	/// <summary>
	/// Shrinks rect to the visible inner area. It uses the nested adornment's background layout
	/// when there is one, and the Margin inset otherwise.
	/// </summary>
	void RecalculateInner(ref Rectangle rect)
		{
		IAdornment adornInt = m_painter.Adornment;
		if (adornInt != null)
			{
			Rectangle rectContent = rect;
			// Only rect is returned; the content rectangle the nested layout fills in is
			// discarded.
			adornInt.RecalcLayout(AdornmentItem.Back, ref rect, ref rectContent, 0);
			return;
			}

		rect = m_painter.InsetRectangle(ref rect, ref m_rep.Margin);
		}
#endregion // Internal members

#region Class ImageBorderConverter
	public class ImageBorderConverter : TypeConverter
		{
		// Overrides the CanConvertTo method of TypeConverter.
		// This method verifies which types this type can be converted to.
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
			// "destinationType" is the "target" to which the property is being converted. e.g. InstanceDescriptor should support at least
			// a constructor and full property accessors.
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			// invoke the base method.
			return base.CanConvertTo(context, destinationType);
			}

		// Overrides the ConvertTo method of TypeConverter.
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
			// Designer output recreates the border through the ImageBorder(ImageBorderType)
			// constructor, passing only Type. Because isComplete is false, the serializer is also
			// told to write the remaining properties.
			if (destinationType == typeof(InstanceDescriptor))
				{
				ImageBorder s = (ImageBorder)value;

				// the destinationType is requesting an InstanceDescriptor - create one.
				ConstructorInfo ci = typeof(ImageBorder).GetConstructor(new Type[] { typeof(ImageBorderType) });

				return new InstanceDescriptor(ci, new object[] { s.Type }, false);
				}

			return base.ConvertTo(context, culture, value, destinationType);
			}

		// Overrides the GetProperties method of TypeConverter.
		// This method returns a PropertyDescriptionCollection of the sub-properties of this type.
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] attributes)
			{
			// The border's own properties are returned, so it can be expanded in a property grid.
			return TypeDescriptor.GetProperties(value, attributes);
			}

		// Overrides the GetPropertiesSupported method of TypeConverter.
		// This method returns true if the expandable object type supports sub-properties.
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
			return true;
			}
		}
#endregion // Class ImageBorderConverter
	}
}
