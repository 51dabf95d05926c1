/*
 * Two property pages for a chart's property frame let the user edit one axis (gridlines, scale,
 * number format, labels) and the general chart settings (3D, colors, palette, rotation). Each page
 * builds its controls lazily the first time it becomes visible. The build order is to fill the
 * combos, then copy the chart state into the controls with LoadValues, then attach the change
 * handlers. Apply writes the controls back to the chart and ends with SetPropChanged. SetPageInfo
 * must run before the page is first shown, because building the controls reads the chart (and, on
 * the axis page, the chosen axis). The general page keeps its own rotation angles, which the spin
 * boxes and a draggable ball on the rotate picture both update.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using SysaVo.ChartFX;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.UI {
 /// <summary>
 /// Edits a single axis of the chart chosen in SetPageInfo; changes reach the axis only when Apply
 /// runs.
 /// </summary>
 sealed class AxisPropertyPage : PropertyPage {
 ResourceSet resources;
 Chart chart;
 Axis axis;
 GroupBox groupGridlines;
 Label labelTickmark, labelGridColor, labelGridStyle, labelGridWeight;
 CommandDropDown comboGridColor;
 ComboBox comboTickmark, comboGridStyle, comboGridWeight;
 CheckBox checkGridlines;
 TextBox textStep;
 Label labelStep, labelMin;
 TextBox textMin;
 Label labelMax;
 TextBox textMax;
 Label labelDecimals;
 NumericUpDown upDownDecimals;
 Label labelFormat;
 ComboBox comboFormat;
 CheckBox checkInterlaced, checkTwoLevels;
 ComboBox comboLabelAngle;
 Label labelLabelAngle;
 CheckBox checkLog;
 CommandDropDown comboInterlacedColor;
 GroupBox groupLabels, groupScale;
 Label labelInterlacedColor;
 /// <summary>
 /// Translucent highlight brush for selected owner-drawn combo items, created in CreateControls and
 /// disposed in OnHandleDestroyed.
 /// </summary>
 Brush selectionBrush;
 /// <summary>
 /// Working grid color. LoadValues takes it from the axis and OnGridColorChanged updates it. The
 /// style and weight previews are drawn with it, and Apply copies it to the axis.
 /// </summary>
 Color gridColor;

 public AxisPropertyPage(ResourceSet resSet) {
  resources = resSet;
  }

 /// <summary>
 /// If the clicked object is an Axis it is edited; for anything else the page falls back to the Y
 /// axis. The title uses the "YAxis" or "XAxis" resource string.
 /// </summary>
 public override void SetPageInfo(object obj, IUIObject objHit, PropertyFrame frame) {
  chart = (Chart)obj;
  Axis hitAxis = objHit as Axis;
  if (hitAxis != null)
   axis = hitAxis;
  else
   axis = chart.AxisY;
  Text = chart.ResourceString((axis.IsYAxis) ? "YAxis" : "XAxis");
  }

 public override bool CanApply() {
  return true;
  }

 /// <summary>
 /// Building only when no controls exist yet keeps later show/hide cycles from adding duplicate
 /// controls.
 /// </summary>
 protected override void OnVisibleChanged(EventArgs ev) {
  if (Visible && Controls.Count == 0)
   CreateControls();
  }

 protected override void OnHandleDestroyed(System.EventArgs e) {
  base.OnHandleDestroyed(e);
  if (selectionBrush != null)
   selectionBrush.Dispose();
  }

 /// <summary>
 /// The combos are filled before LoadValues selects items in them. Handlers are attached after
 /// LoadValues, so loading fires none of them; for that reason LoadValues calls
 /// UpdateInterlacedState itself.
 /// </summary>
 void CreateControls() {
  ResourceLocalizer resFrame = new ResourceLocalizer(resources, typeof(AxisPropertyPage));
  CommandBar commands = chart.Commands;
  SuspendLayout();
  labelTickmark = PropertyFrame.NewLabel(resFrame, "lbTickmark");
  labelGridColor = PropertyFrame.NewLabel(resFrame, "lbGridColor");
  labelGridStyle = PropertyFrame.NewLabel(resFrame, "lbGridStyle");
  labelGridWeight = PropertyFrame.NewLabel(resFrame, "lbGridWeight");
  comboTickmark = PropertyFrame.NewComboBox(resFrame, "cbTickmark");
  // The axis's current grid color is passed to the drop-down as an ARGB integer.
  comboGridColor = PropertyFrame.NewCommandDropDown(resFrame, "cbGridColor", commands, 22, axis.Grid.Color.ToArgb());
  comboGridStyle = PropertyFrame.NewComboBox(resFrame, "cbGridStyle");
  comboGridWeight = PropertyFrame.NewComboBox(resFrame, "cbGridWeight");
  checkGridlines = PropertyFrame.NewCheckBox(resFrame, "checkGridlines");
  checkInterlaced = PropertyFrame.NewCheckBox(resFrame, "checkInterlaced");
  labelInterlacedColor = PropertyFrame.NewLabel(resFrame, "lbInterlacedColor");
  comboInterlacedColor = PropertyFrame.NewCommandDropDown(resFrame, "cbInterlacedColor", commands, 22, axis.AlternateColor.ToArgb());
  groupGridlines = PropertyFrame.NewGroupBox(resFrame, "groupGridlines", checkGridlines, labelTickmark, comboTickmark, labelGridColor, comboGridColor, labelGridStyle, comboGridStyle, labelGridWeight, comboGridWeight, checkInterlaced, labelInterlacedColor, comboInterlacedColor);
  labelStep = PropertyFrame.NewLabel(resFrame, "lbStep");
  labelMin = PropertyFrame.NewLabel(resFrame, "lbMin");
  labelMax = PropertyFrame.NewLabel(resFrame, "lbMax");
  labelFormat = PropertyFrame.NewLabel(resFrame, "lbFormat");
  labelDecimals = PropertyFrame.NewLabel(resFrame, "lbDecimals");
  textStep = PropertyFrame.NewTextBox(resFrame, "textStep");
  textMin = PropertyFrame.NewTextBox(resFrame, "textMin");
  textMax = PropertyFrame.NewTextBox(resFrame, "textMax");
  upDownDecimals = PropertyFrame.NewNumericUpDown(resFrame, "udDecimals");
  comboFormat = PropertyFrame.NewComboBox(resFrame, "cbFormat");
  checkLog = PropertyFrame.NewCheckBox(resFrame, "checkLog");
  groupScale = PropertyFrame.NewGroupBox(resFrame, "groupScale", labelStep, textStep, labelMin, textMin, labelMax, textMax, labelDecimals, upDownDecimals, labelFormat, comboFormat, checkLog);
  checkTwoLevels = PropertyFrame.NewCheckBox(resFrame, "check2Levels");
  comboLabelAngle = PropertyFrame.NewComboBox(resFrame, "cbLabelAngle");
  labelLabelAngle = PropertyFrame.NewLabel(resFrame, "lbLabelAngle");
  groupLabels = PropertyFrame.NewGroupBox(resFrame, "groupLabels", checkTwoLevels, labelLabelAngle, comboLabelAngle);
  Controls.AddRange(new Control[] {groupGridlines, groupScale, groupLabels});
  GraphicsUtil.FillComboWithEnum(comboGridStyle, typeof(DashStyle));
  GraphicsUtil.FillComboWithRange(comboGridWeight, 1, 5);
  GraphicsUtil.FillComboWithEnum(comboTickmark, typeof(TickMark));
  // Numeric formats use items 0 to 4 and other formats use items 5 to 8. LoadValues therefore
  // subtracts 5 for non-numeric formats: format 6 becomes index 1. Apply reads the item itself
  // rather than the index, so no offset is needed there.
  if (axis.GetFormat(false).IsNumeric)
   GraphicsUtil.FillComboWithRange(comboFormat, 0, 4); // format
  else
   GraphicsUtil.FillComboWithRange(comboFormat, 5, 8); // format
  // Three angle items. LoadValues and Apply map index 0 to 0°, index 1 to 90° and index 2 to 45°.
  GraphicsUtil.FillComboWithFormat(comboLabelAngle, chart, "Label{0}", 3);
  LoadValues();
  comboGridStyle.DrawMode = comboGridWeight.DrawMode = comboFormat.DrawMode = comboLabelAngle.DrawMode = comboTickmark.DrawMode = DrawMode.OwnerDrawFixed;
  comboGridStyle.DrawItem += new DrawItemEventHandler(OnDrawGridStyle);
  comboGridWeight.DrawItem += new DrawItemEventHandler(OnDrawGridWeight);
  comboFormat.DrawItem += new DrawItemEventHandler(OnDrawFormat);
  comboLabelAngle.DrawItem += new DrawItemEventHandler(OnDrawLabelAngle);
  comboTickmark.DrawItem += new DrawItemEventHandler(OnDrawTickmark);
  comboGridColor.SelectedIdChanged += new System.EventHandler(OnGridColorChanged);
  checkInterlaced.CheckedChanged += new System.EventHandler(OnInterlacedChanged);

  // Alpha 64 on the system highlight color, so a selected item's preview stays visible under the
  // highlight.
  if (selectionBrush == null)
   selectionBrush = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));
  ResumeLayout(false);
  }

 /// <summary>
 /// Copies every control back to the axis. For the interlaced color, a negative SelectedId means a
 /// custom color taken from ParamId as ARGB; otherwise the id indexes the chart palette.
 /// </summary>
 public override void Apply() {
  ValueFormat fmatAxis;
  int iColor;
  Color color;

  // The grid color is assigned only when it differs, so an unchanged color does not go through the
  // setter.
  if (gridColor != axis.Grid.Color)
   axis.Grid.Color = gridColor;
  iColor = comboInterlacedColor.SelectedId;
  color = (iColor < 0) ? Color.FromArgb(comboInterlacedColor.ParamId) : chart.ColorManager.Colors[iColor];
  if (color != axis.AlternateColor)
   axis.AlternateColor = color;
  // These casts assume the combo item order matches the enum values; LoadValues makes the same
  // assumption in reverse.
  axis.TickMark = (TickMark)comboTickmark.SelectedIndex;
  axis.Grid.Style = (DashStyle)comboGridStyle.SelectedIndex;
  // Index 0 to 4 becomes a width of 1 to 5 pixels, the inverse of the "- 1" in LoadValues.
  axis.Grid.Width = (short)(comboGridWeight.SelectedIndex + 1);
  axis.Gridlines = checkGridlines.Checked;
  axis.Interlaced = checkInterlaced.Checked;
  axis.Staggered = checkTwoLevels.Checked;
  // Decimals and format are set before Step, Min and Max are parsed, so the typed text is parsed
  // with the newly chosen format.
  fmatAxis = axis.GetFormat(false);
  fmatAxis.Decimals = Convert.ToInt16(upDownDecimals.Value);
  fmatAxis.Format = (AxisFormat)comboFormat.Items[comboFormat.SelectedIndex];
  string str;
  // Lower-cased, so typing the localized "Auto" in any letter case, or leaving a field empty,
  // leaves that property untouched.
  string sAuto = chart.ResourceString("Auto").ToLower();
  // Each field has its own try, so text that fails to parse is ignored without stopping the fields
  // after it.
  try {
   str = textStep.Text;
   if ((str != string.Empty) && (str.ToLower() != sAuto))
    axis.Step = fmatAxis.ParseValue(str);
   }
  catch {
   }
  try {
   str = textMin.Text;
   if ((str != string.Empty) && (str.ToLower() != sAuto))
    axis.Min = fmatAxis.ParseValue(str);
   }
  catch {
   }
  try {
   str = textMax.Text;
   if ((str != string.Empty) && (str.ToLower() != sAuto))
    axis.Max = fmatAxis.ParseValue(str);
   }
  catch {
   }
  // An indeterminate box (a log base other than 0 or 10 when loaded) leaves LogBase2 as it was.
  // Checked sets base 10, unchecked sets 0.
  if (checkLog.CheckState != CheckState.Indeterminate)
   axis.LogBase2 = (checkLog.CheckState == CheckState.Checked) ? 10 : 0;

  int index = comboLabelAngle.SelectedIndex;
  // An index of 1 gives 90, 0 gives 0, and anything else (including 2) gives 45.
  axis.LabelAngle = (short)((index == 1) ? 90 : ((index == 0) ? 0 : 45));
  chart.SetPropChanged((SetPropFlag)512992);
  }

 /// <summary>
 /// Reverses Apply: each control is set from the axis. The controls' Enabled states then follow the
 /// chart's style flags.
 /// </summary>
 void LoadValues() {
  gridColor = axis.Grid.Color;
  comboTickmark.SelectedIndex = (int)axis.TickMark;
  comboGridStyle.SelectedIndex = (int)axis.Grid.Style;
  comboGridWeight.SelectedIndex = axis.Grid.Width - 1;
  checkGridlines.Checked = axis.Gridlines;
  checkInterlaced.Checked = axis.Interlaced;
  checkTwoLevels.Checked = axis.Staggered;

  ValueFormat fmatAxis;
  fmatAxis = axis.GetFormat(false);
  upDownDecimals.Value = fmatAxis.Decimals;
  comboFormat.SelectedIndex = (fmatAxis.IsNumeric) ? (int)fmatAxis.Format : (int)fmatAxis.Format - 5; // format
  // A Step2 of zero or less is shown as "Auto". Min and Max show "Auto" when autoscaling is on or
  // when the data limit still holds its double.MaxValue or double.MinValue sentinel.
  textStep.Text = FormatAxisValue(axis.Step2, axis.Step2 <= 0, fmatAxis);
  textMin.Text = FormatAxisValue(axis.DataMin, axis.DataMin == double.MaxValue || axis.AutoScale, fmatAxis);
  textMax.Text = FormatAxisValue(axis.DataMax, axis.DataMax == double.MinValue || axis.AutoScale, fmatAxis);
  // LogBase2 0 gives unchecked and 10 gives checked. Any other base, such as 2, gives
  // indeterminate. The box is made three-state only in that last case, so the user cannot pick
  // indeterminate again once it has been cleared.
  checkLog.CheckState = (axis.LogBase2 == 0) ? CheckState.Unchecked : (axis.LogBase2 == 10) ? CheckState.Checked : CheckState.Indeterminate;
  checkLog.ThreeState = (checkLog.CheckState == CheckState.Indeterminate);
  int angle = axis.LabelAngle;
  // Any angle other than 0 or 90, such as 30, selects the 45° item; Apply would then store 45.
  comboLabelAngle.SelectedIndex = (angle == 90) ? 1 : ((angle == 0) ? 0 : 2);
  bool bEnabled = chart.GetStyle(ChartStyle.CS_CAN_CHANGE_AXES);
  checkGridlines.Enabled = bEnabled;
  checkInterlaced.Enabled = bEnabled;
  textStep.Enabled = chart.GetStyle(ChartStyle.CS_CAN_CHANGE_AXES_LEGENDS);
  bEnabled = chart.GetStyle(ChartStyle.CS_CAN_CHANGE_AXES_AUTOSCALING);
  textMin.Enabled = bEnabled;
  textMax.Enabled = bEnabled;
  UpdateInterlacedState();
  }

 void UpdateInterlacedState() {
  comboInterlacedColor.Enabled = checkInterlaced.Checked;
  }

 /// <summary>
 /// Shown values are divided by the axis UnitDivisor: a value of 5000 with a divisor of 1000
 /// displays as 5.
 /// </summary>
 string FormatAxisValue(double d, bool bAuto, ValueFormat fmat) {
  return (!bAuto) ? fmat.FormatWithCulture(d / axis.UnitDivisor) : chart.ResourceString("Auto");
  }

 /// <summary>
 /// A disabled combo gets the control background, a selected item gets the translucent selection
 /// brush, and any other item gets the window background.
 /// </summary>
 void DrawItemBackground(object s, DrawItemEventArgs e) {
  e.Graphics.FillRectangle(((Control)s).Enabled ? ((((int)e.State & (int)DrawItemState.Selected) != 0) ? selectionBrush : SystemBrushes.Window) : SystemBrushes.Control, e.Bounds);
  }
 /// <summary>
 /// The item index is used directly as the DashStyle. A 2-pixel line in the working grid color is
 /// drawn across the vertical middle, inset 2 pixels at each end.
 /// </summary>
 void OnDrawGridStyle(object s, DrawItemEventArgs e) {
  DrawItemBackground(s, e);
  Pen penGrid = new Pen(gridColor, 2);
  penGrid.DashStyle = (DashStyle)e.Index;
  int iY = (e.Bounds.Y + e.Bounds.Bottom) / 2;
  e.Graphics.DrawLine(penGrid, e.Bounds.X + 2, iY, e.Bounds.Right - 2, iY);
  penGrid.Dispose();
  }

 void OnDrawGridWeight(object s, DrawItemEventArgs e) {
  DrawItemBackground(s, e);
  // Pen width is the index plus one, so item 2 previews a 3-pixel line, matching the width Apply
  // stores.
  Pen penGrid = new Pen(gridColor, e.Index + 1);
  int iY = (e.Bounds.Y + e.Bounds.Bottom) / 2;
  e.Graphics.DrawLine(penGrid, e.Bounds.X + 2, iY, e.Bounds.Right - 2, iY);
  penGrid.Dispose();
  }

 /// <summary>
 /// A negative id means a custom ARGB color from ParamId. Both preview combos are invalidated so
 /// they repaint in the new color.
 /// </summary>
 void OnGridColorChanged(object sender, System.EventArgs e) {
  int iColor = comboGridColor.SelectedId;
  gridColor = (iColor < 0) ? Color.FromArgb(comboGridColor.ParamId) : chart.ColorManager.Colors[iColor];
  comboGridWeight.Invalidate();
  comboGridStyle.Invalidate();
  }

 void OnDrawFormat(object s, DrawItemEventArgs e) {
  DrawItemBackground(s, e);
  StringFormat strFormat = new StringFormat();
  strFormat.LineAlignment = StringAlignment.Center;
  // The item's enum name is used as a resource key, so the list shows localized format names.
  e.Graphics.DrawString(chart.ResourceString(((AxisFormat)comboFormat.Items[e.Index]).ToString()), e.Font, SystemBrushes.WindowText, e.Bounds, strFormat);
  }

 void OnDrawLabelAngle(object s, DrawItemEventArgs e) {
  DrawItemBackground(s, e);
  StringFormat strFormat = new StringFormat();
  strFormat.LineAlignment = StringAlignment.Center;
  e.Graphics.DrawString(comboLabelAngle.Items[e.Index].ToString(), e.Font, SystemBrushes.WindowText, e.Bounds, strFormat);
  }

 void OnDrawTickmark(object s, DrawItemEventArgs e) {
  DrawItemBackground(s, e);
  StringFormat strFormat = new StringFormat();
  strFormat.LineAlignment = StringAlignment.Center;
  // The tick mark item text is also looked up as a resource key before drawing.
  e.Graphics.DrawString(chart.ResourceString(comboTickmark.Items[e.Index].ToString()), e.Font, SystemBrushes.WindowText, e.Bounds, strFormat);
  }

 void OnInterlacedChanged(object sender, System.EventArgs e) {
	UpdateInterlacedState();
  }
 } // class AxisPropertyPage

 /// <summary>
 /// Edits chart-wide settings. The 3D rotation can be set with the spin boxes or by dragging a ball
 /// inside the rotate picture.
 /// </summary>
 sealed class GeneralPropertyPage : PropertyPage {
 ResourceSet resources;
 Chart chart;
 GroupBox groupColors, groupEffects;
 Label labelGrid;
 ComboBox comboGrid;
 Label labelAxes;
 CommandComboBox comboAxes;
 Label labelStacked;
 CommandComboBox comboStacked;
 CheckBox check3D;
 CheckBox checkCluster, checkRotated;
 Label labelInsideColor, labelBackColor, labelPalette;
 ComboBox comboPalette;
 ColorPalette colorPalette;
 CommandDropDown comboBackColor, comboInsideColor;
 PictureBox pictureRotate;
 GroupBox group3D;
 Label labelXAngle;
 NumericUpDown upDownXAngle;
 Label labelYAngle;
 NumericUpDown upDownYAngle;
 CheckBox checkSmooth;

 /// <summary>
 /// The ball moves inside a circle of this radius in pixels, centered in the rotate picture.
 /// </summary>
 int radius;
 /// <summary>
 /// Working rotation angles in degrees. LoadValues, the spin boxes and dragging update them; Apply
 /// copies them to the chart.
 /// </summary>
 int angleX;
 int angleY;
 /// <summary>
 /// Two ball images side by side, each ballSize pixels square (ballSize is the bitmap height). The
 /// paint handler picks the left one when angleY is between -90 and 90, the right one otherwise.
 /// </summary>
 Bitmap ballsBitmap;
 /// <summary>
 /// Picture-box coordinates of the ball center, recomputed from the angles by UpdateBallPosition.
 /// </summary>
 Point ballCenter;
 int ballSize;
 /// <summary>
 /// True from a mouse press on the ball until the button is released; only then do mouse moves
 /// change the angles.
 /// </summary>
 bool dragging;

 public GeneralPropertyPage(ResourceSet resSet) {
  resources = resSet;
  radius = 55;
  ballCenter = new Point();
  dragging = false;
  }

 public override void SetPageInfo(object obj, IUIObject objHit, PropertyFrame frame) {
  chart = (Chart)obj;
  Text = chart.ResourceString("General");
  }

 public override bool CanApply() {
  return true;
  }

 protected override void OnVisibleChanged(EventArgs ev) {
  if (Visible && Controls.Count == 0)
   CreateControls();
  }

 /// <summary>
 /// The spin boxes limit X to -90..90 and Y to -180..180 in steps of 5. Magenta pixels in both
 /// images are made transparent. LoadValues runs before the handlers are attached.
 /// </summary>
 void CreateControls() {
  SuspendLayout();
  ResourceLocalizer resFrame = new ResourceLocalizer(resources, typeof(GeneralPropertyPage));
  CommandBar commands = chart.Commands;
  labelGrid = PropertyFrame.NewLabel(resFrame, "lbGrid");
  comboGrid = PropertyFrame.NewComboBox(resFrame, "cbGrid");
  comboAxes = PropertyFrame.NewCommandComboBox(resFrame, "cbAxes", commands, -1, 67, -1);
  labelAxes = PropertyFrame.NewLabel(resFrame, "lbAxes");
  comboStacked = PropertyFrame.NewCommandComboBox(resFrame, "cbStacked", commands, -1, 64, -1);
  labelStacked = PropertyFrame.NewLabel(resFrame, "lbStacked");
  checkCluster = PropertyFrame.NewCheckBox(resFrame, "checkCluster");
  check3D = PropertyFrame.NewCheckBox(resFrame, "check3D");
  checkRotated = PropertyFrame.NewCheckBox(resFrame, "checkRotated");
  labelInsideColor = PropertyFrame.NewLabel(resFrame, "lbInsideColor");
  comboBackColor = PropertyFrame.NewCommandDropDown(resFrame, "cbBackColor", commands, 22, chart.BackColor.ToArgb());
  labelBackColor = PropertyFrame.NewLabel(resFrame, "lbBackColor");
  comboInsideColor = PropertyFrame.NewCommandDropDown(resFrame, "cbInsideColor", commands, 22, chart.InsideColor.ToArgb());
  labelPalette = PropertyFrame.NewLabel(resFrame, "lbPalette");
  comboPalette = PropertyFrame.NewComboBox(resFrame, "cbPalette");
  labelXAngle = PropertyFrame.NewLabel(resFrame, "lbXAngle");
  upDownXAngle = PropertyFrame.NewNumericUpDown(resFrame, "udXAngle");
  labelYAngle = PropertyFrame.NewLabel(resFrame, "lbYAngle");
  upDownYAngle = PropertyFrame.NewNumericUpDown(resFrame, "udYAngle");
  pictureRotate = PropertyFrame.NewPictureBox(resFrame, "pictureRotate");
  checkSmooth = PropertyFrame.NewCheckBox(resFrame, "checkSmooth");

  upDownXAngle.Increment = 5;
  upDownXAngle.Maximum = 90;
  upDownXAngle.Minimum = -90;
  upDownYAngle.Increment = 5;
  upDownYAngle.Maximum = 180;
  upDownYAngle.Minimum = -180;
  pictureRotate.Image = (Image)GraphicsUtil.GetResource("Rotate.png", true);
  ((Bitmap)pictureRotate.Image).MakeTransparent(Color.Magenta);
  ballsBitmap = (Bitmap) GraphicsUtil.GetResource("RotateBalls.png", true);
  ballsBitmap.MakeTransparent(Color.Magenta);
  ballSize = ballsBitmap.Height;
  groupEffects = PropertyFrame.NewGroupBox(resFrame, "groupEffects", comboAxes, labelAxes, comboStacked, labelStacked, checkSmooth);
  groupColors = PropertyFrame.NewGroupBox(resFrame, "groupColors", labelBackColor, comboBackColor, labelInsideColor, comboInsideColor, labelPalette, comboPalette);
  group3D = PropertyFrame.NewGroupBox(resFrame, "group3D", checkCluster, check3D, checkRotated, labelXAngle, upDownXAngle, labelYAngle, upDownYAngle, pictureRotate);
  Controls.AddRange(new Control[] {groupColors, groupEffects, group3D});
  Size = new System.Drawing.Size(376, 222);
  TabIndex = 0;

  LoadValues();
  comboPalette.DrawMode = DrawMode.OwnerDrawFixed;
  comboPalette.DrawItem += new DrawItemEventHandler(OnDrawPalette);
  upDownXAngle.ValueChanged += new System.EventHandler(OnXAngleChanged);
  upDownYAngle.ValueChanged += new System.EventHandler(OnYAngleChanged);

  pictureRotate.MouseDown += new MouseEventHandler(OnRotateMouseDown);
  pictureRotate.MouseUp += new System.Windows.Forms.MouseEventHandler(OnRotateMouseUp);
  pictureRotate.MouseMove += new System.Windows.Forms.MouseEventHandler(OnRotateMouseMove);
  pictureRotate.Paint += new System.Windows.Forms.PaintEventHandler(OnRotatePaint);

  check3D.CheckedChanged += new EventHandler(On3DChanged);
  checkRotated.CheckedChanged += new EventHandler(On3DChanged);

  ResumeLayout(false);
  }

 /// <summary>
 /// Three-state smoothing: checked sets figures, lines and text, unchecked sets none, and
 /// indeterminate keeps the current flags. A palette index or color id of -1 leaves that setting
 /// unchanged.
 /// </summary>
 public override void Apply() {
  colorPalette = chart.ColorManager;
  int index;

  bool bTmp = check3D.Checked;
  chart.Chart3D = bTmp;
  chart.Cluster = checkCluster.Checked;
  chart.View3D = checkRotated.Checked;
  chart.Stacked = (Stacked)comboStacked.SelectedIndex;
  chart.AxesStyle = (AxesStyle)comboAxes.SelectedIndex;
  chart.AngleX = angleX;
  chart.AngleY = angleY;
  if(checkSmooth.CheckState != CheckState.Indeterminate)
   chart.SmoothFlags = (checkSmooth.CheckState == CheckState.Checked) ? SmoothFlags.Figures | SmoothFlags.Lines | SmoothFlags.Text : SmoothFlags.None;

  index = comboPalette.SelectedIndex;
  if (index != -1)
   chart.Palette = GraphicsUtil.SkinNames[comboPalette.SelectedIndex];
  index = comboBackColor.SelectedId;
  if (index != -1)
   chart.BackColor = chart.ColorManager.Colors[index];
  index = comboInsideColor.SelectedId;
  if (index != -1)
   chart.InsideColor = chart.ColorManager.Colors[index];
  chart.SetPropChanged((SetPropFlag)508896);
  }

 /// <summary>
 /// Angles above 180 become negative before they are shown: 350 becomes -10. The smoothing box
 /// becomes three-state only when the flags are a partial mix.
 /// </summary>
 void LoadValues() {
  check3D.Checked = chart.Chart3D;
  checkCluster.Checked = chart.Cluster;
  checkRotated.Checked = chart.View3D;
  comboStacked.SelectedIndex = (int)chart.Stacked;
  comboAxes.SelectedIndex = (int)chart.AxesStyle;
  angleX = chart.AngleX;
  angleY = chart.AngleY;
  checkSmooth.CheckState = ((int)chart.SmoothFlags == (int)SmoothFlags.None) ? CheckState.Unchecked : (chart.SmoothFlags == (SmoothFlags.Figures | SmoothFlags.Lines | SmoothFlags.Text)) ? CheckState.Checked : CheckState.Indeterminate;
  checkSmooth.ThreeState = (checkSmooth.CheckState == CheckState.Indeterminate);
  if (angleX > 180)
   angleX -= 360;
  if (angleY > 180)
   angleY -= 360;
  upDownXAngle.Value = angleX;
  upDownYAngle.Value = angleY;
  UpdateBallPosition();

  int idTmp, i;
  string sName;
  ComboBox.ObjectCollection items = comboPalette.Items;
  string[] palettes = GraphicsUtil.SkinNames;
  string palette = chart.Palette;
  if (palettes == null)
   comboPalette.Enabled = false;
  else {
   // Each skin is listed by the text after its last dot, so "a.b.c" shows as "c". The entry whose
   // full name equals the chart's palette is selected; if none matches, nothing is selected and
   // Apply leaves the palette alone.
   foreach (string sPalette in palettes) {
    i = sPalette.LastIndexOf('.');
    if (i == -1)
     sName = sPalette;
    else
     sName = sPalette.Substring(i + 1);
    idTmp = items.Add(sName);
    if (sPalette == palette)
     comboPalette.SelectedIndex = idTmp;
    }
   }
  UpdateEnabledState();
  }

 /// <summary>
 /// The rotated box is enabled only when 3D is checked and the style allows view changes. The
 /// picture and angle spin boxes also require the rotated box to be checked.
 /// </summary>
 void UpdateEnabledState() {
  bool bEnabled, bTmp;
  bool b3D = check3D.Checked;
  check3D.Enabled = chart.GetStyle(ChartStyle.CS_CAN_CHANGE_3D);
  bEnabled = chart.GetStyle(ChartStyle.CS_CAN_CHANGE_VIEW3D);
  checkRotated.Enabled = (b3D) ? bEnabled : false;
  bTmp = (b3D && bEnabled) ? checkRotated.Checked : false;
  pictureRotate.Enabled = bTmp;
  upDownXAngle.Enabled = bTmp;
  upDownYAngle.Enabled = bTmp;
  }

 void OnDrawPalette(object sender, DrawItemEventArgs e) {
  GraphicsUtil.DrawSkinPreview(e.Graphics, e.Bounds, e.Index, ((int)e.State & (int)DrawItemState.Selected) != 0);
  }

 /// <summary>
 /// Runs on user edits and also when dragging sets the spin value, so the ball is repositioned and
 /// repainted in both cases.
 /// </summary>
 void OnXAngleChanged(object sender, System.EventArgs e) {
  angleX = Convert.ToInt16(upDownXAngle.Value);
  UpdateBallPosition();
  pictureRotate.Invalidate();
  }

 void OnYAngleChanged(object sender, System.EventArgs e) {
  angleY = Convert.ToInt16(upDownYAngle.Value);
  UpdateBallPosition();
  pictureRotate.Invalidate();
  }

 void On3DChanged(object sender, System.EventArgs e) {
  UpdateEnabledState();
  }

 /// <summary>
 /// A drag starts only when the press lands inside the ball's square. Mouse capture keeps moves
 /// arriving when the cursor leaves the picture; an error setting it is ignored.
 /// </summary>
 void OnRotateMouseDown(object sender, MouseEventArgs e) {
  Rectangle rect = new Rectangle(ballCenter.X - ballSize / 2, ballCenter.Y - ballSize / 2, ballSize, ballSize);
  if(!rect.Contains(e.X, e.Y))
   return;
  dragging = true;
  try {
   pictureRotate.Capture = true;
   }
  catch {
   }
  }

 void OnRotateMouseUp(object sender, MouseEventArgs e) {
  dragging = false;
  try {
   pictureRotate.Capture = false;
   }
  catch {
   }
  }

 /// <summary>
 /// Maps the cursor to a point on a hemisphere of radius `radius` facing the viewer, using
 /// picture-centered coordinates with y pointing up. angleX is the tilt in the y-z plane and angleY
 /// is 90 minus the elevation in the x-z plane. Worked example: x=30, y=0 gives z≈46.1, so angleX
 /// is 0. Then asin(46.1/55)≈57°, so angleY is 33.
 /// </summary>
 void OnRotateMouseMove(object sender, MouseEventArgs e) {
  if (dragging) {
   int w = (sender as Control).Width / 2;
   int h = (sender as Control).Height / 2;

   double x = (double) e.X - w;
   double y = (double) -(e.Y - h);
   double x2 = x * x;
   double y2 = y * y;
   double r2 = radius * radius;
   // Points beyond the circle would make the square root below negative, so those moves are
   // ignored.
   if (x2 + y2 > r2)
    return; // ball outside previous movement

   double z = Math.Sqrt(r2 - x2 - y2);

   double z2 = z * z;
   double R = Math.Sqrt(z2 + y2);
   double r = Math.Sqrt(z2 + x2);
   double rl = Math.Acos(z / R);
   double rm = Math.Asin(z / r);
   angleX = (int) Math.Round(GraphicsUtil.RadiansToDegrees(rl));
   angleY = 90 - (int) Math.Round(GraphicsUtil.RadiansToDegrees(rm));
   // 0x010000 is the Shift modifier. Holding Shift mirrors angleY to the back side, so 33 becomes
   // 147, and the second ball image is painted.
   if (((int)Control.ModifierKeys & 0x010000) != 0) { // SHIFT key
    angleY = 180 - angleY;
    }

   // Below the center the X angle is negative, and left of the center the Y angle is negative.
   if (y < 0)
    angleX = -angleX;
   if (x < 0)
    angleY = -angleY;

   if (angleX > 180)
    angleX -= 360;
   if (angleY > 180)
    angleY -= 360;

   // Setting the spin values raises their ValueChanged handlers, which reposition and repaint the
   // ball.
   upDownXAngle.Value = angleX;
   upDownYAngle.Value = angleY;
   }
  }

 /// <summary>
 /// Nothing is drawn while the picture is disabled. The source rectangle picks the front or back
 /// ball image.
 /// </summary>
 void OnRotatePaint(object sender, PaintEventArgs e) {
  if (!(sender as Control).Enabled)
   return;

  Rectangle rect;
  if(angleY < -90 || angleY > 90)
   rect = new Rectangle(ballSize, 0, ballSize, ballSize);
  else
   rect = new Rectangle(0, 0, ballSize, ballSize);

  e.Graphics.DrawImage(ballsBitmap, ballCenter.X - ballSize / 2, ballCenter.Y - ballSize / 2, rect, GraphicsUnit.Pixel);
  }

 /// <summary>
 /// Inverse of the drag mapping: computes the ball's horizontal offset z and vertical offset y on
 /// the circle from the angles. The offsets are truncated to whole pixels, with signs taken from
 /// the angles. Example: angleX=0 and angleY=33 give z2≈897, so z=29 and y=0, placing the ball 29
 /// pixels right of center.
 /// </summary>
 void UpdateBallPosition() {
  double s1 = Math.Sin(GraphicsUtil.DegreesToRadians(angleX)), c1 = Math.Cos(GraphicsUtil.DegreesToRadians(angleX)), c2 = Math.Cos(GraphicsUtil.DegreesToRadians(90 - angleY));
  double r2 = radius * radius;
  double z2 = Math.Abs(r2 * c2 * c2 * c1 * c1 / (1 - s1 * s1 * c2 * c2));
  double y2 = Math.Abs((r2 - z2) * s1 * s1);
  int z = (int)Math.Sqrt(z2);
  int y = (int)Math.Sqrt(y2);
  if (angleY < 0)
   z = -z;
  if (angleX < 0)
   y = -y;

  int w = (this.pictureRotate.Width) / 2;
  int h = (this.pictureRotate.Height) / 2;
  ballCenter.X = w + z;
  // Screen y grows downward, so the vertical offset is subtracted.
  ballCenter.Y = h - y;
  }
 } // class GeneralPropertyPage
} // namespace SysaVo.ChartFX.UI
