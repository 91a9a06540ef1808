using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Selratia.Ui.Validators
{
	/// <summary>The kind of value a compare or range validator reads from the control's text.</summary>
	public enum ValidationDataType
	{
		String,
		Integer,
		Double,
		Date,
		Currency,
	}

	/// <summary>How a compare validator sets the control's value against the other value.</summary>
	public enum ValidationCompareOperator
	{
		Equal,
		NotEqual,
		GreaterThan,
		GreaterThanEqual,
		LessThan,
		LessThanEqual,
		DataTypeCheck,
	}

	/// <summary>Fails while the control's text, trimmed, equals InitialValue (by default: while it is empty).</summary>
	public class RequiredFieldValidator : BaseValidator
	{
		[Category("Behavior"), DefaultValue("")]
		public string InitialValue { get; set; } = string.Empty;

		protected override bool EvaluateIsValid()
		{
			return (ControlToValidate.Text ?? string.Empty).Trim() != (InitialValue ?? string.Empty).Trim();
		}
	}

	/// <summary>
	/// Base of the validators that read the control's text as a value of <see cref="Type"/>, in
	/// the current culture. An empty text passes; a RequiredFieldValidator asks for a value.
	/// </summary>
	public abstract class BaseCompareValidator : BaseValidator
	{
		[Category("Behavior"), DefaultValue(ValidationDataType.String)]
		public ValidationDataType Type { get; set; } = ValidationDataType.String;

		/// <summary>Reads <paramref name="text"/> as a value of <paramref name="type"/>; false when it is not one.</summary>
		protected static bool TryConvert(string text, ValidationDataType type, out IComparable value)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			value = null;
			text = (text ?? string.Empty).Trim();
			switch (type)
			{
				case ValidationDataType.Integer:
					if (int.TryParse(text, NumberStyles.Integer, culture, out int i)) { value = i; }
					break;
				case ValidationDataType.Double:
					if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out double d)) { value = d; }
					break;
				case ValidationDataType.Date:
					if (DateTime.TryParse(text, culture, DateTimeStyles.None, out DateTime t)) { value = t; }
					break;
				case ValidationDataType.Currency:
					if (decimal.TryParse(text, NumberStyles.Currency, culture, out decimal m)) { value = m; }
					break;
				default:
					value = text;
					break;
			}
			return value != null;
		}

		protected static int CompareValues(IComparable left, IComparable right, ValidationDataType type)
		{
			return type == ValidationDataType.String
				? string.Compare((string)left, (string)right, StringComparison.CurrentCulture)
				: left.CompareTo(right);
		}
	}

	/// <summary>Fails while the control's value lies outside MinimumValue..MaximumValue (both included).</summary>
	public class RangeValidator : BaseCompareValidator
	{
		[Category("Behavior"), DefaultValue("")]
		public string MinimumValue { get; set; } = string.Empty;

		[Category("Behavior"), DefaultValue("")]
		public string MaximumValue { get; set; } = string.Empty;

		protected override bool EvaluateIsValid()
		{
			string text = (ControlToValidate.Text ?? string.Empty).Trim();
			if (text.Length == 0)
			{
				return true;
			}
			if (!TryConvert(text, Type, out IComparable value))
			{
				return false;
			}
			if (TryConvert(MinimumValue, Type, out IComparable min) && CompareValues(value, min, Type) < 0)
			{
				return false;
			}
			if (TryConvert(MaximumValue, Type, out IComparable max) && CompareValues(value, max, Type) > 0)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Sets the control's value against the text of ControlToCompare or, without one, against
	/// ValueToCompare, with Operator. DataTypeCheck only asks for a value of Type.
	/// </summary>
	public class CompareValidator : BaseCompareValidator
	{
		[Category("Behavior"), DefaultValue(null)]
		public Control ControlToCompare { get; set; }

		[Category("Behavior"), DefaultValue("")]
		public string ValueToCompare { get; set; } = string.Empty;

		[Category("Behavior"), DefaultValue(ValidationCompareOperator.Equal)]
		public ValidationCompareOperator Operator { get; set; } = ValidationCompareOperator.Equal;

		protected override bool EvaluateIsValid()
		{
			string text = (ControlToValidate.Text ?? string.Empty).Trim();
			if (text.Length == 0)
			{
				return true;
			}
			if (!TryConvert(text, Type, out IComparable value))
			{
				return false;
			}
			if (Operator == ValidationCompareOperator.DataTypeCheck)
			{
				return true;
			}

			string otherText = ControlToCompare != null ? ControlToCompare.Text : ValueToCompare;
			if (!TryConvert(otherText, Type, out IComparable other))
			{
				// Nothing to compare with: only the control's own value is checked.
				return true;
			}

			int result = CompareValues(value, other, Type);
			switch (Operator)
			{
				case ValidationCompareOperator.Equal: return result == 0;
				case ValidationCompareOperator.NotEqual: return result != 0;
				case ValidationCompareOperator.GreaterThan: return result > 0;
				case ValidationCompareOperator.GreaterThanEqual: return result >= 0;
				case ValidationCompareOperator.LessThan: return result < 0;
				case ValidationCompareOperator.LessThanEqual: return result <= 0;
				default: return true;
			}
		}
	}

	/// <summary>Fails while the control's text, when not empty, does not match ValidationExpression as a whole.</summary>
	public class RegularExpressionValidator : BaseValidator
	{
		[Category("Behavior"), DefaultValue("")]
		public string ValidationExpression { get; set; } = string.Empty;

		protected override bool EvaluateIsValid()
		{
			string text = (ControlToValidate.Text ?? string.Empty).Trim();
			if (text.Length == 0 || string.IsNullOrEmpty(ValidationExpression))
			{
				return true;
			}
			Match match = Regex.Match(text, ValidationExpression);
			return match.Success && match.Index == 0 && match.Length == text.Length;
		}
	}

	/// <summary>Leaves the check to the handlers of its Validating event.</summary>
	public class CustomValidator : BaseValidator
	{
		public delegate void ValidatingEventHandler(object sender, ValidatingCancelEventArgs e);

		/// <summary>What a Validating handler gets: the control, and Valid to set (true unless a handler clears it).</summary>
		public class ValidatingCancelEventArgs : EventArgs
		{
			public ValidatingCancelEventArgs(bool valid, Control controlToValidate)
			{
				Valid = valid;
				ControlToValidate = controlToValidate;
			}

			public bool Valid { get; set; }

			public Control ControlToValidate { get; }
		}

		[Category("Action")]
		public event ValidatingEventHandler Validating;

		protected override bool EvaluateIsValid()
		{
			var args = new ValidatingCancelEventArgs(true, ControlToValidate);
			Validating?.Invoke(this, args);
			return args.Valid;
		}
	}
}
