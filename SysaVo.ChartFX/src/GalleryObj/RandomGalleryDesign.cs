using System;
using SysaVo.ChartFX.Base;
namespace SysaVo.ChartFX.GalleryObj {
internal sealed class RandomGalleryDesign : SysaVo.ChartFX.Base.IGalleryDesign {

 Gallery nGallery;
 double dMin;
 double dMax;
 double dDeltaSgn;
 public RandomGalleryDesign(int nGallery){
  this.nGallery = (Gallery)nGallery;
 }
 /// <summary>
 /// Builds one sample point from dArr[0]. The high is raised by a random fraction plus a tenth of
 /// the range set by SetRange. Close and open fall between low and high. With range 0..100 and
 /// dArr[0] = 20, the high is between 30 and 31.
 /// </summary>
 void IGalleryDesign.GetRandomData(double[] dArr, System.Random m_random) {

  int nLow;
  int nHigh;
  int nClose;
  int nOpen;
  switch (nGallery) {
   case Gallery.HiLow:
    nLow = 0;
    nHigh = 2;
    nClose = 1;
    // -1 marks that this gallery has no open value to fill.
    nOpen = -1;
    break;
   case Gallery.OpenHighLowClose:
   case Gallery.Candlestick:
    nLow = 0;
    nHigh = 3;
    nClose = 2;
    nOpen = 1;
    break;
   default:
    return;
  }

  double dOpen;
  double dHigh;
  dOpen = dArr[0];
  dHigh = dOpen + (m_random.NextDouble() + dDeltaSgn);
  dArr[nLow] = dOpen;
  dArr[nHigh] = dHigh;
  dArr[nClose] = dOpen + m_random.NextDouble()*(dHigh-dOpen);
  if (nOpen != -1)
   dArr[nOpen] = dOpen + m_random.NextDouble()*(dHigh-dOpen);
 }
 double IGalleryDesign.SetRange(double min, double max){
  dMin = min;
  dMax = max;
  return dDeltaSgn = (max - min) / 10;
 }}}
