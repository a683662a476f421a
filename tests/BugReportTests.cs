/*
 * Each test starts the report server script with python3 on a free local port and sends reports to
 * it. The constructor climbs from the test's base folder until it finds stubs/scout_server.py,
 * runs it from there, and waits for its first output line; every report received is then read back
 * as one more line of output. Dispose kills the server after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Picnam.Tests {
	/// <summary>
	/// Reports sent to the scout stand-in in stubs/, started on a free local port.
	/// </summary>
	public class BugReportTests : IDisposable {
		Process server;
		string url;

		static int FreePort() {
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// The port is released again so the server can bind it; a later call that does not
			// start a server gets a port nothing listens on.
			listener.Stop();
			return port;
		}

		public BugReportTests() {
			int port = FreePort();
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "stubs/scout_server.py"))) {
				folder = Path.GetDirectoryName(folder.TrimEnd('/'));
			}
			ProcessStartInfo start = new ProcessStartInfo("python3", "stubs/scout_server.py " + port);
			start.WorkingDirectory = folder;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			server = Process.Start(start);
			// Blocks until the server prints its first line, so no report is sent before it is
			// ready.
			server.StandardOutput.ReadLine();
			url = "http://127.0.0.1:" + port + "/scoutSubmit.asp";
		}

		public void Dispose() {
			server.Kill();
			server.WaitForExit();
		}

		[Fact]
		public void ReportOfAnExceptionIsSentAndAnswered() {
			BugzScoutReport report = null;
			try {
				throw new InvalidOperationException("Disk full");
			}
			catch (Exception ex) {
				report = new BugzScoutReport(url, "tester", ex, "Picnam", "Misc");
			}
			Assert.Equal("Disk full", report.Description);
			Assert.StartsWith("Disk full" + Environment.NewLine + "Disk full" + Environment.NewLine, report.Report);
			Assert.Contains("ReportOfAnExceptionIsSentAndAnswered", report.ExtraInformation);
			report.ExtraVersion = "1.2";
			report.addUserAndMachineInformation = true;
			report.DefaultMessage = "Thank you";
			Assert.Equal("Thank you", report.Submit());
			string received = server.StandardOutput.ReadLine();
			Assert.Contains("'ScoutProject': 'Picnam'", received);
			Assert.Contains("Version: 1.2", received);
			Assert.Contains("Machine: " + Environment.MachineName, received);
		}

		[Fact]
		public void ErrorAnswerAndFailedConnectionReachTheCaller() {
			// An empty project makes Submit throw with a message that names ScoutProject; the port
			// from a fresh FreePort call has no listener, so the second Submit fails with a
			// WebException.
			BugzScoutReport report = new BugzScoutReport(url, "tester", "Disk full", "", "Misc");
			Exception refused = Assert.ThrowsAny<Exception>(delegate { report.Submit(); });
			Assert.Contains("ScoutProject", refused.Message);
			report.Project = "Picnam";
			report.Url = "http://127.0.0.1:" + FreePort() + "/scoutSubmit.asp";
			Assert.Throws<WebException>(delegate { report.Submit(); });
		}
	}
}
