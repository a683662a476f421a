using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Text;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// The BugzScoutReport object is used to report any type of bugs, or
/// exception message to FogBugz and create a new tracking incident in
/// a corporations BugTracking database.
/// </summary>
public partial class BugzScoutReport {

		/// <summary>
		/// These public fields are the report's settings. Neither constructor sets ExtraVersion,
		/// Email, DefaultMessage, ExtraInformation or UserInformation, so they stay null until the
		/// caller assigns them.
		/// </summary>
		public  String ExtraVersion;
		public  string Url;
		public  string FogBugzID;
		public  string Project;
		public  string Area;
		public  string Email;
		public  string DefaultMessage;
		public  bool ForceNewBug;
		public  bool addUserAndMachineInformation;
		public  String ExtraInformation;
		public  string UserInformation;

		/// <summary>
		/// The description constructor and the Description setter assign this field. The exception
		/// constructor does not set it directly.
		/// </summary>
		private string description;

		private System.Exception exception;

		/// <summary>
		/// This constructor is used when you want to report an exception that happend
		/// during execution.  The extra information section will be populated with
		/// the message contained in the error and a stack trace
		/// </summary>
		/// <param name="Url">The Url of your Fog Bugz server</param>
		/// <param name="FogBugzID">The Id of this specific failure (have one for each
		/// bug you report, so we can associate multiple errors with a bug.)
		/// </param>
		/// <param name="ex">The exception object you want to report on (so the
		/// message and stack trace are copied into the Extra Information
		///  and are logged as well.</param>
		/// <param name="Project">The Fog Bugz project this bug or exception belongs to</param>
		/// <param name="Area">The project area that this error occurred in</param>
		public BugzScoutReport(String Url,String FogBugzID,System.Exception ex, 
							String Project,String Area) {

			this.Url			=	Url;
			this.FogBugzID		=	FogBugzID;
			this.Project		=	Project;
			this.Area			=	Area;

			ForceNewBug			=	false;
			addUserAndMachineInformation = false;
            
			// Unlike the other constructor, this one passes the exception on through the Exception
			// member instead of setting a description.
			Exception			=	ex;
		}

		/// <summary>
		///  This constructor is designed to be used when you determine that
		/// an error has occurred, but don't generate an exception in your code
		/// (for instance when a database query returns no results, it is sometimes
		/// considered an error, assuming that there must always be at least one
		/// result.)
		/// </summary>
		/// <param name="Url">The Url of your Fog Bugz server</param>
		/// <param name="FogBugzID">The Id of this specific failure (have one for each
		/// bug you report, so we can associate multiple errors with a bug.)
		/// </param>
		/// <param name="description">The description of the error</param>
		/// <param name="Project">The Fog Bugz project this bug or exception belongs to</param>
		/// <param name="Area">The project area that this error occurred in</param>

		public BugzScoutReport(string Url,string FogBugzID,string description,
								string Project,
								string Area) {

			this.Url			=	Url;
			this.FogBugzID		=	FogBugzID;
			this.description	=	description;
			this.Project		=	Project;
			this.Area			=	Area;

			ForceNewBug			=	false;
			addUserAndMachineInformation = false;
		}

/// <summary>
/// Rebuilt on every read from Description and ExtraInformation. For example, "Disk full" with "at
/// Save()" gives "Disk full\r\nat Save()".
/// </summary>
public string Report {

		get {

			// A null Description gives an empty builder, and appending a null ExtraInformation
			// adds nothing. With both null, the report is just a line break.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(Description);
			// The separator is always written, even when one of the two parts is empty.
			sb.Append(System.Environment.NewLine);

			// Add the Extra Information section 
			sb.Append(ExtraInformation);

			return sb.ToString();
		}
	}

/// <summary>
/// The exception being reported. Setting it sets the description to its message and the extra
/// information to its message and stack trace.
/// </summary>
public System.Exception Exception {

		get { return exception; }
		set {
			exception = value;
			description = value.Message;
			ExtraInformation = value.Message + System.Environment.NewLine + value.StackTrace;
		}
	}

/// <summary>
/// Sends the report to the scout submission page at Url and gives back the text of the server's
/// Success answer. An Error answer, or a failed connection, is thrown to the caller.
/// </summary>
public string Submit() {

		System.Text.StringBuilder extra = new System.Text.StringBuilder(ExtraInformation);
		if (ExtraVersion != null) {
			extra.Append(System.Environment.NewLine + "Version: " + ExtraVersion);
		}
		if (UserInformation != null) {
			extra.Append(System.Environment.NewLine + UserInformation);
		}
		if (addUserAndMachineInformation) {
			extra.Append(System.Environment.NewLine + "User: " + System.Environment.UserName);
			extra.Append(System.Environment.NewLine + "Machine: " + System.Environment.MachineName);
		}

		string fields = "ScoutUserName=" + HttpUtility.UrlEncode(FogBugzID) +
			"&ScoutProject=" + HttpUtility.UrlEncode(Project) +
			"&ScoutArea=" + HttpUtility.UrlEncode(Area) +
			"&Description=" + HttpUtility.UrlEncode(Description) +
			"&Extra=" + HttpUtility.UrlEncode(extra.ToString()) +
			"&Email=" + HttpUtility.UrlEncode(Email) +
			"&ScoutDefaultMessage=" + HttpUtility.UrlEncode(DefaultMessage) +
			"&ForceNewBug=" + (ForceNewBug ? "1" : "0");

		System.Net.WebClient client = new System.Net.WebClient();
		client.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
		string answer = client.UploadString(Url, fields);

		int start = answer.IndexOf("<Success>");
		int end = answer.IndexOf("</Success>");
		if (start == -1 || end < start) {
			throw new ApplicationException("The server did not accept the report: " + answer);
		}
		return HttpUtility.HtmlDecode(answer.Substring(start + 9, end - start - 9));
	}

public string Description {

		get { return description; }
		set { description = value; }
	}

}
