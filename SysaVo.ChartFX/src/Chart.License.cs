using System;
using System.ComponentModel;
using System.Drawing;

using SysaVo.ChartFX.Base;

namespace SysaVo.ChartFX
{
	public partial class Chart
	{
		#region Licence
		/// <summary>The licence the chart was created with; on a refusal, one holding its errors.</summary>
		internal ChartLicense m_license;
		/// <summary>Why the licence was refused: the licence manager's exception, or the check's own failure.</summary>
		internal Exception m_licenseError;

		/// <summary>
		/// Resolves the licence through LicenseManager, which asks RegistryLicenseProvider. The
		/// provider reads its key names from the chart's resources. A refusal, whether no key is
		/// found or the check itself fails on a resource or registry key that is not there, is
		/// kept: the chart is still created and shows the licence status instead of the plot.
		/// </summary>
		private void ResolveLicense()
		{
			LicenseResolver.Resources = pz;
			License license = null;
			try
			{
				license = LicenseManager.Validate(typeof(Chart), this);
			}
			catch (Exception e)
			{
				// LicenseException when no key is found; any other when the check fails.
				m_licenseError = e;
			}

			m_license = license as ChartLicense;
			// Without a licence of its own the chart keeps one with the trial defaults, whose
			// errors say that no licence was found.
			if (m_license == null)
				m_license = new ChartLicense(typeof(Chart));
		}

		/// <summary>
		/// True when the licence was found, decoded without errors and enables the chart.
		/// </summary>
		internal bool IsLicensed
		{
			get
			{
				return m_license.errors == 0 && (m_license.features & ChartOptions.LICENABLED) != 0;
			}
		}

		/// <summary>
		/// Paints the status ScaleInfo.GetLicenseStatus names for the licence's errors, centred in
		/// rc, with the error flags after it when the status gives them.
		/// </summary>
		internal void PaintLicenseStatus(Graphics g, Rectangle rc)
		{
			string text;
			string status = ResourceString(Scale.GetLicenseStatus(m_license.errors, out text));
			if (text != null)
				status = status + " (" + text + ")";

			using (Brush back = new SolidBrush(BackColor))
				g.FillRectangle(back, rc);
			using (Brush fore = new SolidBrush(ForeColor))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(status, Font, fore, rc, format);
			}
		}
		#endregion
	}
}
