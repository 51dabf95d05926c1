/*
 * Stores label strings and keeps running statistics about them: the number of non-empty labels,
 * and the widest and tallest labels with their maximum extent. Layout can therefore reuse these
 * instead of re-measuring every label. ExtentsDirty marks that cache as stale; the indexer setter
 * updates it label by label, and GetTextExtent rebuilds it through MeasureExtents when it is
 * stale. With UsesDataValues, indexes are mapped through the owner chart's data store.
 */
using System;
using System.Collections;
using System.Drawing;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// Represents a collection of labels.
	/// </summary>
	public sealed partial class LabelList : CollectionBase, IPersistable, IRequiresDisplayInfo, ILabelList
	{
		/// <summary>
		/// Shared instance created lazily with no ScaleInfo.
		/// </summary>
		internal static LabelList DefaultInstance = null;

		internal bool ExtentsDirty;
		internal int WidestLabelIndex;
		internal int TallestLabelIndex;
		internal Size MaxExtent;
		internal int NonEmptyCount;
		internal Font LabelFont;
		internal bool UsesDataValues;
		internal ScaleInfo DisplayInfo;

		internal static LabelList GetDefaultInstance()
		{
			if (DefaultInstance == null)
				DefaultInstance = new LabelList(null);
			return DefaultInstance;
		}

		internal LabelList(ScaleInfo scaleInfo)
			: this()
		{
			DisplayInfo = scaleInfo;
		}

		internal LabelList(ScaleInfo scaleInfo, bool bValues)
			: this(scaleInfo) 
		{
			UsesDataValues = bValues;
		}

		void IPersistable.Serialize(bool bStoring, IPersistBase persist)
		{
			// when obj is serialized we can't use this size anymore - only for de-serialization
			if (!bStoring)
				ExtentsDirty = true;
		}

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo displayInfo)
		{
			DisplayInfo = (ScaleInfo)displayInfo;
		}

		internal int NonEmptyLabelCount
		{
			get { return NonEmptyCount; }
		}

		/// <summary>
		/// Returns whether layout may be affected. NonEmptyCount moves only when a label goes from
		/// empty to non-empty or back. An index past the end pads the list with empty strings;
		/// setting index 5 on 2 items adds 3 blanks, then the text.
		/// </summary>
		internal bool SetLabelText(int index, string text, Graphics g)
		{
			int count, oldLength;
			string oldText;
			bool wasEmpty, isEmpty, changed;
			ArrayList list = base.InnerList;

			changed = false;

			count = list.Count;
			oldText = index < count ? (string)list[index] : string.Empty;
			oldLength = oldText == null ? 0 : oldText.Length;

			wasEmpty = oldLength == 0; // was null?
			isEmpty = text == null || text == string.Empty; // new is null? - do not use text.Length == 0

			if (wasEmpty && !isEmpty) // previously was null, got something
			{
				changed = true;
				NonEmptyCount ++;
			}
			else if (!wasEmpty) // previously was something
			{
				if (isEmpty) // now is null
				{
					changed = true;
					NonEmptyCount --;
				}
			}
			
			if (index < count)
			{
				list[index] = text;
			}
			else
			{
				for (int x = count; x < index; x++)
					list.Add(string.Empty);

				list.Add(text);
			}

			// If the new label is wider, or the old one was not the widest, the maximum can only
			// grow. If a label that matched the maximum width gets narrower (for example from 80
			// to 50 with MaxExtent.Width 80), the maximum may shrink, so the cache is marked dirty
			// instead.
			if (!ExtentsDirty && (g != null) && text != null)
			{
				Size size1 = g.MeasureString(oldText, LabelFont).ToSize();
				Size size2 = g.MeasureString(text, LabelFont).ToSize();

				if (size2.Width > size1.Width || size1.Width != MaxExtent.Width)
				{
					if (size2.Width > MaxExtent.Width)
					{
						MaxExtent.Width = size2.Width;
						WidestLabelIndex = index;
						changed = true;
					}
					if (size2.Height > MaxExtent.Height)
					{
						MaxExtent.Height = size2.Height;
						TallestLabelIndex = index;
						changed = true;
					}
				}
				else
				{
					// string got smaller
					ExtentsDirty = true;
					changed = true;
				}
			}
			else
				changed = true;

			return changed;
		}

		public string this[int i]
		{
			// The count check uses the raw index, before any data-value mapping.
			get
			{
				if (i >= Count)
					return string.Empty;

				if (UsesDataValues)
				{
					Chart chart = DisplayInfo.OwnerChart;
					ChartDataStore data = chart.dataStore;
					i = data.GetDataIndex(0, i);
				}

				return (string)List[i];
			}
			set
			{
				bool bFirst = base.InnerList.Count == 0;

				// Negative indexes address stored positions directly: -1 becomes 0 and -3 becomes
				// 2. They are mapped only through GetDataIndex, skipping MapPointIndex.
				if (i < 0) // negative index
				{
					i = -(i+1);
					if (UsesDataValues)
					{
						ChartDataStore data = DisplayInfo.OwnerChart.dataStore;
						i = data.GetDataIndex(0, i);
					}
				}
				else if (UsesDataValues)
				{
					Chart chart = DisplayInfo.OwnerChart;
					ChartDataStore data = chart.dataStore;
					i = data.ComputeDataIndex(0, data.MapPointIndex(i));
				}

				// Incremental measuring uses a screen Graphics created from a null window handle.
				// It is skipped when the chart style forbids font metrics or the cache is already
				// stale.
				bool bFnt = !DisplayInfo.OwnerChart.GetStyleEx(ChartStyleEx.NoMetrFnt) && !ExtentsDirty;
				bool bChange;

				if (bFnt)
				{
					Graphics gx = Graphics.FromHwnd(IntPtr.Zero);
					bChange = SetLabelText(i, value, gx);
					gx.Dispose();
				}
				else
				{
					bChange = SetLabelText(i, value, null);
				}

				// Base flags are raised on every set unless labels are disabled; a change adds
				// more, and the first label ever set adds one more.
				if (!DisplayInfo.OwnerChart.HasExtType(ChartTypeEx.NoLabels))
				{
					SetPropFlag fl = (SetPropFlag)992;
					if (bChange)
					{
						fl |= (SetPropFlag)31;
						if (bFirst)
							fl |= (SetPropFlag)16384;
					}
					DisplayInfo.OwnerChart.SetPropChanged(fl);
				}
			}
		}

		/// <summary>
		/// With a valid cache but a different font (or m_nLogX nonzero), only the widest and
		/// tallest labels are re-measured in that font. Otherwise MaxExtent is returned, after a
		/// full re-measure if it is stale. bSetFont then stores the font so later calls with it
		/// reuse the cache. pbFresh tells whether anything was measured.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		public Size GetTextExtent(IGraphicsEx gx, Font font, bool bSetFont, out bool pbFresh)
		{
			Size retval;
			if (!ExtentsDirty 
				&& (font != LabelFont || DisplayInfo.m_nLogX != 0)
				&& gx != null)
			{
				string s = this[WidestLabelIndex];
				int cx = (int)gx.MeasureString(s, font).Width;
				s = this[TallestLabelIndex];
				int cy = (int)gx.MeasureString(s, font).Height;
				pbFresh = true;
				retval = new Size(cx, cy);
			}
			else
			{
				pbFresh = false;

				if (ExtentsDirty)
				{
					MeasureExtents(gx, font);
					pbFresh = true;

					if (bSetFont)
					{
						ExtentsDirty = false;
						LabelFont = font;
					}
				}
				retval = MaxExtent;
			}
			
			return retval;
		}
	}
}
