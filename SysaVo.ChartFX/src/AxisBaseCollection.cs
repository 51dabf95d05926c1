/*
 * Holds a chart's axes in a fixed four-slot array and runs each layout, scaling, painting and
 * hit-test step over every non-null slot. The constructor puts the Y axis in slot 0 and the X axis
 * in slot 2, leaves slots 1 and 3 empty, and keeps the ScaleInfo it shares with both axes.
 * UpdateScales and UpdateScaleFlags merge axis PendingFlags into that shared ScaleInfo, while
 * ResetScales, LayoutAxes and ApplyAxisValue act on each axis directly. Slot order matters:
 * loading resets each axis's AxisIndex from its slot, and HitTestAxes returns the first slot that
 * reports a hit.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
public class AxisBaseCollection : IEnumerable, IPersistable, IDisposable
{
   // Fields
   internal Axis[] Axes;
   /// <summary>
   /// Shared scale state, set once by the constructor and updated by UpdateScales and
   /// UpdateScaleFlags.
   /// </summary>
   internal ScaleInfo Scale;

   // Methods
   internal AxisBaseCollection(ScaleInfo scaleInfo, Axis axisX, Axis axisY)
   {
      this.Scale = scaleInfo;
      // Each slot's position matches the AxisIndex of the axis in it; empty slots stay null, so
      // every loop below checks for null.
      this.Axes = new Axis[4];
      this.Axes[0] = axisY;
      axisY.AxisIndex = 0;
      axisY.UseXDataLabels = true;
      GraphicsUtil.SetDisplayInfoRecursive(axisY, this.Scale);
      this.Axes[2] = axisX;
      axisX.AxisIndex = 2;
      axisX.UseXDataLabels = true;
      GraphicsUtil.SetDisplayInfoRecursive(axisX, this.Scale);
      this.Axes[1] = null;
      this.Axes[3] = null;
   }

   void IDisposable.Dispose()
   {
      foreach (IDisposable disposable in this.Axes)
      {
         if (disposable != null)
         {
            disposable.Dispose();
         }
      }
   }

   void IPersistable.Serialize(bool saving, IPersistBase persist)
   {
      // Axes are written as pointer indexes; when the 4 bit of FileMask is clear, SuspendTraceData
      // is added as well.
      ObjFlags dwFlags = ObjFlags.Save | ObjFlags.SavePointerIndexOnly;
      if ((persist.FileMask & 4) == 0)
      {
         dwFlags |= ObjFlags.SuspendTraceData;
      }
      // The returned array replaces the current one, so after a load the slots may hold different
      // axes or nulls.
      this.Axes = (Axis[]) persist.Serialize("Axis", this.Axes, "Axis", dwFlags);
      // After loading, each axis index is reset to its array slot, keeping AxisIndex equal to its
      // position; saving leaves the indexes as they are.
      if (!saving)
      {
         int num2 = 0;
         foreach (Axis axis in this.Axes)
         {
            if (axis != null)
            {
               axis.AxisIndex = num2;
            }
            num2++;
         }
      }
   }

   internal void ResetScales(bool bRecalc)
   {
      for (int i = 0; i < this.Axes.Length; i++)
      {
         Axis axis = this.Axes[i];
         // Axes with a zero LayoutOffset are never reset, whatever bRecalc says.
         if ((axis != null) && (axis.LayoutOffset != 0))
         {
            // Y axes always reset; other axes reset only when bRecalc is set, and only those with
            // the AutoScale style.
            if (axis.IsYAxis || bRecalc)
            {
               if ((axis.Style2 & AxisStyle.AutoScale) != 0)
               {
                  axis.ResetScale();
               }
            }
         }
      }
   }

   /// <summary>
   /// Paints the ticks of each present axis and ORs together the border flags they return; the
   /// SetPropFlag that PaintTicks fills in is not used.
   /// </summary>
   internal BorderFlags ComputeFlags(PaintMarkPainter painter, IGraphicsEx graphics, Rectangle[] rects, BorderFlags flags)
   {
      SetPropFlag none = SetPropFlag.None;
      BorderFlags result = BorderFlags.Default;
      for (int num = 0; num < this.Axes.Length; num++)
      {
         if (this.Axes[num] != null)
         {
            result |= this.Axes[num].PaintTicks(painter, graphics, rects, ref none, flags);
         }
      }
      return result;
   }

   internal void UpdateScales(bool bFullCalc, bool bForceMargin)
   {
      SetPropFlag none = SetPropFlag.None;
      for (int num = 0; num < this.Axes.Length; num++)
      {
         Axis axis = this.Axes[num];
         if (axis != null)
         {
            // Hidden axes get a usable data range: equal min and max, e.g. 5 and 5,
            // widen to 5 and 6; an untouched range with min at double.MaxValue becomes 0 to 100.
            if ((axis.Style2 & AxisStyle.Hide) != 0)
            {
               if (axis.DataMin == axis.DataMax)
               {
                  axis.DataMax += 1.0;
               }
               else if (axis.DataMin == double.MaxValue)
               {
                  axis.DataMin = 0.0;
                  axis.DataMax = 100.0;
               }
               // A hidden axis contributes its flags even when its LayoutOffset is zero.
               none |= axis.PendingFlags;
            }
            if (axis.LayoutOffset != 0)
            {
               // Auto-ranging always runs for placed Y axes, but for other placed axes only when
               // bForceMargin is set.
               if (axis.IsYAxis || bForceMargin)
               {
                  axis.ApplyAutoRange();
                  none |= axis.PendingFlags;
               }
            }
         }
      }
      // Flags are posted to the shared ScaleInfo only on a full calculation; otherwise the
      // collected flags are dropped.
      if (bFullCalc && (none != SetPropFlag.None))
      {
         ScaleInfo info = this.Scale;
         info.PendingProps |= none;
      }
   }

   /// <summary>
   /// Every present axis gets the same side value here, unlike LayoutAxes, which picks one per
   /// axis.
   /// </summary>
   internal void ApplyAxisValue(int iSide)
   {
      for (int i = 0; i < this.Axes.Length; i++)
      {
         if (this.Axes[i] != null)
         {
            this.Axes[i].RecalculateTicks(iSide);
         }
      }
   }

   internal void LayoutAxes(PaintMarkPainter painter, int iSideX, int iSideY)
   {
      for (int num = 0; num < this.Axes.Length; num++)
      {
         Axis axis = this.Axes[num];
         if (axis != null)
         {
            // Y axes use iSideY and all other axes use iSideX.
            int iSide = axis.IsYAxis ? iSideY : iSideX;
            // Hidden axes skip step and tick computation and just show their full
            // scale range; every axis still updates its pixel factor.
            if ((axis.Style2 & AxisStyle.Hide) == 0)
            {
               axis.ComputeStep(painter, iSide);
               axis.RecalculateTicks(iSide);
            }
            else
            {
               axis.ViewMax = axis.ScaleMax;
               axis.ViewMin = axis.ScaleMin;
            }
            axis.UpdatePixelFactor(iSide);
         }
      }
   }

   internal void UpdateScaleFlags()
   {
      // The linked flag is cleared first, so it stays set only if some shown axis
      // reports it again.
      this.Scale.m_dwFlags &= ~ScaleFlag.YAxesLinked;
      ScaleFlag flag = ScaleFlag.None;
      for (int i = 0; i < this.Axes.Length; i++)
      {
         Axis axis = this.Axes[i];
         if ((axis != null) && ((axis.Style2 & AxisStyle.Hide) == 0))
         {
            // The cast keeps the PendingFlags bits unchanged, so they are merged into the scale
            // flags as they are.
            flag |= (ScaleFlag) axis.PendingFlags;
         }
      }
      this.Scale.m_dwFlags |= flag;
   }

   internal void RefreshLabels()
   {
      for (int i = 0; i < this.Axes.Length; i++)
      {
         Axis axis = this.Axes[i];
         if ((axis != null) && (axis.AxisTitle != null))
         {
            axis.ConfigureTitle();
         }
      }
   }

   /// <summary>
   /// Probes each axis in slot order by calling PaintTicks with DefaultWithUI. An axis hit returns
   /// the axis, a label hit returns its title, and an overlay hit marks the axis as tracking and
   /// returns it. Returns null if no axis reports a hit.
   /// </summary>
   internal IUIObject HitTestAxes(PaintMarkPainter painter, IGraphicsEx graphics, Rectangle[] rects, int iArea, int iSide)
   {
      SetPropFlag none = SetPropFlag.None;
      BorderFlags result = BorderFlags.Default;
      for (int num = 0; num < this.Axes.Length; num++)
      {
         Axis axis = this.Axes[num];
         if (axis != null)
         {
            result = axis.PaintTicks(painter, graphics, rects, ref none, BorderFlags.DefaultWithUI);
            if ((result & BorderFlags.AxisHit) != 0)
            {
               return axis;
            }
            if ((result & BorderFlags.LabelHit) != 0)
            {
               return axis.AxisTitle;
            }
            if ((result & BorderFlags.Overlay) != 0)
            {
               axis.isTracking = true;
               return axis;
            }
         }
      }
      return null;
   }

   IEnumerator IEnumerable.GetEnumerator()
   {
      // Enumeration yields all four slots, null ones included, so callers must check for null.
      return this.Axes.GetEnumerator();
   }

      
} // Class AxisBaseCollection
} // Namespace
