using System;
using System.Drawing;
using SysaVo.ChartFX.Base;
using System.Drawing.Drawing2D;

namespace SysaVo.ChartFX {
	/// <summary>
	/// 3D view used to project and paint the chart elements
	/// </summary>
	internal sealed class View3D : IView3D, IPersistable, System.IDisposable {
		/// <summary>
		/// Max faces of a generated polygon
		/// </summary>
		internal const int MaxFaces = 32;

		/// <summary>
		/// Degrees per angle step
		/// </summary>
		public const int AngleStep = 5;

		/// <summary>
		/// Default number of faces
		/// </summary>
		internal const int DefaultFaces = 30;
		/// <summary>
		/// Static instance
		/// </summary>
		private static View3D instance;

		/// <summary>
		/// sine
		/// </summary>
		private static double[] sinTable;

		/// <summary>
		/// cosine
		/// </summary>
		private static double[] cosTable;
		
		/// <summary>
		/// Show a 3d view
		/// </summary>
		internal bool view3DEnabled;

		/// <summary>
		/// Show a 3d world
		/// </summary>
		internal bool use3D;

		/// <summary>
		/// Center x coord
		/// </summary>
		internal int centerX;

		/// <summary>
		/// Center y coord
		/// </summary>
		internal int centerY;

		/// <summary>
		/// X angle of rotation
		/// </summary>
		internal int angleXSteps;

		/// <summary>
		/// Y angle of rotation
		/// </summary>
		internal int angleYSteps;

		/// <summary>
		/// Perspective
		/// </summary>
		internal int perspectiveLevel;

		/// <summary>
		/// X scale after proj
		/// </summary>
		internal double scaleX;

		/// <summary>
		/// Y scale after proj
		/// </summary>
		internal double scaleY;

		/// <summary>
		/// Xmin
		/// </summary>
		internal int offsetX;

		/// <summary>
		/// Ymin
		/// </summary>
		internal int offsetY;

		/// <summary>
		/// Zmax
		/// </summary>
		internal int maxDepth;

		/// <summary>
		/// Zmin
		/// </summary>
		internal int minDepth;

		/// <summary>
		/// Main brush color
		/// </summary>
		internal Color currentColor;

		/// <summary>
		/// Back face brush
		/// </summary>
		internal Brush brushDepth;

		/// <summary>
		/// Right face brush
		/// </summary>
		internal Brush brushSide;

		/// <summary>
		/// Main face brush
		/// </summary>
		internal Brush brushTop;

		/// <summary>
		/// Line pen
		/// </summary>
		internal Pen penHighlight;

		/// <summary>
		/// High light pen
		/// </summary>
		internal Pen penShade;

		/// <summary>
		/// Border pen
		/// </summary>
		internal Pen penDefault;

		/// <summary>
		/// Right face pen
		/// </summary>
		internal Pen penSide;

		/// <summary>
		/// Main face pen
		/// </summary>
		internal Pen penTop;

		/// <summary>
		/// Back face pen
		/// </summary>
		internal Pen penDepth;

		/// <summary>
		/// Shadow mode
		/// </summary>
		internal Shadow shadowMode;

		/// <summary>
		/// Last point in 3d
		/// </summary>
		internal Point lastPoint;
		internal System.Drawing.Drawing2D.Blend gradientBlend;
		
		/// <summary>
		/// Static Instance
		/// </summary>
		/// <returns></returns>
		internal static View3D GetInstance() {
			if (instance==null) {
				instance=new View3D();
			}
			return instance;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		internal View3D() {
			//Angles
			angleXSteps = 6 /*30o*/;
			angleYSteps = 6 /*30o*/;

			//Scales
			scaleX = 1;
			scaleY = 1;

			//Shadow
			shadowMode = Shadow.Normal;

			//Static initialization
			if (sinTable == null) {
				int i;
				// One entry per 5-degree step from 0 to 360 inclusive, 73 entries, so a step index
				// of 72 (360 degrees) is valid.
				sinTable = new double[360 / AngleStep + 1];
				cosTable = new double[360 / AngleStep + 1];
				for (i = 0; i<= 360 / AngleStep; i++) {
					sinTable[i] = System.Math.Sin(GraphicsUtil.DegreesToRadians(i * AngleStep));
					cosTable[i] = System.Math.Cos(GraphicsUtil.DegreesToRadians(i * AngleStep));
				}
			}
		}

		/// <summary>
		/// IDisposable.Dispose
		/// </summary>
		void System.IDisposable.Dispose() {
			ReleasePens();
		}

		/// <summary>
		/// IPersistable.Serialize
		/// </summary>
		/// <param name="saving"></param>
		/// <param name="persist"></param>
		void SysaVo.ChartFX.Base.IPersistable.Serialize(bool saving, IPersistBase persist) {
			persist.Serialize("Show3DView", ref view3DEnabled, false);
			persist.Serialize("AngleX", ref angleXSteps, 6);
			persist.Serialize("AngleY", ref angleYSteps, 6);
			persist.Serialize("Perspective", ref perspectiveLevel, 0);
			// The shadow mode is read back through the return value because it is an enum, while
			// the other fields go by reference.
			shadowMode = (Shadow)persist.Serialize("Shadow", shadowMode, Shadow.Normal);
		}

		/// <summary>
		/// Accesor for Show3D
		/// </summary>
		public bool Show3D {
			get {
				return use3D;
			}
			set {
				use3D = value;
			}
		}

		/// <summary>
		/// Accesor for Incline
		/// </summary>
		public bool Show3DView {
			get {
				return view3DEnabled;
			}
			set {
				view3DEnabled = value;
				if (view3DEnabled) {
					// Enabling the rotated view also turns on 3D; turning it off leaves Show3D as
					// it was.
					Show3D = true;
				}
			}
		}
		
		/// <summary>
		/// Accesor for AngleX
		/// </summary>
		public int AngleX {
			get {
				// Returns steps times 5, so a stored 7 reads as 35 degrees.
				return angleXSteps * 5;
			}
			set {
				// Negative angles are brought into range before the modulo, since % keeps the sign
				// in C#; -30 becomes 330.
				while (value<0) {
					value+=360;
				}
				value %= 360;
				// X rotation is clamped to 0..90 or 270..359, so the view never tips past
				// vertical; for example 120 becomes 90 and 200 becomes 270.
				angleXSteps = (((value <= 180) ? System.Math.Min(90, value) : System.Math.Max(270, value)) / 5);
			}
		}

		/// <summary>
		/// Accesor for AngleY
		/// </summary>
		public int AngleY {
			get {
				return angleYSteps * 5;
			}
			set {
				while (value<0) {
					value+=360;
				}
				value %= 360;
				// The angle is kept as 5-degree steps and truncated; 33 degrees becomes 6 steps,
				// read back as 30.
				angleYSteps = value / 5;
			}
		}

		/// <summary>
		/// Accesor for Perspective
		/// </summary>
		public int Perspective	{
			get {
				return perspectiveLevel;
			}
			set {
				perspectiveLevel=value;
			}
		}

		/// <summary>
		/// Accesor for Shadow
		/// </summary>
		public Shadow Shadow {
			get {
				return shadowMode;
			}
			set {
				shadowMode = value;
			}
		}

		/// <summary>
		/// Project a 3DPoint into 2D space
		/// </summary>
		/// <param name="p3D"></param>
		/// <returns></returns>
		public Point Proyect(ref Point3D p3D) {
			// In 2D the point is only flattened; depth is ignored.
			if (!use3D) {
				return new Point(p3D.x,p3D.y);
			}
			Point3D t3D;
			t3D=p3D;
			Transform(ref t3D);
			return new Point(t3D.x,t3D.y);
		}

		/// <summary>
		/// Transform a 3D point
		/// </summary>
		/// <param name="p3D"></param>
		public void Transform(ref Point3D p3D) {
			if (view3DEnabled) {
				//centro
				p3D.x = p3D.x - centerX;
				p3D.y = centerY - p3D.y;
				RotateAxes(ref p3D, angleXSteps, angleYSteps, 0);
				ApplyPerspective(ref p3D);
				//descentrado
				p3D.x = p3D.x + centerX;
				p3D.y = centerY - p3D.y; 
				//modo 3D
				ApplyScale(ref p3D);
				//extensions
				p3D.x = p3D.x + offsetX;
				p3D.y = p3D.y + offsetY;
			}
			else {
				//modo 2D
				int z;
				z=p3D.z;
				// The two x terms cancel, so z stays the same; only x and y get the 45-degree
				// oblique shift.
				p3D.z= p3D.z+(int)(-p3D.x*0.7071+p3D.x*0.7071);
				// Depth is drawn as a 45-degree oblique offset; z of 10 moves the point 7 right
				// and 7 up.
				p3D.x= p3D.x+(int)(z*0.7071);
				p3D.y =p3D.y-(int)(z*0.7071);
			}
		}

		/// <summary>
		/// Called when the on resize ( resize is done whenever the view angles changes)
		/// </summary>
		/// <param name="r">The client rectangle</param>
		/// <param name="z">Front mem depth</param>
		/// <param name="zf">Back mem depth</param>
		/// <param name="nViews">Always 1 at the moment</param>
		public void Resize(ref RECT r, int z, int zf, int nViews) {
		}

		/// <summary>
		/// Select a world region view, view space is updated on this call
		/// </summary>
		/// <param name="rWorld">World x,y - bounding box</param>
		/// <param name="rScene">Actual scene where the world is plotted (client area aprox.)</param>
		/// <param name="z">Front mem depth</param>
		/// <param name="zf">Back mem depth</param>
		public void SelectView(ref RECT rWorld, ref RECT rScene, int z, int zf) {
			int r,i,minX,minY,maxX,maxY;
			const int border=1;
			Point3D[] p3Ds;
			double dScaleX=0, dScaleY=0;

			// Scale and offset are reset first because Transform below uses them on the corners of
			// the scene.
			scaleX = 1 /*plane*/;
			scaleY = 1/*cara*/;

			offsetX = 0;
			offsetY = 0;

			centerX = (rScene.right + rScene.left) / 2;
			centerY = (rScene.top + rScene.bottom) / 2;

			//Calculamos la proyeccion
			//Calculo del ancho y alto de la vista sin proyectar
			p3Ds=new Point3D[8];

			// The eight corners of the scene box, front at z and back at zf, top at rScene.top and
			// bottom at rScene.bottom.
			p3Ds[0].x =
				p3Ds[1].x =
					rScene.left;
			p3Ds[0].y =
				p3Ds[1].y =
				p3Ds[2].y =
				p3Ds[3].y =
					rScene.top;
			p3Ds[0].z =
				p3Ds[3].z =
					z;
			p3Ds[1].z =
				p3Ds[2].z =
					zf;
			p3Ds[2].x =
				p3Ds[3].x =
					rScene.right;

			for(i=4;i<8;i++) {
				p3Ds[i].x =
					p3Ds[i-4].x;
				p3Ds[i].z =
					p3Ds[i-4].z;
				p3Ds[i].y =
					rScene.bottom;
			}

			// Perspective is turned off while the corners are measured, because it depends on
			// minDepth and maxDepth, which this loop is still finding.
			r=perspectiveLevel;
			perspectiveLevel=0;

			Transform(ref p3Ds[0]);

			minDepth=maxDepth=p3Ds[0].z;
			maxX=minX=p3Ds[0].x;
			maxY=minY=p3Ds[0].y;
			for(i=1; i<8 ; i++) {
				Transform(ref p3Ds[i]);
				// The else-if is enough because the first corner seeds both the minimum and the
				// maximum.
				if (p3Ds[i].x>maxX) {
					maxX=p3Ds[i].x;
				}
				else if (p3Ds[i].x<minX) {
					minX=p3Ds[i].x;
				}
				if (p3Ds[i].y>maxY) {
					maxY=p3Ds[i].y;
				}
				else if (p3Ds[i].y<minY) {
					minY=p3Ds[i].y;
				}
				if (p3Ds[i].z>maxDepth) {
					maxDepth=p3Ds[i].z;
				}
				else if (p3Ds[i].z<minDepth) {
					minDepth=p3Ds[i].z;
				}
			}
			perspectiveLevel=r;
			//Esto es un escalado general
			if (minX!=maxX) {
				dScaleX=((double)(rScene.Width-2*border))/((double)(maxX-minX));
			}
			if (minY!=maxY) {
				dScaleY=((double)(rScene.Height-2*border))/((double)(maxY-minY));
			}
			// The scene is only shrunk to fit, never enlarged; a 1000-wide projection in a
			// 502-wide scene gives a factor of 0.5 with the 1-pixel border.
			dScaleX=System.Math.Min(dScaleX,1);
			dScaleY=System.Math.Min(dScaleY,1);
			minX=(int)(dScaleX*minX);
			maxX=(int)(dScaleX*maxX);
			minY=(int)(dScaleY*minY);
			maxY=(int)(dScaleY*maxY);

			// The offset centers the scaled extent in the scene; scene 0..500 and extent 100..300
			// give (0-100+500-300)/2, so 50.
			offsetX=(rScene.left-minX+rScene.right-maxX)/2;
			offsetY=(rScene.bottom-maxY+rScene.top-minY)/2;

			//Ahora el escalado correcto a las caras
			scaleX=dScaleX;
			scaleY=dScaleY;
		}

		/// <summary>
		/// Is the point visible, this is used to hide elements and also for bkgnd checkings
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <param name="p3DNormal"></param>
		/// <returns></returns>
		public bool IsVisible(int x,int y,int z,out Point3D p3DNormal) {
			if(view3DEnabled) {
				p3DNormal.x=x;
				p3DNormal.y=y;
				p3DNormal.z=z;
				RotateAxes(ref p3DNormal,angleXSteps,angleYSteps,0);
				ApplyPerspective(ref p3DNormal);
			} else {
				//Normal a las caras
				p3DNormal.x=(int)(x*0.7071);
				p3DNormal.y=(int)(y*0.7071);
				p3DNormal.z=-x/2+z+y*3/4;
			}
			// A negative depth after rotation means the vector points toward the viewer.
			return p3DNormal.z<0;
		}

		/// <summary>
		/// Is a Plane visible, its totally exposed or partially covered by otherss ? the normal that indicates orientation can also be returned
		/// </summary>
		/// <param name="pPlane"></param>
		/// <param name="p3DNormal"></param>
		/// <returns></returns>
		public bool IsPlaneVisible(ref Point3D[] pPlane,out Point3D p3DNormal) {
			int i;
			Point3D[] t3D;
			t3D=new Point3D[3];
			for(i=0;i<3;i++) {
				t3D[i]=pPlane[i];
				Transform(ref t3D[i]);
			}
			// Cross product of the first three projected points; only they are used, so the face
			// must be planar and its points listed in the same winding.
			p3DNormal.x=t3D[0].y*(t3D[1].z-t3D[2].z)+t3D[1].y*(t3D[2].z-t3D[0].z)+t3D[2].y*(t3D[0].z-t3D[1].z);
			p3DNormal.y=t3D[0].z*(t3D[1].x-t3D[2].x)+t3D[1].z*(t3D[2].x-t3D[0].x)+t3D[2].z*(t3D[0].x-t3D[1].x);
			p3DNormal.z=t3D[0].x*(t3D[2].y-t3D[1].y)+t3D[1].x*(t3D[0].y-t3D[2].y)+t3D[2].x*(t3D[1].y-t3D[0].y);
			// The z of the normal follows the winding of the projected points, so reversing the
			// point order reverses visibility.
			return (p3DNormal.z<0);
		}

		/// <summary>
		/// Prepare the graphics for them
		/// </summary>
		/// <param name="gx"></param>
		public void BeginPaint(IGraphicsEx gx) {
		}

		/// <summary>
		/// Clean it up
		/// </summary>
		/// <param name="gx"></param>
		public void EndPaint(IGraphicsEx gx) {
			ReleasePens();
		}

		/// <summary>
		/// Select the base color, called before the plotting of any data
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="brush"></param>
		/// <param name="clr"></param>
		/// <param name="borderEffect"></param>
		public void SelectColor(IGraphicsEx gx,Brush brush,Color clr,BorderEffect borderEffect) {
			currentColor=clr;
			// The pens and brushes from the previous color are disposed before new ones are made;
			// any caller still holding one of them must not use it after this call.
			ReleasePens();
			if(brush!=null) {
				penDefault=new Pen(brush);
			} else {
				penDefault=new Pen(clr);
			}
			// With no shadow only the default pen exists, and the face brushes stay null, which
			// Plane, Cube and Sphere read as flat drawing.
			if(shadowMode==Shadow.None) {
				return;
			}
			if(!use3D) {
				if(borderEffect==BorderEffect.HighLight) {
					Color c1,c2,c3,c4;
					GraphicsUtil.GetShades(clr,out c1,out c2,out c3,out c4);
					penHighlight=new Pen(c1,1);
					penShade=new Pen(c3,1);
				}
				return;
			}
			if(shadowMode==Shadow.Normal || !view3DEnabled) {
				Color c1,c2;
				GraphicsUtil.GetDarkShades(clr,out c1,out c2);
				brushTop=new SolidBrush(c2);
				brushSide=new SolidBrush(c1);
			} else {
				Point3D p3DN;
				int r;
				int g,b,a;
				r=clr.R;
				g=clr.G;
				b=clr.B;
				a=clr.A;
				// Each face is lit by how much of its normal faces the viewer: the absolute depth
				// of a 50-long normal plus 50 gives a factor from about 50 to 100 percent of the
				// color.
				IsVisible(50,0,0,out p3DN);
				p3DN.z=System.Math.Abs(p3DN.z)+50;
				brushTop=new SolidBrush(Color.FromArgb(a,r*p3DN.z/100,g*p3DN.z/100,b*p3DN.z/100));
				IsVisible(0,-50,0,out p3DN);
				p3DN.z=System.Math.Abs(p3DN.z)+50;
				brushSide=new SolidBrush(Color.FromArgb(a,r*p3DN.z/100,g*p3DN.z/100,b*p3DN.z/100));
				IsVisible(0,0,-50,out p3DN);
				p3DN.z=System.Math.Abs(p3DN.z)+50;
				brushDepth=new SolidBrush(Color.FromArgb(a,r*p3DN.z/100,g*p3DN.z/100,b*p3DN.z/100));
				penDepth=new Pen(brushDepth);
			}
			penTop=new Pen(brushTop);
			penSide=new Pen(brushSide);
		}

		/// <summary>
		/// Plot a 3d plane and tries to add volume if posible and if shadow is enabled
		/// base is used as a last resource if all fails.
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3D"></param>
		/// <param name="nPoints"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		public void Plane(IGraphicsEx gx,Point3D[] p3D,int nPoints,Brush brush,Pen pen) {
			Brush brushUsed;
			Pen penUsed;
			if(brushSide!=null) {
				Point3D p3DNormal;
				IsPlaneVisible(ref p3D,out p3DNormal);
				// Faces toward the viewer take the top brush, those facing right the side brush,
				// and the rest the depth brush; a missing brush falls back to the caller's.
				if(p3DNormal.z>0) {
					brushUsed=brushTop;
					penUsed=penTop;
				} else if(p3DNormal.x>=0) {
					brushUsed=brushSide;
					penUsed=penSide;
				} else {
					brushUsed=brushDepth;
					penUsed=penDepth;
				}
				if(brushUsed==null) {
					brushUsed=brush;
					penUsed=penDefault;
				}
			} else {
				brushUsed=brush;
				penUsed=penDefault;
			}
			DrawFace(gx,p3D,nPoints,brushUsed,penUsed,pen,0);
		}

		/// <summary>
		/// Plot a 3d polygon without any transformations
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3D"></param>
		/// <param name="nPoints"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		public void Polygon3D(IGraphicsEx gx,Point3D[] p3D,int nPoints,Brush brush,Pen pen) {
			Point[] p;
			int i;
			p=new Point[nPoints];
			for (i=0;i<nPoints;i++) {
				p[i]=Proyect(ref p3D[i]);
			}
			if(brush!=null) {
				gx.FillPolygon(brush,p);
			}
			if(pen!=null) {
				DrawOutline(gx,p,nPoints,pen);
			}
		}

		/// <summary>
		/// Draw the closed outline of a polygon
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="points"></param>
		/// <param name="nPoints"></param>
		/// <param name="pen"></param>
		private void DrawOutline(IGraphicsEx gx,Point[] points,int nPoints,Pen pen) {
			for(int i=1;i<nPoints;i++) {
				gx.DrawLine(pen,points[i-1].X,points[i-1].Y,points[i].X,points[i].Y);
			}
			// The last edge joins the end back to the start, so at least one point is required.
			gx.DrawLine(pen,points[nPoints-1].X,points[nPoints-1].Y,points[0].X,points[0].Y);
		}

		/// <summary>
		/// Plot a projected face with its border effect
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3D"></param>
		/// <param name="nPoints"></param>
		/// <param name="brush"></param>
		/// <param name="penSmooth"></param>
		/// <param name="pen"></param>
		/// <param name="wFace"></param>
		public void DrawFace(IGraphicsEx gx,Point3D[] p3D,int nPoints,Brush brush,Pen penSmooth,Pen pen,Face wFace) {
			int i;
			Point[] points;
			points=new Point[nPoints];
			BorderEffect borderEffect;
			// Only the border bits of the face flags select the border effect.
			borderEffect=(BorderEffect)(wFace&Face.Border);
			for(i=0;i<nPoints;i++) {
				points[i]=Proyect(ref p3D[i]);
			}
			if(brush!=null) {
				gx.FillPolygon(brush,points);
				if(penSmooth!=null && (gx.Smooth&SmoothFlags.Figures)!=0) {
					DrawOutline(gx,points,nPoints,penSmooth);
				}
			}
			Point[] line;
			switch(borderEffect) {
				case BorderEffect.HighLight:
						if(penShade!=null) {
							line=new Point[2];
							line[0]=points[0];
							line[1]=points[1];
							// The highlight shade line is drawn only when the first edge runs
							// upward; in that case the method returns before any outline.
							if(points[0].Y<points[1].Y) {
								return;
							}
							// The shade line is offset one pixel down and right so it sits inside
							// the filled face.
							line[0].Offset(1,1);
							line[1].Offset(1,1);
							DrawOutline(gx,line,2,penShade);
						}
						break;
				default:
						if(pen!=null) {
							DrawOutline(gx,points,nPoints,pen);
						}
						break;
			}
		}

		/// <summary>
		/// Line drawing in 3D space
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="pen"></param>
		/// <param name="x1"></param>
		/// <param name="y1"></param>
		/// <param name="z1"></param>
		/// <param name="x2"></param>
		/// <param name="y2"></param>
		/// <param name="z2"></param>
		public void DrawLine(IGraphicsEx gx,Pen pen,int x1,int y1,int z1,int x2,int y2,int z2) {
			Point3D t;
			Point p1,p2;
			t.x=x1;
			t.y=y1;
			t.z=z1;
			p1=Proyect(ref t);
			t.x=x2;
			t.y=y2;
			t.z=z2;
			p2=Proyect(ref t);
			gx.DrawLine(pen,p1.X,p1.Y,p2.X,p2.Y);
		}

		/// <summary>
		/// Move to a 3D coord
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="x1"></param>
		/// <param name="y1"></param>
		/// <param name="z1"></param>
		public void MoveTo3D(IGraphicsEx gx,int x1,int y1,int z1) {
			Point3D t;
			t.x=x1;
			t.y=y1;
			t.z=z1;
			lastPoint=Proyect(ref t);
		}

		/// <summary>
		/// Line from the last point in 3D space
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="pen"></param>
		/// <param name="x2"></param>
		/// <param name="y2"></param>
		/// <param name="z2"></param>
		public void LineTo3D(IGraphicsEx gx,Pen pen,int x2,int y2,int z2) {
			Point3D t;
			Point p;
			t.x=x2;
			t.y=y2;
			t.z=z2;
			p=Proyect(ref t);
			gx.DrawLine(pen,lastPoint.X,lastPoint.Y,p.X,p.Y);
			lastPoint=p;
		}
		/// <summary>
		/// Select a marker for drawing
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="obj"></param>
		public void SelectMarker(IGraphicsEx gx,object obj) {
		}

		/// <summary>
		/// Select a marker type for drawing
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="n1"></param>
		/// <param name="n2"></param>
		public void SelectMarker(IGraphicsEx gx,int n1,int n2) {
		}

		/// <summary>
		/// Plot a flat rectangle with its border effect
		/// </summary>
		private void DrawRect2D(IGraphicsEx gx,ref Point3D p1,ref Point3D p2,Brush brush,Pen pen,Face wFace,Flag3D flag3D,BorderEffect borderEffect) {
			int left,right;
			int top = p1.y;
			int bottom = p2.y;
			if(p2.y<p1.y) {
				GraphicsUtil.SwapInts(ref top,ref bottom);
			}
			left=p1.x;
			right=p2.x;
			if(p2.x<p1.x) {
				GraphicsUtil.SwapInts(ref left,ref right);
			}
			int width=right-left;
			int height=bottom-top;
			if(brush!=null) {
				gx.FillRectangle(brush,left,top,width,height);
			}
			// A transparent pen skips all borders, including the glass effect below; a null pen is
			// not tested here and would throw.
			if(pen.Color==Color.Transparent) {
				return;
			}
			switch(borderEffect) {
				case BorderEffect.HighLight:
						if(penShade!=null && p1.x!=p2.x) {
							if((wFace & Face.BottomAbs)!=0) {
								gx.DrawLine(penShade,left+1,top+1,left+1,bottom);
							}
							gx.DrawLine(penShade,left+1,top+1,right,top+1);
						}
						if(penHighlight!=null) {
							gx.DrawLine(penHighlight,right,top+1,right,bottom);
							gx.DrawLine(penHighlight,left,bottom,right,bottom);
						}
						break;
				default:
						if((flag3D & Flag3D.FlipX) != 0) {
							if((flag3D & Flag3D.DoubleHeight) != 0) {
								// The double height flag trims one pixel off the border on the
								// side where two bars meet, so shared edges are not drawn twice.
								height--;
							}
						} else if((flag3D & Flag3D.DoubleHeight) != 0) {
							width--;
						}

						if(pen!=null) {
							if(height==0) {
								gx.DrawLine(pen,left,top,left+width,top);
							} else {
								gx.DrawRectangle(pen,left,top,width,height);
							}
						}
						break;
			}
			if((borderEffect & BorderEffect.Glass) != 0) {
				HatchBrush hbS;
				hbS =new HatchBrush(HatchStyle.Percent50,Color.FromArgb(64,0,0,0),Color.FromArgb(128,0,0,0));
				// Glass adds a half-transparent hatched strip 3 pixels wide to the right of the
				// bar, starting 3 pixels down.
				gx.FillRectangle(hbS,left+width,top+3,3,height-3);
				hbS.Dispose();
			}
		}

		/// <summary>
		/// Plots a cube in 3D or 2D space, if shadow is off and 3D is false only the main 2D cube is drawn, 
		/// the cube is also plotted for a default view 
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3D1"></param>
		/// <param name="p3D2"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		/// <param name="brushClip"></param>
		/// <param name="wFace"></param>
		/// <param name="flag3D"></param>
		/// <param name="cyLeftBottom"></param>
		/// <param name="cyRightTop"></param>
		public void Cube(IGraphicsEx gx,Point3D p3D1,Point3D p3D2,Brush brush,Pen pen,Brush brushClip,
							Face wFace,Flag3D flag3D,int cyLeftBottom/*=0*/,int cyRightTop/*=0*/) {
			bool bRight, bLeft;
			Brush brushFace, brushTopFace, brushSideFace;
			Pen penEdge, penBottom, penLine, penFace, penSideFace, penTopFace, penClip;
			Point3D[] plane;
			Point3D normal;
			Point3D normalSide;
			int h, zNear, zFar;
			BorderEffect borderEffect;
			bool bForced;

			plane=new Point3D[4];
			
			borderEffect=(BorderEffect)(wFace & Face.Border);
			bForced=false;

			if(p3D1.x>p3D2.x) {
				GraphicsUtil.SwapInts(ref p3D1.x, ref p3D2.x);
			}
			if(p3D1.z>p3D2.z) {
				GraphicsUtil.SwapInts(ref p3D1.z, ref p3D2.z);
			}
			int temp;
			// When the offsets make the top fall below the bottom, the y values swap and the
			// offsets move to the other corners with opposite sign.
			if(p3D1.y>p3D2.y+cyLeftBottom || p3D1.y+cyRightTop>p3D2.y) {
				temp=p3D1.y;
				p3D1.y=p3D2.y+cyLeftBottom;
				p3D2.y=temp+cyRightTop;
				temp=cyLeftBottom;
				cyLeftBottom=-cyRightTop;
				cyRightTop=-temp;
			}
			// A flat 2D bar with no slant and no drop shadow takes the rectangle path and skips
			// the plane work.
			if(!use3D && (cyLeftBottom|cyRightTop)==0 && (wFace & Face.DropShadow)==0) {
				DrawRect2D(gx,ref p3D1,ref p3D2,brush,pen,wFace,flag3D,borderEffect);
				return;
			}
			int y2Offset,y1Offset;
			y2Offset=p3D2.y+cyLeftBottom;
			y1Offset=p3D1.y+cyRightTop;
			penBottom=pen;
			penLine=pen;
			if(!use3D) {
				// In 2D only the back face remains, drawn as the slanted front of the bar.
				wFace&=~(Face.Right|Face.Left|Face.BottomAbs|Face.Top|Face.Front);
				switch(borderEffect) {
					case BorderEffect.HighLight:
							penBottom=penShade;
							penLine=penHighlight;
							break;
				}
			}
			bRight=bLeft=false;
			brushTopFace=brushTop;
			penTopFace=penTop;
			brushSideFace=brushSide;
			penSideFace=penSide;
			// A clip brush replaces the top face when the bar is flipped, otherwise the side face,
			// marking where the bar was cut.
			if(brushClip!=null) {
				penClip=new Pen(brushClip);
				if((flag3D & Flag3D.FlipX)!=0) {
					brushTopFace=brushClip;
					penTopFace=penClip;
				} else {
					brushSideFace=brushClip;
					penSideFace=penClip;
				}
			} else {
				penClip=null;
			}
			if((wFace & Face.DropShadow)!=0) {
				// With a drop shadow the faces get no edge pen, because the shadow lines are drawn
				// separately after all faces.
				penEdge=Pens.Transparent;
			} else {
				penEdge=penLine;
			}
			zNear=p3D1.z;
			zFar=p3D2.z;
			
			if(p3D1.x!=p3D2.x) {
				if(brushDepth!=null) {
					brushFace=brushDepth;
					penFace=penDepth;
				} else {
					brushFace=brush;
					penFace=penDefault;
				}
				plane[0].x =
					plane[3].x =
						p3D1.x;
				plane[1].x =
					plane[2].x =
						p3D2.x;
				plane[0].y = p3D1.y;
				plane[1].y = y1Offset;
				plane[2].y = p3D2.y;
				plane[3].y = y2Offset;
				//Back face
				if((wFace & Face.Back)!=0) {
					for(h=0;h<4;h++) {
						plane[h].z=p3D1.z;
					}
					IsPlaneVisible(ref plane,out normal);
					if(normal.z<=0) {
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
					}
				}
				//Front face
				if((wFace & Face.Front)!=0) {
					for(h=0;h<4;h++) {
						plane[h].z=p3D2.z;
					}
					IsPlaneVisible(ref plane,out normal);
					if(normal.z>0) {
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
						// When the front is visible, near and far depths swap so the shadow lines
						// below follow the visible face.
						zNear=p3D2.z;
						zFar=p3D1.z;
					}
				}
			}

			//Sides
			if(use3D && p3D1.z!=p3D2.z && p3D1.x!=p3D2.x) {
				if(brushSideFace!=null) {
					brushFace=brushSideFace;
					penFace=penSideFace;
				} else {
					brushFace=brush;
					penFace=penDefault;
				}
				plane[0].x =
					plane[1].x =
						p3D1.x;
				plane[2].x =
					plane[3].x =
						p3D2.x;
				if((wFace & Face.Right)!=0) {
					plane[0].z =
						plane[3].z =
							p3D1.z;
					plane[1].z =
						plane[2].z =
							p3D2.z;
					plane[0].y =
						plane[1].y =
							p3D1.y;
					plane[2].y =
						plane[3].y =
							y1Offset;
					if(IsPlaneVisible(ref plane,out normalSide)) {
						bRight=true;
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
					}
				}
				if((wFace & Face.Left)!=0) {
					plane[0].z =
						plane[3].z =
							p3D2.z;
					plane[1].z =
						plane[2].z =
							p3D1.z;
					plane[0].y =
						plane[1].y =
							y2Offset;
					plane[2].y =
						plane[3].y =
							p3D2.y;
					if(IsPlaneVisible(ref plane,out normalSide)) {
						bLeft=true;
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
					}
				}
			}

			//Floor
			penEdge=penLine;
			if(use3D && p3D1.z!=p3D2.z) {
				if(brushTopFace!=null) {
					brushFace=brushTopFace;
					penFace=penTopFace;
				} else {
					brushFace=brush;
					penFace=penDefault;
				}
				plane[0].z =
					plane[3].z =
						p3D1.z;
				plane[1].z =
					plane[2].z =
						p3D2.z;
				if((wFace & Face.Top)!=0) {
					for (h=0;h<4;h++) {
						plane[h].x=p3D2.x;
					}
					plane[0].y =
						plane[1].y =
							y1Offset;
					plane[2].y =
						plane[3].y =
							p3D2.y;
					if(IsPlaneVisible(ref plane,out normalSide)) {
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
						// Once the top is drawn its edge line is already there, so the separate
						// top line is dropped.
						wFace&=~(Face.Top2);
					}
				}
				if((wFace & Face.BottomAbs)!=0) {
					for (h=0;h<4;h++) {
						plane[h].x=p3D1.x;
					}
					plane[0].y =
						plane[1].y =
							p3D1.y;
					plane[2].y =
						plane[3].y =
							y2Offset;
					IsPlaneVisible(ref plane,out normal);
					if(normal.z>0) {
						DrawFace(gx,plane,4,brushFace,penFace,penEdge,wFace);
						wFace&=~(Face.Bottom);
					}
				}
			}
			// 2D highlight borders go through the drop-shadow line code, and bForced chooses the
			// inset offsets used there.
			if(!use3D && borderEffect==BorderEffect.HighLight) {
				wFace|=Face.DropShadow;
				bForced=true;
			}
			if((wFace & Face.DropShadow)!=0) {
				if(penLine!=null) {
					if(bRight) {
						MoveTo3D(gx,p3D2.x,y1Offset,zFar);
						LineTo3D(gx,penLine,p3D1.x,p3D1.y,zFar);
					}
					MoveTo3D(gx,p3D2.x,y1Offset,zNear);
					LineTo3D(gx,penLine,p3D1.x,p3D1.y,zNear);
					if(bLeft) {
						MoveTo3D(gx,p3D2.x,p3D2.y,zFar);
						LineTo3D(gx,penLine,p3D1.x,y2Offset,zFar);
					}
					MoveTo3D(gx,p3D2.x,p3D2.y,zNear);
					LineTo3D(gx,penLine,p3D1.x,y2Offset,zNear);
				}
				if(((wFace & Face.Bottom)!=0) && (penBottom!=null)) {
					int dx, dyTop, dyBottom, slope;
					if(bForced) {
						dx=1;
						// The slope of the slanted edge per unit of width sets how far the shade
						// line moves in, so it follows a slanted top.
						slope=(p3D1.y-y1Offset)/(p3D2.x-p3D1.x);
						if(slope<0) {
							dyTop=-3+slope;
						} else {
							dyTop=slope-1;
						}
						slope=(p3D2.y-y2Offset)/(p3D2.x-p3D1.x);
						if(slope<0) {
							dyBottom=slope/2;
						} else if(slope>0) {
							dyBottom=slope-1;
						} else {
							dyBottom=-1;
						}
					} else {
						dx=0;
						dyBottom=0;
						dyTop=0;
					}
					if(bLeft) {
						MoveTo3D(gx,p3D1.x,y2Offset,zFar);
						LineTo3D(gx,penBottom,p3D1.x,y2Offset,zNear);
					} else {
						MoveTo3D(gx,p3D1.x+dx,y2Offset+dyBottom,zNear);
					}
					LineTo3D(gx,penBottom,p3D1.x+dx,p3D1.y-dyTop,zNear);
					if(bRight) {
						LineTo3D(gx,penBottom,p3D1.x,p3D1.y-dyTop,zFar);
					}
				}
				if(((wFace & Face.Top2)!=0) && (penLine!=null)) {
					if(bLeft) {
						MoveTo3D(gx,p3D2.x,p3D2.y,zFar);
						LineTo3D(gx,penLine,p3D2.x,p3D2.y,zNear);
					} else {
						MoveTo3D(gx,p3D2.x,p3D2.y,zNear);
					}
					LineTo3D(gx,penLine,p3D2.x,y1Offset,zNear);
					if(bRight) {
						LineTo3D(gx,penLine,p3D2.x,y1Offset,zFar);
					}
				}
			}
			// penClip exists only when a clip brush was given, which is why disposal uses the same
			// test.
			if(brushClip!=null) {
				penClip.Dispose();
			}
		}

		/// <summary>
		/// Plot a sphere with its bounding box centered on p3DCenter
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3DCenter"></param>
		/// <param name="nRadius"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		public void Sphere(IGraphicsEx gx,Point3D p3DCenter,int nRadius,Brush brush,Pen pen) {
			if(nRadius==0) {
				return;
			}
			bool b;
			Point p;
			p=Proyect(ref p3DCenter);
			// Without face brushes (shadow off or not yet set) the sphere is drawn flat.
			b=brushSide!=null;
			if(!b) {
				gx.FillEllipse(brush,p.X-nRadius,p.Y-nRadius,nRadius*2,nRadius*2);
				gx.DrawEllipse(pen,p.X-nRadius,p.Y-nRadius,nRadius*2,nRadius*2);
				return;
			}
			GraphicsPath rgPath = new GraphicsPath();
			rgPath.AddEllipse (p.X - nRadius, p.Y - nRadius, nRadius * 2, nRadius * 2);  
			PathGradientBrush pgBrush = new PathGradientBrush (rgPath);
			rgPath.Dispose();
			Color c1,c2,c3,c4;
			GraphicsUtil.GetShades(currentColor,out c1,out c2,out c3,out c4);
			pgBrush.CenterColor = c4;
			// The gradient center sits up and left of the middle by a third of the radius, placing
			// the highlight there.
			pgBrush.CenterPoint = new Point (p.X-nRadius/3, p.Y-nRadius/3);
			pgBrush.SurroundColors = new Color[]{c2}; 
			gx.FillEllipse (pgBrush, p.X - nRadius, p.Y - nRadius, nRadius * 2, nRadius * 2);
			gx.DrawEllipse(pen,p.X-nRadius,p.Y-nRadius,nRadius*2,nRadius*2);
			pgBrush.Dispose();
		}

		/// <summary>
		/// HitTest not used on 3D
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public IUIObject HitTest(int x,int y) {
			return null;
		}

		/// <summary>
		/// Clones the 3D view
		/// </summary>
		/// <returns></returns>
		public IView3D Clone() {
			// A shallow copy, so the clone shares the pens, brushes and blend with this view;
			// disposing either one releases them for both.
			return (IView3D)MemberwiseClone();
		}

		/// <summary>
		/// Exchange point list with another
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		private void SwapArrays(ref Point3D[] first,ref Point3D[] second) {
			Point3D[] t;
			t=first;
			first=second;
			second=t;
		}

		/// <summary>
		/// Generate a regular polygon on the plane yFront, centered on (x,z)
		/// </summary>
		/// <param name="nFaces"></param>
		/// <param name="x"></param>
		/// <param name="yFront"></param>
		/// <param name="z"></param>
		/// <param name="radiusX"></param>
		/// <param name="radiusZ"></param>
		/// <param name="t"></param>
		/// <param name="du">delta angle in radians</param>
		/// <param name="xSpecial"></param>
		/// <returns></returns>
		private int BuildPolygon(int nFaces,int x,int yFront,int z,int radiusX,int radiusZ,Point3D[] t,out double du,int xSpecial) {
			int nMax;
			// The face count is forced into 2..MaxFaces; the caller's array must hold at least
			// MaxFaces points.
			nFaces=System.Math.Max(System.Math.Abs(nFaces),2);
			nFaces=System.Math.Min(nFaces,MaxFaces);
			double cosA,sinA,sinStep,cosStep,tmp;
			int i, xMax;
			double da=2*System.Math.PI/nFaces;
			sinStep=System.Math.Sin(da);
			cosStep=System.Math.Cos(da);
			cosA=1;
			sinA=0;
			for(i=0;i<nFaces;i++) {
				t[i].y=yFront;
				// Floor of value plus 0.5 rounds to nearest, so a radius of 10 at sin 0.5 gives 5.
				t[i].x=x+(int)System.Math.Floor(radiusX*sinA+0.5);
				t[i].z=z+(int)System.Math.Floor(radiusZ*cosA+0.5);
				// Rotates the unit vector by da each step using the angle sum formulas instead of
				// calling Sin and Cos per point; sinA becomes negative, so points go clockwise.
				tmp=cosA*cosStep+sinA*sinStep;
				sinA=sinA*cosStep-cosA*sinStep;
				cosA=tmp;
			}
			du=da;
			// With xSpecial, every point on the rightmost x is snapped to that x, so the rounded
			// polygon meets the bar edge exactly.
			if(xSpecial!=-1) {
				xMax=int.MinValue;
				nMax=-1;
				for(i=0;i<nFaces;i++) {
					if(t[i].x>xMax) {
						nMax=i;
						xMax=t[i].x;
					}
				}
				if(nMax!=-1) {
					for(i=0;i<nFaces;i++) {
						if(t[i].x==xMax) {
							t[i].x=xSpecial;
						}
					}
				}
			}
			return nFaces;
		}
		/// <summary>
		/// Returns a 4 sided plane of the cubic segment
		/// </summary>
		/// <param name="bUpper">a triangle to the lower center instead of a quad</param>
		/// <param name="plane"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="upper"></param>
		/// <param name="lower"></param>
		/// <param name="nCurrent"></param>
		/// <param name="nNext"></param>
		private void GetSegmentPlane(bool bUpper,Point3D[] plane,ref Point3D p1,ref Point3D p2,Point3D[] upper,Point3D[] lower,int nCurrent,int nNext) {
			// For a cone the face is a triangle from the lower center to two points of the upper
			// rim; otherwise it is a quad between the two rims.
			if(bUpper) {
				plane[0].y=p1.y;
				plane[0].x=(p1.x+p2.x)/2;
				plane[0].z=(p1.z+p2.z)/2;
				plane[1].y=
					plane[2].y=
						p2.y;
				plane[1].x=upper[nNext].x;
				plane[1].z=upper[nNext].z;
				plane[2].x=upper[nCurrent].x;
				plane[2].z=upper[nCurrent].z;
			} else {
				plane[0].y=p1.y;
				plane[1].y=p2.y;
				plane[2].y=p2.y;
				plane[3].y=p1.y;
				plane[0].x=lower[nNext].x;
				plane[1].x=upper[nNext].x;
				plane[2].x=upper[nCurrent].x;
				plane[3].x=lower[nCurrent].x;
				plane[0].z=lower[nNext].z;
				plane[1].z=upper[nNext].z;
				plane[2].z=upper[nCurrent].z;
				plane[3].z=lower[nCurrent].z;
			}
		}
		/// <summary>
		/// Shaded color for a face of a cylinder
		/// </summary>
		private Color GetShadeColor(int nFace,int red,int green,int blue,int nTotal,int nHalf,int nSteps) {
			int o;
			// Faces past the half mirror back, so the shade darkens toward the middle and lightens
			// again, keeping the cylinder symmetric.
			o=nFace>=nHalf?nTotal-nFace:nFace;
			// Each step removes 4/nSteps of the channel; with nSteps of 60 and o of 15, red drops
			// by 60/60 of itself, so nSteps must stay at least 4 times the largest o or the result
			// goes negative.
			return Color.FromArgb(red-o*red*4/nSteps,green-o*green*4/nSteps,blue-o*blue*4/nSteps);
		}
		/// <summary>
		/// Plot a where p3D1 is the center of the cyl lower base and p3D2 the upper base center
		/// nFaces are the number of faces describing it, nVirtualHeight is the elipstic height for
		/// odd observer angles, cyVirtualOffset is the lower base offset. 
		/// nFaces can be negative
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="p3D1"></param>
		/// <param name="p3D2"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		/// <param name="brushClip"></param>
		/// <param name="nFaces"></param>
		/// <param name="wFace"></param>
		/// <param name="flag3D"></param>
		/// <param name="nVirtualHeight"></param>
		/// <param name="cyVirtualOffset"></param>
		public void Cylinder(IGraphicsEx gx,Point3D p3D1,Point3D p3D2,Brush brush,Pen pen,Brush brushClip,
			int nFaces,Face wFace,Flag3D flag3D,int nVirtualHeight/*=0*/,int cyVirtualOffset/*=0*/) {
			Point3D[] pLower,pUpper,plane;
			int xRadius,zRadius;
			double du;
			bool bCone,bShade,bFlipped;
			Color clr;
			int xCenter,yCenter,zCenter,nHeight,nWidth,nDepth,xMid;
			int nRed,nGreen,nBlue,i,nIndex,nFace,nNext,nPoints,nHalf,nPlanePoints,nSteps,xTemp,yTemp,nStart,nGenerate;
			Point3D p3DN,p3D1Org,p3D2Org;
			Pen penOutline;
			BorderEffect borderEffect;

			borderEffect=(BorderEffect)(wFace & Face.Border);
			// In 3D the face count is capped to MaxFaces, which keeps the polygon arrays of
			// MaxFaces entries from overflowing; in 2D a larger count selects the gradient path
			// below.
			if(nFaces>MaxFaces && this.use3D) {
				nFaces=MaxFaces;
			}
			p3D1Org=p3D1;
			p3D2Org=p3D2;
			if((flag3D&Flag3D.CanHighLight2)!=0){
				penOutline=pen;
			} else {
				penOutline=null;
			}
			pUpper=new Point3D[MaxFaces];
			pLower=new Point3D[MaxFaces];
			plane=new Point3D[4];
			xCenter=(p3D1.x+p3D2.x)/2;
			yCenter=(p3D1.y+p3D2.y)/2;
			zCenter=(p3D1.z+p3D2.z)/2;
			bool bFlipX=(flag3D&Flag3D.FlipX)!=0;
			int xNew1,xNew2;
			// For horizontal bars the box is rotated 90 degrees about its center so the same
			// vertical cylinder code can build it; faces are rotated back before they are drawn.
			if(bFlipX && nFaces<=MaxFaces) {
				xNew1=xCenter-(p3D1.y-yCenter);
				xNew2=xCenter-(p3D2.y-yCenter);
				p3D1.y=yCenter-(p3D1.x-xCenter);
				p3D2.y=yCenter-(p3D2.x-xCenter);
				if(xNew1<xNew2) {
					p3D1.x=xNew1;
					p3D2.x=xNew2;
				} else {
					p3D1.x=xNew2;
					p3D2.x=xNew1;
				}
			}
			xMid=(p3D1.x+p3D2.x)/2;
			bFlipped=p3D1.y>p3D2.y;
			nHeight=Math.Abs(p3D2.y-p3D1.y);
			nWidth=p3D2.x-p3D1.x;
			nDepth=p3D2.z-p3D1.z;
			xRadius=nWidth/2;
			zRadius=nDepth/2;
			// A negative face count or a zero radius in both axes turns the shape into a cone with
			// triangular faces.
			bCone=nFaces<0 || (xRadius==0 && zRadius==0);
			nFaces=Math.Abs(nFaces);
			if(nFaces>MaxFaces) {
				// Beyond MaxFaces the shape is painted as a flat gradient, and only four points
				// are generated to place that gradient's edges.
				nGenerate=4;
			} else {
				nGenerate=nFaces;
			}
			if(nVirtualHeight!=0) {
				int xShrink,zShrink;
				xShrink=GraphicsUtil.MulDiv(cyVirtualOffset,xRadius,nVirtualHeight);
				zShrink=GraphicsUtil.MulDiv(cyVirtualOffset,zRadius,nVirtualHeight);
				nPoints=BuildPolygon(nGenerate,xCenter,p3D2.y,zCenter,xRadius-xShrink,zRadius-zShrink,pUpper,out du,-1);
				xShrink=GraphicsUtil.MulDiv(cyVirtualOffset+nHeight,xRadius,nVirtualHeight);
				zShrink=GraphicsUtil.MulDiv(cyVirtualOffset+nHeight,zRadius,nVirtualHeight);
				// When the shrink at the far base reaches both radii the base collapses to a
				// point, so the shape becomes a cone and no lower polygon is built.
				bool bApex=xRadius<=xShrink && zRadius<=zShrink;
				bCone=bApex;
				if(!bApex) {
					BuildPolygon(nGenerate,xCenter,p3D1.y,zCenter,xRadius-xShrink,zRadius-zShrink,pLower,out du,-1);
				}
			} else {
				nPoints=BuildPolygon(nGenerate,xCenter,p3D2.y,zCenter,xRadius,zRadius,pUpper,out du,p3D2.x);
				for(nIndex=0;nIndex<nGenerate;nIndex++) {
					pLower[nIndex]=pUpper[nIndex];
				}
				for(nIndex=0;nIndex<nPoints;nIndex++) {
					pLower[nIndex].y=p3D1.y;
				}
			}
			// For an upside-down cylinder the bases swap so the upper array still holds the base
			// at p3D2.y; virtual-height shapes swap later, after the faces are drawn.
			if(bFlipped && nVirtualHeight==0) {
				SwapArrays(ref pUpper,ref pLower);
			}
			// The sweep starts from the middle face so the brightest shade lands toward the
			// viewer; with 30 points this is face 14.
			nFace=(nPoints-1)/2;
			if(view3DEnabled) {
				if(bFlipX) {
					// Flipped cylinders start the visible face sweep from the X view angle counted
					// backwards, so the shading band follows the rotated axis; for example 30
					// degrees with du of 2*pi/30 gives 5 faces, so nFace moves by nPoints-5.
					nFace+=nPoints-(int)Math.Floor(GraphicsUtil.DegreesToRadians(angleXSteps*AngleStep)/du+0.5);
				} else {
					// The first face is offset by the Y view angle over the face angle, rounded;
					// with angleYSteps 6 and 30 faces, 30 degrees over 12 degrees gives 3 faces.
					nFace+=(int)Math.Floor(GraphicsUtil.DegreesToRadians(angleYSteps*AngleStep)/du+0.5);
				}
				// Wraps the start face back into 0..nPoints-1 after the angle offset.
				nFace%=nPoints;
			}
			nStart=nFace;
			bShade=this.brushSide!=null || (!this.use3D && shadowMode!=Shadow.None);
			clr=currentColor;
			if(bShade) {
				nRed=clr.R;
				nGreen=clr.G;
				nBlue=clr.B;
				// Cones and virtual-height cylinders spread the shading over three times the face
				// count instead of two, so the darkening per face is smaller.
				nSteps=nPoints*((bCone||nVirtualHeight!=0)?3:2);
			} else {
				nBlue=nGreen=nRed=0;
				nSteps=1;
			}
			nHalf=nPoints/2;
			nPlanePoints=bCone?3:4;
			if(nFaces>MaxFaces) {
				Point pt1,pt2,ptEnd;
				int temp;
				pt1=Proyect(ref p3D1);
				pt2=Proyect(ref p3D2);
				if(pt2.Y<pt1.Y) {
					temp=pt1.Y;
					pt1.Y=pt2.Y;
					pt2.Y=temp;
				}
				if(pt2.X<pt1.X) {
					temp=pt1.X;
					pt1.X=pt2.X;
					pt2.X=temp;
				}
				if(bFlipX) {
					ptEnd=new Point(pt1.X,pt2.Y);
				} else {
					ptEnd=new Point(pt2.X,pt1.Y);
				}
				Color c1,c2,c3,c4;
				GraphicsUtil.GetShades(currentColor,out c1,out c2,out c3,out c4);
				System.Drawing.Drawing2D.LinearGradientBrush lgb = 
					new System.Drawing.Drawing2D.LinearGradientBrush(pt1,ptEnd,c2,currentColor);
				// The blend is made once and kept; it peaks in the middle, so the bar is lightest
				// down its center.
				if(gradientBlend==null) {
					gradientBlend=new System.Drawing.Drawing2D.Blend(3);
					gradientBlend.Factors[0]=0;
					gradientBlend.Factors[1]=1;
					gradientBlend.Factors[2]=0;
					gradientBlend.Positions[0]=0;
					gradientBlend.Positions[1]=0.5f;
					gradientBlend.Positions[2]=1;
				}
				lgb.Blend=gradientBlend;
				if(nVirtualHeight!=0 || bCone) {
					Point[] p;
					p=new Point[nPlanePoints];
					// Points 1 and 3 of the four-point polygon are the extreme x of each rim, so
					// they give the width at each end.
					p[0].X=pUpper[1].x;
					p[0].Y=pt2.Y;
					p[1].X=pUpper[3].x;
					p[1].Y=pt2.Y;
					p[2].Y=pt1.Y;
					if(bCone) {
						p[2].X=(pt1.X+pt2.X)/2;
					} else {
						p[2].X=pLower[3].x;
						p[3].X=pLower[1].x;
						p[3].Y=pt1.Y;
					}
					gx.FillPolygon(lgb,p);
				} else {
					gx.FillRectangle(lgb,pt1.X,pt1.Y,pt2.X-pt1.X,pt2.Y-pt1.Y);
				}
				lgb.Dispose();
			} else {
				if(p3D2.y!=p3D1.y) {
					for(i=0;i<nPoints;i++) {
						nNext=(nFace+1)%nPoints;
						if(bFlipped) {
							// When flipped the face order is reversed, and nFace is not advanced
							// below because the swap already moved it to the next index.
							GraphicsUtil.SwapInts(ref nFace,ref nNext);
						}
						GetSegmentPlane(bCone,plane,ref p3D1,ref p3D2,pUpper,pLower,nFace,nNext);
						if(bFlipX) {
							for(nIndex=0;nIndex<nPlanePoints;nIndex++) {
								xTemp=plane[nIndex].x;
								yTemp=plane[nIndex].y;
								plane[nIndex].x=xCenter+(yCenter-yTemp);
								plane[nIndex].y=yCenter-(xCenter-xTemp);
							}
						}
						if(IsPlaneVisible(ref plane,out p3DN)) {
							if(bShade) {
								clr=GetShadeColor(i,nRed,nGreen,nBlue,nPoints,nHalf,nSteps);
								Brush brushFace=new SolidBrush(clr);
								Pen penFace=new Pen(clr);
								DrawFace(gx,plane,nPlanePoints,brushFace,penFace,penOutline,0);
								penFace.Dispose();
								// The brush and pen are built per face from a shade that depends
								// on the face index, so they are disposed here before the next
								// face; they are never stored in the shared fields.
								brushFace.Dispose();
							} else {
								Polygon3D(gx,plane,nPlanePoints,brush,penOutline);
							}
						}
						if(!bFlipped) {
							nFace=nNext;
						}
					}
				}
			}
			if(!this.use3D) {
				if(nVirtualHeight!=0) {
					// In 2D with virtual height, only the outer silhouette lines are drawn, from a
					// quarter turn on each side of the start face.
					if(borderEffect!=0 || pen.Color!=Color.Transparent) {
						int nFirst;
						Pen penBorder;
						if(bCone) {
							nFirst=0;
						} else {
							nFirst=3;
						}
						if(borderEffect!=0) {
							clr=GetShadeColor(nPoints/4,nRed,nGreen,nBlue,nPoints,nHalf,nSteps);
							penBorder=GraphicsUtil.CreateBorderPen(pen,clr,borderEffect);
						} else {
							penBorder=pen;
						}
						nFace=nPoints/4;
						nNext=(nFace+1)%nPoints;
						GetSegmentPlane(bCone,plane,ref p3D1Org,ref p3D2Org,pUpper,pLower,nFace,nNext);
						gx.DrawLine(penBorder,plane[nFirst].x,plane[nFirst].y,plane[2].x,plane[2].y);
						if((wFace & Face.Left)!=0 || (flag3D&Flag3D.CanHighLight2)!=0) {
							gx.DrawLine(penBorder,xMid,plane[2].y,plane[2].x,plane[2].y);
							if((flag3D&Flag3D.CanHighLight2)!=0) {
								gx.DrawLine(penBorder,xMid,plane[0].y,plane[nFirst].x,plane[0].y);
							}
						}
						nFace=nStart+nPoints/4;
						nNext=(nFace+1)%nPoints;
						GetSegmentPlane(bCone,plane,ref p3D1Org,ref p3D2Org,pUpper,pLower,nFace,nNext);
						gx.DrawLine(penBorder,plane[0].x,plane[0].y,plane[1].x,plane[1].y);
						if((wFace & Face.Left)!=0 || (flag3D&Flag3D.CanHighLight2)!=0) {
							gx.DrawLine(penBorder,xMid,plane[1].y,plane[1].x,plane[1].y);
							if((flag3D&Flag3D.CanHighLight2)!=0) {
								gx.DrawLine(penBorder,xMid,plane[0].y,plane[0].x,plane[0].y);
							}
						}
						if(borderEffect!=0) {
							penBorder.Dispose();
							return;
						}
					}
				} else {
					if(!bCone) {
						DrawRect2D(gx,ref p3D1Org,ref p3D2Org,null,pen,wFace,flag3D,borderEffect);
					}
				}
				return;
			}
			Brush hb;
			hb=brushClip==null?brushSide:brushClip;
			// This delayed swap makes the cap selection below see the bases in their true
			// orientation for virtual-height shapes.
			if(bFlipped && nVirtualHeight!=0) {
				SwapArrays(ref pUpper,ref pLower);
			}
			if(bFlipX) {
				bool bV;
				// If the side facing +x is hidden, the cap is drawn from the upper base instead.
				if(!(bV=IsVisible(100,0,0,out p3DN))) {
					pLower=pUpper;
				}
				for(nIndex=0;nIndex<nPoints;nIndex++) {
					xTemp=pLower[nIndex].x;
					yTemp=pLower[nIndex].y;
					pLower[nIndex].x=xCenter+(yCenter-yTemp);
					pLower[nIndex].y=yCenter-(xCenter-xTemp);
				}
				if(bV) {
					if((wFace & Face.Right)!=0 && (!bCone || (bCone && bFlipped))) {
						Polygon3D(gx,pLower,nPoints,hb,penOutline);
					}
				} else if((wFace & Face.Left)!=0 && (!bFlipped || !bCone)) {
					Polygon3D(gx,pLower,nPoints,hb,penOutline);
				}
			} else if(!view3DEnabled || angleXSteps<=36) {
				if((wFace & Face.Right)!=0 && (!bCone || (bCone && bFlipped))) {
					Polygon3D(gx,pLower,nPoints,hb,penOutline);
				}
			} else if((wFace & Face.Left)!=0) {
				if(!bFlipped || !bCone) {
					Polygon3D(gx,pUpper,nPoints,hb,penOutline);
				}
			}
		}

		/// <summary>
		/// Fill and outline the pie (or doughnut) face
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="r"></param>
		/// <param name="dStartAngle"></param>
		/// <param name="dSweepAngle"></param>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="flag3D"></param>
		/// <param name="rHole"></param>
		/// <returns></returns>
		private GraphicsPath DrawPieFace(IGraphicsEx gx,ref Rectangle r,double dStartAngle,double dSweepAngle,Pen pen,Brush brush,Flag3D flag3D,ref Rectangle rHole) {
			GraphicsPath gp;
			gp=new GraphicsPath();
			// A doughnut face is the outer arc forward and the hole arc backward, closed into a
			// ring segment.
			if((flag3D & Flag3D.Doughnuts)!=0) {
				gp.AddArc(r,(float)dStartAngle,(float)dSweepAngle);
				gp.AddArc(rHole,(float)(dStartAngle+dSweepAngle),(float)(-dSweepAngle));
				gp.CloseFigure();
				gx.FillPath(brush,gp);
				if((flag3D & Flag3D.CanHighLight2)!=0) {
					gx.DrawPath(pen,gp);
				} else {
					gx.DrawArc(pen,r.Left,r.Top,r.Width,r.Height,dStartAngle,dSweepAngle);
					gx.DrawArc(pen,rHole.Left,rHole.Top,rHole.Width,rHole.Height,dStartAngle+dSweepAngle,-dSweepAngle);
				}
			} else {
				gp.AddPie(r,(float)dStartAngle,(float)dSweepAngle);
				gx.FillPath(brush,gp);
				if((flag3D & Flag3D.CanHighLight2)!=0) {
					gx.DrawPath(pen,gp);
				} else {
					gx.DrawArc(pen,r.Left,r.Top,r.Width,r.Height,dStartAngle,dSweepAngle);
				}
			}			
			return gp;
		}
		/// <summary>
		/// Draw a pie 
		/// </summary>
		/// <param name="gx">graphics surface</param>
		/// <param name="r"></param>
		/// <param name="dStartAngle"></param>
		/// <param name="dSweepAngle"></param>
		/// <param name="brush"></param>
		/// <param name="pen"></param>
		/// <param name="flag3D"></param>
		/// <param name="nThick"></param>
		/// <param name="rHole"></param>
		/// <param name="bSides"></param>
		/// <param name="b2DShadows"></param>
		public void PieSlice(IGraphicsEx gx,ref Rectangle r,double dStartAngle,double dSweepAngle,Brush brush,Pen pen,
							Flag3D flag3D,int nThick,ref Rectangle rHole,bool bSides,bool b2DShadows) {
			GraphicsPath gp;
			Color c1,c2,c3,c4;
			GraphicsUtil.GetShades(currentColor,out c1,out c2,out c3,out c4);
			if(!this.use3D) {
				if(b2DShadows) {
					gp=new GraphicsPath();
					gp.AddEllipse(r);
					PathGradientBrush pgb;
					pgb=new PathGradientBrush(gp);
					gp.Dispose();
					System.Drawing.Drawing2D.Blend t;
					if((flag3D & Flag3D.Doughnuts)!=0) {
						t=new System.Drawing.Drawing2D.Blend(5);
						float f;
						f=(float)rHole.Width/r.Width;
						t.Factors[0]=1;
						t.Factors[1]=0;
						t.Factors[2]=0;
						t.Factors[3]=1;
						t.Factors[4]=1;
						t.Positions[0]=0;
						t.Positions[1]=f/2.5f;
						t.Positions[2]=f/1.66f;
						t.Positions[3]=f;
						t.Positions[4]=1;
					} else {
						t=new System.Drawing.Drawing2D.Blend(3);
						t.Factors[0]=1;
						t.Factors[1]=0;
						t.Factors[2]=0;
						t.Positions[0]=0;
						t.Positions[1]=0.2f;
						t.Positions[2]=1;
					}
					pgb.Blend=t;
					pgb.CenterColor=c2;
					pgb.SurroundColors=
						new Color[]{currentColor};
					gp=DrawPieFace(gx,ref r,dStartAngle,dSweepAngle,pen,pgb,flag3D,ref rHole);
					pgb.Dispose();
					gp.Dispose();
					return;
				}
				gp=DrawPieFace(gx,ref r,dStartAngle,dSweepAngle,pen,brush,flag3D,ref rHole);
				gp.Dispose();
				return;
			}
			//El exterior e interior
			double x1,y1;
			x1=dStartAngle;
			y1=dStartAngle+dSweepAngle;
			// End angles are normalized to 0..360 so the tests below can tell which half of the
			// ellipse each end lies in.
			GraphicsUtil.NormalizeDegrees(ref x1);
			GraphicsUtil.NormalizeDegrees(ref y1);
			LinearGradientBrush lgb;
			lgb=new LinearGradientBrush(r,c2,currentColor,LinearGradientMode.Horizontal);
			if((flag3D & Flag3D.Doughnuts)!=0) {
				// The inner wall of a doughnut is visible only on the far half of the hole, above
				// 180 degrees in GDI+ angles, which grow clockwise from +x.
				if(x1>180 || y1>180 || Math.Abs(dSweepAngle)>180) {
					System.Drawing.Drawing2D.Blend t;
					t=new System.Drawing.Drawing2D.Blend(3);
					t.Factors[0]=1;
					t.Factors[1]=0;
					t.Factors[2]=1;
					t.Positions[0]=0;
					t.Positions[1]=0.5f;
					t.Positions[2]=1;
					lgb.Blend=t;
					Rectangle rH;
					rH=new Rectangle(new Point(rHole.Left,rHole.Top+nThick),rHole.Size);
					gp=new GraphicsPath();
					gp.AddArc(rHole.Left-1,rHole.Top-1,rHole.Width+2,rHole.Height+2,(float)dStartAngle,(float)dSweepAngle);
					gp.AddArc(rH.Left-1,rH.Top-1,rH.Width+2,rH.Height+2,(float)(dStartAngle+dSweepAngle),-(float)dSweepAngle);
					gp.CloseFigure();
					if((flag3D & Flag3D.CanHighLight2)!=0) {
						gx.DrawPath(pen,gp);
					} else {
						gx.DrawArc(pen,r.Left,r.Top,r.Width,r.Height,dStartAngle,dSweepAngle);
						gx.DrawArc(pen,rHole.Left,rHole.Top,rHole.Width,rHole.Height,dStartAngle+dSweepAngle,-dSweepAngle);
					}
					gx.FillPath(lgb,gp);
					gp.Dispose();
				}
			}
			// The outer wall shows only on the near half, below 180 degrees; ends past it are
			// clamped to 0 or 180 depending on sweep direction.
			if(x1<180 || y1<180 || Math.Abs(dSweepAngle)>180) {
				System.Drawing.Drawing2D.Blend t;
				t=new System.Drawing.Drawing2D.Blend(3);
				t.Factors[0]=0;
				t.Factors[1]=1;
				t.Factors[2]=0;
				t.Positions[0]=0;
				t.Positions[1]=0.5f;
				t.Positions[2]=1;
				lgb.Blend=t;
				Rectangle rH;
				float f1,f2;
				// The wall is the arc and the same arc pushed down by the thickness, joined into
				// one closed shape.
				rH=new Rectangle(new Point(r.Left,r.Top+nThick),r.Size);
				f1=(float)x1;
				f2=(float)y1;
				if(f1>180) {
					f1=dSweepAngle<0?180:0;
				}
				if(f2>180) {
					f2=dSweepAngle<0?0:180;
				}
				gp=new GraphicsPath();
				gp.AddArc(r.Left,r.Top-1,r.Width,r.Height,f1,f2-f1);
				gp.AddArc(rH.Left,rH.Top,rH.Width,rH.Height,f2,f1-f2);
				gp.CloseFigure();
				if((flag3D & Flag3D.CanHighLight2)!=0) {
					gx.DrawPath(pen,gp);
				} else {
					gx.DrawArc(pen,r.Left,r.Top,r.Width,r.Height,dStartAngle,dSweepAngle);
					gx.DrawArc(pen,rH.Left,rH.Top,r.Width,r.Height,dStartAngle,dSweepAngle);
				}
				gx.FillPath(lgb,gp);
				gp.Dispose();
			}
			lgb.Dispose();
			gp=DrawPieFace(gx,ref r,dStartAngle,dSweepAngle,pen,brush,flag3D,ref rHole);
			//Plot the quads sides
			if(!bSides) {
				return;
			}
			int ux,ux2;
			Point[] p;
			Point[] pSide;
			ux=0;
			ux2=0;
			p=new Point[4];
			// Collects the slice corners from the path: the start point, both ends of each
			// straight line and the closing point. Only four slots exist, so the path must give at
			// most four.
			foreach(PointF pt in gp.PathPoints) {
				if(gp.PathTypes[ux]==(byte) PathPointType.Start) {
					p[ux2].X=(int)pt.X;
					p[ux2++].Y=(int)pt.Y;
				} else if(gp.PathTypes[ux]==(byte)PathPointType.Line) {
					p[ux2].X=(int)gp.PathPoints[ux-1].X;
					p[ux2++].Y=(int)gp.PathPoints[ux-1].Y;
					p[ux2].X=(int)pt.X;
					p[ux2++].Y=(int)pt.Y;
				} else if((gp.PathTypes[ux] & (byte)PathPointType.CloseSubpath)!=0) {
					p[ux2].X=(int)pt.X;
					p[ux2++].Y=(int)pt.Y;
				}
				ux++;
			}
			gp.Dispose();
			pSide=new Point[4];
			// A radial edge is filled as a side only when it faces the viewer, which depends on
			// sweep direction and which end point lies further left.
			if((dSweepAngle>0 && p[0].X<p[3].X) || (dSweepAngle<0 && p[0].X>p[3].X)) {
				pSide[0]=p[0];
				pSide[1]=p[3];
				pSide[2]=p[3];
				pSide[2].Y+=nThick;
				pSide[3]=p[0];
				pSide[3].Y+=nThick;
				gx.FillPolygon(brushTop,pSide);
			}
			if((dSweepAngle>0 && p[2].X<p[1].X) || (dSweepAngle<0 && p[2].X>p[1].X)) {
				pSide[0]=p[1];
				pSide[1]=p[2];
				pSide[2]=p[2];
				pSide[2].Y+=nThick;
				pSide[3]=p[1];
				pSide[3].Y+=nThick;
				gx.FillPolygon(brushTop,pSide);
			}
		}

		/// <summary>
		/// Draw the background. If the background is a view angle we need to play with the points
		/// point array must be in world and view space to do a 3D plane transforming
		/// </summary>
		/// <param name="gx"></param>
		/// <param name="clr"></param>
		public void EraseBkgnd(IGraphicsEx gx,Color clr) {
		}

		/// <summary>
		/// Rotate; in this order - remember the right-hand rule
		/// </summary>
		/// <param name="p3D"></param>
		/// <param name="nAngleX"></param>
		/// <param name="nAngleY"></param>
		/// <param name="nAngleZ"></param>
		internal void RotateAxes(ref Point3D p3D, int nAngleX, int nAngleY, int nAngleZ) {
		    int x = p3D.x;
		    int y = p3D.y;
		    int z = p3D.z;
		    if (nAngleY != 0) {
		        // Rotates around Y first and then X, using the rotated values; swapping the order
		        // would give a different view.
		        p3D.z = (int)(z * cosTable[nAngleY] - x * sinTable[nAngleY]);
		        p3D.x = (int)(x * cosTable[nAngleY] + z * sinTable[nAngleY]);
		        x = p3D.x;
		        z = p3D.z;
		    }
		    if (nAngleX != 0) {
		        p3D.y = (int)(y * cosTable[nAngleX] + z * sinTable[nAngleX]);
			    p3D.z = (int)(z * cosTable[nAngleX] - y * sinTable[nAngleX]);
		        y = p3D.y;
		        z = p3D.z;
		    }
		    if (nAngleZ != 0) {
		        p3D.x = (int)(x * cosTable[nAngleZ] + y * sinTable[nAngleZ]);
		        p3D.y = (int)(y * cosTable[nAngleZ] - x * sinTable[nAngleZ]);
		    }
		}

		/// <summary>
		/// Perspective
		/// </summary>
		/// <param name="p3D"></param>
		internal void ApplyPerspective(ref Point3D p3D) {
			// With no depth range, perspective is skipped so there is no division by zero.
			if(perspectiveLevel!=0 && (maxDepth - minDepth!=0)) {
				double d;
				double e=perspectiveLevel/200d;
				// Points further back shrink more; level 100 with z at maxDepth gives a factor of
				// 0.5.
				d=1-(p3D.z-minDepth)*e/(maxDepth-minDepth);
				p3D.x=(int)(p3D.x*d);
				p3D.y=(int)(p3D.y*d);
			}
		}
		
		/// <summary>
		/// Scale the real data into our projection
		/// </summary>
		/// <param name="p3D"></param>
		internal void ApplyScale(ref Point3D p3D) {
			p3D.x=(int)(p3D.x*scaleX);
			p3D.y=(int)(p3D.y*scaleY);
		}
		/// <summary>
		/// Dispose of the pens
		/// </summary>
		internal void ReleasePens() {
			if(penDefault!=null) {
				penDefault.Dispose();
				penDefault=null;
			}
			if(penTop!=null) {
				penTop.Dispose();
				penTop=null;
			}
			if(penSide!=null) {
				penSide.Dispose();
				penSide=null;
			}
			if(penDepth!=null) {
				penDepth.Dispose();
				penDepth=null;
			}
			if(penHighlight!=null) {
				penHighlight.Dispose();
				penHighlight=null;
			}
			if(penShade!=null) {
				penShade.Dispose();
				penShade=null;
			}
			if(brushSide!=null) {
				brushSide.Dispose();
				brushSide=null;
			}
			if(brushDepth!=null) {
				brushDepth.Dispose();
				brushDepth=null;
			}
			if(brushTop!=null) {
				brushTop.Dispose();
				brushTop=null;
			}
		}

		/// <summary>
		/// A simple clipping algorithm
		/// </summary>
		/// <param name="pIn"></param>
		/// <param name="pOut"></param>
		/// <param name="yMin"></param>
		/// <param name="yMax"></param>
		/// <param name="nPoints"></param>
		/// <returns></returns>
		internal static int ClipPolygonY(Point3D[] pIn,Point3D[] pOut,int yMin,int yMax,int nPoints) {
			int i,n,prev,next;
			bool bAllBelow,bAllAbove;
			bAllBelow=bAllAbove=true;
			n=i=0;
			while(i<nPoints) {
				if(pIn[i].y>=yMin) {
					bAllBelow=false;
				}
				if(pIn[i].y<=yMax) {
					bAllAbove=false;
				}
				i++;
				n++;
			}
			// A polygon fully outside the band on either side gives 0 points.
			if(bAllBelow || bAllAbove) {
				return 0;
			}
			n=i=0;
			for(;i<nPoints;i++) {
				if(pIn[i].y<=yMax && pIn[i].y>=yMin) {
					pOut[n].x=pIn[i].x;
					pOut[n].y=pIn[i].y;
					pOut[n].z=pIn[i].z;
					n++;
				} else {
					// An outside point is swapped for the crossings on its two edges, so pOut may
					// need up to twice nPoints entries.
					int yClip;
					yClip=pIn[i].y>yMax?yMax:yMin;
					prev=i-1;
					if(prev<0) {
						prev=nPoints-1;
					}
					next=(i+1)%nPoints;
					if((pIn[i].y-pIn[prev].y)!=0) {
						pOut[n].x=(yClip-pIn[prev].y)*(pIn[i].x-pIn[prev].x)/(pIn[i].y-pIn[prev].y)+pIn[prev].x;
						pOut[n].y=yClip;
						pOut[n].z=(yClip-pIn[prev].y)*(pIn[i].z-pIn[prev].z)/(pIn[i].y-pIn[prev].y)+pIn[prev].z;
						// A crossing is kept only if it lies between the two end points, so edges
						// that stay outside add nothing.
						if((pOut[n].x>=pIn[prev].x && pOut[n].x<=pIn[i].x) || (pOut[n].x>=pIn[i].x && pOut[n].x<=pIn[prev].x)) {
							if((pOut[n].z>=pIn[prev].z && pOut[n].z<=pIn[i].z) || (pOut[n].z>=pIn[i].z && pOut[n].z<=pIn[prev].z)) {
								n++;
							}
						}
					}
					if((pIn[i].y-pIn[next].y)!=0) {
						pOut[n].x=(yClip-pIn[next].y)*(pIn[i].x-pIn[next].x)/(pIn[i].y-pIn[next].y)+pIn[next].x;
						pOut[n].y=yClip;
						pOut[n].z=(yClip-pIn[next].y)*(pIn[i].z-pIn[next].z)/(pIn[i].y-pIn[next].y)+pIn[next].z;
						if((pOut[n].x>=pIn[next].x && pOut[n].x<=pIn[i].x) || (pOut[n].x>=pIn[i].x && pOut[n].x<=pIn[next].x)) {
							if((pOut[n].z>=pIn[next].z && pOut[n].z<=pIn[i].z) || (pOut[n].z>=pIn[i].z && pOut[n].z<=pIn[next].z)) {
								n++;
							}
						}
					}
				}
			}
			return n;
		}
	}
}
