/*
 * A clock control that checks the system time once a second and asks its subclass to redraw only
 * when the shown time has changed. Clock owns the timer and the current time. AnalogClock
 * overrides UpdateTime to repaint, and its Draw paints the background, twelve tick marks, an
 * optional caption and the hands. AnalogClock creates its pens and brushes the first time it draws
 * and caches them. It throws them away whenever a colour or the background image changes, so the
 * next Draw rebuilds them with the new values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Drawing.Drawing2D;

namespace JalveVex.Win.Widgets
{
  public abstract class Clock : InstrumentationControl
  {
    Timer timer;
    bool showSecond=true;
    public Clock()
    {
      timer=new Timer();
      timer.Tick+=new EventHandler(timer_Tick);
      // The timer starts in the constructor and keeps running until Dispose.
      timer.Interval=1000; //ms
      timer.Enabled=true;
    }
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        if(timer!=null)
        {
          timer.Dispose();
          timer=null;
        }
      }
      base.Dispose(disposing);
    }
    DateTime clockTime=DateTime.Now;
    void timer_Tick(object sender, EventArgs e)
    {
      DateTime dtNow=DateTime.Now;
      // When seconds are hidden, a change of second alone does not count, so hand-drawn subclasses
      // are updated only once a minute.
      if(dtNow.Hour!=clockTime.Hour
        ||dtNow.Minute!=clockTime.Minute
        ||(showSecond&&dtNow.Second!=clockTime.Second))
      {
        // Keeps the previous time so UpdateTime receives both the old and the new value; clockTime
        // is already updated when it runs.
        DateTime clockTimeBackup=clockTime;
        clockTime=dtNow;
        UpdateTime(clockTimeBackup,clockTime);
      }
    }
    protected virtual void UpdateTime(DateTime oldTime,DateTime newTime)
    {}
    protected DateTime ClockTime
    {
      get
      {
        return clockTime;
      }
    }
    protected string ClockText
    {
      get
      {
        // "hh" is the 12-hour clock, so 15:05:09 shows as "03:05:09".
        if(showSecond)
        {
          return ClockTime.ToString("hh:mm:ss");
        }
        else
        {
          return ClockTime.ToString("hh:mm");
        }
      }
    }
    [DescriptionAttribute("Show second section in clock"),CategoryAttribute("Appearance")]
    public bool ShowSecond
    {
      get
      {
        return showSecond;
      }
      set
      {
        if(showSecond!=value)
        {
          showSecond=value;
          Invalidate();
        }
      }
    }
  }

  [ToolboxBitmap(typeof(AnalogClock))]
  public class AnalogClock:Clock
  {
    Color pointerColor=System.Drawing.Color.Blue;
    public AnalogClock()
    {
    }
    Point Center
    {
      get
      {
        Rectangle r=WorkRectangle;
        return new Point((r.Left+r.Right)/2,(r.Bottom+r.Top)/2);
      }
    }
    /// <summary>
    /// Half of the shorter side of the work rectangle, so the dial fits inside non-square controls.
    /// </summary>
    int Radius
    {
      get
      {
        Rectangle r=WorkRectangle;
        if(r.Width<r.Height)
        {
          return r.Width/2;
        }
        return r.Height/2;
      }
    }
    Pen tickPen,pointerPen,minutePointerPen,hourPointerPen;
    Brush backBrush,textBrush;
    void DisposeGraphics()
    {
      if(tickPen!=null)
      {
        tickPen.Dispose();
        tickPen=null;
      }
      if(pointerPen!=null)
      {
        pointerPen.Dispose();
        pointerPen=null;
      }
      if(minutePointerPen!=null)
      {
        minutePointerPen.Dispose();
        minutePointerPen=null;
      }
      if(hourPointerPen!=null)
      {
        hourPointerPen.Dispose();
        hourPointerPen=null;
      }
      if(backBrush!=null)
      {
        backBrush.Dispose();
        backBrush=null;
      }
      if(textBrush!=null)
      {
        textBrush.Dispose();
        textBrush=null;
      }
    }
    /// <summary>
    /// The angle is in degrees, measured clockwise from twelve o'clock. Screen y grows downward,
    /// which is why cos is subtracted. backRadius draws a tail past the centre on the opposite
    /// side. For example, 90° with radius 50 ends 50 pixels to the right of the centre.
    /// </summary>
    void DrawPointer(Graphics g,Pen pen,Point center,float angle,float radius, float backRadius)
    {
      double x=center.X+Math.Sin(angle/180f*Math.PI)*radius;
      double y=center.Y-Math.Cos(angle/180f*Math.PI)*radius;
      double x1=center.X-Math.Sin(angle/180f*Math.PI)*backRadius;
      double y1=center.Y+Math.Cos(angle/180f*Math.PI)*backRadius;
      PointF p=new PointF((float)x,(float)y);
      PointF p1=new PointF((float)x1,(float)y1);
      g.DrawLine(pen,p1,p);
    }
    protected override void UpdateTime(DateTime oldTime, DateTime newTime)
    {
      Invalidate();
    }
    protected override void Draw(Graphics g, Rectangle r)
    {
      base.Draw(g, r);
      Rectangle workRect=WorkRectangle;
      // Each cached object is created only when it is null; DisposeGraphics resets them to null so
      // that they are rebuilt.
      if(tickPen==null)
        tickPen=new Pen(ForeColor);
      if(pointerPen==null)
        pointerPen=new Pen(pointerColor);
      if(minutePointerPen==null)
        minutePointerPen=new Pen(pointerColor,2.2f);
      minutePointerPen.EndCap=LineCap.ArrowAnchor;
      if(hourPointerPen==null)
        hourPointerPen=new Pen(pointerColor,4f);
      hourPointerPen.StartCap=LineCap.RoundAnchor;
      hourPointerPen.EndCap=LineCap.ArrowAnchor;
      if(backBrush==null)
      {
        if(BackgroundImage==null)
        {
          backBrush=new SolidBrush(BackColor);
        }
        else
        {
          backBrush=new TextureBrush(BackgroundImage);
        }
      }
      if(textBrush==null)
      {
        textBrush=new SolidBrush(ForeColor);
      }
      //draw background
      g.FillRectangle(backBrush,workRect);
      // draw ticks
      Point cp=Center;
      int radius=Radius;
      // Twelve ticks, 30° apart, each running from 0.75 to 0.9 of the radius.
      for(int i=0;i<12;i++)
      {
        float angle=i*30;
        float scalerange=0.9f;
        {
          float r1=scalerange*radius;
          double x1=cp.X+Math.Sin(angle/180f*Math.PI)*r1;
          double y1=cp.Y-Math.Cos(angle/180f*Math.PI)*r1;
          Point p1=new Point((int)x1,(int)y1);
          float r2=0.75f*radius;
          double x2=cp.X+Math.Sin(angle/180f*Math.PI)*r2;
          double y2=cp.Y-Math.Cos(angle/180f*Math.PI)*r2;
          Point p2=new Point((int)x2,(int)y2);
          g.DrawLine(tickPen,p2,p1);
        }
      }
      if(this.Text!="")
      {
        // Centred horizontally on the dial and placed just below its centre.
        g.DrawString(this.Text,this.Font,textBrush,(int)(cp.X-g.MeasureString(this.Text,this.Font).Width/2), cp.Y+4+this.Font.Height/2);
      }
      {
        // The hour hand moves 30° per hour, 0.5° per minute and 1/120° per second; the minute hand
        // moves 6° per minute and 0.1° per second. For example, 3:30:00 gives 90 + 15 = 105° for
        // the hour hand and 180° for the minute hand.
        float angleOfHour=((float)(ClockTime.Hour%12))*360/12f+((float)ClockTime.Minute)*360/60/12+((float)ClockTime.Second)*360/60/60/12;
        float angleOfminute=((float)ClockTime.Minute)*360/60+((float)ClockTime.Second)*360/60/60;
        float angleOfSecond=((float)ClockTime.Second)*360/60;
        g.SmoothingMode=SmoothingMode.AntiAlias;
        DrawPointer(g,hourPointerPen,cp,angleOfHour,0.5f*radius,0);
        DrawPointer(g,minutePointerPen,cp,angleOfminute,0.6f*radius,10);
        if(this.ShowSecond)
        {
          DrawPointer(g,pointerPen,cp,angleOfSecond,0.9f*radius,18);
        }
        g.DrawEllipse(pointerPen,cp.X-5,cp.Y-5,10,10);
        g.SmoothingMode=SmoothingMode.Default;
      }
      g.Flush();
    }
    /// <summary>
    /// The pens and brushes were built with the old colours, so they must be dropped before the
    /// base class raises its event and repaint runs.
    /// </summary>
    protected override void OnForeColorChanged(EventArgs e)
    {
      DisposeGraphics();
      base.OnForeColorChanged (e);
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
      DisposeGraphics();
      base.OnBackColorChanged (e);
    }

    protected override void OnBackgroundImageChanged(EventArgs e)
    {
      DisposeGraphics();
      base.OnBackgroundImageChanged (e);
    }
    protected override void OnTextChanged(EventArgs e)
    {
      Invalidate();
      base.OnTextChanged (e);
    }
    protected override Size DefaultSize
    {
      get
      {
        return new Size(136,136);
      }
    }
    [DescriptionAttribute("Color of the  pointer"),CategoryAttribute("Appearance")]
    public Color PointerColor
    {
      get
      {
        return pointerColor;
      }
      set
      {
        if(pointerColor!=value)
        {
          pointerColor=value;
          DisposeGraphics();
          Invalidate();
        }
      }
    }
    /// <summary>
    /// Follows the designer's ShouldSerialize naming pattern, so the colour is written to designer
    /// code only when it differs from the default blue.
    /// </summary>
    public bool ShouldSerializePointerColor()
    {
      return pointerColor!=Color.Blue;
    }
  }

}
