using System;
using System.Reflection;
using Microsoft.Win32;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using VeldeVan.Dradevo;
using Xunit;

namespace Dradevo.Tests
{
	public class ProgramStartTests
	{
		private static BarItem MenuItem(frmMain Main, string strName)
		{
			// menuResetAlways is a private field of frmMain, so it is read by reflection.
			return (BarItem)typeof(frmMain).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
		}

		[Fact]
		public void ResetAlwaysSettingRoundTripsThroughTheRegistry()
		{
			// Clicking once in each window puts the registry setting back as it was before the
			// test.
			bool bBefore = new CRegistry().GetCurrentDataResetAlways();
			using (frmMain Main = new frmMain(null))
			{
				BarItem Item = MenuItem(Main, "menuResetAlways");
				Assert.Equal(bBefore, Item.Checked);
				Item.PerformClick();
				Assert.Equal(!bBefore, new CRegistry().GetCurrentDataResetAlways());
			}
			// A new frmMain reads the setting when it is constructed, so the first window's click
			// must show here.
			using (frmMain Main = new frmMain(null))
			{
				Assert.Equal(!bBefore, MenuItem(Main, "menuResetAlways").Checked);
				MenuItem(Main, "menuResetAlways").PerformClick();
			}
			Assert.Equal(bBefore, new CRegistry().GetCurrentDataResetAlways());
		}

		[Fact]
		public void AboutShowsTheRegisteredValues()
		{
			using (frmMain Main = new frmMain(null))
			{
				// This expects no serial number to be registered on the machine.
				Assert.Contains("Serial Number: Unable to confirm SerialNum", Main.AboutText());
				Assert.True(new CRegistry().Write("CompanyName", "Acme Roasters"));
				try
				{
					Assert.Contains("Company: Acme Roasters\n", Main.AboutText());
				}
				finally
				{
					// Registry value names are case-insensitive, so this removes the value written
					// as CompanyName. Writing under LocalMachine needs administrator rights.
					Registry.LocalMachine.OpenSubKey("SOFTWARE\\VeldeVan\\DradeVoPro", true).DeleteValue("COMPANYNAME");
				}
				Assert.Contains("Company: \n", Main.AboutText());
			}
		}
	}
}
