/*
 * Draws a rectangular bevel frame and tells callers how many pixels of margin the frame takes up.
 * Bevel holds three settings: a style and two flags for optional black borders outside and inside
 * the bevel. Draw walks inward ring by ring from the outer border through the bevel lines to the
 * inner border, and GetMargin counts those same rings. BevelConverter lets a property grid show a
 * Bevel as one text line, expand it into its three properties, and build a new Bevel from the
 * edited values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Globalization;

namespace JalveVex.Win.Widgets
{
  [TypeConverter(typeof(JalveVex.Win.Widgets.BevelConverter))]
  public class Bevel
	{
    BevelStyle style;
    bool outterBorder;
    bool innerBorder;
    public Bevel(BevelStyle style, bool outterBorder, bool innerBorder)
    {
      this.style=style;
      this.innerBorder=innerBorder;
      this.outterBorder=outterBorder;
    }
    /// <summary>
    /// Each ring moves p1 and p2 one pixel inward. For example, with r = (0,0,10,10) and an outer
    /// border, p1 becomes (1,1) and p2 becomes (9,9). If the style is None, nothing is drawn, not
    /// even the flagged borders.
    /// </summary>
    public void Draw(Graphics g,Rectangle r)
    {
      if(style!=BevelStyle.None)
      {
        Point p1=r.Location;
        // Adding a Size to a Point gives the right/bottom corner, so p2 is the far edge that
        // DrawRectangle also reaches, not the last pixel inside it.
        Point p2=r.Location+r.Size;
        if(outterBorder)
        {
          g.DrawRectangle(System.Drawing.Pens.Black ,r);
          p1.X+=1;
          p1.Y+=1;
          p2.X-=1;
          p2.Y-=1;
        }
        Pen lightLight=SystemPens.ControlLightLight;
        Pen dark=SystemPens.ControlDark;
        Pen pen1=Pens.Black;
        Pen pen2=Pens.Black;
        switch (style)
        {
          case BevelStyle.Flat:
            pen1=dark;
            pen2=dark;
            break;
          case BevelStyle.Single:
            pen1=Pens.Black;
            pen2=Pens.Black;
            break;
          case BevelStyle.Double:
            pen1=Pens.Black;
            pen2=Pens.Black;
            break;
          case BevelStyle.Lowered:
            pen1=dark;
            pen2=lightLight;
            break;
          case BevelStyle.Raised:
            pen1=lightLight;
            pen2=dark;
            break;
          case BevelStyle.DoubleLowered:
            pen1=dark;
            pen2=lightLight;
            break;
          case BevelStyle.DoubleRaised:
            pen1=lightLight;
            pen2=dark;
            break;
          case BevelStyle.FrameLowered:
            pen1=dark;
            pen2=lightLight;
            break;
          case BevelStyle.FrameRaised:
            pen1=lightLight;
            pen2=dark;
            break;
        }
        // The left and top edges use pen1 and the bottom and right edges use pen2; a light
        // top-left with a dark bottom-right makes the bevel look raised.
        g.DrawLine(pen1,p1.X,p1.Y,p1.X,p2.Y);
        g.DrawLine(pen1,p1.X,p1.Y,p2.X,p1.Y);
        g.DrawLine(pen2,p1.X,p2.Y,p2.X,p2.Y);
        g.DrawLine(pen2,p2.X,p1.Y,p2.X,p2.Y);
        if(style==BevelStyle.Double
          ||style==BevelStyle.DoubleRaised
          ||style==BevelStyle.DoubleLowered
          ||style==BevelStyle.FrameLowered
          ||style==BevelStyle.FrameRaised)
        {
          // Frame styles draw their second ring with the pens swapped, so the outer and inner
          // lines have opposite shading. The Double styles repeat the same shading instead.
          if(style==BevelStyle.FrameLowered
            ||style==BevelStyle.FrameRaised)
          {
            Pen temp=pen1;
            pen1=pen2;
            pen2=temp;
          }
          p1.X+=1;
          p1.Y+=1;
          p2.X-=1;
          p2.Y-=1;
          g.DrawLine(pen1,p1.X,p1.Y,p1.X,p2.Y);
          g.DrawLine(pen1,p1.X,p1.Y,p2.X,p1.Y);
          g.DrawLine(pen2,p1.X,p2.Y,p2.X,p2.Y);
          g.DrawLine(pen2,p2.X,p1.Y,p2.X,p2.Y);
        }
        if(innerBorder)
        {
          // The rectangle sits one pixel inside the last bevel ring. With p1 = (1,1) and p2 =
          // (9,9), it is (2,2,6,6).
          Rectangle rInner=new Rectangle(p1.X+1, p1.Y+1, p2.X-p1.X-2, p2.Y-p1.Y-2);
          g.DrawRectangle(Pens.Black, rInner);
        }
      }
      
    }
    /// <summary>
    /// Margin: the bevel itself counts 0 for None, 1 for single-line styles and 2 for all other
    /// styles, plus 1 for each border flag. For example, DoubleRaised with both borders gives 2 + 1
    /// + 1 = 4. For None, the border flags are still counted even though Draw paints nothing.
    /// </summary>
    public int GetMargin()
    {
      int retVal=0;
      if(style==BevelStyle.None)
      {
        retVal=0;
      }
      else
        if(style==BevelStyle.Flat
        ||style==BevelStyle.Single
        ||style==BevelStyle.Raised
        ||style==BevelStyle.Lowered
        )
      {
        retVal=1;
      }
      else
      {
        retVal=2;
      }
      if(outterBorder) retVal+=1; 
      if(innerBorder) retVal+=1;
      return retVal;
    }
    [NotifyParentProperty(true),DescriptionAttribute("Style of control's bevel"),Category("Appearance")]
    public BevelStyle Style
    {
      get
      {
        return style;
      }
      set
      {
        style=value;
      }
    }
    [DefaultValue(false),Category("Appearance"),Description("Indicate whether the outter border should be drawn"),
    NotifyParentProperty(true)]
    public bool OutterBorder
    {
      get
      {
        return outterBorder;
      }
      set
      {
        outterBorder=value;
      }
    }
    [Description("Indicate whether the inner border should be drawn"),
    Category("Appearance"),
    DefaultValue(false), NotifyParentProperty(true)]
    public bool InnerBorder
    {
      get
      {
        return innerBorder;
      }
      set
      {
        innerBorder=value;
      }
    }
  }
  public class BevelConverter:TypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if(destinationType==typeof(System.String))
      {
        Bevel b=(Bevel)value;
        // Produces text such as "Raised+OutterBorder", with each enabled flag added after the
        // style name.
        return b.Style.ToString()+(b.OutterBorder?"+OutterBorder":"")+(b.InnerBorder?"+InnerBorder":"");
      }
      return base.ConvertTo (context, culture, value, destinationType);
    }
    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
      return true;
    }
    /// <summary>
    /// Any key missing from the dictionary falls back to None or false. Each edit in the grid
    /// produces a new Bevel rather than changing the existing one.
    /// </summary>
    public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
    {
      BevelStyle style=BevelStyle.None;
      bool outter=false;
      bool inner=false;
      if(propertyValues.Contains("Style")) style=(BevelStyle)propertyValues["Style"];
      if(propertyValues.Contains("OutterBorder")) outter=(bool)propertyValues["OutterBorder"];
      if(propertyValues.Contains("InnerBorder")) inner=(bool)propertyValues["InnerBorder"];
      return new Bevel(style,outter,inner);
    }
    /// <summary>
    /// Returns the properties of the Bevel type rather than of the given instance, so the grid can
    /// expand Style, OutterBorder and InnerBorder as child entries.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      return TypeDescriptor.GetProperties(typeof(Bevel),attributes);
    }
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }
  }
}
