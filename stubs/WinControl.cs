// Stand-in for Produire.WinControl: its notifier writes each message to standard output instead of
// showing a message box, so that a run can be read.
using System;

namespace Produire.CoreLibrary
{
	public class WinFormMessageNotifier : IMessageNotifier
	{
		public void Show(String message)
		{
			Console.WriteLine(message);
		}
	}
}
