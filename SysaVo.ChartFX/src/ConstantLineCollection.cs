namespace SysaVo.ChartFX
{
	using System;
	using SysaVo.ChartFX.Base;

	/// <summary>
	/// Inherits CollectionBaseDisplay, implementing IDisposable, and uses ConstantLine as the objects it holds.
	/// </summary>
	/// <remarks>
	/// Wherever an array of ConstantLine is required, the user can pass an instance of type ConstantLineCollection.
	/// </remarks>
	public sealed class ConstantLineCollection : CollectionBaseDisplay, IDisposable
	{
		void IDisposable.Dispose()
		{
			// Every item must implement IDisposable or the cast throws.
			foreach (IDisposable o in List)
				o.Dispose();
		}

		/// <summary>
		/// Creates a new display object.
		/// </summary>
		/// <returns>Always returns ConstantLine.</returns>
		protected override IRequiresDisplayInfo NewItem()
		{
			return new ConstantLine();
		}

		internal void DrawAll(PaintMarkPainter caiChartArea, IGraphicsEx gr, bool bPaintingThresh)
		{
			foreach (ConstantLine cl in List)
				cl.Draw(caiChartArea, gr, bPaintingThresh);
		}

		internal IUIObject HitTestAll(PaintMarkPainter caiChartArea, IGraphicsEx gr, bool bPaintingThresh)
		{
			foreach (ConstantLine cl in List)
			{
				// Hit testing reuses Draw in detection mode; the first line that registers a hit
				// is returned, so list order decides overlaps.
				cl.Draw(caiChartArea, gr, bPaintingThresh);
				if (caiChartArea.DetectCheck())
					return cl;
			}
			return null;
		}

		/// <summary>
		/// Gets a ConstantLine given an index value.
		/// </summary>
		public ConstantLine this[int n]
		{
			get
			{
				// Reading past the end creates default lines up to that index rather than
				// throwing.
				EnsureItems(n);
				return (ConstantLine) List[n];
			}
		}

		/// <summary>
		/// Adds a range of constant lines.
		/// </summary>
		/// <param name="items">A collection of constant lines.</param>
		public void AddRange(ConstantLine[] items)
		{
			AddItems(items);
		}

		/// <summary>
		/// Adds an individual constant line into the collection.
		/// </summary>
		/// <param name="constLine">An individual constant line contrary to a collection of lines.</param>
		public void Add(ConstantLine constLine)
		{
			// Goes through AddRange so a single line is attached and positioned the same way as a
			// batch.
			AddRange(new ConstantLine[1] {constLine});
		}
	}
}
