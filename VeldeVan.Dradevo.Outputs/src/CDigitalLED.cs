/*
 * Presents a segment display as an output instrument that shows a clamped whole-number reading,
 * sized and placed on a host form as fractions of that form's client area. Draw records the form
 * and adds the control to it; from then on each Resize recomputes location and size from that
 * form, so Resizing relies on Draw having run first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using JalveVex.Win.Widgets;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for CDigitalLED.
	/// </summary>
	public class CDigitalLED : DigitalLED, IOutputInstrument
	{
		/// <summary>
		/// Fractions of the host client area: for example, ScaleX 0.25 on an 800-pixel-wide client
		/// places the control at x = 200.
		/// </summary>
		float m_fScaleWidth,m_fScaleHeight,m_fScaleX,m_fScaleY;	
		Form m_form;
		int m_iMinimum;
		int m_iMaximum;
		string m_strStringFormat;
		double m_CurrentValue;

		public CDigitalLED(string ledText, double minimum, double maximum, string stringFormat,
			System.Drawing.Color backColor, System.Drawing.Color textColor, float ScaleX, float ScaleY, float ScaleWidth, float ScaleHeight)
		{
			Text=ledText;
			m_iMinimum=(int)minimum;
			m_iMaximum=(int)maximum;
			m_strStringFormat=stringFormat;
			BackColor=backColor;
			Digits.InactiveColor=backColor;
			Digits.ActiveColor=textColor;
			Text=minimum.ToString();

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
				try
				{
					// Formatting and then parsing rounds to the format's precision, so 42.76 with
					// "0.0" becomes 42.8; if either step throws, the catch only logs the input and
					// the old reading stays.
					string temp=value.ToString(m_strStringFormat);
					if(temp=="")
						m_CurrentValue=(double)0;
					else
						m_CurrentValue=System.Convert.ToDouble(temp);
				}
				catch(System.Exception)
				{
					System.Console.WriteLine(value);
				}

				// The clamp tests the raw input, while the in-range branch truncates the stored
				// rounded value, so 42.8 shows as 42.
				if(value<m_iMinimum)
					Text=m_iMinimum.ToString();
				else if(value>m_iMaximum)
					Text=m_iMaximum.ToString();
				else
				{
					int temp=(int)m_CurrentValue;
					Text=temp.ToString();
				}
			}
		}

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
