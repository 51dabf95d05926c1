using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.ChartFX.Base
{
	#region Drawing
	/// <summary>
	/// The drawing surface every painter draws on: a Graphics with the chart's smoothing
	/// switches (GraphicsEx wraps a System.Drawing.Graphics).
	/// </summary>
	public interface IGraphicsEx : IDisposable
	{
		/// <summary>
		/// The underlying Graphics; drawing through it directly bypasses the Smooth setting kept on
		/// this wrapper.
		/// </summary>
		Graphics Graphics { get; }
		SmoothFlags Smooth { get; set; }
		object CurrentObject { get; set; }
		GraphicsExCaps Caps { get; }

		/// <summary>
		/// Shapes take integer device coordinates; only the text calls take float positions or
		/// rectangles.
		/// </summary>
		void DrawLine(Pen pen, int x1, int y1, int x2, int y2);
		void DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle);
		void DrawRectangle(Pen pen, int x, int y, int width, int height);
		void DrawRectangle(Pen pen, Rectangle rect);
		void DrawEllipse(Pen pen, int x, int y, int width, int height);
		void DrawPolygon(Pen pen, Point[] points);
		void DrawPath(Pen pen, GraphicsPath path);
		void FillRectangle(Brush brush, int x, int y, int width, int height);
		void FillRectangle(Brush brush, Rectangle rect);
		void FillRectangles(Brush brush, Rectangle[] rects);
		void FillEllipse(Brush brush, int x, int y, int width, int height);
		void FillPolygon(Brush brush, Point[] points);
		void FillPath(Brush brush, GraphicsPath path);
		void DrawImage(Image image, Rectangle rect);
		void DrawImage(Image image, int x, int y);
		void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format);
		void DrawString(string s, Font font, Brush brush, RectangleF rect, StringFormat format);
		SizeF MeasureString(string s, Font font);
		int GetFontHeight(Font font);
	}

	/// <summary>
	/// The 3-D projection every gallery paints through (View3D).
	/// </summary>
	public interface IView3D
	{
		bool Show3DView { get; set; }
		int AngleX { get; set; }
		int AngleY { get; set; }
		int Perspective { get; set; }
		Shadow Shadow { get; set; }

		/// <summary>
		/// The point is taken by ref, so a Point3D held in a field or array element is passed
		/// without copying it.
		/// </summary>
		Point Proyect(ref Point3D p3D);
		void Transform(ref Point3D p3D);
		/// <summary>
		/// r is passed by ref, so an implementation may write the resized rectangle back to the
		/// caller's variable.
		/// </summary>
		void Resize(ref RECT r, int z, int zf, int nViews);
		void SelectView(ref RECT rWorld, ref RECT rScene, int z, int zf);
		/// <summary>
		/// p3DNormal is an out parameter, so it is always assigned on return, whether the face is
		/// visible or not.
		/// </summary>
		bool IsVisible(int x, int y, int z, out Point3D p3DNormal);
		/// <summary>
		/// pPlane is a ref array, so an implementation may replace the caller's array reference,
		/// not just its contents.
		/// </summary>
		bool IsPlaneVisible(ref Point3D[] pPlane, out Point3D p3DNormal);
		void SelectColor(IGraphicsEx gx, Brush brush, Color clr, BorderEffect borderEffect);
		void Plane(IGraphicsEx gx, Point3D[] p3D, int nPoints, Brush brush, Pen pen);
		void Polygon3D(IGraphicsEx gx, Point3D[] p3D, int nPoints, Brush brush, Pen pen);
		void DrawLine(IGraphicsEx gx, Pen pen, int x1, int y1, int z1, int x2, int y2, int z2);
		void MoveTo3D(IGraphicsEx gx, int x1, int y1, int z1);
		void LineTo3D(IGraphicsEx gx, Pen pen, int x2, int y2, int z2);
		void SelectMarker(IGraphicsEx gx, object obj);
		void SelectMarker(IGraphicsEx gx, int n1, int n2);
		void Cube(IGraphicsEx gx, Point3D p3D1, Point3D p3D2, Brush brush, Pen pen, Brush brushClip,
			Face wFace, Flag3D flag3D, int cyLeftBottom, int cyRightTop);
		void Cylinder(IGraphicsEx gx, Point3D p3D1, Point3D p3D2, Brush brush, Pen pen, Brush brushClip,
			int nFaces, Face wFace, Flag3D flag3D, int nVirtualHeight, int cyVirtualOffset);
		void Sphere(IGraphicsEx gx, Point3D p3DCenter, int nRadius, Brush brush, Pen pen);
		void PieSlice(IGraphicsEx gx, ref Rectangle r, double dStartAngle, double dSweepAngle, Brush brush, Pen pen,
			Flag3D flag3D, int nThick, ref Rectangle rHole, bool bSides, bool b2DShadows);
		void EraseBkgnd(IGraphicsEx gx, Color clr);
		IView3D Clone();
	}
	#endregion
}
