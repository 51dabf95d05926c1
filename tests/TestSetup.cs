// WinForms under Mono is not safe on two threads at once: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dradevo.Tests
{
	internal static class WinForms
	{
		/// <summary>
		/// Lets windows that earlier tests left to the garbage collector go, and their messages
		/// pass, before a test waits on a modal dialog.
		/// </summary>
		public static void Settle()
		{
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.Windows.Forms.Application.DoEvents();
		}
	}
}
