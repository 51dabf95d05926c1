using System;
using System.Drawing;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;

using VeldeVan.Dradevo;
using VeldeVan.Dradevo.Outputs;
using VeldeVan.Dradevo.Inputs;
using VeldeVan.Dradevo.EvalEquation;

using FlexCel.Core;
using FlexCel.XlsAdapter;
using FlexCel.Render;

namespace VeldeVan.Dradevo.DOE
{
	/// <summary>
	/// Export to Excel for DOE Pro
	/// </summary>
	public class CExportDOEPro2
	{
		#region Variables
		//FlexCel Variables....
		private XlsFile xlBook;

		#endregion

		/// <summary>
		/// constructor for Exporting to excel from DOE Pro
		/// </summary>
		/// <param name="Params">DOEParams structure</param>
		/// <param name="Reps">dReps is a double 2 array [DOE row][DesignReps] </param>
		/// <param name="NumOutputs">Number of Outputs</param>
		/// <param name="OutputNames">Output Names</param>
		public CExportDOEPro2(DOEParams Params, OutputReps[] Reps, int NumOutputs, string[] OutputNames)
		{
				
			#region FlexCelComponent
			//New Document with one worksheet for each output requested...
			//open excel
			xlBook = new XlsFile(true);
			// Formulas are written as cells are filled, and recalculation is left until the whole
			// workbook is built, just before saving.
			xlBook.RecalcMode = TRecalcMode.Manual;
			// One worksheet per output, so NumOutputs must be at least 1 and match the lengths of
			// Reps and OutputNames.
			xlBook.NewFile(NumOutputs);
			#endregion
			try
			{
				// for each output...
				//NumOutputs size array sheetNames
				int SheetCount = 0;
				// Outputs are walked from last to first, so sheet 1 holds the last output and
				// sheet NumOutputs holds output 0.
				for (int iRepNumber = NumOutputs-1; iRepNumber >= 0; iRepNumber--)
				{
					SheetCount++;
					// FlexCel sheet indexes start at 1, so the counter is incremented before it is
					// used.
					xlBook.ActiveSheet = SheetCount;
					
					xlBook.SheetName = OutputNames[iRepNumber];
					// A failure on any sheet skips the save and shows the exception text instead.
					WriteDOEProWorksheet(iRepNumber, SheetCount, Params, Reps[iRepNumber].dReps, OutputNames[iRepNumber]);															
				}
				FileToDisk();													
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.ToString());
			}			
		}

		/// <summary>
		/// Asks for a path, recalculates, saves, then opens the file with its shell association.
		/// Cancelling the dialog discards the workbook.
		/// </summary>
		private void FileToDisk()
		{			
			SaveFileDialog fDialog = new SaveFileDialog();
			fDialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";

			if (fDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					string strPath = fDialog.FileName;
					try
					{
						// The Recalc call here only recalculates the formulas that need it, not
						// every formula in the book.
						xlBook.RecalcForced = false;
						xlBook.Recalc();
						xlBook.Save(strPath);
						// If opening the saved file fails, the save has still succeeded, so the
						// user is only told where the file is.
						try
						{
							System.Diagnostics.Process ExcelProc = new System.Diagnostics.Process();
							ExcelProc.StartInfo.FileName = strPath;
							ExcelProc.StartInfo.Verb = "";
							ExcelProc.StartInfo.CreateNoWindow = true;
							ExcelProc.Start();
						}
						catch(Exception)
						{
							MessageBox.Show("The file has been exported and is located at " + strPath.ToString());
						}
					}
					catch(NullReferenceException)
					{
						MessageBox.Show("The file is already open and can't be overwritten. Close the file in Excel or choose another file name.");
					}
					catch(System.NotSupportedException)
					{
						MessageBox.Show("Cannot write to file");
					}
					catch(UnauthorizedAccessException)
					{
						MessageBox.Show("Not authorized to write to file");
					}
					catch(Exception e)
					{
						Console.WriteLine(e.ToString());
						MessageBox.Show("Could not save file, make sure that the file is not already open in Excel and try again. Note: If the file is already open in Excel then Windows will not allow the file to be overwritten.", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}				
				}
				catch(Exception e)
				{
					MessageBox.Show(e.ToString());
				}
			}
		}

		/// <summary>
		/// Builds a copy of the built-in Normal style as Calibri 11 pt. Size20 is in twentieths of
		/// a point, so 220 / 20 = 11.
		/// </summary>
		private TFlxFormat GetNormalStyle()
		{
			TFlxFormat NormalStyle = xlBook.GetStyle(xlBook.GetBuiltInStyleName(TBuiltInStyle.Normal,0));
			NormalStyle.Font.Name = "Calibri";
			NormalStyle.Font.Size20 = 220;
			NormalStyle.Font.Color = TExcelColor.FromTheme(TThemeColor.Foreground1);
			NormalStyle.Font.Family = 2;						//swiss
			return NormalStyle;
		}

		/// <summary>
		/// Returns an absolute reference such as $B$3, or $B$3:$D$10 for a block. Rows and columns
		/// are 1-based, and both counts must be at least 1.
		/// </summary>
		private string GetRangeAddress(int lRow, int lCol, int RowsCount, int ColsCount)
		{
			string rResult;
			TCellAddress tLow = new TCellAddress(lRow, lCol, true, true);

			if (( RowsCount == 1) && (ColsCount == 1))
			{
				rResult = tLow.CellRef;
			}
			else
			{
				// The last cell is start + count - 1. For example, 3 rows and 2 columns from (1,1)
				// gives $A$1:$B$3.
				TCellAddress tHigh = new TCellAddress(lRow + RowsCount - 1, lCol + ColsCount - 1, true, true);
				rResult = tLow.CellRef + ":" + tHigh.CellRef;
			}
			return rResult;
		}

		/// <summary>
		/// Layout: row 1 holds factor names and row 2 holds actual names. Data starts at row 3,
		/// column 1 holds the sequence, mains start at column 2, and replicates start at column
		/// iNumMains+3, leaving one column blank between them.
		/// </summary>
		private void WriteDOEProWorksheet(int iNumOutput, int iNumSheet, DOEParams Params, double[,] OutputReps, string OutputName)
		{
			//Write Design Matrix
			xlBook.SetCellValue(1,1,"Factor");
			xlBook.SetCellValue(2,1,"Run #");

			//rng_IndependentData
			//  This range includes the seqence number, Run Name and Run # columns.  The first column has 
			//  sequence number we will put in here for ease later.
			for (int iDrow = 0; iDrow < Params.dDesignMatrix.GetLength(0); iDrow++)
				xlBook.SetCellValue(iDrow+3,1,iDrow+1);
			// i is declared outside the loop and is reused by the later loops.
			int i=0;
			for ( ; i < Params.strMainNames.GetLength(0); i++ )
			{
				xlBook.SetCellValue(1,2+i,Params.strMainNames[i]);
				xlBook.SetCellValue(2,2+i,Params.strMainNamesActual[i]);
			}
			for (int iDrow = 0; iDrow < Params.dDesignMatrix.GetLength(0); iDrow++)
			{
				for (int iDcol = 0; iDcol < Params.iNumMains; iDcol++)
					xlBook.SetCellValue(iDrow+3,iDcol+2,Params.dDesignMatrix[iDrow,iDcol]);
			}

			TXlsNamedRange xlsNamedIndt = new TXlsNamedRange();
            xlsNamedIndt.Name = "rng_IndependentData";
            xlsNamedIndt.NameSheetIndex = iNumSheet;
            // With 8 runs and 3 mains this is $A$1:$D$10.
            xlsNamedIndt.RangeFormula = "=" + GetRangeAddress(1,1,(Params.dDesignMatrix.GetLength(0)+2),(Params.iNumMains+1));		//Need the +2 for the two header rows
            xlBook.SetNamedRange(xlsNamedIndt);

			//Write nth Output
			//  Should be in the last column (Params.iNumMains+3) 
			// Retain one per column for easy viewing in Excel..
			xlBook.SetCellValue(1,Params.iNumMains+3,OutputName);			
			for (int i2 = 0; i2 < Params.iNumReps; i2++)
				xlBook.SetCellValue(2,Params.iNumMains+3+i2,"Y"+(i2+1));

			//rng_DependentData
			for (int iorow = 0; iorow < OutputReps.GetLength(0); iorow++)
			{
				for (int iocol = 0; iocol < OutputReps.GetLength(1); iocol++)
				{
					// double.MaxValue marks a replicate with no result, and it is written as an
					// empty cell.
					if (OutputReps[iorow, iocol] == double.MaxValue)
						xlBook.SetCellValue(iorow + 3, Params.iNumMains + 3 + iocol, "");
					else
						xlBook.SetCellValue(iorow + 3, Params.iNumMains + 3 + iocol, OutputReps[iorow, iocol]);
				}
			}
			xlsNamedIndt = new TXlsNamedRange();
            xlsNamedIndt.Name = "rng_DependentData";
            xlsNamedIndt.NameSheetIndex = iNumSheet;
            // With 3 mains, 8 runs and 2 replicates this is $F$3:$G$10.
            xlsNamedIndt.RangeFormula = "=" + GetRangeAddress(3,Params.iNumMains+3,OutputReps.GetLength(0),OutputReps.GetLength(1));		//Need the two Header Rows 
            xlBook.SetNamedRange(xlsNamedIndt);

			//rng_DependentDataCols - this will be the number of reps for the output, for use in the formulas to find the mean and std deviation
			int depDataColStart = (Params.iNumMains+3+OutputReps.GetLength(1)+1);
			xlsNamedIndt = new TXlsNamedRange();
			xlsNamedIndt.Name = "rng_DependentDataCols";
			xlsNamedIndt.NameSheetIndex = iNumSheet;
			// This name is a constant, the replicate count, not a cell range. The OFFSET formulas
			// below use it as a width.
			xlsNamedIndt.RangeFormula = "=" + OutputReps.GetLength(1).ToString();
			xlBook.SetNamedRange(xlsNamedIndt);
			
			// Then the Mean/Std Dev for the next two columns are.  The first column formulas will be =Average(OFFSET(R#C,0,-2,,rng_DependentDataCols), since it is two
			// columns over, and the second is this column over once.  For the standard deviation the formulas will be =Stdev(OFFSET(R#C,0,-3,,rng_DependentDataCols), where
			// -3 is the the number of reps plus two columns.
			//Add template for the headings
			xlBook.SetCellValue(2,depDataColStart,"Y bar");
			if (OutputReps.GetLength(1) > 1)
				xlBook.SetCellValue(2,depDataColStart+1,"S");


			for (int iorow = 0; iorow < OutputReps.GetLength(0); iorow++)
			{
				string cellRef = GetRangeAddress(3+iorow,depDataColStart,1,1);
				// The address is made relative so each row's formula points at its own row.
				cellRef = cellRef.Replace("$","");
				// The offset is -2 and the width is negative, so the block ends two columns left
				// and extends leftward. This relies on exactly one blank column between the last
				// replicate and "Y bar".
				string eqn="=AVERAGE(OFFSET("+cellRef+",0,-2,1,-1*rng_DependentDataCols))";
				TFormula newFormula = new TFormula(eqn);
				xlBook.SetCellValue(3+iorow,depDataColStart,newFormula);
			}
			// The standard deviation is written only when there are at least two replicates,
			// because STDEV of one value has no result.
			if (OutputReps.GetLength(1) > 1)
			{
				for (int iorow = 0; iorow < OutputReps.GetLength(0); iorow++)
				{
					string cellRef = GetRangeAddress(3+iorow,depDataColStart+1,1,1);
					cellRef = cellRef.Replace("$","");
					// The offset is -3 from the S column, which reaches the same last replicate as
					// the mean formula.
					string eqn="=STDEV(OFFSET("+cellRef+",0,-3,1,-1*rng_DependentDataCols))";
					TFormula newFormula = new TFormula(eqn);
					xlBook.SetCellValue(3+iorow,depDataColStart+1,newFormula);
				}
			}
			
			for (int i3 = 0; i3 < Params.strMainNames.GetLength(0); i3++ )
			{
				//Write Column structure & create range with named values of the mains effects
				xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+26,i3+2,Params.strMainNames[i3]);
				xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+27,i3+2,Params.dMainLows[i3]);
				xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+28,i3+2,Params.dMainHighs[i3]);
				xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+29,i3+2,1);	//all factors are 1
			}
			xlsNamedIndt = new TXlsNamedRange();
            xlsNamedIndt.Name = "rng_ColumnStructure";
            xlsNamedIndt.NameSheetIndex = iNumSheet;
            // Its width is iNumMains, while the loop above writes strMainNames.Length columns, so
            // the two must agree.
            xlsNamedIndt.RangeFormula = "=" + GetRangeAddress(Params.dDesignMatrix.GetLength(0)+26,2,4,Params.iNumMains);
            xlBook.SetNamedRange(xlsNamedIndt);

			//Hide those rows
			for (i = 0; i < 4; i++)
				xlBook.SetRowHidden(Params.dDesignMatrix.GetLength(0)+26+i,true);

			//Write interactions names and create range
			if (Params.iNumInteractions > 0)
			{
				for (i = 0; i < Params.strInteractionNames.GetLength(0); i++)
					xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+26,Params.iNumMains+6+i,Params.strInteractionNames[i]);
				xlsNamedIndt = new TXlsNamedRange();
				xlsNamedIndt.Name = "rng_InteractionsNames";
				xlsNamedIndt.NameSheetIndex = iNumSheet;
				xlsNamedIndt.RangeFormula = "=" + GetRangeAddress(Params.dDesignMatrix.GetLength(0)+26,(Params.iNumMains+6), 1, Params.strInteractionNames.GetLength(0));
				xlBook.SetNamedRange(xlsNamedIndt);
			}
			else
			{
				// With no interactions, a single "None" cell keeps rng_InteractionsNames defined.
				xlBook.SetCellValue(Params.dDesignMatrix.GetLength(0)+26,Params.iNumMains+6,"None");
				xlsNamedIndt = new TXlsNamedRange();
				xlsNamedIndt.Name = "rng_InteractionsNames";
				xlsNamedIndt.NameSheetIndex = iNumSheet;
				xlsNamedIndt.RangeFormula = "=" + GetRangeAddress(Params.dDesignMatrix.GetLength(0)+26,(Params.iNumMains+6), 1, 1);
				xlBook.SetNamedRange(xlsNamedIndt);
			}


			//Add Data Validation for Factor Columns
			TDataValidationInfo xlsDVF = new TDataValidationInfo();
			xlsDVF.ValidationType = TDataValidationDataType.Custom;
			// The constant formula makes every edit fail validation. The information box then lets
			// the user either keep the value or cancel.
			xlsDVF.FirstFormula = "=\"Factor Data Validation\"";
			xlsDVF.InCellDropDown = true;
			xlsDVF.ShowErrorBox = true;
			xlsDVF.ErrorBoxCaption = "Design Change Option";
			xlsDVF.ErrorBoxText = "To change the coding (low or high values) press 'Cancel' below and select 'DOE Pro - Modify Design - Change Name, ...' from the menu bar. If you would like to change the value of this selected cell then press OK.";
			xlsDVF.ErrorIcon = TDataValidationIcon.Information;
			TXlsCellRange xlcDVF = new TXlsCellRange(3, 2, (Params.dDesignMatrix.GetLength(0)+2), (1+Params.iNumMains));
			xlBook.AddDataValidation(xlcDVF, xlsDVF);

			//make these sections unlocked for entry of data...
			//Design Matrix c3 (iMains)
			TFlxFormat iFormat = xlBook.GetDefaultFormat;
			// Only cells given this format stay editable once the sheet is protected at the end.
			iFormat.Locked = false;
			int iAddFormat = xlBook.AddFormat(iFormat);
			for (int iDrow = 0; iDrow < Params.dDesignMatrix.GetLength(0); iDrow++)
			{
				for (int iDcol = 0; iDcol < Params.iNumMains; iDcol++)
					xlBook.SetCellFormat(iDrow+3, iDcol+2, iAddFormat);
			}
			// Row 2 (except Sequence, Run Name and Run#)
			iFormat = xlBook.GetDefaultFormat;
			iFormat.FillPattern.Pattern = TFlxPatternStyle.Solid;
			// The same yellow unlocked format is shared by the row-2 names and the output cells.
			iFormat.FillPattern.FgColor = (TExcelColor)Color.Yellow;
			iFormat.Locked = false;
			iAddFormat = xlBook.AddFormat(iFormat);
			for (i = 0 ; i < Params.strMainNames.GetLength(0); i++ )
				xlBook.SetCellFormat(2,2+i,iAddFormat);
			// Outputs
			for (int iorow = 0; iorow < OutputReps.GetLength(0); iorow++)
			{
				for (int iocol = 0; iocol < OutputReps.GetLength(1); iocol++) 
					xlBook.SetCellFormat(iorow+3, Params.iNumMains+3+iocol, iAddFormat);
			}

			//protect worksheet so it won't allow anything except for editing of those unlocked cells
			TSheetProtectionOptions protOpts = new TSheetProtectionOptions(false);
            protOpts.SelectLockedCells = true;
            protOpts.SelectUnlockedCells = true;
            protOpts.Contents = true;
            // No password is set, so protection blocks edits to locked cells but can be removed by
            // anyone.
            xlBook.Protection.SetSheetProtection(null, protOpts);
		}
	}
}
