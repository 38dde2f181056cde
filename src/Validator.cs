/*
 * Wraps one value, given as text or as an int, and checks it against an inclusive integer range or
 * a regular expression, keeping a message about the failure in ValidationResult.
 */
using System.Text.RegularExpressions;

namespace evbelor
{
	public class Validator
	{
		#region Members
		private string _text;
		private int _number;
		private string _validationResult = "";
		#endregion

		#region Properties
		public string ValidationResult { get { return _validationResult; } }
		#endregion

		#region Methods
		public Validator(string text)
		{
			_text = text;
		}

		public Validator(int number)
		{
			_number = number;
		}

		public bool Validate(int min, int max)
		{
			_validationResult = "";
			int number = 0;
			bool result = true;

			// A Validator built from an int, or from a null string, has null text and checks
			// _number instead, which is 0 in the second case.
			if (_text != null)
			{
				result = int.TryParse(_text, out number);
			}
			else
			{
				number = _number;
			}

			if (!result || number < min || number > max)
			{
				_validationResult = "Value must be between " + min + " and " + max + "!";
				result = false;
			}

			return result;
		}

		public bool Validate(string expression)
		{
			Regex regex = new Regex(expression);
			bool result = true;

			if (!regex.Match(_text).Success)
			{
				_validationResult = "Value must match regular expression: " + expression + "!";
				result = false;
			}

			return result;
		}
		#endregion
	}
}
