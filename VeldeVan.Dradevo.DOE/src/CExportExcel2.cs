using System;
using System.Windows.Forms;

using FlexCel.XlsAdapter;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	/// Export to Excel, stacked: one sheet with a row for every run and replicate, holding the
	/// run and replicate numbers, the factor settings and the value of each output.
	/// </summary>
	public class CExportExcel2
	{
		#region Variables
		private XlsFile xlBook;
		#endregion

		/// <summary>
		/// Builds the workbook and asks where to save it; a failure shows the exception text.
		/// </summary>
		/// <param name="Params">DOEParams structure</param>
		/// <param name="Reps">one per output, dReps[run, rep]; double.MaxValue marks a missing result</param>
		/// <param name="NumOutputs">Number of Outputs</param>
		/// <param name="OutputNames">Output Names</param>
		public CExportExcel2(DOEParams Params, OutputReps[] Reps, int NumOutputs, string[] OutputNames)
		{
			xlBook = new XlsFile(true);
			xlBook.NewFile(1);
			try
			{
				xlBook.SheetName = "Stacked";
				WriteStackedWorksheet(Params, Reps, NumOutputs, OutputNames);
				FileToDisk();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.ToString());
			}
		}

		/// <summary>
		/// Row 1 holds the headings; from row 2 on, the runs' replicates one under another.
		/// </summary>
		private void WriteStackedWorksheet(DOEParams Params, OutputReps[] Reps, int NumOutputs, string[] OutputNames)
		{
			xlBook.SetCellValue(1, 1, "Run #");
			xlBook.SetCellValue(1, 2, "Rep");
			for (int iFactor = 0; iFactor < Params.iNumMains; iFactor++)
				xlBook.SetCellValue(1, 3 + iFactor, Params.strMainNamesActual[iFactor]);
			for (int iOut = 0; iOut < NumOutputs; iOut++)
				xlBook.SetCellValue(1, 3 + Params.iNumMains + iOut, OutputNames[iOut]);

			int iRow = 2;
			for (int iRun = 0; iRun < Params.dDesignMatrix.GetLength(0); iRun++)
			{
				for (int iRep = 0; iRep < Params.iNumReps; iRep++)
				{
					xlBook.SetCellValue(iRow, 1, iRun + 1);
					xlBook.SetCellValue(iRow, 2, iRep + 1);
					for (int iFactor = 0; iFactor < Params.iNumMains; iFactor++)
						xlBook.SetCellValue(iRow, 3 + iFactor, Params.dDesignMatrix[iRun, iFactor]);
					for (int iOut = 0; iOut < NumOutputs; iOut++)
					{
						double dValue = Reps[iOut].dReps[iRun, iRep];
						xlBook.SetCellValue(iRow, 3 + Params.iNumMains + iOut, dValue == double.MaxValue ? (object)"" : dValue);
					}
					iRow++;
				}
			}
		}

		private void FileToDisk()
		{
			SaveFileDialog fDialog = new SaveFileDialog();
			fDialog.Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";

			if (fDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					xlBook.Save(fDialog.FileName);
					MessageBox.Show("The file has been exported and is located at " + fDialog.FileName);
				}
				catch (Exception e)
				{
					MessageBox.Show("Could not save file, make sure that the file is not already open in Excel and try again.\n" + e.Message, "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
}
