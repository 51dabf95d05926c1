using System;

using SysaVo.ChartFX.Base;
using SysaVo.ChartFX.Extensions;

using System.Reflection;
using System.ComponentModel.Design;

using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SysaVo.ChartFX
{
	/// <summary>
	/// Collection of Chart-X extension objects.
	/// Supports serialization.
	/// </summary>
	public sealed class ExtensionCollection:IPersistable,IEnumerable
	{
		/// <summary>
		/// Order matters: an extension's position here is the index of the list it joins in mTypes,
		/// and InvokeHandlers looks up the interface by that same index. Slot 0 (object) matches
		/// everything, so it holds every registered item.
		/// </summary>
		private static Type[] g_TypeAttrs = new Type[] { 
			typeof(object),  // Object 
			typeof(IPaintX), // Paint
			typeof(IMouseX), // Mouse
			typeof(IKeyboardX) // Keyboard
		};
		private ArrayList[] mTypes;
		private Chart chart;
		private Hashtable m_Galleries;

		/// <summary>
		/// Constructs a new ExtensionCollection object.
		/// </summary>
		public ExtensionCollection()
		{
			mTypes=new ArrayList[g_TypeAttrs.Length];
			// Only the head list is created up front; the interface lists are created the first
			// time a matching extension is registered.
			mTypes[0]=new ArrayList();
		}

		internal ExtensionCollection(Chart chart):this()
		{
			this.chart=chart;
		}

		IEnumerator IEnumerable.GetEnumerator(){return HeadList.GetEnumerator();}

		/// <summary>
		/// Adds a new extension object to the extensions collection.
		/// </summary>
		/// <param name="obj">An object to add to the extension collection. May be a reference to a gallery.</param>
		public void Add(object obj)
		{
			RegisterItem(chart,obj);
		}

		internal int AddAndGetIndex(object b)
		{
			return RegisterItem(chart,b);
		}

		internal int RegisterItem(IContainerX chart,object b)
		{
			IExtensionX pExt=b as IExtensionX;
			if (pExt!=null)
			{
				// Runs before attaching so the command UI exists when the extension attaches to
				// the chart.
				ChartBarHelper.EnsureCommandUI();
				int i=0;
				foreach(Type t  in g_TypeAttrs)
				{
					if (t.IsInstanceOfType(pExt))
					{
						if (mTypes[i]==null)
							mTypes[i]=new ArrayList();
						// One extension can join several lists, one for each interface it
						// implements.
						mTypes[i].Add(pExt);
					}
					i++;
				}
				// attach
				if (chart!=null)
					pExt.Attach(chart);
			}


			// gallery
			IGalleryType pGallery=b as IGalleryType;
			if (pGallery!=null)
			{
				// A gallery of the same concrete type as an existing entry replaces it in place
				// instead of being added again.
				for (int i=0;i<mTypes[0].Count;i++)
				{
					object old=mTypes[0][i];
					if ((old!=b || pExt==null) && old.GetType()==b.GetType())
					{
						mTypes[0][i]=b;

						int n;
						// Finds the base index under which the old gallery's entries were stored,
						// so they can be pointed at the new instance.
						int nfi=GetGalleryIndex(old as IGalleryType,out n);

						// lCount gives how many consecutive indices, starting at the base index,
						// belong to this gallery.
						int count=(int)pGallery.GetAttr(0,GalleryAttribute.Count,0,null);
						for (int j=0;j<count;j++)
						{
							GalleryEntry gd = m_Galleries!=null ? (GalleryEntry)m_Galleries[nfi+j] : null;
							if (gd!=null)
								gd.Gallery=pGallery;
						}
						return nfi;
					}
				}
				// An object that is both an extension and a gallery was already added to the head
				// list above, so it is added only once.
				if (pExt==null)
					mTypes[0].Add(pGallery);

				if (this.chart!=null)
					ChartBarHelper.AddGalleryPictures(this.chart,pGallery);
			}
			// Only a replaced gallery returns its base index; every other path returns 0.
			return 0;

		}
		
		internal void SetGallery(int nfi,IGalleryType pGallery,int nGalleryIndex)
		{
			if (m_Galleries==null)
				m_Galleries=new Hashtable();

			m_Galleries[nfi]=new GalleryEntry(pGallery,nGalleryIndex);
		}

		/// <summary>
		/// Removes an object from the extensions collection.
		/// </summary>
		/// <param name="obj">An object to remove. May be a reference to a custom UI or a Gallery.</param>
		public void Remove(object obj)
		{
			int i=0;
			// Remove from the typed lists
			foreach (Type t in g_TypeAttrs)
			{
				if (t.IsInstanceOfType(obj))
				{
					if (mTypes[i]!=null)
					{
						mTypes[i].Remove(obj);
					}
				}
				i++;
			}
			// detach
			IExtensionX pExt=obj as IExtensionX;
			if (pExt!=null)
				pExt.Attach(null);
		}

		/// <summary>
		/// Indexer for the ExtensionCollection.
		/// </summary>
		public object this[int nIndex]
		{
			get
			{
				ArrayList Exts=HeadList;
				if (nIndex<Exts.Count)
					return Exts[nIndex];
				return null;
			}
		}

		/// <summary>
		/// Removes all extension objects from the extensions collection.
		/// </summary>
		public void Clear()
		{
			AttachChart(null);
			// Starts at 1 because the head list at index 0 must stay allocated; HeadList and the
			// indexer assume it is never null.
			for (int i=1; i<mTypes.Length; i++)
			{
				if (mTypes[i]!=null)
				{
					mTypes[i].Clear();
					mTypes[i]=null;
				}
			}
			mTypes[0].Clear();
		}

		#region internal

		private ArrayList HeadList{get{return mTypes[0];}}
	
		/// <summary>
		/// Gets the gallery by index.
		/// </summary>
		internal IGalleryType GetGallery(int fi, out int gi)
		{
			gi=0;
			if (m_Galleries!=null)
			{
				GalleryEntry gd=(GalleryEntry) m_Galleries[fi];
				if (gd!=null)
				{
					gi=gd.GalleryIndex;
					return gd.Gallery;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a Gallery base index.
		/// </summary>
		internal int GetGalleryIndex(IGalleryType g, out int gi)
		{
			gi=0;
			if (m_Galleries!=null)
			{
				IDictionaryEnumerator pEnum=m_Galleries.GetEnumerator();
				while (pEnum.MoveNext())
				{
					DictionaryEntry des=(DictionaryEntry) pEnum.Current;
					GalleryEntry gd =(GalleryEntry) des.Value;
					if (gd.Gallery==g)
					{
						gi=gd.GalleryIndex;
						return (int) des.Key;
					}
				}
			}
			// Returned when the gallery has no entry; callers cannot tell this value from a real
			// index by type alone.
			return 29485;
		}

		/// <summary>
		/// Event proceeding.
		/// </summary>
		internal bool InvokeHandlers(ItemKind eType, Enum eBase, params object[] parameters)
		{
			int nIndex=(int)eType;
			if (mTypes[nIndex]==null)
				return false;
		
			string sName=eBase.ToString();

			foreach (object obj in mTypes[nIndex])
			{
				// The method is looked up by the enum value's name on the interface for that slot,
				// so enum member names must match interface method names exactly.
				MethodInfo mi=g_TypeAttrs[nIndex].GetMethod(sName);
				if (mi!=null)
				{
					// Invoke the MethodInfo and check the return value
					bool bRes=(bool)mi.Invoke(obj,parameters);
					// Stops at the first handler that returns true; later extensions are not
					// called.
					if(bRes==true) 
						return true;
				}
			}
			return false;
		}

		internal void AttachChart(Chart chart)
		{
			// A null chart keeps the stored reference but still detaches every extension.
			if (chart!=null)
			{
				this.chart=chart;
			}
			foreach (object obj in HeadList)
			{
				IExtensionX pExt=obj as IExtensionX;
				if (pExt!=null)
					pExt.Attach(chart);
				IGalleryType g=obj as IGalleryType;
				if (g!=null && chart!=null)
					ChartBarHelper.AddGalleryPictures(chart,g);
			}
		}

		internal sealed class GalleryEntry
		{
			internal IGalleryType Gallery;
			internal int GalleryIndex;

			public GalleryEntry(IGalleryType pGallery, int nGalleryIndex)
			{
				Gallery=pGallery;
				GalleryIndex=nGalleryIndex;
			}
		}

		#endregion

		#region Serialization

		void IPersistable.Serialize(bool bSave, IPersistBase pers)
		{
			if (bSave)
			{
				int i=HeadList.Count;
				pers.Serialize("Count",ref i,0);
				i=0;
				foreach (object extension in HeadList)
				{
					pers.Serialize("Item"+i.ToString(),extension,null,ObjFlags.NotDefault);
					i++;
				}
			}
			else
			{
				int lCount=0;
				pers.Serialize("Count",ref lCount,0);
				for (int i=0; i<lCount; i++)
				{
					// Items are read back under the same "Item0", "Item1", ... keys written on
					// save.
					object obj= pers.Serialize("Item"+i.ToString(),null,null,ObjFlags.NotDefault); 
					// Registered without a chart, so loaded extensions stay unattached until
					// AttachChart is called.
					RegisterItem(null,obj);
				}
			}
		}

		#endregion
	}
}
