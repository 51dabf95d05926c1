using System;
using System.Windows.Forms;

using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX.GalleryObj { public
sealed class HiLow : IGalleryType {
 /// <summary>
 /// Set by Reset and after the last series of a cluster; the next ClusterDim query then recomputes
 /// the cluster's first, last and base series.
 /// </summary>
 bool bNewCluster
 ;
 int nFirstSer; int nLastSer; bool bPrevClipped = false;
 int yPrev; int nBaseSer; bool bAscending;
 bool bSkip;
 internal HiLow(){
        bNewCluster = true; }
 void IGalleryType.Reset() { bNewCluster = true;
 }
 int IGalleryType.GetNumSeries(int nGallery) {
  return GetNumber(nGallery);}
 GalleryProp IGalleryType.GetProperties(int nGallery) {
  GalleryProp nProp = 0;
  nProp = GalleryProp.NoCluster
   | GalleryProp.NoLine
   | GalleryProp.Marker
   | GalleryProp.NoMaxMultiple
   ;


  return nProp;
 }
 object IGalleryType.GetAttr(
  int nPropGallery,
  GalleryAttribute nAttr,
  int nIndex,
  PaintMarkBase pm) {
  switch (nAttr) {
   case GalleryAttribute.ClusterDim:
   int nHiLowGallery;
    bool bBackwards;

    nHiLowGallery = GetNumber((int)pm.m_attributesThis.m_nGallery);
    bBackwards = (pm.m_nFirstSer > pm.m_nLastSer);
    // A cluster spans GetNumber consecutive series starting at the current one, counted downward
    // when series are walked backwards. With 4 series starting at 5 going backwards, the last is 2
    // and the base is 2.
    if (bNewCluster) {
     nFirstSer = pm.m_nCurSer ;
     nLastSer = bBackwards ? nFirstSer - (nHiLowGallery-1) : nFirstSer + (nHiLowGallery-1);
     bNewCluster = false;
     nBaseSer = Math.Min(nFirstSer,nLastSer);
     bAscending = true;
     bSkip = false;
    }
    int nSer;
    IData zData;
    double[] dArr;

    if (nPropGallery == (int)Gallery.HiLow) {
     nSer = nBaseSer;
    }else{
     zData = pm.m_data;
     dArr = zData.Buffer;
     if (pm.IsMulti(MultiFlag.NoMulti)){
      // A cluster is skipped when its series would run past the series count. Outside inverted
      // mode it is also skipped unless the base series is a multiple of the cluster size.
      bSkip = nBaseSer + nHiLowGallery > pm.m_nSerie;
     }else{
      bSkip = nBaseSer + nHiLowGallery > pm.m_nSerie ||
       nBaseSer % nHiLowGallery != 0;
     }
     if (!bSkip) {
      int nIndexMax;
      int nIndexMin;
      nIndexMax = zData.GetDataIndex(1+nBaseSer,pm.m_nCurVal);
      nIndexMin = zData.GetDataIndex(2+nBaseSer,pm.m_nCurVal);
      // Compares the series at base+2 with the one at base+1 for the current point; this decides
      // which of the two is reported as the cluster's series.
      bAscending = dArr[nIndexMin] >= dArr[nIndexMax];
     }

     if ((!bBackwards && pm.m_nCurSer == nBaseSer+2) ||
      (bBackwards && pm.m_nCurSer == nBaseSer+1)) {
      nSer = bAscending
       ? nBaseSer + 1
       : nBaseSer + 2;
     }else{
      nSer = nBaseSer;
     }
    }
    // Keeps the returned series inside the series range when the cluster is cut short.
    nSer = Math.Min(nSer,pm.m_nSerie - 1);
    return nSer;
   case GalleryAttribute.IconAsBitmap:
    return new RandomGalleryDesign(nPropGallery);
   default:
    break;
  }

  return null;
 }
 void IGalleryType.Paint(int iGallery, PaintMarkBase pm, out int nShowTooltip, out int nPaintLabel) {
  int xyBegin;
  int xyBar;
  int xyValue;
  int xBegin;
  int nIndex;
  int nSer;
  int refZ3 = pm.m_zWidth;
  int z3 = 0;

  int nNumSer = GetNumber((int)pm.m_attributesThis.m_nGallery);

  bool bBackwards = pm.m_nFirstSer > pm.m_nLastSer;

  // A skipped cluster paints nothing. It restarts clustering and reports a one-series cluster so
  // the caller moves on.
  if (bSkip) {
   bNewCluster = true;
   pm.m_nThisCluster = 1;
   nShowTooltip = 1;
   nPaintLabel = 0;
   return;
  }
  if (pm.m_nHidden != 0) {
   xBegin = pm.m_xyIndex;
   nIndex = pm.m_nIndex;
  }else{
   bool bLowFirst;

   nSer = pm.m_nCurSer - nBaseSer;
   bool bUseBack;
   bool bView3D = pm.m_px3D.Show3DView;
   bUseBack = pm.m_bDetecting ? !bBackwards : bBackwards;
   int nAngle = pm.m_scaleInfo.m_bHorizontal ?
    pm.m_px3D.AngleY : pm.m_px3D.AngleX;
   // Reverses the position within the cluster, and the direction, so drawing order follows the 3D
   // view angle. Past 180 degrees the back-to-front order flips.
   if ((bUseBack && bView3D && nAngle > 180) || (!bUseBack && (!bView3D || nAngle <= 180))) {
   nSer = nNumSer-1 - nSer;
   bBackwards = !bBackwards;
   }
   IData zData;
   double[] dArr;
   int nIndexFirst;
   int nIndexMax;
   int nIndexMin;

   zData = pm.m_data;
   dArr = zData.Buffer;
   nIndexFirst = zData.GetDataIndex(nBaseSer,pm.m_nCurVal);
   nIndexMax = zData.GetDataIndex(1+nBaseSer,pm.m_nCurVal);
   nIndexMin = zData.GetDataIndex(2+nBaseSer,pm.m_nCurVal);
   // HiLow has only three series, so the index slots shift down by one. Position 2 is remapped
   // to 3 so the switch below treats it as Open.
   if (pm.m_attributesThis.m_nGallery == Gallery.HiLow) {
    nIndex = nIndexMin;
    nIndexMin = nIndexMax;
    if (nSer == 2) {
     nSer = 3;
    }
   }else{
    nIndex = zData.GetDataIndex(3+nBaseSer,pm.m_nCurVal);
   }

   bLowFirst = pm.m_attributesThis.m_nGallery == Gallery.HiLow ||
    (!bBackwards && nSer % 2 != 0) ||
    (bBackwards && (nSer & 0x0001) == 0);
   int nWidth;
   nWidth = pm.m_xyWidth / pm.m_scaleInfo.m_nSideBySide;

   // Area charts centre on the full point spacing. Other charts centre within the slot for this
   // side-by-side column.
   xBegin = pm.m_xyIndex + pm.m_scaleInfo.m_iXsig * (
    pm.IsType(ChartType.Area)
    ? (pm.m_scaleInfo.m_xyDist+1)/2
    : ((pm.m_scaleInfo.m_xyDist - pm.m_xyWidth + nWidth+1)/2 + nWidth*pm.m_nSide));
   // Splits the width and the 3D depth into thirds and pushes this series one third deeper. The
   // stroke then sits between the tick bars.
   if (bLowFirst || pm.m_attributesThis.m_nGallery != Gallery.Candlestick) {
    nWidth /= 3;
    refZ3 /= 3;
    z3 += refZ3;
   }
   switch ((OHLC)nSer) {
    case OHLC.High:
     if (bBackwards) {
      pm.m_nIndex = nIndexMin;
     }
     pm.m_dValue = Math.Max(dArr[nIndex],dArr[nIndexFirst]);
     break;
    case OHLC.Close:
     if (bBackwards) {
      if (dArr[nIndexMax] > dArr[nIndexMin]) {
       pm.m_nIndex = nIndexMax;
      }else{
       pm.m_nIndex = nIndexFirst;
      }
     }else{
      pm.m_nIndex = nIndexMin;
     }
     pm.m_dValue = Math.Max(dArr[nIndexMax],dArr[nIndexMin]);
     break;
    case OHLC.Low:
     if (bBackwards) {
      pm.m_nIndex = nIndexMax;
     } else {
      if (dArr[nIndexMax] < dArr[nIndexMin]) {
       pm.m_nIndex = nIndexFirst;
      }else{
       pm.m_nIndex = nIndexMax;
      }
     }
     pm.m_dValue = Math.Min(dArr[nIndexMin],dArr[nIndexMax]);
     break;
    case OHLC.Open:
     if (!bBackwards) {
      pm.m_nIndex = nIndexMin;
     }
     pm.m_dValue = Math.Min(dArr[nIndex],dArr[nIndexFirst]);
     break;
    default:
     nShowTooltip = 1;
     nPaintLabel = 0;
     return;
   }
   bool bClipped;
   // Values outside the axis range are clamped and remembered as clipped, so no tick is drawn for
   // them. The next point also uses this to decide whether to draw its tick.
   if (pm.m_dValue > pm.m_dMax) {
    pm.m_dValue = pm.m_dMax;
    bClipped = true;
   }else if (pm.m_dValue < pm.m_dMin) {
    pm.m_dValue = pm.m_dMin;
    bClipped = true;
   }else{
    bClipped = false;
   }
   xyValue = pm.m_axis.ValueToPixel(pm.m_dValue);

   // The first series of a cluster only records yPrev. Each later series draws a bar from the
   // previous value to its own value.
   if (pm.m_bPaint)
    if (pm.m_nCurSer != nFirstSer)
    {
     // This section does not change the value of the xBegin.
     #region Macro
     xyBegin = xBegin - pm.m_scaleInfo.m_iXsig * nWidth/2;
     xyBar = Math.Max(nWidth,(int)pm.m_attributesThis.m_nMarkerSize);
     if (!bPrevClipped && !bLowFirst && pm.m_attributesThis.m_nGallery == Gallery.OpenHighLowClose) {
        int yMax;
        yMax = pm.m_bBorders ? yPrev : yPrev-1;
        Bar.PaintBar(pm, bAscending ? xyBegin - xyBar : xyBegin + nWidth,
         yPrev, xyBar  , yMax, pm.m_p3DMarker.z+z3, refZ3, Face.BackOutside,double.MaxValue);
     }
     Bar.PaintBar(pm,xyBegin,xyValue,nWidth,yPrev,pm.m_p3DMarker.z+z3,refZ3,Face.BackInside,double.MaxValue);
     if (!bClipped) {
      if (!bLowFirst && pm.m_attributesThis.m_nGallery == Gallery.OpenHighLowClose ||
       (pm.m_attributesThis.m_nGallery == Gallery.HiLow && nSer == 1)) {
       int yMax;
       yMax = pm.m_bBorders ? xyValue : xyValue+1;
       Bar.PaintBar(pm,bAscending ? xyBegin+nWidth : xyBegin - xyBar,xyValue,xyBar,yMax,pm.m_p3DMarker.z+z3,refZ3,Face.BackOutside,double.MaxValue);
      }
     }
    }
    #endregion Macro
   // Recorded even when nothing is painted, so the next series in the cluster starts from this
   // value.
   yPrev = xyValue;
   bPrevClipped = bClipped;
  }
  if (pm.m_attributesThis.m_nGallery == Gallery.HiLow) {
   pm.m_nIndex = nIndex;
  }
  nSer = pm.m_nCurSer;
  // On area charts, the last series of a cluster rewinds to the first series for the next point. A
  // new cluster starts only after the last point.
  if (pm.IsType(ChartType.Area)) {
   if (nSer == nLastSer) {
    if (pm.m_nCurVal == pm.m_nLastVal) {
     bNewCluster = true;
    }else{
     pm.m_nCurSer = nFirstSer;
     pm.m_nThisCluster = pm.GetReqSeries(nSer);
    }
    nShowTooltip = 0;
    nPaintLabel = 1;
    return;
   }
  } else if (nSer == nLastSer) {
   bNewCluster = true;
  }
  pm.m_xyIndex = xBegin;
  pm.GetPointPos();
  pm.m_p3DMarker.z = pm.m_p3DMarker.z + z3;
  nShowTooltip = 1;
  nPaintLabel = 0;
 }

 /// <summary>
 /// HiLow uses three series per cluster; all other high-low galleries use four.
 /// </summary>
 private int GetNumber(int nGallery) {
  if (nGallery == (int)Gallery.HiLow) {
   return 3;
  }else{
   return 4;
  }
 }
}}
