using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX.UI
{
	/// <summary>
	/// The chart's property dialog: the pages an object hands out (ISpecifyPages), each set up
	/// for the chart and the element that was clicked, with OK, Cancel and Apply. Its helpers
	/// make the controls of the pages, each named by its resource key and set up from the
	/// page's resources.
	/// </summary>
	public class PropertyFrame : Form
	{
		#region Fields
		private TabControl tabPages;
		private Button btnOK;
		private Button btnCancel;
		private Button btnApply;
		private PropertyPage[] m_pages;
		#endregion

		#region Construction
		internal PropertyFrame(ResourceSet resources)
		{
			InitializeComponent();
			ResourceLocalizer resFrame = new ResourceLocalizer(resources, typeof(PropertyFrame));
			resFrame.ApplyResources(this, "$this");
			resFrame.ApplyResources(btnOK, "btnOK");
			resFrame.ApplyResources(btnCancel, "btnCancel");
			resFrame.ApplyResources(btnApply, "btnApply");
		}

		private void InitializeComponent()
		{
			this.tabPages = new TabControl();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnApply = new Button();
			this.SuspendLayout();
			//
			// tabPages
			//
			this.tabPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabPages.Location = new Point(8, 8);
			this.tabPages.Name = "tabPages";
			this.tabPages.Size = new Size(392, 256);
			this.tabPages.TabIndex = 0;
			//
			// btnOK
			//
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new Point(160, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Click += new EventHandler(this.OnOK);
			//
			// btnCancel
			//
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(243, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 2;
			//
			// btnApply
			//
			this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnApply.Location = new Point(326, 272);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new Size(75, 23);
			this.btnApply.TabIndex = 3;
			this.btnApply.Click += new EventHandler(this.OnApply);
			//
			// PropertyFrame
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(408, 303);
			this.Controls.AddRange(new Control[] { this.tabPages, this.btnOK, this.btnCancel, this.btnApply });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PropertyFrame";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		#region Showing
		/// <summary>
		/// Opens the pages that owner hands out for the chart, set up for the element objHit,
		/// on the page nPage; OK and Apply write every page back to the chart.
		/// </summary>
		public static void ShowObject(Control owner, Chart chart, object objHit, ResourceSet resources, int nPage)
		{
			ISpecifyPages specify = owner as ISpecifyPages;
			if (specify == null)
				return;
			using (PropertyFrame frame = new PropertyFrame(resources))
			{
				PropertyFrameInfo info = new PropertyFrameInfo();
				frame.m_pages = specify.GetPages(frame, ref info);
				foreach (PropertyPage page in frame.m_pages)
				{
					page.SetPageInfo(chart, objHit as IUIObject, frame);
					frame.tabPages.TabPages.Add(page);
				}
				if (nPage >= 0 && nPage < frame.tabPages.TabCount)
					frame.tabPages.SelectedIndex = nPage;
				frame.ShowDialog(owner.FindForm());
			}
		}

		/// <summary>
		/// Writes the pages that can be applied back; a page not shown yet has nothing to write.
		/// </summary>
		private bool ApplyPages()
		{
			foreach (PropertyPage page in m_pages)
			{
				if (!page.CanApply())
					return false;
			}
			foreach (PropertyPage page in m_pages)
			{
				if (page.Controls.Count != 0)
					page.Apply();
			}
			return true;
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (ApplyPages())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void OnApply(object sender, EventArgs e)
		{
			ApplyPages();
		}
		#endregion

		#region Page controls
		private static T Named<T>(T control, ResourceLocalizer res, string name) where T : Control
		{
			control.Name = name;
			res.ApplyResources(control, name);
			return control;
		}

		/// <summary>A label.</summary>
		internal static Label NewLabel(ResourceLocalizer res, string name)
		{
			return Named(new Label(), res, name);
		}

		/// <summary>A group box around controls.</summary>
		internal static GroupBox NewGroupBox(ResourceLocalizer res, string name, params Control[] controls)
		{
			GroupBox group = Named(new GroupBox(), res, name);
			group.Controls.AddRange(controls);
			return group;
		}

		/// <summary>A list to pick from.</summary>
		internal static ComboBox NewComboBox(ResourceLocalizer res, string name)
		{
			ComboBox combo = Named(new ComboBox(), res, name);
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			return combo;
		}

		/// <summary>
		/// A list of commands: count commands from nStart (-1: the run of choices there),
		/// limited to the sub-commands of the command at nSearch when that is not -1.
		/// </summary>
		internal static CommandComboBox NewCommandComboBox(ResourceLocalizer res, string name, CommandBar commands, int nSearch, int nStart, int count)
		{
			CommandComboBox combo = Named(new CommandComboBox(commands), res, name);
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.PopulateItems(nSearch, nStart, count);
			return combo;
		}

		/// <summary>
		/// A drop-down of the list of the command at nCmd, showing nParam (a colour) until an
		/// entry is chosen.
		/// </summary>
		internal static CommandDropDown NewCommandDropDown(ResourceLocalizer res, string name, CommandBar commands, int nCmd, int nParam)
		{
			return Named(new CommandDropDown(commands, nCmd, nParam), res, name);
		}

		/// <summary>A check box.</summary>
		internal static CheckBox NewCheckBox(ResourceLocalizer res, string name)
		{
			return Named(new CheckBox(), res, name);
		}

		/// <summary>A radio button.</summary>
		internal static RadioButton NewRadioButton(ResourceLocalizer res, string name)
		{
			return Named(new RadioButton(), res, name);
		}

		/// <summary>A text box.</summary>
		internal static TextBox NewTextBox(ResourceLocalizer res, string name)
		{
			return Named(new TextBox(), res, name);
		}

		/// <summary>A number box.</summary>
		internal static NumericUpDown NewNumericUpDown(ResourceLocalizer res, string name)
		{
			return Named(new NumericUpDown(), res, name);
		}

		/// <summary>A picture.</summary>
		internal static PictureBox NewPictureBox(ResourceLocalizer res, string name)
		{
			return Named(new PictureBox(), res, name);
		}
		#endregion
	}
}
