/*
 * Drives one simulation view. The constructor builds an MDI child window that shows a GIF, draws
 * the visible output instruments on it, and creates the input instruments, an equation evaluator
 * and a data-grid form. Each SequenceAnimation step can advance the GIF by one frame, and always
 * evaluates all outputs and appends a grid row. The window and an in-use flag are static, so only
 * one live instance is expected at a time. Export, memorize and reset calls are handed straight to
 * the data-grid form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Statistics;
using VeldeVan.Dradevo.EvalEquation;
using Syncfusion.Windows.Forms.Grid;


namespace VeldeVan.Dradevo
{
	public class CAnimation : IDisposable
	{
		/// <summary>
		/// Static, so it belongs to the class: a new instance's Dispose closes the window that an
		/// earlier instance created.
		/// </summary>
		static Form m_AnimatedForm;
		private frmMain m_ParentForm;
		/// <summary>
		/// Static flag that marks whether a live animation exists. Dispose sets it back to false.
		/// </summary>
		static private bool m_bUsed = false;
		VeldeVan.Dradevo.Inputs.SimInputs m_Inputs;
		VeldeVan.Dradevo.Outputs.SimOutputs m_Outputs;
		CInInstruments m_InInstruments;
		CEvalEquation m_EvalEquation;
		string m_strPathToGIF;


		// for animations
		int m_iNumFrames;
		int m_iFrameNum;
		FrameDimension m_FrameDimen;
		Image m_AnimatedImage;

		// for stats storing
		frmDataGrid m_frmDataGrid;

		//
		// constructor
		//
		public CAnimation(frmMain Parent, string PathToAnimGIF,
			VeldeVan.Dradevo.Inputs.SimInputs Inputs, 
			VeldeVan.Dradevo.Outputs.SimOutputs Outputs)
		{

			// This instance's own fields are still null here, so Dispose only closes the earlier
			// static window and clears the flag.
			if (m_bUsed == true)
			{
				MessageBox.Show("DC Assertion: Animation already exist, cleaning up and reinit");
				Dispose();
			}

			if (m_bUsed == false)   // don't use this if it's already being used
			{
				m_bUsed = true;
				m_Inputs = Inputs;
				m_Outputs = Outputs;

				m_ParentForm = Parent;

				// create animated form
				m_AnimatedForm = new frmAnimation();
				m_AnimatedForm.MdiParent = m_ParentForm;

				m_AnimatedForm.Text = "Animated Graphic";
				// The handler is attached before Show, so the first paint already draws the image.
				m_AnimatedForm.Paint += new PaintEventHandler(frmAnimation_Paint);
				m_AnimatedForm.Show();


				// init the animated output image
				m_strPathToGIF = PathToAnimGIF;
				// Runs after Show. It resizes the form to the image size.
				InitAnimatedOutput (m_strPathToGIF);

				// init all the graphical outputs
				foreach (Output Output in m_Outputs.Controls)
				{
					// Only outputs marked visible are drawn onto the animated form.
					if (Output.m_bVisible == true)
						Output.m_OutputInstrument.Draw(m_AnimatedForm);
				}

				// create Input Instruments
				m_InInstruments = new CInInstruments(m_ParentForm, m_ParentForm.tabControl, m_ParentForm.dockingManager1, m_Inputs);
				m_InInstruments.InputChanged +=new InputChangedEventHandler(InputsChanged);

				m_EvalEquation = new CEvalEquation(m_Inputs, m_Outputs);

				// create the data grid
				m_frmDataGrid = new frmDataGrid();
				m_frmDataGrid.SetInputsAndOutputs(m_Inputs, m_Outputs);
				m_frmDataGrid.MdiParent = m_ParentForm;
				m_frmDataGrid.Show();
			}
		}

		public void StatsClearCurrent()
		{
			try
			{
				// Any exception from the evaluator is discarded.
				m_EvalEquation.StatsClearCurrent();
			}
			catch
			{
			}
		}

		public void ResetCurrentData()
		{
			if (m_frmDataGrid != null)
			{
				m_frmDataGrid.ResetCurrentData();
			}
		}

		public void Memorize()
		{
			if (m_frmDataGrid != null)
			{
				m_frmDataGrid.Memorize();
			}
		}

		public void ClearMemorized()
		{
			if (m_frmDataGrid != null)
			{
				m_frmDataGrid.ClearMemorized();
			}
		}

		public void ReSeedRandom(int RandSeed)
		{
			m_EvalEquation.ReSeedRandom(RandSeed);
		}

		private void frmAnimation_Paint(object sender, PaintEventArgs e)
		{
			if (m_AnimatedImage != null)
			{
				Graphics GraphicsHandle = e.Graphics;

				Size ClientSize = m_AnimatedForm.ClientRectangle.Size;
				// This simplifies to the client width. For example, an image 200 wide in a client
				// 400 wide gives 400/200*200 = 400, so the frame is stretched to fill the client
				// area.
				float Xscale = ((float)(ClientSize.Width) / (float)(m_AnimatedImage.Width)) * m_AnimatedImage.Width;
				float Yscale = ((float)(ClientSize.Height) / (float)(m_AnimatedImage.Height)) * m_AnimatedImage.Height;

				GraphicsHandle.DrawImage(m_AnimatedImage, 0, 0,  Xscale, Yscale);
			}
		}

		

		private void InitAnimationThread(object filename)
		{
			// Loads synchronously on the caller's thread and uses the image's first frame
			// dimension. Selecting frame 0 starts the sequence at the beginning.
			m_AnimatedImage = Image.FromFile((string)filename);
			m_FrameDimen = new FrameDimension(
				m_AnimatedImage.FrameDimensionsList[0]);
			// Get the number of frames in the image.
			m_iNumFrames = m_AnimatedImage.GetFrameCount(m_FrameDimen);
			m_iFrameNum = 0;
			m_AnimatedImage.SelectActiveFrame(m_FrameDimen, m_iFrameNum);

			// resize window to size of animated output
			m_AnimatedForm.Size = m_AnimatedImage.Size;
		}

		public void InitAnimatedOutput (string In_strFile)
		{
			InitAnimationThread(In_strFile);
		}

		public void SequenceAnimation(bool bShowVisual)
		{
			if (bShowVisual == true)
			{
				// The visual step is optional, but evaluation and the grid row happen on every
				// call.
				SequenceAnimatedGIF("test");
			}
			m_EvalEquation.EvaluateAllOutputs();
			m_frmDataGrid.AddRowToGrid();
		}

		public void SequenceAnimatedGIF(object Unused)
		{
			try
			{
				// The frame index wraps around. With 4 frames, index 3 becomes 4 and resets to 0.
				m_iFrameNum = m_iFrameNum + 1;
				if (m_iFrameNum >=  m_iNumFrames)
					m_iFrameNum = 0;    // reset screen to first frame
				if (m_AnimatedImage 		!= null)
				{
					if (m_FrameDimen        != null)
					{
						m_AnimatedImage.SelectActiveFrame(
							m_FrameDimen,
							m_iFrameNum);

						// Draws straight onto the form between repaints, using the same stretch as
						// the Paint handler.
						Graphics GraphicsHandle = m_AnimatedForm.CreateGraphics();
						Size ClientSize = m_AnimatedForm.ClientRectangle.Size;
						float Xscale = ((float)(ClientSize.Width) / (float)(m_AnimatedImage.Width)) * m_AnimatedImage.Width;
						float Yscale = ((float)(ClientSize.Height) / (float)(m_AnimatedImage.Height)) * m_AnimatedImage.Height;

						GraphicsHandle.DrawImage(m_AnimatedImage, 0, 0,  Xscale, Yscale);
					}
				}
			}
			catch (Exception)
			{
			}
		}


		private void InputsChanged()
		{
		}

		public void ExportToExcel()
		{
			m_frmDataGrid.ExportToExcel2();
		}

		public void ExportCSVCurrent()
		{
			m_frmDataGrid.ExportCSVCurrent();
		}
		public void ExportCSVMemorized()
		{
			m_frmDataGrid.ExportCSVMemorized();
		}
		public void ExportTABCurrent()
		{
			m_frmDataGrid.ExportTABCurrent();
		}
		public void ExportTABMemorized()
		{
			m_frmDataGrid.ExportTABMemorized();
		}
		public void ExportCLIPCurrent()
		{
			m_frmDataGrid.ExportCLIPCurrent();
		}
		public void ExportCLIPMemorized()
		{
			m_frmDataGrid.ExportCLIPMemorized();
		}

		public void ShowDataGrid()
		{
			if (m_frmDataGrid != null)
			{
				m_frmDataGrid.Visible = true;
                m_frmDataGrid.BringToFront();
			}
		}

		public void TellDataGridMainClosing()
		{
			if (m_frmDataGrid != null)
				m_frmDataGrid.m_bMainClosing = true;

		}

		public void Dispose()
		{
			// Does nothing when no window exists, so a second call has no effect.
			if (m_AnimatedForm != null)
			{
				if (m_AnimatedImage != null)
				{
					m_AnimatedImage.Dispose();
					m_AnimatedImage = null;
				}
				if (m_FrameDimen != null)
				{
					m_FrameDimen = null;
				}
				if (m_InInstruments != null)
				{
					m_InInstruments.Dispose();
					m_InInstruments = null;
				}
				if (m_frmDataGrid != null)
				{
					m_frmDataGrid.Dispose();
					m_frmDataGrid = null;
				}
				if (m_EvalEquation != null)
				{
					m_EvalEquation = null;
				}
				// The flag is cleared before the form closes, which lets a new instance be created
				// afterwards.
				m_bUsed = false;
				
				m_AnimatedForm.Close();
				m_AnimatedForm = null;
			}
		}
	}
}
