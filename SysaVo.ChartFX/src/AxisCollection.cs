using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace SysaVo.ChartFX
{
  /// <summary> 
  /// Represents a collection of Axis objects. 
  /// </summary>
  /// <remarks>
  /// An Axis object contains the axis settings for its axis.  
  /// </remarks>
  public sealed class AxisCollection : AxisBaseCollection, ICollection
  {
    internal AxisCollection (ScaleInfo scaleInfo, Axis axisX, Axis axisY) : base (scaleInfo, axisX, axisY)
    {
    }

    /// <summary> 
    /// Gets the number of Axes in the collection.  Setting this property forces the
    /// chart to store a specified number of axes. 
    /// </summary>
    [Browsable (false)]
    [DefaultValue (0)]
    [DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
    public int Count
    {
      get
      {
        return Axes == null ? 0 : Axes.Length;
      }
      set
      {
        // The checked cast makes a negative count throw OverflowException instead of allocating an
        // array.
        Axis[] naA = new Axis [checked ((uint) value)];
        // Capture the old length before Axes is replaced, so only the newly added slots get
        // default axes.
        int areaIndex = Axes == null ? 0 : Axes.Length;
        if (Axes != null)
          Array.Copy (Axes, naA, Math.Min (Axes.Length, naA.Length));
        Axes = naA;
        // Existing axes keep their settings; only indexes from the old length up to value - 1 are
        // created.
        for (int i = areaIndex; i < value; i++)
          GetAxis (i);
      }
    }

    internal Axis GetAxis (int n)
    {
      // An index past the end yields null rather than growing the array; the indexer does the
      // growing.
      if (n >= Axes.Length)
        return null;
      if (Axes [n] == null)
      {
        Axis a = new Axis ();
        a.AxisIndex = n;
        a.Position2 = AxisPosition.Far;
        GraphicsUtil.SetDisplayInfoRecursive (a, Scale);
        Axes [n] = a;
      }
      return Axes [n];
    }

    /// <summary> 
    /// Retrieves an Axis object based on its index.  When the index is beyond the end of the collection,
    /// the collection grows to include it, so it can be accessed without worrying about out of 
    /// bounds exceptions.
    /// </summary>
    [DefaultValue (null)]
    [DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
    public Axis this[int n] 
    { 
      get
      {
        // Index 5 on a three-axis collection sets Count to 6, creating axes 3 through 5.
        if (n >= Axes.Length)
          Count = n + 1;
        return GetAxis (n);
      }
    }

    /// <summary>
    /// Copies the Axis objects of the AxisCollection into a System.Array object, starting at the given index.
    /// </summary>
    void ICollection.CopyTo (Array array, int index)
    {
      Axes.CopyTo (array, index);
    }

    /// <summary>
    /// Returns the collection itself as the object used to synchronize access.
    /// </summary>
    object ICollection.SyncRoot
    {
      get 
      {
        return this;
      }
    }

    /// <summary>
    /// Returns true to indicate that thread safe operations are used.  This ensures that the Collection will work correctly in a multi-threaded 
    /// environment.
    /// </summary>
    bool ICollection.IsSynchronized
    {
      get 
      {
        return true;
      }
    }
  }
}
