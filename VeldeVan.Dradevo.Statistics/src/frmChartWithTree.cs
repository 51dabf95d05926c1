/*
 * A form that shows a chart docked on the left and a tree filling the right, with a draggable
 * splitter between them, and keeps the chart at a fixed share of the form's width when the form is
 * resized. The tree starts with a "Current Data" root, whose children derived forms replace
 * through the protected Stats methods. A "Memorized Data" root is added to the tree only when
 * those children are copied into it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SysaVo.ChartFX;

namespace VeldeVan.Dradevo.Statistics
{
	public class frmChartWithTree : System.Windows.Forms.Form
	{
		protected SysaVo.ChartFX.Chart chart1;
		private System.Windows.Forms.Splitter splitter1;
		protected System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.TreeNode CurrentNode;
		private System.Windows.Forms.TreeNode MemorizedNode;
		private System.ComponentModel.Container components = null;
		private bool bMemorizedNodeOnTree = false;
		/// <summary>
		/// Chart width as a fraction of the form width; it starts at 0.7 and is updated whenever
		/// the splitter is dragged.
		/// </summary>
		private float m_fChartWidthRatio;

		public frmChartWithTree()
		{
			InitializeComponent();

			CurrentNode = new TreeNode();
			CurrentNode.Text = "Current Data"; 
			CurrentNode.Tag = "Current Data";
			this.treeView1.Nodes.Add(CurrentNode);
			this.treeView1.ExpandAll();

			MemorizedNode = new TreeNode();
			MemorizedNode.Text = "Memorized Data";
			MemorizedNode.Tag = "Memorized Data";

			m_fChartWidthRatio = .7F;
			SetChartWidth(m_fChartWidthRatio);
		}

		private void SetChartWidth(float In_fChartWidthRatio)
		{
			// For example, a ratio of 0.7 on a 1000-pixel-wide form gives a split position of 700;
			// fractions are truncated.
			float fNewSplitPos = In_fChartWidthRatio * this.Width;
			this.splitter1.SplitPosition = (int)fNewSplitPos;
			m_fChartWidthRatio = In_fChartWidthRatio;

			// Lets pending messages run so the applied position can be checked; if the splitter
			// did not take it, the chart width is set directly and the position is applied again.
			Application.DoEvents();
			if (this.splitter1.SplitPosition != (int)fNewSplitPos) 
			{
				this.chart1.Width = (int)fNewSplitPos;
				this.splitter1.SplitPosition = (int)fNewSplitPos;
			}
		}

		private void frmChartWithTree_Resize(object sender, System.EventArgs e)
		{
			if (m_fChartWidthRatio > 1) m_fChartWidthRatio = .7F;
			SetChartWidth(m_fChartWidthRatio);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chart1 = new SysaVo.ChartFX.Chart();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// chart1
			// 
			this.chart1.AllowEdit = false;
			this.chart1.ContextMenus = false;
			this.chart1.Dock = System.Windows.Forms.DockStyle.Left;
			this.chart1.Name = "chart1";
			this.chart1.Size = new System.Drawing.Size(585, 484);
			this.chart1.TabIndex = 0;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.splitter1.Location = new System.Drawing.Point(585, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(7, 484);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved_1);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(592, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(226, 484);
			this.treeView1.TabIndex = 2;
			// 
			// frmChartWithTree
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(818, 484);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.treeView1,
																		  this.splitter1,
																		  this.chart1});
			this.Name = "frmChartWithTree";
			this.Text = "frmChartWithTree";
			this.Resize += new System.EventHandler(this.frmChartWithTree_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		protected void StatsUpdateTree(string[] NodeLimbs)
		{
			try 
			{
				this.treeView1.BeginUpdate();
				this.CurrentNode.Nodes.Clear();
				// Each string becomes one child node; a null array ends in the catch and is only
				// written to the console.
				int nCount = NodeLimbs.GetLength(0);
				for (int i=0; i<nCount; i++)
					CurrentNode.Nodes.Add(NodeLimbs[i]);
				this.treeView1.EndUpdate();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}

		protected void StatsClearCurrentTree()
		{
			try 
			{
				this.treeView1.BeginUpdate();
				this.CurrentNode.Nodes.Clear();
				this.treeView1.EndUpdate();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}
		}

		protected void StatsMemorizeCurrentTree()
		{
			// The flag keeps the memorized root from being added twice; each later call only
			// replaces its children with copies of the current children's text.
			if (!bMemorizedNodeOnTree) 
				this.treeView1.Nodes.Add(MemorizedNode);
			bMemorizedNodeOnTree = true;
			MemorizedNode.Nodes.Clear();
			int numNodes = CurrentNode.Nodes.Count;
			for (int i=0; i<numNodes; i++)
				MemorizedNode.Nodes.Add(CurrentNode.Nodes[i].Text);
			this.treeView1.ExpandAll();
			this.treeView1.Update();
		}

		protected void StatsClearMemorizedTree()
		{
			// After removal, the next memorize call adds the root to the tree again.
			bMemorizedNodeOnTree = false;
			if (MemorizedNode != null)
			{
				this.treeView1.Nodes.Remove(MemorizedNode);
				MemorizedNode.Nodes.Clear();
			}

		}

		
		private void splitter1_SplitterMoved_1(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Recomputes the ratio from the dragged chart width, so 500 of 1000 pixels gives 0.5,
			// which later resizes keep.
			m_fChartWidthRatio = this.chart1.Width;
			m_fChartWidthRatio = m_fChartWidthRatio/this.Width;

		}

	}
}
