/*
 * Turns a file naming template into a list of components and produces each component's text for a
 * given file. ParseTemplate splits the template into literal text and brace-enclosed pieces, and
 * the constructor parses each piece once into a kind: text, counter, name slice, date or none.
 * NextComponent is then called for each file. Counters keep their own state and advance on every
 * call, so numbering continues only while the same component objects are reused.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;

internal partial class NameComponent {
	// NameComponent elements
	NameComponentType type;
	/// <summary>
	/// A value of -1 in stringstart or stringlength means that bound was not given; stringstart
	/// counts characters from 1.
	/// </summary>
	int stringstart;
	int stringlength;
	int nextnumber;
	int interval;
	int digits;
	string strformat;
	/// <summary>
	/// Holds the literal text for a text piece, or the DateTime format string for a date piece.
	/// </summary>
	string textcomponent;

	// For parsing of NameComponents
	static Regex numeric_start_increment = new Regex(@"auto\(startat:(?<digits>\d+)(\s*(,|%)\s*)increment:(?<interval>\d+)\)",RegexOptions.IgnoreCase);
	static Regex numeric_start_noincrement = new Regex(@"auto\(startat:(?<digits>\d)\)",RegexOptions.IgnoreCase);
	static Regex basic_numeric = new Regex(@"auto~#",RegexOptions.IgnoreCase);
	static Regex name_start_length = new Regex(@"name\(startat:(?<start>\d+)(?:,|%)length:(?<length>\d+)(?:,|%)basename\)",RegexOptions.IgnoreCase);
	static Regex name_start_nolength = new Regex(@"name\((?<end>end:)?(?<start>\d+)(?:,|%)basename\)",RegexOptions.IgnoreCase);
	static Regex basic_name = new Regex(@"name~",RegexOptions.IgnoreCase);
	static Regex auto_start_digits = new Regex(@"auto\(startat:(?<digits>\d+)(?:,|%)digits\)",RegexOptions.IgnoreCase);
	static Regex auto_start_nodigits = new Regex(@"auto\(startat:(?<digits>\d+)\)",RegexOptions.IgnoreCase);
	/// <summary>
	/// None of these patterns is anchored, so each matches anywhere in the piece; basic_auto
	/// accepts any piece containing auto, which is why the constructor tries it only after the
	/// longer counter forms.
	/// </summary>
	static Regex basic_auto = new Regex(@"auto",RegexOptions.IgnoreCase);
	static Regex date_pattern = new Regex(@"date\(format:(?<format>.+)\)",RegexOptions.IgnoreCase);
	static Regex basic_date = new Regex(@"date",RegexOptions.IgnoreCase);
	/// <summary>
	/// Any run without an opening brace, closing braces included, counts as literal text.
	/// </summary>
	static Regex unrecognised = new Regex(@"[^{]+");

	static RegistryKey rk;

	/// <summary>
	/// Splits a naming template into its pieces: literal text outside braces and components in
	/// braces, for example "Trip {auto}" gives the text "Trip " and a counter.
	/// </summary>
	public static ArrayList ParseTemplate(string template) {
		ArrayList result = new ArrayList();
		int position = 0;
		while (position < template.Length) {
			Match text = unrecognised.Match(template, position);
			if (text.Success && text.Index == position) {
				result.Add(new NameComponent(text.Value));
				position = position + text.Length;
				}
			else {
				int close = template.IndexOf('}', position);
				// With no closing brace the piece runs to the end of the template, so Trip {auto
				// still yields a counter.
				if (close == -1) {
					close = template.Length - 1;
					}
				result.Add(new NameComponent(template.Substring(position, close - position + 1)));
				position = close + 1;
				}
			}
		return result;
		}

	/// <summary>
	/// A piece in braces is parsed as a component; anything else is literal text. A component that
	/// none of the patterns recognises gives an empty string.
	/// </summary>
	public NameComponent(string piece) {
		// Checks run from most to least specific and the first match wins; a piece in braces
		// starts as a counter from 1 with step 1 and no padding, and keeps those values if only a
		// basic counter pattern matches.
		Match m = null;
		type = NameComponentType.counter;
		nextnumber = 1;
		interval = 1;
		digits = 0;
		stringstart = -1;
		stringlength = -1;
		if (!piece.StartsWith("{")) {
			type = NameComponentType.text;
			textcomponent = piece;
			}
		else if ((m = numeric_start_increment.Match(piece)).Success) {
			// For auto(startat:5,increment:2), calls to NextComponent give 5, 7, 9; a start value
			// too large for int makes int.Parse throw OverflowException.
			nextnumber = int.Parse(m.Groups["digits"].Value);
			interval = int.Parse(m.Groups["interval"].Value);
			}
		else if ((m = auto_start_digits.Match(piece)).Success) {
			nextnumber = int.Parse(m.Groups["digits"].Value);
			// the width of the start value given, such as 001, sets the zero padding
			digits = m.Groups["digits"].Length;
			}
		else if ((m = numeric_start_noincrement.Match(piece)).Success ||
				(m = auto_start_nodigits.Match(piece)).Success) {
			nextnumber = int.Parse(m.Groups["digits"].Value);
			}
		else if (basic_numeric.IsMatch(piece) || basic_auto.IsMatch(piece)) {
			// counter from 1
			}
		else if ((m = name_start_length.Match(piece)).Success) {
			type = NameComponentType.name;
			// For a file named IMG_1234.jpg, startat:3 with length:4 gives G_12, the four
			// characters starting at the third; a start below 1 or past the end of the name gives
			// an empty string.
			stringstart = int.Parse(m.Groups["start"].Value);
			stringlength = int.Parse(m.Groups["length"].Value);
			}
		else if ((m = name_start_nolength.Match(piece)).Success) {
			type = NameComponentType.name;
			if (m.Groups["end"].Success) {
				// With end:, the number is a count from the end, so end:4 on IMG_1234 gives 1234;
				// without it, name(5,basename) gives the first five characters, IMG_1.
				stringlength = int.Parse(m.Groups["start"].Value);
				}
			else {
				stringstart = int.Parse(m.Groups["start"].Value);
				}
			}
		else if (basic_name.IsMatch(piece)) {
			type = NameComponentType.name;
			}
		else if ((m = date_pattern.Match(piece)).Success) {
			type = NameComponentType.date;
			textcomponent = m.Groups["format"].Value;
			}
		else if (basic_date.IsMatch(piece)) {
			type = NameComponentType.date;
			textcomponent = "yyyy-MM-dd";
			}
		else {
			type = NameComponentType.none;
			}
		}

	public string NextComponent() {
		string result = null;
		if (type == NameComponentType.text) {
			result = textcomponent;
			}
		else if (type == NameComponentType.counter) {
			// PadLeft with digits of 0 leaves the number unchanged, so padding only comes from a
			// start value written with leading zeros, such as 001.
			result = nextnumber.ToString().PadLeft(digits, '0');
			nextnumber = nextnumber + interval;
			}
		else {
			result = string.Empty;
			}
		return result;
		}

	// public interface
	public string NextComponent(PicnamFileset file) {
		string result = null;
		string fname = null;
		if (type == NameComponentType.none || type == NameComponentType.text ||
				type == NameComponentType.counter ) {
				// Text, counter and unrecognised pieces need nothing from the file, so they share
				// the parameterless overload, which also advances the counter.
				result = this.NextComponent();
				}
		else if (type == NameComponentType.date) {
			DateTime deftime, value;
			deftime = new DateTime(0L);
			value = file.EXIFDateTime;
			// A DateTime of zero ticks is treated as no date and gives an empty string rather than
			// a formatted minimum date.
			if (value != deftime) {
				result = value.ToString(textcomponent);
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
				// The first stringstart characters
				result = fname.Substring(0,Math.Min(stringstart,fname.Length));
				}
			else if (stringstart == -1) {
				// The last stringlength characters
				result = fname.Substring(Math.Max(0,fname.Length - stringlength),
							Math.Min(stringlength,fname.Length));
				}
			else if (stringstart > fname.Length || stringstart < 1) {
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
		return type;
		}

	public bool IsAutoNumber() {
		return (type == NameComponentType.counter);
		}
	}
