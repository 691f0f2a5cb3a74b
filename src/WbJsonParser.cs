/*
 * Reads the licence server's answer: one JSON object. Strings (with their escapes), numbers (long
 * when integral, otherwise double), true, false, null, nested objects (Dictionary) and arrays
 * (List). Text that is not one well-formed object throws a FormatException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class WbJsonParser
{
	private string json;
	private int index;

	public WbJsonParser(string json)
	{
		this.json = json;
	}

	/// <summary>
	/// Parse sets index back to 0, so one parser can parse its text again; after the object only
	/// whitespace may follow. For example, "{} x" passes the object, skips the space and throws at
	/// position 3.
	/// </summary>
	public Dictionary<string, object> Parse()
	{
		index = 0;
		Dictionary<string, object> result = ParseObject();
		SkipWhitespace();
		if (index < json.Length)
		{
			throw Error("text after the object");
		}
		return result;
	}

	/// <summary>
	/// Peek skips the whitespace before each token, so spaces and line breaks may appear between
	/// any tokens of an object.
	/// </summary>
	private Dictionary<string, object> ParseObject()
	{
		Expect('{');
		Dictionary<string, object> dict = new Dictionary<string, object>();
		if (Peek() == '}')
		{
			index++;
			return dict;
		}
		while (true)
		{
			if (Peek() != '"')
			{
				throw Error("a name in quotes expected");
			}
			string name = ParseString();
			Expect(':');
			// A repeated name overwrites the earlier value, so the last one wins.
			dict[name] = ParseValue();
			// The separator is consumed before it is checked. At the end of the text Peek returns
			// '\0', so an unclosed object such as {"a":1 throws "',' or '}' expected".
			char next = Peek();
			index++;
			if (next == '}')
			{
				return dict;
			}
			if (next != ',')
			{
				throw Error("',' or '}' expected");
			}
		}
	}

	private List<object> ParseArray()
	{
		Expect('[');
		List<object> list = new List<object>();
		if (Peek() == ']')
		{
			index++;
			return list;
		}
		while (true)
		{
			list.Add(ParseValue());
			char next = Peek();
			index++;
			if (next == ']')
			{
				return list;
			}
			if (next != ',')
			{
				throw Error("',' or ']' expected");
			}
		}
	}

	private object ParseValue()
	{
		char c = Peek();
		if (c == '{') return ParseObject();
		if (c == '[') return ParseArray();
		if (c == '"') return ParseString();
		// Only '-' or a digit starts a number; a leading '+' or '.' falls through to "a value
		// expected".
		if (c == '-' || (c >= '0' && c <= '9')) return ParseNumber();
		// ParseWord only matches the word's letters, so "trueX" returns true here and the stray X
		// fails in the calling object or array.
		if (ParseWord("true")) return true;
		if (ParseWord("false")) return false;
		if (ParseWord("null")) return null;
		throw Error("a value expected");
	}

	private string ParseString()
	{
		Expect('"');
		StringBuilder text = new StringBuilder();
		while (true)
		{
			if (index >= json.Length)
			{
				throw Error("unterminated string");
			}
			char c = json[index++];
			if (c == '"')
			{
				return text.ToString();
			}
			// Characters below a space must arrive escaped inside a string.
			if (c < ' ')
			{
				throw Error("control character in string");
			}
			if (c != '\\')
			{
				text.Append(c);
				continue;
			}
			if (index >= json.Length)
			{
				throw Error("unterminated string");
			}
			char escape = json[index++];
			switch (escape)
			{
				case '"': text.Append('"'); break;
				case '\\': text.Append('\\'); break;
				case '/': text.Append('/'); break;
				case 'b': text.Append('\b'); break;
				case 'f': text.Append('\f'); break;
				case 'n': text.Append('\n'); break;
				case 'r': text.Append('\r'); break;
				case 't': text.Append('\t'); break;
				case 'u':
					int code;
					if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
					{
						throw Error("four hex digits expected after \\u");
					}
					text.Append((char)code);
					index += 4;
					break;
				default:
					throw Error("unknown escape \\" + escape);
			}
		}
	}

	private object ParseNumber()
	{
		int start = index;
		bool integral = true;
		if (json[index] == '-') index++;
		// A lone "-" or "-a" has no digits and throws here.
		if (Digits() == 0) throw Error("digits expected");
		if (index < json.Length && json[index] == '.')
		{
			integral = false;
			index++;
			if (Digits() == 0) throw Error("digits expected after '.'");
		}
		if (index < json.Length && (json[index] == 'e' || json[index] == 'E'))
		{
			integral = false;
			index++;
			if (index < json.Length && (json[index] == '+' || json[index] == '-')) index++;
			if (Digits() == 0) throw Error("digits expected in the exponent");
		}
		string number = json.Substring(start, index - start);
		long whole;
		// Integral text outside the range of long, such as 9223372036854775808, fails TryParse and
		// is returned as a double. "1.5e3" skips this branch and gives 1500.0.
		if (integral && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
		{
			return whole;
		}
		return double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Digits advances index over the digits and returns how many there were, 0 when the next
	/// character is not a digit.
	/// </summary>
	private int Digits()
	{
		int start = index;
		while (index < json.Length && json[index] >= '0' && json[index] <= '9') index++;
		return index - start;
	}

	private bool ParseWord(string word)
	{
		if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0)
		{
			return false;
		}
		index += word.Length;
		return true;
	}

	private void Expect(char c)
	{
		if (Peek() != c)
		{
			throw Error("'" + c + "' expected");
		}
		index++;
	}

	// Skips whitespace and returns the next character, '\0' at the end of the text.
	private char Peek()
	{
		SkipWhitespace();
		return index < json.Length ? json[index] : '\0';
	}

	private void SkipWhitespace()
	{
		while (index < json.Length && (json[index] == ' ' || json[index] == '\t' || json[index] == '\n' || json[index] == '\r')) index++;
	}

	private FormatException Error(string what)
	{
		// The position is index at the time of the error, usually just past the character that
		// failed.
		return new FormatException("JSON: " + what + " at position " + index);
	}
}
