/*
 * Loads a bitmap border from a border source and paints it. BorderBase reads the shared layout
 * fields from a config stream in a fixed order. BorderImages then fills positional bitmap and mask
 * slots and trims its option flags to match what was actually found. BuildPainter hands those
 * arrays to an ImageBorderPainter, which takes a slot from the low five bits of a style flag,
 * tints masks through a cached color matrix and draws single, tiled or corner pieces.
 * BorderElement holds one extra adornment whose bounds are relative to the painted area, and a
 * host draws it. Stock images are static and shared, so disposal skips them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.Borders
{
	internal abstract class BorderBase : IDisposable
	{
		/// <summary>
		/// AdjustForElements uses Inset.Top and Inset.Left as the steps the frame width and height
		/// are rounded to; a zero value turns that rounding off.
		/// </summary>
		internal Rectangle Inset;
		internal Rectangle Frame;
		/// <summary>
		/// ContentInset is applied only when its Width is nonzero, and InsetRectangle treats its
		/// Width and Height as the right and bottom amounts.
		/// </summary>
		internal Rectangle ContentInset;
		internal Rectangle Margin;
		internal Rectangle Edge;
		internal Rectangle Clip;
		internal Rectangle Offset;
		/// <summary>
		/// Layout and Kind are read as raw integers and nothing in this file interprets them.
		/// </summary>
		internal int Layout;
		internal int Kind;
		internal string MaskConfigName;
		internal string ImageName;
		internal BorderDrawFlags Options;
		internal BorderElement[] Elements;
		internal BorderInsets[] Anchors;
		internal Rectangle Gap;
		internal Rectangle Spacing;
		internal BorderType BorderKind;
		internal BorderInsets[] GradientAnchors;
		internal LinearGradientMode GradientMode;
		internal ElementColor FillSource;

		public abstract void Dispose();

		public abstract BorderPainter BuildPainter();

		internal static Rectangle ReadRectangle(IBorderSource extractorData)
		{
			// The four integers are consumed in left, top, width, height order, so callers must
			// read rectangles in exactly the sequence the stream stores them.
			int	left = extractorData.GetInteger();
			int	top = extractorData.GetInteger();
			int	width = extractorData.GetInteger();
			int	height = extractorData.GetInteger();

			return new Rectangle(left, top, width, height);
		}

		internal static BorderInsets[] ReadAnchors(IBorderSource extractorData)
		{
			// A count of zero gives null rather than an empty array. Otherwise each anchor takes
			// five integers: edges, X, Y, width and height.
			int indexCount = extractorData.GetInteger();
			if (indexCount == 0)
			{
				return null;
			}

			BorderInsets[] anchors = new BorderInsets[indexCount];
			for (int i = 0; i < indexCount; ++i)
			{
				anchors[i].Edges = (BorderEdges)extractorData.GetInteger();
				anchors[i].X = extractorData.GetInteger();
				anchors[i].Y = extractorData.GetInteger();
				anchors[i].Width = extractorData.GetInteger();
				anchors[i].Height = extractorData.GetInteger();
			}
			return anchors;
		}

		private object ReadEnum(IBorderSource extractorData, Type type)
		{
			// The parse ignores case, and a name that matches no member makes Enum.Parse throw
			// ArgumentException.
			string value = extractorData.GetString();
			return Enum.Parse(type, value, true);
		}

		protected void Load(IBorderSource extractorData, string fileName, string fileNameConfig) 
		{
			// Nothing is read when extractorData is null or the config cannot be opened, so every
			// field keeps its default. With no explicit config name, one is built from fileName
			// with a .txt extension.
			if (extractorData != null)
			{
				if (fileNameConfig == null)
				{
					fileNameConfig = extractorData.GetNameMask(null, fileName, ".txt", BorderNameOptions.Config);
				}

				if (extractorData.OpenData(fileNameConfig))
				{
					// The read order below is the stream layout. The type name appears only when
					// the BorderType flag is set, and the gradient block appears only when
					// Adorn_Back is set in the stored flags, so adding or moving a read shifts
					// every later field.
					Options = (BorderDrawFlags)extractorData.GetInteger();
					if ((Options & BorderDrawFlags.BorderType) != 0)
					{
						BorderKind = (BorderType)ReadEnum(extractorData, typeof(BorderType));
					}

					ImageName = extractorData.GetString();
					MaskConfigName = extractorData.GetString();
					Frame = ReadRectangle(extractorData);
					ContentInset = ReadRectangle(extractorData);
					Edge = ReadRectangle(extractorData);
					Inset = ReadRectangle(extractorData);
					Offset = ReadRectangle(extractorData);
					Layout = extractorData.GetInteger();
					Clip = ReadRectangle(extractorData);
					Kind = extractorData.GetInteger();
					Gap = ReadRectangle(extractorData);
					Spacing = ReadRectangle(extractorData);
					Anchors = ReadAnchors(extractorData);
					Margin = ReadRectangle(extractorData);

					//  Elements
					int indexCount = extractorData.GetInteger();
					// A zero element count leaves Elements null.
					if (indexCount != 0)
					{
						Elements = new BorderElement[indexCount];
						for (int i = 0; i < indexCount; ++i)
						{
							Elements[i] = new BorderElement(extractorData);
						}
					}

					//  Gradient fields
					if ((Options & BorderDrawFlags.Adorn_Back) != 0)
					{
						GradientMode = (LinearGradientMode)ReadEnum(extractorData, typeof(LinearGradientMode));
						FillSource = (ElementColor)ReadEnum(extractorData, typeof(ElementColor));
						GradientAnchors = ReadAnchors(extractorData);
					}

					extractorData.CloseData();
				}
			}
		}

		public static BorderDrawFlags ReadHeader(IBorderSource extractorData, string dataFile, out string std)
		{
			// Only the flags, the optional type name and the image name are read, and the same
			// order as Load is kept. If the file cannot be opened, the flags are 0 and std is
			// null.
			BorderDrawFlags type = 0;
			if (extractorData.OpenData(dataFile))
			{
				type = (BorderDrawFlags)extractorData.GetInteger();
				if ((type & BorderDrawFlags.BorderType) != 0)
				{
					extractorData.GetString();
				}
				std = extractorData.GetString();
				extractorData.CloseData();
			}
			else
			{
				std = null;
			}
			return type;
		}

		protected BorderBase()
		{
		}
	}
	
	/// <summary>
	/// Bitmap slots are positional: slot 0 is always null, slot 1 is the main bitmap, slots 2 to 8
	/// are the remaining indexed images, slots 9 to 14 are only read without ExternalFrame, 15 to
	/// 18 are the inner corners (Adorn_Back) and 19 to 22 the 3-D inner sides (Adorn_Images3D).
	/// Painters select a slot by masking the style flags, so this numbering must stay fixed.
	/// </summary>
	internal sealed class BorderImages : BorderBase
	{
		private const int FirstStockSet = 0;
		private const int SecondStockSet = 8;
		private const int StockCount = 16;

		internal Bitmap[] Images;
		internal Size[] ImageSizes;
		internal Bitmap[] Masks;
		internal Bitmap[] ExtensionMasks;
		internal static Bitmap[] StockImages;
		internal static Bitmap[] StockMasks;

		public BorderImages(IBorderSource extractorData, IBorderSource extractorDataMask, IBorderSource extractorConfig, string fileName, string dataFileName, Bitmap bmpMain)
		{
			System.Collections.ArrayList bitmaps = new System.Collections.ArrayList(15);
			string path;
			int index, stockIndex, iBitmapCount, stockOffset;

			// Slot 0 is a placeholder, so the slot number matches the number that a style flag's
			// low bits select.
			bitmaps.Add(null);	// No main bitmap
			if (bmpMain == null)
			{
				bmpMain = (Bitmap)extractorData.GetImage(fileName);
			}
			bitmaps.Add(bmpMain);

			// The config must be loaded first, because every branch below tests the Options it
			// sets.
			Load(extractorConfig, fileName, dataFileName);

			// path is a pattern that string.Format fills with the slot number to name each
			// numbered image.
			path = extractorData.GetNameMask(null, fileName, null, BorderNameOptions.Numbered);
			for (index = 2; index < 9; ++index)
			{
				bmpMain = (Bitmap)extractorData.GetImage(string.Format(path, index));
				bitmaps.Add(bmpMain);
			}

			// With an external frame, slots 9 to 14 get nulls so that the later slots keep their
			// positions. Otherwise each image is added even when it is missing, because allBitmaps
			// is true.
			if ((Options & BorderDrawFlags.ExternalFrame) != 0)
			{
				index = 9;
				for( ; index < 15; ++index)
				{
					bitmaps.Add(null);
				}
			}
			else
			{
				LoadIndex(9, 15, path, extractorData, bitmaps, true);
			}

			// stockOffset picks which block of eight among the 16 stock images and masks feeds
			// slots 15 to 22.
			if ((Options & BorderDrawFlags.StockFirstSet) != 0)
			{
				stockOffset = FirstStockSet;
			}
			else
			{
				stockOffset = SecondStockSet;
			}

			if ((Options & BorderDrawFlags.BorderType) != 0)
			{
				// Both flags are forced on, but no inner slots are added. The painter draws
				// through a default border instead, because its constructor sees the same
				// BorderType flag.
				Options |= BorderDrawFlags.Adorn_Back | BorderDrawFlags.Adorn_Images3D;
			}
			else if ((Options & (BorderDrawFlags.StockFirstSet | BorderDrawFlags.StockImages)) != 0)
			{
				LoadStockImages();
				Options |= BorderDrawFlags.Adorn_Back | BorderDrawFlags.Adorn_Images3D;
				// Stock bitmaps are shared statics that are copied by reference into slots 15 to
				// 22.
				for (index = 15, stockIndex = stockOffset; index < 23; ++index, ++stockIndex)
				{
					bitmaps.Add(StockImages[stockIndex]);
				}
			}
			else if (LoadIndex(15, 19, path, extractorData, bitmaps, false))
			{
				Options |= BorderDrawFlags.Adorn_Back;
				if (LoadIndex(19, 23, path, extractorData, bitmaps, false))
				{
					Options |= BorderDrawFlags.Adorn_Images3D;
				}
			}

			// The count depends on what was found. It is 15 with BorderType or with no inner
			// images, 19 with corners only, and 23 with stock images or with corners plus sides.
			Images = (Bitmap[])bitmaps.ToArray(typeof(Bitmap));
			iBitmapCount = Images.Length;

			if (MaskConfigName != null && MaskConfigName != "")
			{
				if (extractorDataMask == null)
				{
					// When no mask source is passed in, one is looked up from MaskConfigName
					// through the config source; if none is found, no masks are used at all.
					extractorDataMask = BorderHelper.GetExtractorChain(extractorConfig, MaskConfigName);
				}

				if (extractorDataMask != null)
				{
					// Masks has the same length as Images, so a slot number indexes both arrays. A
					// run that stops at a missing file leaves its later slots null.
					Masks = new Bitmap[iBitmapCount];
					
					path = extractorDataMask.GetNameMask(null, "Mask01.bmp", null, BorderNameOptions.Numbered);
					LoadIndexAsTransparency(1, 9, path, extractorDataMask, Masks, 1);
					if ((Options & BorderDrawFlags.ExternalFrame) == 0)
					{
						LoadIndexAsTransparency(9, 15, path, extractorDataMask, Masks, 9);
					}
					if ((Options & BorderDrawFlags.BorderType) == 0)
					{
						if ((Options & (BorderDrawFlags.StockFirstSet | BorderDrawFlags.StockImages)) != 0)
						{
							for (index = 15, stockIndex = stockOffset; index < 23; ++index, ++stockIndex)
							{
								Masks[index] = StockMasks[stockIndex];
							}
						}
						else
						{
							// Missing inner-corner masks clear Adorn_Back, and Adorn_Images3D is
							// only kept while Adorn_Back is still set.
							if ((Options & BorderDrawFlags.Adorn_Back) != 0 &&
								!LoadIndexAsTransparency(15, 19, path, extractorDataMask, Masks, 15))
							{
								Options &= ~BorderDrawFlags.Adorn_Back;
							}

							if ((Options & BorderDrawFlags.Adorn_Back) != 0 && (Options & BorderDrawFlags.Adorn_Images3D) != 0 &&
								!LoadIndexAsTransparency(19, 23, path, extractorDataMask, Masks, 19))
							{
								Options &= ~BorderDrawFlags.Adorn_Images3D;
							}
						}
					}
				}
			}

			// Slot sizes come from the image, or else from the mask, so slots that only have a
			// mask can still be sized and tiled. Slot 0 stays empty.
			ImageSizes = new Size[iBitmapCount];
			for (index = 1; index < iBitmapCount; ++index)
			{
				if (Images[index] != null)
				{
					ImageSizes[index] = Images[index].Size;
				}
				else if (Masks != null && Masks[index] != null)
				{
					ImageSizes[index] = Masks[index].Size;
				}
			}

			if ((Options & BorderDrawFlags.Adorn_Decor) != 0)
			{
				// Extension mask files numbered 1 to 4 go into slots 0 to 3, which DrawAdornments
				// paints as top-left, top-right, bottom-left and bottom-right.
				ExtensionMasks = new Bitmap[4];

				path = extractorDataMask.GetNameMask(null, "MaskExt01.bmp", null, BorderNameOptions.Numbered);
				LoadIndexAsTransparency(1, 5, path, extractorDataMask, ExtensionMasks, 0);
			}
		}

		private static void LoadStockImages()
		{
			// The stock set is loaded only once into static arrays that every BorderImages shares.
			// Both arrays are assigned before loading, so a later call sees StockImages set and
			// returns at once.
			if (StockImages != null)
				return;

			StockImages = new Bitmap[StockCount];
			StockMasks = new Bitmap[StockCount];
			IBorderSource extData = new ResourceBorderSource("Res.", "Stock");

			string stdMask = extData.GetNameMask(null, "border01.bmp", null, BorderNameOptions.Numbered);
			LoadIndex(0, StockCount, stdMask, extData, StockImages, 0);
			stdMask = extData.GetNameMask(null, "Mask01.bmp", null, BorderNameOptions.Numbered);
			LoadIndexAsTransparency(0, StockCount, stdMask, extData, StockMasks, 0);

			extData.Dispose();
		}

		private static bool LoadIndex(int iFirst, int iLast, string path, IBorderSource extData, System.Collections.ArrayList bitmaps, bool allBitmaps)
		{
			Bitmap	bmp;
			int		i;
			int		count = bitmaps.Count;

			i = 0;
			for (int ii = iFirst; ii < iLast; ++ii)
			{
				bmp = (Bitmap)extData.GetImage(string.Format(path, ii));
				if (bmp == null && !allBitmaps)
				{
					// If any image in the range is missing, the entries that this call already
					// added are removed. Example: 15 entries, then slots 15 and 16 load and 17 is
					// missing, so RemoveRange(15, 2) restores 15 entries and false is returned.
					bitmaps.RemoveRange(count, i);
					return false;
				}
				else
				{
					bitmaps.Add(bmp);
				}
				++i;
			}
			return true;
		}

		private static bool LoadIndex(int iFirst, int iLast, string path, IBorderSource extData, Bitmap[] bitmaps, int offset)
		{
			// Missing images are stored as null, and the result is always true.
			for (int ii = iFirst; ii < iLast; ++ii)
			{
				bitmaps[offset] = (Bitmap)extData.GetImage(string.Format(path, ii));
				++offset;
			}
			return true;
		}

		private static bool LoadIndexAsTransparency(int iFirst, int iLast, string stdpath, IBorderSource extData, Image[] bitmaps, int offset)
		{
			Bitmap		bmp;
			Image		image;

			for (int ii = iFirst; ii < iLast; ++ii)
			{
				// Loading stops at the first missing image and returns false, but the images
				// stored before it stay in place. Each loaded bitmap has its black pixels made
				// transparent so that only the mask shape is tinted.
				image = extData.GetImage(string.Format(stdpath, ii));
				if (image == null)
				{
					return false;
				}
				bitmaps[offset++] = image;
				bmp = image as Bitmap;
				if (bmp != null)
				{
					bmp.MakeTransparent(Color.Black);
				}
			}
			return true;
		}

		public override void Dispose()
		{
			if (Images != null)
			{
				foreach (Bitmap bmp in Images)
				{
					// Stock images are static and shared by every instance, so disposing them here
					// would break the other borders that use them.
					if (bmp != null && !IsStock(bmp))
					{
						bmp.Dispose();
					}
				}
			}
			if (Masks != null)
			{
				foreach (Image bmp in Masks)
				{
					if (bmp != null && !IsStock(bmp))
					{
						bmp.Dispose();
					}
				}
			}
			if (ExtensionMasks != null)
			{
				foreach (Image bmp in ExtensionMasks)
				{
					// Extension masks never come from the stock set, so they are all disposed.
					if (bmp != null)
					{
						bmp.Dispose();
					}
				}
			}
		}

		public override BorderPainter BuildPainter()
		{
			return new ImageBorderPainter(this);
		}

		private static bool IsStock(Image bmp)
		{
			return (StockImages != null && Array.IndexOf(StockImages, bmp) >= 0) ||
				(StockMasks != null && Array.IndexOf(StockMasks, bmp) >= 0);
		}
	}
	
	internal abstract class BorderPainter
	{
		/// <summary>
		/// AppliedColor is the color that the cached ColorAttributes were built for, and it is
		/// compared on each update to decide whether to rebuild them.
		/// </summary>
		internal Color AppliedColor;
		internal ImageAttributes ColorAttributes;
		internal Color BaseColor;
		internal IAdornment Adornment;
		internal IFrameAmbient FrameAmbient;

		public abstract void DrawBorder(ref PaintInfo pi, BorderStyleFlags wh, ref Rectangle rect_, ref Rectangle rcArea, ref BorderLayoutInfo parm);
		public abstract void DrawTiled(ref PaintInfo pi, BorderStyleFlags wh, ref Rectangle rect, ref Rectangle rcArea, int count, bool vertical, ref BorderLayoutInfo parm);
		public abstract Size GetElementSize(BorderStyleFlags wh);
		public abstract void DrawAdornments(ref PaintInfo pi, ref Rectangle rcArea);

		public BorderPainter()
		{
		}

		public virtual void Dispose()
		{
			if (ColorAttributes != null)
			{
				ColorAttributes.Dispose();
				ColorAttributes = null;
			}
		}

		public void UseDefaultBorder(BorderType borderType)
		{
			this.Adornment = new DefaultBorder(borderType);
		}

		internal void AdjustForElements(ref Rectangle rcParent, BorderBase dec)
		{
			int		iExtra;

			if (dec.Inset.Top > 0)
			{
				// The width is trimmed so the span between the two top corners is a whole multiple
				// of Inset.Top. Example: width 100, corners 10 and 12 wide, step 8: extra 78, and
				// 78 % 8 = 6, so the width becomes 94.
				iExtra = rcParent.Width - GetElementSize(BorderStyleFlags.Frame_TopLeft).Width - GetElementSize(BorderStyleFlags.Frame_TopRight).Width;
				rcParent.Width -= iExtra % dec.Inset.Top;
			}

			if (dec.Inset.Left > 0)
			{
				iExtra = rcParent.Height - GetElementSize(BorderStyleFlags.Frame_TopLeft).Height - GetElementSize(BorderStyleFlags.Frame_BottomLeft).Height;
				rcParent.Height -= iExtra % dec.Inset.Left;
			}
		}

		internal Rectangle InsetRectangle(ref Rectangle rcBase, ref Rectangle rcMargin)
		{
			// The margin's Width and Height are subtracted as right and bottom amounts. Example:
			// base (0,0,100,50) with margin (5,4,6,3) gives (5,4,89,43).
			return new Rectangle(rcBase.Left + rcMargin.Left,
								rcBase.Top + rcMargin.Top,
								rcBase.Width - rcMargin.Left - rcMargin.Width,
								rcBase.Height - rcMargin.Top - rcMargin.Height);
		}

		internal Rectangle[] ComputeElementRects(BorderInsets[] insets, Rectangle rect)
		{
			if (insets == null)
			{
				return null;
			}

			int indexCount = insets.Length;

			if (indexCount == 0)
			{
				return null;
			}

			Rectangle[] rects = new Rectangle[indexCount];
			for (int iLvl = 0; iLvl < indexCount; ++iLvl)
			{
				//  X Set
				if ((insets[iLvl].Edges & BorderEdges.Left) != 0)
				{
					rects[iLvl].X = insets[iLvl].X + rect.X;
					if ((insets[iLvl].Edges & BorderEdges.Right) != 0)
					{
						rects[iLvl].Width = rect.Right - insets[iLvl].Width - rects[iLvl].X;
					}
					else
					{
						rects[iLvl].Width = insets[iLvl].Width;
					}
				}
				else
				{
					rects[iLvl].X = rect.Right - insets[iLvl].Width - insets[iLvl].X;
					rects[iLvl].Width = insets[iLvl].X;
				}

				//  Y Set
				if ((insets[iLvl].Edges & BorderEdges.Top) != 0)
				{
					rects[iLvl].Y = insets[iLvl].Y + rect.Y;
					if ((insets[iLvl].Edges & BorderEdges.Bottom) != 0)
					{
						rects[iLvl].Height = rect.Bottom - insets[iLvl].Height - rects[iLvl].Y;
					}
					else
					{
						rects[iLvl].Height = insets[iLvl].Height;
					}
				}
				else
				{
					rects[iLvl].Y = rect.Bottom - insets[iLvl].Height - insets[iLvl].Y;
					rects[iLvl].Height = insets[iLvl].Y;
				}
			}

			return rects;
		}

		internal static ImageAttributes CreateColorAttributes(Color blend)
		{
			ImageAttributes image = new ImageAttributes();
			ColorMatrix colorMatrix = new ColorMatrix();

			// Only the diagonal is scaled, so each channel is multiplied by the blend channel.
			// Example: blend (255,128,0) turns a white mask pixel into (255,128,0). Tile wrap mode
			// keeps edges clean when a mask is stretched.
			colorMatrix.Matrix00 = (float)blend.R / 255F;
			colorMatrix.Matrix11 = (float)blend.G / 255F;
			colorMatrix.Matrix22 = (float)blend.B / 255F;
			image.SetWrapMode(WrapMode.Tile);
			image.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			return image;
		}

		internal void UpdateColorAttributes(BorderBase dec, ref AdornmentInfo info)
		{
			Color	newColor;

			// External frames take the color from the paint info, and other frames ask the ambient
			// for the frame color. The cached attributes are rebuilt only when that color differs
			// from AppliedColor.
			if ((dec.Options & BorderDrawFlags.ExternalFrame) != 0)
			{
				newColor = info.clrExternal;
			}
			else
			{
				newColor = FrameAmbient.GetElementColor(ElementColor.Frame, BaseColor);
			}
			if (newColor != AppliedColor && ColorAttributes != null)
			{
				ColorAttributes.Dispose();
				ColorAttributes = null;
			}
			if (ColorAttributes == null)
			{
				AppliedColor = newColor;
				ColorAttributes = CreateColorAttributes(newColor);
			}
		}

		public virtual bool ApplyContentInset(ref Rectangle rect, bool fAdjust, BorderBase dec)
		{
			if (fAdjust)
			{
				AdjustForElements(ref rect, dec);
			}
			if (dec.ContentInset.Width != 0)
			{
				rect = InsetRectangle(ref rect, ref dec.ContentInset);
				return true;
			}
			return false;
		}

		
		public virtual Color Color
		{
			get
			{
				if (FrameAmbient != null)
				{
					return FrameAmbient.GetElementColor(ElementColor.Frame, BaseColor);
				}
				return BaseColor;
			}
			set
			{
				// The cached attributes are dropped so the next UpdateColorAttributes rebuilds
				// them for the new color, and the color is also passed on to any default-border
				// adornment.
				BaseColor = value;
				if (ColorAttributes != null)
				{
					ColorAttributes.Dispose();
				}
				if (Adornment != null)
				{
					Adornment.Color = value;
				}
				ColorAttributes = null;
			}
		}
	}

	internal sealed class ImageBorderPainter : BorderPainter
	{
		/// <summary>
		/// The low five bits of a style flag hold the slot index (0 to 31). Composite flags such as
		/// Top have zero there and are handled only by GetElementSize.
		/// </summary>
		private const int ImageIndexMask = 31;

		private BorderImages res;
		internal Bitmap[] images;
		internal Size[] imageSizes;
		internal Bitmap[] masks;
		internal BorderDrawFlags options;

		public ImageBorderPainter(BorderImages res)
		{
			// The arrays are held by reference rather than copied, so disposing the BorderImages
			// also disposes the bitmaps this painter draws.
			this.res = res;
			this.images = res.Images;
			this.imageSizes = res.ImageSizes;
			this.masks = res.Masks;
			this.options = res.Options;
			if ((this.options & BorderDrawFlags.BorderType) != 0)
			{
				UseDefaultBorder(res.BorderKind);
			}
		}

		#region Painter

		public override void DrawBorder(ref PaintInfo pi, BorderStyleFlags wh, ref Rectangle rect_, ref Rectangle rcArea, ref BorderLayoutInfo parm)
		{
			int index = (int)wh & ImageIndexMask;
			
			// Draw order sets the layering: the solid fill (inner sides only) goes first, then the
			// tinted mask stretched over rcArea, and then the slot image on top at its natural
			// size at the area's top-left.
			if ((options & BorderDrawFlags.DrawSolidColor) != 0 && (parm.Side & BorderSide.Outer) == 0)
			{
				BorderHelper.PaintBorder(ref pi, ref rcArea, null, parm.PrimaryColor, null);
			}

			Graphics	gfx = pi.gx.Graphics;
			if (masks != null)
			{
				Bitmap	bitmapExtra = masks[index];
				if (bitmapExtra != null)
				{
					gfx.DrawImage(bitmapExtra, rcArea, 0, 0, imageSizes[index].Width, imageSizes[index].Height, GraphicsUnit.Pixel, ColorAttributes);
				}
			}
			Bitmap	bmp = images[index];
			if (bmp != null)
			{
				gfx.DrawImage(images[index], rcArea.X, rcArea.Y);
			}
		}
		
		
		public override void DrawTiled(ref PaintInfo pi, BorderStyleFlags wh, ref Rectangle rect, ref Rectangle rcArea, int count, bool vertical, ref BorderLayoutInfo parm)
		{
			int index = (int)wh & ImageIndexMask;
			Bitmap	bmpDef = images[index];
			int bmpWidth = imageSizes[index].Width;
			int bmpHeight = imageSizes[index].Height;
			bool image = false;

			Graphics gfx = pi.gx.Graphics;
			Bitmap bmp = null;

			if (masks != null)
			{
				bmp = masks[index];
				// Without TileMask the mask is stretched once over the whole area; with it, the
				// mask is repeated cell by cell in the loops below.
				if ((options & BorderDrawFlags.TileMask) == 0)
				{
					//  The mask is stretched once over the area
					if (bmp != null)
					{
						gfx.DrawImage(bmp, rcArea, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel, ColorAttributes);
					}
				}
				else
				{
					image = true;
				}
			}

			int	x, xAdd, y, yAdd;
			Image img;

			x = rcArea.Left;
			y = rcArea.Top;
			if (vertical)
			{
				// When vertical is true, the cells step along X. Whole cells are drawn while one
				// more fits, and the remainder gets the full bitmap scaled into the narrower cell.
				// Example: area 0 to 50 with 16-pixel cells puts cells at 0, 16 and 32, then
				// squeezes the bitmap into 2 pixels at 48.
				xAdd = rcArea.Right - bmpWidth;
				if (image)
				{
					img = masks[index];
					//  Repetition painting, paint manually
					while (x <= xAdd)
					{
						Rectangle r = new Rectangle(x, y, bmpWidth, bmpHeight);
						gfx.DrawImage(img, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel, ColorAttributes);
						x += bmpWidth;
					}
					if (x < rcArea.Right)
					{
						Rectangle r = new Rectangle(x, y, rcArea.Right-x, bmpHeight);
						gfx.DrawImage(img, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel, ColorAttributes);
					}
					// x is reset so the image pass starts again from the left over the mask pass.
					x = rcArea.Left;
				}
				if (bmpDef != null)
				{
					while (x <= xAdd)
					{
						gfx.DrawImage(bmpDef, x, y);
						x += bmpWidth;
					}
					if (x < rcArea.Right)
					{
						Rectangle r = new Rectangle(x, y, rcArea.Right-x, bmpHeight);
						gfx.DrawImage(bmpDef, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel);
					}
				}
			}
			else
			{
				// In the other direction, the cells step along Y with the same full-cell and
				// remainder rule, and y is reset between the mask and image passes.
				yAdd = rcArea.Bottom - bmpHeight;
				if (image)
				{
					img = masks[index];
					//  Repetition painting, paint manually
					while (y <= yAdd)
					{
						Rectangle r = new Rectangle(x, y, bmpWidth, bmpHeight);
						gfx.DrawImage(img, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel, ColorAttributes);
						y += bmpHeight;
					}
					if (y < rcArea.Bottom)
					{
						Rectangle r = new Rectangle(x, y, bmpWidth, rcArea.Bottom - y);
						gfx.DrawImage(img, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel, ColorAttributes);
					}
					y = rcArea.Top;
				}
				if (bmpDef != null)
				{
					while (y <= yAdd)
					{
						gfx.DrawImage(bmpDef, x, y);
						y += bmpHeight;
					}
					if (y < rcArea.Bottom)
					{
						Rectangle r = new Rectangle(x, y, bmpWidth, rcArea.Bottom - y);
						gfx.DrawImage(bmpDef, r, 0, 0, bmpWidth, bmpHeight, GraphicsUnit.Pixel);
					}
				}
			}
		}

		
		public override void DrawAdornments(ref PaintInfo pi, ref Rectangle rcArea)
		{
			Rectangle		target;
			Bitmap			bmp;
			ImageAttributes	mascara;

			// New attributes are built for each call from the external color and disposed at the
			// end. The corners are placed against 0,0 and rcArea's right and bottom edges.
			mascara = CreateColorAttributes(pi.adornmentInfo.clrExternal);
			Graphics	gfx = pi.gx.Graphics;
			
			bmp = res.ExtensionMasks[0];
			target = new Rectangle(0, 0, bmp.Width, bmp.Height);
			gfx.DrawImage(bmp, target, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, mascara);

			bmp = res.ExtensionMasks[1];
			target = new Rectangle(rcArea.Right - bmp.Width, 0, bmp.Width, bmp.Height);
			gfx.DrawImage(bmp, target, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, mascara);

			bmp = res.ExtensionMasks[2];
			target = new Rectangle(0, rcArea.Bottom - bmp.Height, bmp.Width, bmp.Height);
			gfx.DrawImage(bmp, target, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, mascara);

			bmp = res.ExtensionMasks[3];
			target = new Rectangle(rcArea.Right - bmp.Width, rcArea.Bottom - bmp.Height, bmp.Width, bmp.Height);
			gfx.DrawImage(bmp, target, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, mascara);

			mascara.Dispose();
		}

		public override bool ApplyContentInset(ref Rectangle rect, bool fAdjust, BorderBase dec)
		{
			// When no content inset is configured, the rectangle is shrunk by the side element
			// sizes from GetElementSize. The result is true in both cases.
			if (base.ApplyContentInset(ref rect, fAdjust, dec) == false)
			{
				Size topSize = GetElementSize(BorderStyleFlags.Top);
				Size bottomSize = GetElementSize(BorderStyleFlags.Bottom);
				Size leftSize = GetElementSize(BorderStyleFlags.Left);
				Size rightSize = GetElementSize(BorderStyleFlags.Right);
				rect.Y += topSize.Height;
				rect.Height -= topSize.Height + bottomSize.Height;
				rect.X += leftSize.Width;
				rect.Width -= leftSize.Width + rightSize.Width;
			}
			return true;
		}
		
		public override Size GetElementSize(BorderStyleFlags wh)
		{
			// A nonzero slot returns that slot's size. Composite sides take the larger width and
			// height of two slots. Example: slots 1 (10x8) and 3 (12x6) give Top as 12x8. Other
			// flags give an empty size.
			int index = (int)wh & ImageIndexMask;
			if (index != 0)
			{
				return imageSizes[index];
			}
			int first, second;
			switch (wh)
			{
				case BorderStyleFlags.Top:
					first = 1;
					second = 3;
					break;

				case BorderStyleFlags.Middle:
					first = 4;
					second = 5;
					break;

				case BorderStyleFlags.Bottom:
					first = 6;
					second = 8;
					break;

				case BorderStyleFlags.Left:
					first = 1;
					second = 6;
					break;
				
				case BorderStyleFlags.Right:
					first = 3;
					second = 8;
					break;

				default:
					return new Size(0,0);
			}

			Size s1, s2;
			s1 = imageSizes[first];
			s2 = imageSizes[second];
			return new Size(Math.Max(s1.Width, s2.Width), Math.Max(s1.Height, s2.Height));
		}
		#endregion

	}

	internal sealed class BorderElement
	{
		internal Rectangle Bounds;
		internal AdornmentElement Element;
		
		public BorderElement(IBorderSource extractorData)
		{
			Element = (AdornmentElement)extractorData.GetInteger();
			Bounds = BorderBase.ReadRectangle(extractorData);
		}
		
		/// <summary>
		/// Calcula los límites del adorno seleccionado.
		/// </summary>
		public void ProbeElement(IAdornmentHost ch)
		{
			// The host is called with no graphics object and a zero rectangle, and the rectangle
			// it gets is not kept here.
			Rectangle target = new Rectangle(0, 0, 0, 0);
			ch.DrawElement(null, Element, ref target);
		}
		
		/// <summary>
		/// Dibuja un elemento de un decorador
		/// </summary>
		public void DrawElement(IAdornmentHost ch, IGraphicsEx gx, ref Rectangle rcArea)
		{
			// Bounds.X and Bounds.Y offset the area's origin. A negative width or height shrinks
			// the area by that amount, and a non-negative one is an absolute size. Example: area
			// width 200 with Bounds.Width -20 gives 180, while Bounds.Width 50 gives 50.
			Rectangle target_ = rcArea;

			target_.X += Bounds.X;
			target_.Y += Bounds.Y;

			if (Bounds.Width < 0)
			{
				target_.Width += Bounds.Width;
			}
			else
			{
				target_.Width = Bounds.Width;
			}
			if (Bounds.Height < 0)
			{
				target_.Height += Bounds.Height;
			}
			else
			{
				target_.Height = Bounds.Height;
			}

			ch.DrawElement(gx, Element, ref target_);
		}
	}
}
