/*
 * Presents a text label as an output instrument that shows a reading formatted with a
 * caller-supplied format string and clamped to a double-valued range. Like the other instruments,
 * it scales its position and size from the host form that Draw records, and MyDispose detaches it
 * from that form before disposing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldeVan.Dradevo.Outputs
{
	/// <summary>
	/// Summary description for CLabel.
	/// </summary>
	public class CLabel : Label, IOutputInstrument
	{
		float m_fScaleWidth,m_fScaleHeight,m_fScaleX,m_fScaleY;	
		Form m_form;
		double m_dMinimum,m_dMaximum,m_dValue;
		string m_strFormatting;

		public CLabel(string ledText,string StringFormatting, double minimum, double maximum,						
			System.Drawing.Color backColor, System.Drawing.Color textColor, float fontSize,
			float ScaleX, float ScaleY, float ScaleWidth, float ScaleHeight)
		{
			Text=ledText;
			m_strFormatting=StringFormatting;
			m_dMinimum=minimum;
			m_dMaximum=maximum;
			BackColor=backColor;		
			ForeColor=textColor;
			// fontSize is in points; the label starts out showing the minimum and holds it as its
			// current value.
			Font=new System.Drawing.Font("Microsoft Sans Serif",fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			Text=minimum.ToString();
			m_dValue=minimum;

			m_fScaleWidth=ScaleWidth;
			m_fScaleHeight=ScaleHeight;
			m_fScaleX=ScaleX;
			m_fScaleY=ScaleY;

			this.Resize +=new EventHandler(this.Resizing);
		}

		public double CurrentValue
		{
			get{return(m_dValue);}
			set
			{
				
				// The stored value is the input rounded to the format's precision, so 3.14159 with
				// "0.00" gives 3.14; an empty formatted result stores 0.
				string temp=value.ToString(m_strFormatting);
				if(temp=="")
					m_dValue=(double)0;
				else
					m_dValue=System.Convert.ToDouble(temp);

				// Out-of-range input shows the bound in the same format, so with maximum 10 and
				// "0.00" an input of 12 displays "10.00" while CurrentValue still returns 12.
				if(value<m_dMinimum)
					Text=m_dMinimum.ToString(m_strFormatting);
				else if(value>m_dMaximum)
					Text=m_dMaximum.ToString(m_strFormatting);
				else
					Text=m_dValue.ToString(m_strFormatting);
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
			if(m_form!=null)
				m_form.Controls.Remove(this);
			base.Dispose();
			System.Console.WriteLine("My dispose");
		}
	}	
}
