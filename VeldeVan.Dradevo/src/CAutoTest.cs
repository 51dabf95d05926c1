/*
 * Keeps a numbered, timestamped text log in log.txt in the working directory: the constructor
 * overwrites the file, each Update appends one line, and OpenFile starts a process on the file.
 */
using System;

using System.IO;

namespace VeldeVan.Dradevo
{
	public class CAutoTest
	{
		private System.IO.TextWriter tw;
		private int iCount = 0;
		public CAutoTest()
		{

			tw = new StreamWriter("log.txt",false);
			string temp = ConvertToFill("Initializing");
			
			tw.WriteLine(iCount.ToString() + temp + System.DateTime.Now);
			iCount++;
			tw.Close();
		}

		private string ConvertToFill(string strText)
		{
			// Prefixes five spaces and pads to 70 characters so the timestamps line up;
			// "Initializing" becomes 17 characters plus 53 spaces, and longer text is left
			// unpadded.
			string strRet = "     " + strText;
			if (strRet.Length < 70)
			{
				for (int i = strRet.Length; i<70;i++)
				{
					strRet += " ";
				}
			}
			return strRet;

		}
		public void Update(string strText)
		{
			// Reopens in append mode and closes after each line, so the file is not held open
			// between calls while iCount keeps numbering.
			tw = new StreamWriter("log.txt",true);
			tw.WriteLine(iCount.ToString() + ConvertToFill(strText) + System.DateTime.Now);
			iCount++;
			tw.Close();
		}
		public void OpenFile()
		{
			System.Diagnostics.Process proc = new System.Diagnostics.Process();
			proc.StartInfo.FileName = "log.txt";
			proc.StartInfo.Verb = ""; // open
			proc.StartInfo.CreateNoWindow = true;
			proc.Start();
		}
	}
}
