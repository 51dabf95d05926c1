/*
 * Wraps a bar's layout and paint state in a double-buffered Windows Forms control that sits inside
 * an IFrame, handing most work to a BarState and to an attached IBarClient. The frame registers
 * the bar through AddToFrame and then sizes and places it through RecalcLayout. OnPaint asks the
 * frame for adornment info before BarState paints the content. Mouse input goes to the client when
 * it also implements IBarClientMouse. Visibility, parent and size changes ask the frame to lay out
 * again unless layoutSuppression is above zero or the frame ignores layout. ToolTipHelper polls
 * the control on a timer and asks it, through IHitTestable, for the tip text under the cursor.
 */
namespace SysaVo.ChartFX
{ 
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Base;
	
internal sealed class ChartBarControl : Control, IHitTestable, IBarImpl, IBar, IBarClient, IPersistable, IDisplayInfo, IRequiresDisplayInfo
{
    /// <summary>
    /// Counter rather than flag so nested sections can raise and lower it in pairs. While it is
    /// above zero, visibility and parent changes skip the frame relayout, and OnResize reports
    /// false to the client.
    /// </summary>
    internal int layoutSuppression;
    internal BarState state;
    /// <summary>
    /// Null until AddToFrame runs; OnPaint, the IBarClient size setters and RecalcFrameLayout use
    /// it without a null check, so they need the bar added to a frame first.
    /// </summary>
    internal IFrame frame;
    /// <summary>
    /// Receives bar events and supplies tooltips and back colour; most forwarding members call it
    /// without a null check.
    /// </summary>
    internal IBarClient client;
    /// <summary>
    /// Same object as client when it implements IBarClientMouse, otherwise null, in which case the
    /// mouse overrides skip the client.
    /// </summary>
    internal IBarClientMouse mouseClient;
    /// <summary>
    /// Location of the last bar rectangle from RecalcLayout, handed to painting as the adornment
    /// offset.
    /// </summary>
    internal Point lastLocation;
    internal ToolTipHelper toolTipHelper;

    public ChartBarControl()
    {
        // The helper casts this control to IHitTestable, so tip lookups come back through
        // TryGetTipText and IsTipEnabled below.
        toolTipHelper = new ToolTipHelper(this);

        state = new BarState();
        state.ResetDefaults();
        // Painting happens in one buffered OnPaint pass, and ResizeRedraw repaints the whole bar
        // on every size change.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw,true);
        // With StandardClick off, OnMouseUp handles the right-click itself and sends BarRightClick
        // to the client.
        SetStyle(ControlStyles.StandardClick,false);
    }

    public ChartBarControl(IBarClient client) : this()
    {
        AttachClient(client);
    }

    /// <summary>
    /// Sends BarEvent_0 with this control as extra data, so calling it again repeats that
    /// notification.
    /// </summary>
    private void AttachClient(IBarClient client)
    {
        this.client = client;
        this.client.BarEvent (BarEvent.BarEvent_0,this);
        mouseClient = this.client as IBarClientMouse;
    }

    bool IHitTestable.TryGetTipText(Point pt, ref string s)
    {
        return client.GetToolTipText(pt, ref s);
    }

    bool IHitTestable.IsTipEnabled()
    {
        return client.ShowToolTips();
    }

    bool IBarClient.GetToolTipText(Point pt, ref string s)
    {
        return client.GetToolTipText(pt, ref s);
    }

    bool IBarClient.ShowToolTips()
    {
        return client.ShowToolTips();
    }

    /// <summary>
    /// Width and height default to -1, and only non-negative values are applied on load, so a
    /// missing size leaves the current size alone.
    /// </summary>
    void IPersistable.Serialize (bool saving, IPersistBase pBase)
    {
        int wid, hgt;
        bool visible, noClient;

        // In designer mode loading starts from -1, not from the current size.
        bool autoSize = (pBase.Flags & PersFlags.IsDesigner)!=0;
        wid = Width;
        hgt = Height;
        visible = Visible;

        if (autoSize && !saving)
            wid = hgt = -1;
        pBase.Serialize ("Width", ref wid, -1);
        pBase.Serialize ("Height", ref hgt, -1);
        pBase.Serialize ("Visible", ref visible, true);

        // Recorded before SerializeState, which takes client by ref and can replace it.
        noClient = client==null;

        // When loading with a client already present, it is attached again before the state is
        // read.
        if (!saving && !noClient)
            AttachClient(client);

        state.SerializeState (saving, pBase, ref client);

        // A client that first appeared through SerializeState is attached only after that call.
        if (noClient)
            AttachClient(client);

        if (!saving)
        {
            // Raised so applying the loaded size and visibility doesn't trigger a frame relayout
            // mid-load.
            layoutSuppression++;
            // ApplySize turns AutoSize off, so a loaded size switches the bar to fixed sizing.
            if (autoSize || state.AutoSize==false)
            {
                if (wid>=0)
                    ApplySize(wid,true);
                if (hgt>=0)
                    ApplySize(hgt,false);
            }
            Visible = visible;
            layoutSuppression--;
        }
    }

    protected override void OnVisibleChanged(EventArgs args)
    {
        // Only relayouts when nothing suppresses layout locally or in the frame.
        if (layoutSuppression==0 && frame!=null && frame.IgnoreLayout==0)
            frame.RecalcLayout(null,LayoutFlag.Deflated);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        if (mouseClient!=null && mouseClient.OnMouseDown((MouseButton)e.Button,e.X,e.Y,e.Clicks,e.Delta))
        {
            return;
        }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        if (mouseClient!=null)
            mouseClient.OnMouseEnter();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        // The helper stops its timer before the client hears about the leave.
        toolTipHelper.HandleMouseLeave(e);
        if (mouseClient!=null)
            mouseClient.OnMouseLeave();
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        // Stops and disposes the tooltip timer when the window handle goes away.
        toolTipHelper.DisposeTimer(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Restarts the tooltip timer unless a fresh tip text was just applied.
        toolTipHelper.HandleMouseMove(e);
        if (mouseClient!=null)
            mouseClient.OnMouseMove((MouseButton)e.Button,e.X,e.Y,e.Clicks,e.Delta);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        bool handled=false;

        if (mouseClient!=null)
            handled = mouseClient.OnMouseUp((MouseButton)e.Button,e.X,e.Y,e.Clicks,e.Delta);

        // The right-click notification goes to client only when the mouse client didn't handle the
        // release; the point is in control coordinates.
        if (handled==false)
        {
            if (e.Button == MouseButtons.Right)
                client.BarEvent (BarEvent.BarRightClick, new Point(e.X,e.Y));
        }
    }
        
    protected override void OnParentChanged(EventArgs ev)
    {
        // Only bars flagged RecalcLayout, as AutoSize true or RecalcFrameLayout set, relayout the
        // frame on reparenting.
        if (layoutSuppression==0 && (state.Flags & BarFlags.RecalcLayout)!=0 && frame!=null && frame.IgnoreLayout==0)
            frame.RecalcLayout (null,LayoutFlag.Deflated);
    }
    
    protected override void OnResize(EventArgs e)
    {
        // Passes true only outside suppressed sections, so the client can tell outside resizes
        // from those made during layout or loading.
        client.BarEvent (BarEvent.BarStateChanged,layoutSuppression == 0);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        PaintInfo info = new PaintInfo();
        info.gx = new GraphicsEx(e.Graphics);
        // All three rectangles start as the full client area.
        info.rClient = info.rAll = info.r = ClientRectangle;

        info.adornment = frame.GetAdornmentInfo (ref info.adornmentInfo);
        // The external colour is set to the adornment's back colour.
        info.adornmentInfo.clrExternal = info.adornmentInfo.clrBack;
        info.adornmentInfo.ptOffset = lastLocation;
        info.adornmentInfo.toolBorder = state.Border;
        // PaintAllDefault paints as the frame's NoClient pass does, which leaves the area outside
        // the bar's own colour (a compact legend's box) to the back the frame filled first: the
        // bar fills that back from the host here.
        info.adornmentInfo.host.PaintBackground (ref info, ref info.r, state.Border);
        ((IBar)this).Paint (PaintBar.PaintAllDefault, ref info);
    }

    /// <summary>
    /// Left empty so no default erase runs; OnPaint fills the back itself through the adornment
    /// host.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
    
    #region IBar

    /// <summary>
    /// Only records the frame; bSetParent just sets the SetParent flag and reparents nothing here.
    /// </summary>
    void IBar.AddToFrame (IFrame frame,bool bSetParent)
    {
        this.frame = frame;
        if (bSetParent)
            state.Flags |= BarFlags.SetParent;
    }

    bool IBar.PaintTest (PaintBar s)
    {
        return state.ShouldPaint(s);
    }

    bool IBar.Paint (PaintBar s, ref PaintInfo info)
    {
        return state.PaintBarContent (s,ref info,client);
    }

    /// <summary>
    /// BarState computes the bar's size, then the control takes the client rectangle from args
    /// unless NoSetBarPos is set. When the size changed, suppression is raised around SetBounds, so
    /// OnResize reports false to the client. Invalidate(true) repaints children too.
    /// </summary>
    void IBar.RecalcLayout (BarLayoutEventArgs args)
    {
        bool resized = state.RecalcLayout (client,args,state.Bounds.Size);
        lastLocation = args.m_rectLastBar.Location;
        if ((args.m_flags & LayoutFlag.NoSetBarPos)==0)
        {
            if (resized)
                layoutSuppression++;
            base.SetBounds (args.m_rectLastBarClient.X, args.m_rectLastBarClient.Y, args.m_rectLastBarClient.Width, args.m_rectLastBarClient.Height);
            if (resized)
                layoutSuppression--;
            Invalidate(true);
        }
    }

    int IBarClient.BarEvent (BarEvent e, object objExtra)
    {
        // OpaqueOverride switches double buffering on or off from a boxed bool in objExtra; every
        // other event goes to the client.
        if (e == BarEvent.OpaqueOverride)
        {
            SetStyle(ControlStyles.DoubleBuffer,(bool) objExtra);
            return 0;
        }

        return client.BarEvent(e, objExtra);
    }

    #endregion
    #region IBarClient

    /// <summary>
    /// i1 is a content size and b1 picks width (true) or height. The total margin is added, and the
    /// result becomes both the bound and the minimum. With a margin 6 wide, ApplySize(100, true)
    /// sets Bounds.Width and MinWidth to 106. AutoSize is cleared first, which also drops the
    /// RecalcLayout flag.
    /// </summary>
    internal void ApplySize(int i1,bool b1)
    {
        AutoSize = false;
        Size s = state.GetTotalMargin();
        if (b1)
        {
            state.Bounds.Width = i1 + s.Width;
            state.MinWidth = state.Bounds.Width;
        }
        else
        {
            state.Bounds.Height= i1 + s.Height;
            state.MinHeight = state.Bounds.Height;
        }
    }

    /// <summary>
    /// The getter returns the control's full width, while the setter treats the value as content
    /// width, adds margins in ApplySize and relayouts the frame.
    /// </summary>
    int IBarClient.Width
    {
        get
        {
            return Width;
        }

        set
        {
            ApplySize(value,true);
            frame.RecalcLayout(null,LayoutFlag.Deflated);
        }
    }

    int IBarClient.Height
    {
        get
        {
            return Height;
        }

        set
        {
            ApplySize(value,false);
            frame.RecalcLayout(null,LayoutFlag.Deflated);
        }
    }

    /// <summary>
    /// Returning false means the bar draws no client content of its own here.
    /// </summary>
    bool IBarClient.PaintClient (PaintBar s, ref PaintInfo info)
    {
        return false;
    }

    void IBarClient.GetCompactDisplay(Docked nCtrlPosValue, ref Rectangle rBar, ref Size sizeGap, ref Size sizeInt)
    {
    }

    Color IBarClient.BackColor
    {
        get
        {
            return client.BackColor;
        }

        set
        {
            client.BackColor = value;
        }
    }

    IFrame IBar.Frame
    {
        get
        {
            return frame;
        }
    }

    IBarImpl IBarClient.Bar
    {
        get
        {
            return null;
        }
    }
    #endregion
    #region IBarImpl 

    Font IBarImpl.MyFont
    {
        get
        {
            return base.Font;
        }
    }

    /// <summary>
    /// With partialDeflate on an auto-sized bar, the flags make the next layout size it again; the
    /// frame relayout happens either way.
    /// </summary>
    void IBarImpl.RecalcFrameLayout(bool partialDeflate)
    {
        if (partialDeflate && state.AutoSize)
            state.Flags |= (BarFlags.RecalcLayout | BarFlags.SetStateChange);
        frame.RecalcLayout(null,LayoutFlag.Deflated);
    }

    /// <summary>
    /// Created on first access and given this control as its display info.
    /// </summary>
    Object IBarImpl.TitleCollection
    {
        get
        {
            if (state.Titles==null) {
                state.Titles = new TitleCollection();
                GraphicsUtil.SetDisplayInfoRecursive(state.Titles,this);
            }
            return state.Titles;
        }
    }

    /// <summary>
    /// The getter reports Spacing only when useExtGap is set, but the setter stores it regardless,
    /// so it shows once the flag is turned on.
    /// </summary>
    int IBarImpl.ExternalGap
    {
        get
        {
            if ((state.Flags&BarFlags.useExtGap)==0)
                return 0;
            return state.Spacing;
        }

        set
        {
            state.Spacing = value;
        }
    }

    Size IBarImpl.InternalGap
    {
        get
        {
            return state.Extent;
        }

        set
        {
            state.Extent = value;
        }
    }

    Object IBarImpl.Control
    {
        get
        {
            return this;
        }
    }
    #endregion

    #region properties

    public override Rectangle DisplayRectangle
    {
        get
        {
            // The client rectangle minus the bar's own bounds deflation; GetDisplayRectangle
            // returns an empty rectangle unchanged.
            return GetDisplayRectangle();
        }
    }

    public Docked Docked
    {
        get
        {
            return state.Dock;
        }
        set
        {
            // Relayout uses the partial-deflate path, so an auto-sized bar is re-measured for its
            // new side.
            state.SetDock(value);
            if (frame!=null)
                ((IBarImpl)this).RecalcFrameLayout(true);
        }
    }

    public bool AutoSize
    {
        get
        {
            return state.AutoSize;
        }
        // Turning AutoSize on flags the bar for layout and relayouts at once when in a frame;
        // turning it off clears the flag only.
        set
        {
            state.AutoSize = value;
            if (value) {
                state.Flags |= (BarFlags.RecalcLayout);
                if (frame!=null)
                    frame.RecalcLayout(null,LayoutFlag.Deflated);
            }
            else {
                state.Flags &= ~(BarFlags.RecalcLayout);
            }
        }
    }

    public bool DrawingArea
    {
        get
        {
            return state.UseDisplayInfo;
        }
        set
        {
            state.UseDisplayInfo = value;
            Invalidate();
        }
    }

    public bool Compact
    {
        get
        {
            return state.Compact;
        }
        set
        {
            state.Compact = value;
            Invalidate();
        }
    }

    public ToolBorder ToolBorder
    {
        get
        {
            return state.BorderStyle;
        }
        set
        {
            state.BorderStyle = value;
            Invalidate();
        }
    }

    public IAdornment BorderObject
    {
        get
        {
            return state.Adornment;
        }
        set
        {
            state.Adornment = value;
            // Needs frame set; the host is null when the frame's Ambient isn't an IAdornmentHost.
            if (value != null)
                value.Host = frame.Ambient as IAdornmentHost;
        }
    }

    /// <summary>
    /// Same storage as Flags below.
    /// </summary>
    public BarFlags RawFlags
    {
        get
        {
            return state.Flags;
        }
        set
        {
            state.Flags = value;
        }
    }

    public int ID
    {
        get
        {
            return state.Id;
        }
        set
        {
            state.Id = value;
        }
    }

    public BarFlags Flags
    {
        get
        {
            return state.Flags;
        }
        set
        {
            state.Flags = value;
        }
    }
    #endregion

    private Rectangle GetDisplayRectangle()
    {
        Rectangle r = ClientRectangle;
        if (r.Width==0 || r.Height==0)
            return r;
        state.DeflateBounds(ref r,false);
        return r;
    }

    #region IRequiresDisplayInfo

    /// <summary>
    /// Stores the display info and pushes it down to the client and its children.
    /// </summary>
    void IRequiresDisplayInfo.SetDisplayInfo (IDisplayInfo info)
    {
        state.DisplayInfo = info;
        GraphicsUtil.SetDisplayInfoRecursive(client,info);
    }
    #endregion

    #region IDisplayInfo

    Font IDisplayInfo.Font
    {
        get
        {
            // Font and FontInfo give null until display info is set.
            if (state.DisplayInfo!=null)
                return state.DisplayInfo.Font;
            return null;
        }
    }

    object IDisplayInfo.FontInfo
    {
        get
        {
            if (state.DisplayInfo!=null)
                return state.DisplayInfo.FontInfo;
            return null;
        }
    }

    void IDisplayInfo.Repaint()
    {
        Invalidate();
    }

    void IDisplayInfo.UpdateMargin (SetPropFlag flags)
    {
        // Repaints only when BarState reports that the property change matters.
        if (state.NotifySetProperty(flags,client))
            Invalidate();
    }

    void IDisplayInfo.GetMargins(ref Size minimum, ref Size maximum)
    {
        // The bar reports zero minimum and maximum margins.
        minimum.Width = minimum.Height = 0;
        maximum.Width = maximum.Height = 0;
    }

    Color IDisplayInfo.GetElementColor (ElementColor color, Color def)
    {
        // Unlike Font, this and XScrToPrn need SetDisplayInfo to have run first.
        return state.DisplayInfo.GetElementColor(color,def);
    }

    int IDisplayInfo.XScrToPrn (int x)
    {
        return state.DisplayInfo.XScrToPrn (x);
    }
    #endregion
    #region methods
    
    Graphics IBarImpl.CreateGraphics()
    {
        return CreateGraphics();
    }
    
    bool IBarImpl.Capture
    {
        get
        {
            return Capture;
        }
        set
        {
            Capture = value;
        }
    }

    void IBarClient.Invalidate()
    {
        Invalidate();
    }

    bool IBarClient.Visible
    {
        get
        {
            return Visible;
        }
        set
        {
            Visible = value;
        }
    }

    #endregion
}

/// <summary>
/// Drives a ToolTip by polling: mouse moves start a timer, and each tick asks the provider for the
/// text under the cursor and applies it only when it changed.
/// </summary>
internal sealed class ToolTipHelper
{
    internal ToolTip toolTip;
    private Timer timer;
    private String tipText;
    /// <summary>
    /// Set whenever new text is applied, so the next mouse move doesn't restart the timer.
    /// </summary>
    private bool skipNextMove;
    internal Control control;
    internal IHitTestable provider;

    public ToolTipHelper (Control ctrl)
    {
        this.control = ctrl;
        provider = control as IHitTestable;

        toolTip = new ToolTip();
        timer = new Timer(); 
        tipText = null;
        toolTip.Active = true;
        toolTip.ShowAlways = true;
        timer.Tick += new EventHandler (OnTick);
        timer.Interval = toolTip.InitialDelay;
        skipNextMove = false;
    }

    public void SetToolTipText (String s)
    {
        skipNextMove = true;
        tipText = s;
        toolTip.SetToolTip (control,s);
    }

    /// <summary>
    /// Fires once per start, since it stops the timer. After a hit, the next wait is ReshowDelay,
    /// otherwise InitialDelay. The provider starts from the current text, so text it leaves
    /// untouched doesn't call SetToolTip again.
    /// </summary>
    private void OnTick(Object sender, EventArgs e)
    {
        Point pt = Control.MousePosition;
        pt = control.PointToClient (pt);
        String s = tipText;
        bool found = provider.TryGetTipText (pt, ref s);
        timer.Stop();
        timer.Interval = found ? toolTip.ReshowDelay : toolTip.InitialDelay;
            
        // String comparison is by value, so identical text fetched again doesn't touch the
        // ToolTip.
        if (tipText != s) {
            SetToolTipText (s);
        }
    }

    public void DisposeTimer(EventArgs e)
    {
        timer.Stop();
        timer.Dispose();
    }

    public void HandleMouseMove(MouseEventArgs e)
    {
        if (skipNextMove==true)
        {
            skipNextMove = false;
            return;
        }

        // While the provider disables tips, moves don't start polling.
        if (provider.IsTipEnabled())
                timer.Start();
    }

    public void HandleMouseLeave(EventArgs e)
    {
        timer.Stop();
        timer.Interval = toolTip.InitialDelay;
        // Clearing the text makes the next text found count as new.
        tipText = null;
    }
}
}
