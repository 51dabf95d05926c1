using System;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// 011 XPMenus on a form: bars of a BarManager shown as menus, clicks, MDI children.
	/// </summary>
	public class SyncMenuTests
	{
		/// <summary>
		/// A form set up as a designer would: a manager, one Bar of parent items and items.
		/// </summary>
		class MenuForm : Form
		{
			public BarManager Manager;
			public Bar MenuBar;
			public ParentBarItem File = new ParentBarItem();
			public BarItem Open = new BarItem(), Exit = new BarItem();

			public MenuForm(BarManager manager, string barName, BarStyle style, bool mdiContainer = false)
			{
				Manager = manager;
				MenuBar = new Bar(manager, barName);
				// All setup runs between BeginInit and EndInit, in designer order: the bar is
				// added first, then the form and the items.
				manager.BeginInit();
				manager.Bars.Add(MenuBar);
				manager.Form = this;
				manager.Items.AddRange(new BarItem[] { File, Open, Exit });
				MenuBar.BarStyle = style;
				MenuBar.Items.Add(File);
				File.ID = File.Text = "&File";
				File.Items.AddRange(new BarItem[] { Open, Exit });
				// This puts a separator before Exit, which is why the drop-down reads "&Open",
				// "-", "E&xit".
				File.BeginGroupAt(Exit);
				Open.ID = Open.Text = "&Open";
				Exit.ID = Exit.Text = "E&xit";
				IsMdiContainer = mdiContainer;
				manager.EndInit();
			}
		}

		/// <summary>
		/// As 004's frmDOEMain: an MDI child type with its own bar "MainMenu", not a main menu.
		/// </summary>
		class ChildForm : MenuForm
		{
			/// <summary>
			/// The bar keeps the name "MainMenu" but is not flagged IsMainMenu, so it stays an
			/// ordinary bar of the child.
			/// </summary>
			public ChildForm() : base(new ChildFrameBarManager(), "MainMenu", BarStyle.DockLeft | BarStyle.DockTop | BarStyle.AllowQuickCustomize)
			{
			}
		}

		static string[] Texts(ToolStripItemCollection items)
		{
			// Separators become "-" so that the expected arrays can show group breaks.
			return items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text).ToArray();
		}

		/// <summary>
		/// Closes form; an exception in its close handlers reaches Application.ThreadException.
		/// </summary>
		static void AssertClosesCleanly(Form form)
		{
			Exception error = null;
			// The handler catches an exception thrown while the form closes, so the test can fail
			// on it instead of crashing.
			System.Threading.ThreadExceptionEventHandler handler = delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { error = e.Exception; };
			Application.ThreadException += handler;
			form.Close();
			// The close is processed in the message loop, so the handler must still be attached
			// while it is pumped.
			Application.DoEvents();
			Application.ThreadException -= handler;
			Assert.Null(error);
			// A form shown modelessly is disposed when it closes.
			Assert.True(form.IsDisposed);
		}

		static ToolStripMenuItem FileMenu(CommandBar bar)
		{
			// File is the only item of the bar, so it is always at index 0.
			return (ToolStripMenuItem)bar.Items[0];
		}

		[Fact]
		public void MainMenuShowsTheBarAndFollowsItsItems()
		{
			using (MenuForm form = new MenuForm(new MainFrameBarManager(), "MainMenu", BarStyle.IsMainMenu))
			{
				form.Show();
				// The bar control is looked up only after the shown form has processed its
				// messages.
				Application.DoEvents();
				CommandBar bar = form.Manager.GetBarControl(form.MenuBar);
				Assert.Same(form, bar.Parent);
				Assert.Equal(new[] { "&File" }, Texts(bar.Items));
				Assert.Equal(new[] { "&Open", "-", "E&xit" }, Texts(FileMenu(bar).DropDownItems));

				// Changes made after the menu is shown must reach the drop-down.
				form.Open.Text = "&Open...";
				form.Open.Enabled = false;
				form.Exit.Visible = false;
				form.File.Items.Add(new BarItem("&Close"));
				ToolStripItemCollection items = FileMenu(bar).DropDownItems;
				Assert.Equal(new[] { "&Open...", "-", "E&xit", "&Close" }, Texts(items));
				Assert.False(items[0].Enabled);
				// A hidden item keeps its place. Exit stays at index 2 with Available false, and
				// the added item goes last.
				Assert.False(items[2].Available);
			}
		}

		[Fact]
		public void ClickingAMenuItemRaisesItsClickAndTheManagersItemClicked()
		{
			using (MenuForm form = new MenuForm(new MainFrameBarManager(), "MainMenu", BarStyle.IsMainMenu))
			{
				form.Show();
				Application.DoEvents();
				string clicked = "";
				form.Open.Click += delegate(object sender, EventArgs e) { clicked += ((BarItem)sender).Text; };
				form.Manager.ItemClicked += delegate(object sender, BarItemClickedEventArgs e) { clicked += "/" + e.ClickedBarItem.Text; };
				FileMenu(form.Manager.GetBarControl(form.MenuBar)).DropDownItems[0].PerformClick();
				// The item's Click fires before the manager's ItemClicked. The order is part of
				// the expected string.
				Assert.Equal("&Open/&Open", clicked);
			}
		}

		[Fact]
		public void AFormWithoutMainFrameShowsItsOwnBarsAndCloses()
		{
			// There is no using block here, because AssertClosesCleanly closes and disposes the
			// form.
			MenuForm form = new MenuForm(new ChildFrameBarManager(), "MainMenu", BarStyle.DockTop);
			form.Show();
			Application.DoEvents();
			CommandBar bar = form.Manager.GetBarControl(form.MenuBar);
			Assert.Same(form, bar.Parent);
			Assert.True(bar.Visible);
			AssertClosesCleanly(form);
		}

		[Fact]
		public void MdiChildBarsShowInTheParentWhileActiveAndGoWhenItCloses()
		{
			using (MenuForm parent = new MenuForm(new MainFrameBarManager(), "MainMenuBar", BarStyle.IsMainMenu, true))
			{
				parent.Show();
				Application.DoEvents();
				ChildForm child = new ChildForm();
				child.MdiParent = parent;
				child.Show();
				Application.DoEvents();
				CommandBarManager commandBars = parent.Manager.GetCommandBarManager();
				// The child's bar is merged into the parent, so it is found through the parent's
				// command bar manager.
				CommandBar childBar = commandBars.GetCommandBarFromBar(child.MenuBar);
				Assert.Same(parent, childBar.Parent);
				Assert.True(childBar.Visible);
				string clicked = "";
				child.Open.Click += delegate { clicked = "child"; };
				FileMenu(childBar).DropDownItems[0].PerformClick();
				Assert.Equal("child", clicked);

				AssertClosesCleanly(child);
				// After the child closes, its bar is either hidden or no longer sits in the
				// parent.
				Assert.False(childBar.Visible && childBar.Parent == parent);
				Assert.True(parent.Manager.GetBarControl(((MainFrameBarManager)parent.Manager).MainMenuBar).Visible);
			}
		}
	}
}
