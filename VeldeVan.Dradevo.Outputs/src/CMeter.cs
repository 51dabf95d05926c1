/*
 * Presents a dial meter as an output instrument; the constructor truncates the range, the danger
 * value and the tick and number spacings to int before handing them to the dial. Setting
 * CurrentValue keeps a copy rounded through the format string and moves the needle to the raw
 * value truncated to int, while Draw and the Resize handler keep the dial scaled to its host form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using JalveVex.Win.Widgets;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for CMeter.
	/// </summary>
	public class CMeter : Meter, IOutputInstrument
	{
		float m_fScaleWidth,m_fScaleHeight,m_fScaleX,m_fScaleY;	
		Form m_form;
		string m_stringFormat;
		double m_CurrentValue;

		public CMeter(string meterText, double minimum, double maximum,string stringFormat, double dangerValue, double numberFreq, double smallTickFreq, double largeTickFreq,
			float ScaleX, float ScaleY, float ScaleWidth, float ScaleHeight):base()
		{
			Text=meterText;
			base.Minimum=(int)minimum;
			base.Maximum=(int)maximum;
			m_stringFormat=stringFormat;
			base.SmallTickFrequency=(int)smallTickFreq;
			base.LargeTickFrequency=(int)largeTickFreq;
			base.NumberFrequency=(int)numberFreq;
			// The needle starts at the minimum, but the stored reading stays 0 until CurrentValue
			// is first set.
			base.Value=(int)minimum;
			base.DangerValue=(int)dangerValue;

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
				string temp=value.ToString(m_stringFormat);
				if(temp=="")
					m_CurrentValue=(double)0;
				else
					m_CurrentValue=System.Convert.ToDouble(temp);
				base.Value=(int)value;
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
