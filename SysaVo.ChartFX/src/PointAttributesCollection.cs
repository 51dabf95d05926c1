/*
 * Keeps per-point attribute overrides in a hashtable keyed by a Point whose X is the series index
 * and Y the point index, where X = -1 marks an entry that applies to that point in every series.
 * Lookups try the exact series key first and fall back to the all-series key. The indexer creates
 * and stores a new entry bound to Globals when none exists. ClearAttributeCode dereferences
 * Globals, so it must be set first, by the constructor or by SetDisplayInfo. The IListPersist
 * members describe each entry by its two indexes, "series" and "point", so entries can be rebuilt
 * from those pairs.
 */
namespace SysaVo.ChartFX
{
	using System;
	using System.Collections;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using SysaVo.ChartFX.Base;

	public sealed class PointAttributesCollection : IListPersist, IRequiresDisplayInfo, IDisposable, IEnumerable
	{
		public PointAttributesCollection()
		{
			m_AttrMap = new Hashtable();
		}

		internal PointAttributesCollection(GlobalAttributes globalAttributes)
		{
			m_AttrMap = new Hashtable();
			Globals = globalAttributes;
		}

		/// <summary>
		/// Each stored value is cast to IDisposable and disposed, so every value must be a non-null
		/// IDisposable.
		/// </summary>
		void IDisposable.Dispose()
		{
			if(m_AttrMap != null)
			{
				foreach(DictionaryEntry e in m_AttrMap)
				{
					((IDisposable)e.Value).Dispose();
				}
			}
		}
		
		/// <summary>
		/// Rebinds Globals to the owning chart's attributes, so bounds must be a ScaleInfo, then
		/// passes bounds on to every entry.
		/// </summary>
		void IRequiresDisplayInfo.SetDisplayInfo(IDisplayInfo bounds)
		{
			Globals = ((ScaleInfo)bounds).OwnerChart.Attributes;
			foreach(DictionaryEntry e in m_AttrMap)
			{
				((IRequiresDisplayInfo)e.Value).SetDisplayInfo(bounds);
			}
		}

        /// <summary>
        /// Example: for (2, 5) with no exact entry but an entry at (-1, 5), the all-series entry is
        /// returned; with neither present the result is null.
        /// </summary>
        internal PointAttributes FindPointAttributes(int nSeries, int nPoint)
        {
			Point key = new Point(nSeries, nPoint);
			PointAttributes mpa = m_AttrMap[key] as PointAttributes;
			if(mpa != null)
			{
				return mpa;
			}
			key.X = -1; // All series
			mpa = m_AttrMap[key] as PointAttributes;
			return mpa;
		}

		/// <summary>
		/// Applies the all-series entry first and the series-specific entry last, so the specific
		/// one has the final say; both calls run even when the first returns true. The result is
		/// true if either call returns true.
		/// </summary>
		internal bool HasAttributeSet(int nSeries, int nPoint, AttributesBase attr2Compare)
		{
			Point key = new Point(-1, nPoint);
			bool bDiffers = false;
			PointAttributes mpa1 = m_AttrMap[key] as
				PointAttributes;
			if(mpa1 != null)
			{
				bDiffers |= mpa1.ApplyTo(attr2Compare);
			}
			key.X = nSeries;
			mpa1 = m_AttrMap[key] as PointAttributes;
			if(mpa1 != null)
			{
				if(mpa1.ApplyTo(attr2Compare))
				{
					bDiffers = true;
				}
			}
			return bDiffers;
		}

		/// <summary>
		/// Unlike FindPointAttributes there is no all-series fallback; a missing key yields null.
		/// </summary>
		internal PointAttributes GetExactPointAttributes(int nSeries, int nPoint)
		{
			Point key = new Point(nSeries, nPoint);
			return (PointAttributes)m_AttrMap[key];
		}

		/// <summary>
		/// Stamps the indexes onto the entry and replaces any entry already stored under the same
		/// key.
		/// </summary>
		internal void SetPointAttributes(int nSeries, int nPoint, PointAttributes attributes)
		{
			Point key = new Point(nSeries, nPoint);
			attributes.SeriesIndex = nSeries;
			attributes.PointIndex = nPoint;
			m_AttrMap[key] = attributes;
		}

		/// <summary>
		/// The getter never returns null: reading a missing key creates and stores an entry, so
		/// plain reads grow the map.
		/// </summary>
		public PointAttributes this[int nSeries, int nPoint]
		{
			get
			{
				Point key = new Point(nSeries, nPoint);
				PointAttributes mpa = m_AttrMap[key] as PointAttributes;
				if(mpa != null)
				{
					return mpa;
				}
				mpa = new PointAttributes(Globals);
				SetPointAttributes(nSeries, nPoint, mpa);
				return mpa;
			}
			set
			{
				SetPointAttributes(nSeries, nPoint, value);
			}
		}

		/// <summary>
		/// The single-index form addresses the all-series entry at series -1.
		/// </summary>
		public PointAttributes this[int nPoint]
		{
			get
			{
				return this[-1, nPoint];
			}
			set
			{
				this[-1, nPoint] = value;
			}
		}

		/// <summary>
		/// Counts entries that are null or whose SetAttribute(code, null) returns true, then clears
		/// bit (1 &lt;&lt; code) in Globals.MultiFlags, e.g. code 3 clears 8. An empty map gives 0
		/// == 0 and returns true.
		/// </summary>
		internal bool ClearAttributeCode(AttributeCode code)
		{
			int nTotal = 0;
			foreach(DictionaryEntry e in m_AttrMap)
			{
				PointAttributes pa = (PointAttributes)e.Value;
				if(pa == null || pa.SetAttribute(code, null))
				{
					nTotal += 1;
				}
			}
			Globals.MultiFlags &= ~(MultiFlag)(1 << (int)code);
			return nTotal == m_AttrMap.Count;
		}

		internal void ClearAll()
		{
			m_AttrMap.Clear();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_AttrMap.GetEnumerator();
		}
		
		int IListPersist.GetIndexes(out string[] names)
		{
			names = new string[2];
			names[0] = "series";
			names[1] = "point";
			return 2;
		}

		/// <summary>
		/// Goes through the indexer, so an existing entry is reused and a missing one is created.
		/// </summary>
		object IListPersist.AddNewItem(int[] indexes)
		{
			return this[indexes[0], indexes[1]];
		}

		void IListPersist.AddNewItem(int[] ind, object value)
		{
			SetPointAttributes(ind[0], ind[1], (PointAttributes)value);
		}

		/// <summary>
		/// value is a DictionaryEntry from the hashtable enumerator; its Point key is turned back
		/// into the [series, point] pair.
		/// </summary>
		void IListPersist.EnumaratedItemToIndex(object value, out int[] ind, out object item)
		{
			DictionaryEntry entry = (DictionaryEntry)value;
			item = entry.Value;
			Point key = (Point)entry.Key;
			ind = new int[2] { key.X, key.Y };
		}

		void IListPersist.Clear()
		{
			m_AttrMap.Clear();
		}

		/// <summary>
		/// Keys are Point(series, point), values are PointAttributes.
		/// </summary>
		private Hashtable m_AttrMap;
		internal GlobalAttributes Globals;
	}
}
