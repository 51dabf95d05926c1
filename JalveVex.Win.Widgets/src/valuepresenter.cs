/*
 * Base for controls that show one integer inside a range and may let the user change it. Value
 * always clamps what it is given to Minimum..Maximum. When the value actually changes, it raises
 * ValueChanged and then calls OptimizedInvalidate. Subclasses make the control editable by
 * overriding Editable and PointToValue. Mouse drags and arrow keys then set Value, so they go
 * through the same clamping and notification.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace JalveVex.Win.Widgets
{
	public abstract class ValuePresenter:InstrumentationControl
	{
    private System.EventHandler onValueChanged;
    private int value=0;
    private int minimum=0;
    private int maximum=100;
    private int increment=10;
    public ValuePresenter() : base()
    {}
    /// <summary>
    /// Receives the old and new values so a subclass can repaint only the area that changed; the
    /// default repaints the whole control.
    /// </summary>
    protected virtual void OptimizedInvalidate(int oldValue,int NewValue)
    {
      Invalidate();
    }
    protected virtual bool Editable
    {
      get
      {
        return false;
      }
    }
    protected virtual int PointToValue(Point p)
    {
      return 0;
    }
    bool dragging=false;
    /// <summary>
    /// Capturing the mouse keeps move and up events coming to this control even after the pointer
    /// leaves it, so a drag can run to the end.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseDown (e);
      if(this.Editable&&this.Enabled)
      {
        Capture=true;
        dragging=true;
        this.Value=PointToValue(new Point(e.X,e.Y));
        Invalidate();
      }
    }

    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseMove (e);
      if(this.Editable&&dragging)
      {
        this.Value=PointToValue(new Point(e.X,e.Y));
      }
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseUp (e);
      if(this.Editable&&dragging)
      {
        Capture=false;
        dragging=false;
        Invalidate();
      }
    }

		protected virtual void OnValueChanged(System.EventArgs e)
		{
      if(onValueChanged!=null)
      {
        onValueChanged(this,e);
      }
		}
    /// <summary>
    /// Steps by a fixed 10 through Value, so the result is clamped. For example, 95 + 10 gives 100
    /// when Maximum is 100.
    /// </summary>
    private void IncrementValue()
    {
      this.Value+=increment;
    }
    private void DecrementValue()
    {
      this.Value-=increment;
    }
    /// <summary>
    /// Marking the arrow keys as input keys sends them to OnKeyDown instead of letting the form use
    /// them to move focus.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
      if(this.Editable&&this.Enabled)
      {//only handle some kinds of key message
        
        switch(keyData)
        {
          case Keys.Up:
          case Keys.Down:
					case Keys.Left:
          case Keys.Right:
            return true;
        }
      }
      return false;
    }
    protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
      base.OnKeyDown (e);
      if(this.Editable&&this.Enabled)
      {//only handle some kinds of key message
        switch(e.KeyCode)
        {
          case(Keys.Up):
            IncrementValue();
            e.Handled=true;
            break;
          case(Keys.Down):
            DecrementValue();
            e.Handled=true;
            break;
          case(Keys.Right):
            IncrementValue();
            e.Handled=true;
            break;
          case(Keys.Left):
            DecrementValue();
            e.Handled=true;
            break;
        }
      }
    }
    /// <summary>
    /// Changing the bounds only repaints; the current Value is not clamped again until it is next
    /// set.
    /// </summary>
    [DefaultValue(100), Description("The upper bound of the value property"),Category("Behavior")]
    public int Maximum
    {
      get
      {
        return maximum;
      }
      set
      {
        if(maximum!=value)
        {
          maximum=value;
          this.Invalidate();
        }
      }
    }
    [Category("Behavior"), Description("The lower bound of the value property"),DefaultValue(0)]
    public int Minimum
    {
      get
      {
        return minimum;
      }
      set
      {
        if(minimum!=value)
        {
          minimum=value;
          this.Invalidate();
        }
      }
    }
    [Bindable(true), Description("The position of the marker"),Category("Behavior"),DefaultValue(0)]
    public int Value
    {
      get
      {
        return value;
      }
      set
      {
        // Maximum is checked before Minimum, so if Minimum is greater than Maximum the result is
        // Minimum.
        if(value>maximum) value=maximum;
        if(value<minimum) value=minimum;
        if(value!=this.value)
        {
          int oldValue=this.value;
          this.value=value;
          // Listeners are notified before the repaint is requested, and they already see the new
          // Value.
          OnValueChanged(System.EventArgs.Empty);
          OptimizedInvalidate(oldValue,this.value);
        }
      }
    }
    [Category("Action"),Description("Occurs when Value of the control changed")]
    public event System.EventHandler ValueChanged
    {
      add
      {
        onValueChanged+=value;
      }
      remove
      {
        onValueChanged-=value;
      }
    }
	}
}
