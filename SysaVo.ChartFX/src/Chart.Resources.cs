using System;
using System.Globalization;
using System.IO;
using System.Resources;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Resources
		/// <summary>
		/// The entry "Default" of the palette resource Default.pal, named in full as the property
		/// frame's palette list names it.
		/// </summary>
		private const string c_strDefaultPalette = "Default.Default";

		/// <summary>
		/// The chart's shared resources: strings, palettes, pictures and the licence's key names,
		/// all looked up by key.
		/// </summary>
		internal static readonly ResourceSet pz = LoadResources();

		/// <summary>
		/// A palette object used to list the palettes the resources hold.
		/// </summary>
		internal static readonly ColorPalette paletteList = new ColorPalette();

		/// <summary>
		/// Loads the resources compiled into this assembly under the chart's name. When there are
		/// none, the set is empty and every lookup misses.
		/// </summary>
		private static ResourceSet LoadResources()
		{
			try
			{
				ResourceManager manager = new ResourceManager(typeof(Chart));
				return manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
			}
			catch (MissingManifestResourceException)
			{
			}

			MemoryStream stream = new MemoryStream();
			ResourceWriter writer = new ResourceWriter(stream);
			writer.Generate();
			stream.Position = 0;
			return new ResourceSet(stream);
		}

		/// <summary>
		/// The string stored under the key. A key that is not there gives the key itself, so a
		/// missing string shows its name.
		/// </summary>
		internal string ResourceString(string key)
		{
			string s = GraphicsUtil.GetResource(key, true) as string;
			return s != null ? s : key;
		}

		/// <summary>
		/// The resource set named name next to the type anchor (the chart when null), or null
		/// when the assembly holds none by that name.
		/// </summary>
		internal ResourceSet GetResourceSet(string name, Type anchor)
		{
			if (anchor == null)
				anchor = typeof(Chart);
			try
			{
				ResourceManager manager = new ResourceManager(anchor.Namespace + "." + name, anchor.Assembly);
				return manager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}
		#endregion
	}
}
