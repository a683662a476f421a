using System;
using System.Windows.Forms;

namespace bugtest
{
	/// <summary>
	/// bugtest URL [DESCRIPTION]: reports the description, or an exception that it throws, to the
	/// scout page at URL, prints the server's answer and shows the report's text.
	/// </summary>
	public class BugTest
	{
		[STAThread]
		static void Main(string[] args)
		{
			BugzScoutReport report = null;

			if (args.Length == 0) {
				Console.WriteLine("bugtest URL [DESCRIPTION]");
				return;
			}
			if (args.Length > 1) {
				report = new BugzScoutReport(args[0], "bugtest", args[1], "bugtest", "Misc");
			}
			else {
				try {
					throw new ApplicationException("bugtest: an exception thrown to be reported");
				}
				catch (Exception ex) {
					report = new BugzScoutReport(args[0], "bugtest", ex, "bugtest", "Misc");
				}
			}
			try {
				Console.WriteLine(report.Submit());
			}
			catch (Exception ex) {
				Console.WriteLine(ex.Message);
			}

			ReportDetails details = new ReportDetails();
			details.strDetails = report.Report;
			Application.Run(details);
		}
	}
}
