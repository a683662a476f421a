using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;

internal partial class NameComponent {
	// NameComponent elements
	NameComponentType type;
	int stringstart;
	int stringlength;
	int nextnumber;
	int interval;
	int digits;
	string strformat;
	string textcomponent;

	// For parsing of NameComponents
	static Regex numeric_start_increment = new Regex(@"auto\(startat:(?<digits>\d)(\s*(,|%)\s*)increment:(?<interval>\d+)\)",RegexOptions.IgnoreCase);
	static Regex numeric_start_noincrement = new Regex(@"auto\(startat:(?<digits>\d)\)",RegexOptions.IgnoreCase);
	static Regex basic_numeric = new Regex(@"auto~#",RegexOptions.IgnoreCase);
	static Regex name_start_length = new Regex(@"name\(startat:(?<start>\d+)(?:,|%)length:(?<length>\d+)(?:,|%)basename\)",RegexOptions.IgnoreCase);
	static Regex name_start_nolength = new Regex(@"name\((?<end>end:)?(?<start>\d+)(?:,|%)basename\)",RegexOptions.IgnoreCase);
	static Regex basic_name = new Regex(@"name~",RegexOptions.IgnoreCase);
	static Regex auto_start_digits = new Regex(@"auto\(startat:(?<digits>\d+)(?:,|%)digits\)",RegexOptions.IgnoreCase);
	static Regex auto_start_nodigits = new Regex(@"auto\(startat:(?<digits>\d+)\)",RegexOptions.IgnoreCase);
	static Regex basic_auto = new Regex(@"auto",RegexOptions.IgnoreCase);
	static Regex date_pattern = new Regex(@"date\(format:(?<format>.+)\)",RegexOptions.IgnoreCase);
	static Regex basic_date = new Regex(@"date",RegexOptions.IgnoreCase);
	/// <summary>
	/// Matches a run of literal text up to the next '{'.
	/// </summary>
	static Regex unrecognised = new Regex(@"[^{]+");

	static RegistryKey rk;

	// public interface
	public string NextComponent(PicnamFileset file) {
		string result = null;
		string fname = null;
		if (type == NameComponentType.none || type == NameComponentType.text ||
				type == NameComponentType.counter ) {
				result = this.NextComponent();
				}
		else if (type == NameComponentType.date) {
			DateTime deftime, value;
			// Zero ticks serves as the "no capture date" marker, which yields an empty component.
			deftime = new DateTime(0L);
			value = file.EXIFDateTime;
			if (value != deftime) {
				DateTime time = (DateTime)file.EXIFDateTime;
				// For date components, textcomponent holds the DateTime format string.
				result = time.ToString(textcomponent);
				}
			else
				result = string.Empty;
			}
		else {
			// name type
			fname = Path.GetFileNameWithoutExtension(file.Name);
			// default action is to return the whole filename
			if (stringstart == -1 && stringlength == -1)
				result = fname;
			else if (stringlength == -1) {
				// From startIndex to the start of the string
				result = fname.Substring(0,Math.Min(stringstart,fname.Length));
				}
			else if (stringstart == -1) {
				// From the strinlength from the -startIndex
				result = fname.Substring(Math.Max(0,fname.Length - stringlength),
							Math.Min(stringlength,fname.Length));
				}
			else if (stringstart > fname.Length) {
				// Something's wrong, but throwing and exception is not usefull here
				result = "";
				}
			else {
				//Normal case
				result = fname.Substring(stringstart - 1,
							Math.Min(stringlength,fname.Length - (stringstart - 1)));
				}
			}

		return result;
		}

	public NameComponentType Type() {
		NameComponentType result = type;
		return result;
		}

	public bool IsAutoNumber() {
		bool result = (type == NameComponentType.counter);
		return result;
		}
	}
