/*
 * Presents a segmented level bar as an output instrument, with integer bounds, a three-color
 * gradient and an optional smooth fill, all set once in the constructor. Draw attaches it to a
 * host form whose client area then drives its position and size on every Resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using JalveVex.Win.Widgets;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for CLevelBar.
	/// </summary>
	public class CLevelBar : LevelBar, IOutputInstrument
	{
		float m_fScaleWidth,m_fScaleHeight,m_fScaleX,m_fScaleY;
		Form m_form;
		string m_strFormatString;
		double m_CurrentValue;

		public CLevelBar(string thermometerText, double minimum, double maximum,string formatString,
			int ledHeight, bool smoothLED, System.Drawing.Color startColor, System.Drawing.Color middleColor, System.Drawing.Color endColor, 
			float ScaleX, float ScaleY, float ScaleWidth, float ScaleHeight)
		{
			Text=thermometerText;
			base.Minimum=(int)minimum;
			base.Maximum=(int)maximum;
			m_strFormatString=formatString;
			base.LedHeight=ledHeight;
			base.StartColor=startColor;
			base.MiddleColor=middleColor;
			base.EndColor=endColor;
			base.Smooth=smoothLED;
			// The bar and the stored reading both start at the minimum, with the bar's copy
			// truncated to int.
			base.Value=(int)minimum;
			m_CurrentValue=(double)minimum;

			m_fScaleWidth=ScaleWidth;
			m_fScaleHeight=ScaleHeight;
			m_fScaleX=ScaleX;
			m_fScaleY=ScaleY;

			this.Resize +=new EventHandler(this.Resizing);				
		}

		public double CurrentValue
		{
			get{return(m_CurrentValue);}
			set
			{				
				// CurrentValue keeps the input rounded through the format string, but the bar
				// receives the raw input truncated toward zero, so 7.96 with "0.0" stores 8.0
				// while the bar shows 7.
				string temp=value.ToString(m_strFormatString);
				if(temp=="")
					m_CurrentValue=(double)0;
				else
					m_CurrentValue=System.Convert.ToDouble(temp);
				base.Value=(int)value;
			}
		}

		/// <summary>
		/// Location and size are the client width and height times the stored fractions; for
		/// example, a 600-pixel-high client with ScaleHeight 0.5 gives a 300-pixel-tall bar.
		/// </summary>
		private void Resizing(object sender, System.EventArgs e) 
		{					
			this.Location=new Point((int)(m_form.ClientRectangle.Width*m_fScaleX),(int)(m_form.ClientRectangle.Height*m_fScaleY)); 			
			this.Size=new System.Drawing.Size((int)(m_form.ClientRectangle.Width*m_fScaleWidth),(int)(m_form.ClientRectangle.Height*m_fScaleHeight));
		}

		public void Draw(System.Windows.Forms.Form form)
		{
			m_form=form;
			form.Controls.Add(this);
			Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			Location=new Point((int)(m_form.ClientRectangle.Width*m_fScaleWidth),(int)(m_form.ClientRectangle.Height*m_fScaleHeight));
			Size=new System.Drawing.Size((int)(m_form.ClientRectangle.Width*m_fScaleX),(int)(m_form.ClientRectangle.Height*m_fScaleY));
			this.BringToFront();
			Visible=true;
		}

		public void MyDispose()
		{					
			base.Dispose();
		}
	}
} //end namespace VeldeVan.Dradevo.Outputs
