using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Dradevo.Tests
{
	/// <summary>
	/// 011 tools without a window: item and bar collections of a bar manager, importing, and the
	/// date/time custom format fields.
	/// </summary>
	public class SyncToolsTests
	{
		[Fact]
		public void ManagerItemsTakeTheirItemsAndGiveThemUniqueIds()
		{
			BarManager manager = new BarManager();
			BarItem open = new BarItem("&Open"), save = new BarItem("&Save"), named = new BarItem("Exit");
			// Preset IDs are kept and automatic IDs skip them. named keeps "_2", open gets "_1",
			// and save gets "_3" because "_2" is taken.
			named.ID = "_2";
			manager.Items.AddRange(new BarItem[] { named, open });
			// Setting Manager also adds the item to that manager's Items.
			save.Manager = manager;
			Assert.Same(manager, open.Manager);
			Assert.Equal(new[] { "_2", "_1", "_3" }, manager.Items.Cast<BarItem>().Select(i => i.ID));
			Assert.Same(save, manager.Items.FindItem("_3"));

			open.CategoryIndex = 1001;
			// FindItem with a category matches on both text and CategoryIndex. The same text with
			// category 0 finds nothing.
			Assert.Same(open, manager.Items.FindItem("&Open", 1001));
			Assert.Null(manager.Items.FindItem("&Open", 0));

			// The link is kept in both directions. Clearing Manager removes the item, and removing
			// the item clears Manager.
			open.Manager = null;
			Assert.DoesNotContain(open, manager.Items.Cast<BarItem>());
			manager.Items.Remove(save);
			Assert.Null(save.Manager);
		}

		[Fact]
		public void BarsRefuseADuplicateNameAndKeepOneMainMenu()
		{
			BarManager manager = new BarManager();
			Bar menu = new Bar(manager, "Menu"), other = new Bar(manager, "Other");
			menu.BarStyle = BarStyle.IsMainMenu;
			other.BarStyle = BarStyle.MainMenu | BarStyle.Visible;
			manager.Bars.Add(menu);
			manager.Bars.Add(other);
			// Only one bar may be the main menu, so the second bar's MainMenu flag is dropped and
			// only Visible is left.
			Assert.Equal(BarStyle.Visible, other.BarStyle);
			// A duplicate name throws exactly Exception and adds nothing.
			Assert.Throws<Exception>(() => manager.Bars.Add(new Bar(manager, "Menu")));
			Assert.Equal(2, manager.Bars.Count);
		}

		[Fact]
		public void ImportMovesItemsWithFreeIdsAndMergesBarsOfOneNameByItemText()
		{
			BarManager source = new BarManager(), target = new BarManager();
			source.Categories.Add("File");
			// The source category "File" at index 0 matches "FILE" at index 1 of the target, which
			// is why print ends with CategoryIndex 1.
			target.Categories.AddRange(new[] { "Edit", "FILE" });
			ParentBarItem sourceFile = new ParentBarItem(), targetFile = new ParentBarItem();
			BarItem print = new BarItem("&Print"), open = new BarItem("&Open");
			sourceFile.Text = targetFile.Text = "&File";
			sourceFile.ID = targetFile.ID = "file";
			print.ID = "button_1";
			// Both items carry "button_1". The imported item is renumbered to "button_2", and
			// "file" becomes "file_1".
			open.ID = "button_1";
			source.Items.AddRange(new BarItem[] { sourceFile, print });
			target.Items.AddRange(new BarItem[] { targetFile, open });
			sourceFile.Items.Add(print);
			targetFile.Items.Add(open);
			foreach (BarItem item in new BarItem[] { sourceFile, print, targetFile, open })
				item.CategoryIndex = 0;
			Bar sourceMenu = new Bar(source, "Standard"), targetMenu = new Bar(target, "Standard");
			sourceMenu.Items.Add(sourceFile);
			targetMenu.Items.Add(targetFile);
			source.Bars.Add(sourceMenu);
			target.Bars.Add(targetMenu);

			target.ImportBarItems(source);

			// Importing moves the items and bars out of the source.
			Assert.Empty(source.Items);
			Assert.Empty(source.Bars);
			Assert.Same(target, print.Manager);
			Assert.Equal("button_2", print.ID);
			Assert.Equal("file_1", sourceFile.ID);
			Assert.Equal(1, print.CategoryIndex);
			ParentBarItem merged = (ParentBarItem)targetMenu.Items[0];
			Assert.Single(targetMenu.Items);
			// Bars named "Standard" merge, and parent items with the same text merge. The imported
			// children go after the target's own.
			Assert.Equal(new[] { "&Open", "&Print" }, merged.Items.Cast<BarItem>().Select(i => i.Text));
			Assert.Same(merged, target.GetMergedEquivalent(sourceFile, null));
		}

		[Fact]
		public void CustomFormatSplitsIntoDateTimeAndTextFields()
		{
			FieldDefinition[] fields = DateTimeCustomFormatParser.Parse("dddd, d MMM yyyy 'at' hh:mm").Cast<FieldDefinition>().ToArray();
			// Every literal between fields becomes a String field. Index by index: 0 dddd, 1 ", ",
			// 2 d, 3 " ", 4 MMM, 5 " ", 6 yyyy, 7 " at ", 8 hh, 9 ":", 10 mm.
			Assert.Equal("Day String Day String Month String Year String Hour String Minute", string.Join(" ", fields.Select(f => f.Type)));
			Assert.Equal(DayFormat.FullName, fields[0].DayFormat);
			Assert.Equal(DayFormat.OneOrTwoDigit, fields[2].DayFormat);
			Assert.Equal(MonthFormat.AbbreviatedName, fields[4].MonthFormat);
			// The quotes are dropped but the spaces around them stay in the text.
			Assert.Equal(" at ", fields[7].StringData);
			Assert.Equal(HourFormat.TwoDigit12, fields[8].HourFormat);
			Assert.Equal(MinuteFormat.TwoDigit, fields[10].MinuteFormat);
		}

		class ShortcutManager : BarManager
		{
			/// <summary>
			/// This exposes the manager's shortcuts table, which is keyed by the int value of a
			/// Shortcut.
			/// </summary>
			public Hashtable Table { get { return shortcuts; } }
		}

		[Fact]
		public void AChangedShortcutNoLongerAnswersToTheOldKey()
		{
			ShortcutManager manager = new ShortcutManager();
			BarItem open = new BarItem("&Open");
			manager.Items.Add(open);
			open.Shortcut = Shortcut.CtrlO;
			open.Shortcut = Shortcut.CtrlS;
			// Changing a shortcut must also remove the old key, not just add the new one.
			Assert.Null(manager.Table[(int)Shortcut.CtrlO]);
			Assert.Same(open, manager.Table[(int)Shortcut.CtrlS]);
		}

		[Fact]
		public void AThemedMainFrameAddsRotationAndKeepsTheOtherFlags()
		{
			MainFrameBarManager manager = new MainFrameBarManager();
			manager.ThemesEnabled = true;
			Bar bar = new Bar(manager, "Tools");
			bar.BarStyle = BarStyle.Visible | BarStyle.DockTop;
			// With themes enabled, setting BarStyle adds RotateWhenVertical and keeps every flag
			// that was given.
			Assert.Equal(BarStyle.Visible | BarStyle.DockTop | BarStyle.RotateWhenVertical, bar.BarStyle);
		}
	}
}
