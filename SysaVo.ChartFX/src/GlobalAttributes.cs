/*
 * Holds the chart-wide gallery state: the gallery number, its index, its gallery-type object and
 * that object's property bits. Gallery-type objects are cached in the owner chart's 20-slot array,
 * so a built-in gallery is created once and then reused. ApplyGalleryType changes the gallery for
 * the whole chart (series -1), for one series, or for a run of conjugated series, then notifies
 * the old and new gallery objects and raises change flags on the chart. SeriesAttributesCollection
 * keeps per-series attributes; it grows on demand and falls back to DefaultSeries for indexes past
 * its count.
 */
using System;
using SysaVo.ChartFX.Base;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace SysaVo.ChartFX
{
	internal sealed class GlobalAttributes : AttributesBase, IPersistable, IDisposable
	{
		public Chart OwnerChart;
		public MultiFlag MultiFlags;

		public SeriesAttributes DefaultSeries;

		internal GlobalAttributes(Chart chart)
		{
			OwnerChart = chart;
			// OwnerChart must already be assigned here, because SetGallery goes through
			// CreateGalleryType, which reads and fills the chart's gallery-type cache.
			SetGallery(Gallery.Bar, 2, null, null);
			this.DefaultSeries = new SeriesAttributes(this, -1);

			this.m_axis = chart.AxisY;
		}

		/// <summary>
		/// Only the point-label font is owned and released here.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (m_fontLabel != null)
			{
				m_fontLabel.Dispose();
				m_fontLabel = null;
			}
		}

		/// <summary>
		/// With no gallery type passed in, CreateGalleryType supplies the current object, a cached
		/// one or a new one. The property bits are re-read for galleryIndex because IsSingleColored
		/// and ApplyGalleryType compare against m_dwTypeProp.
		/// </summary>
		internal void SetGallery(Gallery gallery, int galleryIndex, IGalleryType galleryType, IGalleryTypeEx galleryTypeEx)
		{
			if (galleryType == null)
				CreateGalleryType(gallery, out galleryType, out galleryTypeEx);

			m_nGallery = gallery;
			m_nGalleryIndex = galleryIndex;
			m_pGalleryTypeEx = galleryTypeEx;
			m_pGalleryType = galleryType;
			m_dwTypeProp = m_pGalleryType.GetProperties(galleryIndex);
		}

		/// <summary>
		/// Returns how many series the current gallery needs at its current index.
		/// </summary>
		public override int GetReqSeries()
		{
			return m_pGalleryType.GetNumSeries(m_nGalleryIndex);
		}

		/// <summary>
		/// The same calls serve both loading and storing, because each persist.Serialize call
		/// returns the value that was read or kept. The gallery is therefore re-resolved only when
		/// loading.
		/// </summary>
		void IPersistable.Serialize(bool bStoring, IPersistBase persist)
		{
			Gallery gallery;

			// When persist flag bit 2 is set, each type-mask bit is written as its own named flag.
			// Otherwise the whole mask goes out as one TypeMask value.
			if (((int)persist.Flags & 2) != 0)
			{
				uint bit = (uint)m_dwTypeMask;
				bit = GraphicsUtil.SerializeFlag(persist, "Border", bit, 67108864, true, false);
				bit = GraphicsUtil.SerializeFlag(persist, "PointLabels", bit, 2097152, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "Chart3D", bit, 256, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "ToolBar", bit, 1024, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "MenuBar", bit, 4194304, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "SerLegBox", bit, 1073741824, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "LegendBox", bit, 4096, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "UserLegendBox", bit, 16384, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "DataEditor", bit, 262144, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "MultipleColors", bit, 65536, false, true);
				bit = GraphicsUtil.SerializeFlag(persist, "Cluster", bit, 131072, false, true);
				m_dwTypeMask = (ChartType)bit;
			}
			else
			{
				m_dwTypeMask = (ChartType)persist.Serialize("TypeMask", m_dwTypeMask, (ChartType)524289);

				// MultiMask is only present when file-mask bit 16 is set, so older data leaves
				// MultiFlags untouched.
				if ((persist.FileMask & 16) != 0)
					MultiFlags = (MultiFlag)persist.Serialize("MultiMask", MultiFlags, (MultiFlag)0);
			}
			persist.Serialize("Volume", ref m_nVolume, (short)75);
			persist.Serialize("MarkerSize", ref m_nMarkerSize, (short)3);

			m_Border = (LineInfo)persist.Serialize("Line", m_Border, null, (ObjFlags)1);
			m_nBorderEffect = (BorderEffect)persist.Serialize("BorderEffect", m_nBorderEffect, BorderEffect.Drop);
			persist.Serialize("LabelAngle", ref m_nLabelAngle, (short)0);
			m_nMarkerShape = (MarkerShape)persist.Serialize("MarkerShape", m_nMarkerShape, MarkerShape.Conical);
			m_wLabelAlign = (DT)persist.Serialize("LabelAlign", m_wLabelAlign, (DT)66);
			persist.Serialize("CylSides", ref m_nCylSides, (short)0);
			persist.Serialize("Picture", ref m_image, (ObjFlags)0);
			m_nScheme = (Scheme)persist.Serialize("Scheme", m_nScheme, (Scheme)0);
			persist.Serialize("URL", ref m_sURL, null);
			m_nStacked = (Stacked)persist.Serialize("Stacked", m_nStacked, (Stacked)0);

			gallery = (Gallery)persist.Serialize("Gallery", m_nGallery, Gallery.Bar);

			// Numbers above 20 fall outside the 20-slot built-in cache, so their index and gallery
			// object are persisted explicitly. A built-in gallery uses its own number as its
			// index; for example, gallery 5 gets index 5.
			if ((int)gallery > 20)
			{
				persist.Serialize("GalleryIndex", ref m_nGalleryIndex, 0);
				m_pGalleryType = (IGalleryType)persist.Serialize("GalleryObj", m_pGalleryType, null, (ObjFlags)64);
			}
			else
			{
				m_nGalleryIndex = (int)gallery;
			}

			// On load, a built-in gallery's objects are cleared so SetGallery fetches them from
			// the cache or rebuilds them. Any other gallery keeps the loaded object and recovers
			// its extended interface by a cast.
			if (!bStoring)
			{
				if ((int)gallery > 20)
				{
					m_pGalleryTypeEx = m_pGalleryType as IGalleryTypeEx;
				}
				else
				{
					m_pGalleryType = null;
					m_pGalleryTypeEx = null;
				}
				SetGallery(gallery, m_nGalleryIndex, m_pGalleryType, m_pGalleryTypeEx);
			}
			persist.Serialize("MarkerStep", ref m_nMarkerStep, (short)1);
			m_nSmoothFlags = (SmoothFlags)persist.Serialize("SmoothFlags", m_nSmoothFlags, (SmoothFlags)7);
			m_fontLabel = (Font)persist.SerializeAsFont("PointLabelFont", m_fontLabel, (ObjFlags)0);
			persist.Serialize("PointLabelColor", ref m_clrLabel, Color.Empty);
		}
		
		/// <summary>
		/// The cache slot is gallery - 1, so only galleries 1 to 20 fit; gallery 1 lands in slot 0.
		/// The object gets the chart's Scale as display info before it is stored. With makeCurrent,
		/// it also becomes the current object, but m_nGallery and m_dwTypeProp are left as they
		/// are.
		/// </summary>
		internal void RegisterGalleryType(Gallery gallery, IGalleryType galleryType, bool makeCurrent)
		{
			if (OwnerChart.galleryTypes == null)
			{
				OwnerChart.galleryTypes = new IGalleryType[20];
			}
			GraphicsUtil.SetDisplayInfoRecursive(galleryType, OwnerChart.Scale);

			OwnerChart.galleryTypes[(int)gallery - 1] = galleryType;
			if (makeCurrent)
			{
				m_pGalleryType = galleryType;
				m_pGalleryTypeEx = galleryType as IGalleryTypeEx;
			}
		}

		/// <summary>
		/// Looks in three places in order. First it takes the current object when the gallery
		/// matches, then the chart's cache, and finally it builds a new object. A new object is
		/// registered in the cache without becoming current.
		/// </summary>
		internal void CreateGalleryType(Gallery gallery, out IGalleryType galleryType, out IGalleryTypeEx galleryTypeEx)
		{
			galleryTypeEx = null;

			if (gallery == m_nGallery && m_pGalleryType != null)
			{
				galleryType = m_pGalleryType;
				galleryTypeEx = m_pGalleryTypeEx;
				return;
			}
			else if (OwnerChart.galleryTypes != null)
			{
				galleryType = OwnerChart.galleryTypes[(int)gallery - 1];
				if (galleryType != null)
				{
					galleryTypeEx = galleryType as IGalleryTypeEx;
					return;
				}
			}
			// Several galleries share one class (for example Lines and Step), and any gallery not
			// listed gets a Bar object.
			switch (gallery)
			{
				case Gallery.Lines:
				case Gallery.Step: galleryType = new GalleryObj.Line(); break;
				case Gallery.Area: galleryType = new GalleryObj.Area(); break;
				case Gallery.Scatter: galleryType = new GalleryObj.Scatter(); break;
				case Gallery.Pie:
				case Gallery.Doughnut: galleryType = new GalleryObj.Pie(); break;
				case Gallery.Curve:
				case Gallery.CurveArea: galleryType = new GalleryObj.Curve(); break;
				case Gallery.Bubble: galleryType = new GalleryObj.Bubble(); break;
				case Gallery.Pyramid: galleryType = new GalleryObj.Pyramid(); break;
				case Gallery.Radar: galleryType = new GalleryObj.Radar(); break;
				case Gallery.HiLow:
				case Gallery.OpenHighLowClose:
				case Gallery.Candlestick: galleryType = new GalleryObj.HiLow(); break;
				case Gallery.Pareto: galleryType = new GalleryObj.Pareto(); break;
				case Gallery.Surface:
				case Gallery.Contour: galleryType = new GalleryObj.Surface(); break;
				default: galleryType = new GalleryObj.Bar(); break;
			}
			RegisterGalleryType(gallery, galleryType, false);
			galleryTypeEx = galleryType as IGalleryTypeEx;
		}

		internal bool ApplyGalleryType(int series, Gallery gallery, IGalleryType galleryType, bool bConjugate, bool bNoRedraw)
		{
			bool bLayoutChanged = false;
			Gallery newG;
			int newN, nStart = 0, nSeries, nPoints = 0;
			IGalleryType newGal;
			IGalleryTypeEx old, newEx;
			GalleryProp newProp;
			SeriesAttributes attr;
			int nNewGalleryIndex;

			// Galleries up to 20 use their number as the index; higher ones ask the chart's
			// extension list for it.
			if ((int)gallery <= 20)
				nNewGalleryIndex = (int)gallery;
			else
				OwnerChart.extensionList.GetGallery((int)gallery, out nNewGalleryIndex);

			nSeries = 1;
			attr = OwnerChart.GetSeriesAttr(series, (MultiFlag)0);
			// Here old receives the extended interface of the requested gallery type, not the
			// previous one.
			if (galleryType == null)
				CreateGalleryType(gallery, out galleryType, out old);
			else
				old = galleryType as IGalleryTypeEx;

			newN = galleryType.GetNumSeries(nNewGalleryIndex);

			newProp = galleryType.GetProperties(nNewGalleryIndex);

			// Conjugating needs enough series for the new gallery. For the whole chart, the series
			// count must also divide evenly; for example, 6 series allow newN 2 or 3 but reject 4,
			// since 6 % 4 = 2. A false return leaves everything unchanged.
			if (bConjugate)
			{
				if (attr.GalleryTypeEx != null && !attr.GalleryTypeEx.CanActivate((int)attr.Gallery, series))
					return false;

				if (m_pGalleryTypeEx != null && series == -1)
					attr.GalleryTypeEx.GetRealData((int)attr.Gallery, ref nSeries, ref nStart, ref nPoints, COD.XValues, 0);
				else
					nSeries = OwnerChart.dataStore.SeriesCount;

				if (newN > nSeries || (series == -1 && nSeries % newN != 0))
					return false;

				// Any of these conditions turns a conjugate request into a whole-chart change:
				// property bit 65536 set on the new gallery, the new gallery taking exactly all
				// series while there is no current extended gallery, or bit 4096 differing from
				// the current properties.
				if ((newProp & (GalleryProp)65536) != 0
					|| (newN == nSeries && m_pGalleryTypeEx == null
					|| (newProp & (GalleryProp)4096) != (m_dwTypeProp & (GalleryProp)4096)))
				{
					series = -1; // gallery change
				}
			}

			// newG, newGal and newEx capture the series' gallery before the change. They are used
			// to compare properties and to deactivate it afterwards.
			newG = attr.Gallery;
			newGal = attr.GalleryType;
			newEx = attr.GalleryTypeEx;

			GalleryProp oldProp = newGal.GetProperties((int)newG);
			SetPropFlag gsp = (SetPropFlag)508912;

			// For a whole-chart change, the current chart-level gallery is told it is deactivated.
			// If the masked property bits differ, extra flags are raised and the axis labels are
			// refreshed near the end.
			if (series == -1)
			{
				bConjugate = false;
				if (m_pGalleryTypeEx != null)
					m_pGalleryTypeEx.Activate(m_nGalleryIndex, false, series); // notify old gallery

				if ((oldProp & (GalleryProp)268439552) !=
					(newProp & (GalleryProp)268439552))
				{
					gsp |= (SetPropFlag)15;
					bLayoutChanged = true;
				}
			}

			// Walks back from series over earlier series that share its gallery, at most oldSeries
			// - 1 steps, to find the first series of its group. For example, with oldSeries 3 and
			// series 5, if series 4 and 3 match, sAttr2 becomes 3.
			if (bConjugate)
			{
				int oldSeries = newGal.GetNumSeries((int)newG);
				int sAttr2 = series;
				int i;

				for (i = 1; i < oldSeries; ++i)
				{
					if (i > series || OwnerChart.GetSeriesAttr(series - i, (MultiFlag)1048576).Gallery != newG)
						break;

					--sAttr2;
				}

				// check if it will be possible to set the gallery conjugated
				if (sAttr2 + newN > nSeries)
					return false;

				// A larger group needs every series it will cover to use the old gallery; note
				// that nSeries is reused as the counter. A smaller one rounds down to a multiple
				// of newN; for example, oldSeries 5 and newN 2 give 4. The leftover series go back
				// to Bar at index 2.
				if (newN > oldSeries)
				{
					for (i = 0, nSeries = sAttr2; i < newN; ++i, ++nSeries)
					{
						if (OwnerChart.serieTags.GetSeriesOrDefault(nSeries).Gallery != newG)
							return false;
					}
				}
				else
					newN = oldSeries - oldSeries % newN; // cluster modifier

				for (i = 0; i < newN; ++i)
				{
					OwnerChart.GetSeriesAttr(sAttr2, (MultiFlag)1048576).ApplyGallery(gallery, nNewGalleryIndex, galleryType, old, null);
					++sAttr2;
				}
				for (; i < oldSeries; ++i)
				{
					OwnerChart.GetSeriesAttr(sAttr2, (MultiFlag)1048576).ApplyGallery(Gallery.Bar, 2, null, null, null);
					++sAttr2;
				}
			}
			else if (series == -1)
			{
				SetGallery(gallery, nNewGalleryIndex, galleryType, old);
			}
			else
			{
				attr.ApplyGallery(gallery, nNewGalleryIndex, galleryType, old, null);
			}

			// A per-series change deactivates the series' previous gallery, and the requested
			// gallery is then activated for the same series.
			if (newEx != null && series != -1)
				newEx.Activate((int)newG, false, series);

			if (old != null)
				old.Activate((int)gallery, true, series);

			// During a conjugate change with X values present, the chart-level gallery is switched
			// as well when the new gallery lacks property bit 512 but the current one has it.
			if (bConjugate && OwnerChart.dataStore.XValues != null && (newProp & (GalleryProp)512) == 0
				&& (m_dwTypeProp & (GalleryProp)512) != 0)
				SetGallery(gallery, nNewGalleryIndex, galleryType, old);

			// Command states are refreshed only when the horizontal orientation actually flips.
			bool oldH = OwnerChart.Scale.m_bHorizontal;
			OwnerChart.Scale.UpdateHorizontalFlag();
			if (oldH != OwnerChart.Scale.m_bHorizontal && OwnerChart.commandController != null)
				OwnerChart.commandController.UpdateCommandStates((SetPropFlag)393216);

			// A whole-chart change drops the per-series state: 1048576 is 1 << 20, the same bit
			// that ClearAttributeForAll clears for attribute code 20.
			if (series == -1)
			{
				MultiFlags &= ~(MultiFlag)1048576;
				if (OwnerChart.serieTags != null)
					OwnerChart.serieTags.ClearAttributeForAll((AttributeCode)20);
			}

			// In the designer with bNoRedraw, part of the change flags are removed before the
			// chart is notified.
			if (bNoRedraw && OwnerChart.IsInDesigner)
				gsp &= ~(SetPropFlag)508896;

			if (bLayoutChanged)
				OwnerChart.Axis.RefreshLabels();

			OwnerChart.SetPropChanged(gsp);

			return true;
		}

		/// <summary>
		/// When either bit is set, GetSeriesColor picks colors by point instead of by series; for
		/// example, series 2, point 5 uses color 5.
		/// </summary>
		internal bool IsSingleColored()
		{
			return (m_dwTypeProp & (GalleryProp)1) != 0
				|| (m_dwTypeMask & ChartType.MultipleColors) != 0;
		}

		internal Color GetSeriesColor(int series, int point)
		{
			return OwnerChart.ColorManager.GetSeriesColor(IsSingleColored() ? point : series);
		}
	}

	public sealed class SeriesAttributesCollection : CollectionBase, IList, ICollection, IEnumerable, IPersistable, IListPersist, IRequiresDisplayInfo, IDisposable, ICollectionEditable
	{
		/// <summary>
		/// Stays null after the public constructor until SetDisplayInfo attaches the collection to
		/// a chart; EnsureCount handles null, but most other members dereference it.
		/// </summary>
		internal GlobalAttributes GlobalAttributes;

		public SeriesAttributesCollection()
		{
		}

		internal SeriesAttributesCollection(GlobalAttributes globalAttributes) 
		{
			GlobalAttributes = globalAttributes;
		}

		void IDisposable.Dispose()
		{
			foreach (IDisposable disposable in (IEnumerable) List)
				disposable.Dispose();
		}

		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo displayInfo)
		{
			GlobalAttributes = ((ScaleInfo)displayInfo).OwnerChart.Attributes;
		}

		/// <summary>
		/// Returns false past the end. When ApplyTo succeeds and changes the gallery, the series'
		/// gallery objects, properties and index are copied as well, so the target's fields stay
		/// consistent with each other.
		/// </summary>
		internal bool ApplyAttributesAt(int index, AttributesBase attributes)
		{
			if (index >= Count)
				return false;

			Gallery g = attributes.m_nGallery;
			SeriesAttributes sa = (SeriesAttributes)List[index];
			bool r = sa.ApplyTo(attributes);
			if (r && g != attributes.m_nGallery)
			{
				attributes.m_pGalleryTypeEx = sa.GalleryTypeEx;
				attributes.m_pGalleryType = sa.GalleryType;
				attributes.m_dwTypeProp = sa.GalleryProperties;
				attributes.m_nGalleryIndex = sa.GalleryTypeIndex;
			}
			return r;
		}

		internal SeriesAttributes TryGetSeries(int index)
		{
			if (index >= Count)
				return null;
			return (SeriesAttributes)List[index];
		}

		/// <summary>
		/// Grows the collection, never shrinks it, to at least index + 1 and, when attached, to the
		/// chart's series count. For example, with 3 items, SeriesCount 5 and index 1, items 3 and
		/// 4 are added.
		/// </summary>
		internal void EnsureCount(int index)
		{
			int i;
			int n;

			if (GlobalAttributes != null)
				n = Math.Max(GlobalAttributes.OwnerChart.dataStore.SeriesCount, index + 1);
			else
				n = index + 1;

			for (i = this.Count; i < n; ++i)
				List.Add(new SeriesAttributes(GlobalAttributes, i));
		}

		/// <summary>
		/// Unlike the indexer, this does not grow the collection; indexes past the end get the
		/// shared DefaultSeries.
		/// </summary>
		internal SeriesAttributes GetSeriesOrDefault(int index)
		{
			if (index < Count)
				return (SeriesAttributes)List[index];
			return GlobalAttributes.DefaultSeries;
		}

		/// <summary>
		/// Reading creates any missing series up to n, so even a lookup can add items.
		/// </summary>
		public SeriesAttributes this[int n]
		{
			get
			{
				EnsureCount(n);
				return (SeriesAttributes)List[n];
			}
		}

		/// <summary>
		/// Returns true only when every series reported a change. The matching MultiFlags bit is
		/// cleared either way; for example, code 20 clears 1 &lt;&lt; 20.
		/// </summary>
		internal bool ClearAttributeForAll(AttributeCode code)
		{
			int s = 0;
			foreach (SeriesAttributes sa in this.List)
			{
				if (sa.SetAttribute(code, null))
					++s;
			}
			GlobalAttributes.MultiFlags &= ~(MultiFlag)(1 << (int)code);
			return s == List.Count;
		}

		/// <summary>
		/// After loading, each series takes its position in the list as its SeriesIndex.
		/// </summary>
		void IPersistable.Serialize(bool bStoring, IPersistBase persist)
		{
			if (!bStoring)
			{
				int i = 0;
				foreach (SeriesAttributes sa in this.List)
					sa.SeriesIndex = i++;
			}
		}

		int IListPersist.GetIndexes(out string[] names)
		{
			names = new string[1] { "index" };
			return 1;
		}

		void IListPersist.AddNewItem(int[] indexes, object item)
		{
			throw new Exception("Can't create a series object thru IListPersist");
		}

		/// <summary>
		/// Goes through the indexer, so the series at that index is created if missing.
		/// </summary>
		object IListPersist.AddNewItem(int[] indexes)
		{
			return this[indexes[0]];
		}

		void IListPersist.EnumaratedItemToIndex(object item, out int[] indexes, out object key)
		{
			indexes = null;
			key = item;
		}

		/// <summary>
		/// Replaces items from position 0 and appends past the current count; existing items beyond
		/// the array's length stay. It needs GlobalAttributes to be set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void AddRange(SeriesAttributes[] seriesArray)
		{
			int cnt = List.Count;
			int i = 0;

			Chart chart = GlobalAttributes.OwnerChart;

			foreach (SeriesAttributes sa in seriesArray)
			{
				AttachSeries(sa, i);
				if (i < cnt)
					List[i] = sa;
				else
					List.Add(sa);
				i++;
			}
		}

		/// <summary>
		/// An index of -1 means appending, so the series takes the current Count. Display info is
		/// pushed only when attached to a chart.
		/// </summary>
		private void AttachSeries(SeriesAttributes series, int index)
		{
			series.SeriesIndex = (index != -1) ? index : Count;
			if (GlobalAttributes != null)
				GraphicsUtil.SetDisplayInfoRecursive(series, GlobalAttributes.OwnerChart.Scale);
		}

		public void Add(SeriesAttributes series)
		{
			AttachSeries(series, -1);
			List.Add(series);
		}

		/// <summary>
		/// Writes to InnerList directly, so the CollectionBase insert hooks are not run.
		/// </summary>
		int IList.Add(object value)
		{
			AttachSeries((SeriesAttributes)value, -1);
			return InnerList.Add(value);
		}

		/// <summary>
		/// Every later item shifts by one, so the whole inner list is passed to
		/// SetPositionRecursive starting at 0.
		/// </summary>
		void IList.Insert(int index, object value)
		{
			AttachSeries((SeriesAttributes)value, index);
			InnerList.Insert(index, value);
			GraphicsUtil.SetPositionRecursive(InnerList, 0);
		}

		/// <summary>
		/// In the designer, the chart's series count follows the edited collection.
		/// </summary>
		void ICollectionEditable.EndEdit()
		{
			Chart chart = GlobalAttributes.OwnerChart;

			if (chart.IsInDesigner)
				chart.NSeries = this.Count;
		}
	}
}
