using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Ui.Validators
{
	/// <summary>
	/// A component that checks the text of one control (ControlToValidate) when the control is
	/// left or when Validate is called, and shows an error icon with ErrorMessage beside the
	/// control while the check fails. Every validator that has a control is known to the container
	/// validators, which find the validators of the controls they hold.
	/// </summary>
	[ToolboxItemFilter("System.Windows.Forms")]
	public abstract class BaseValidator : Component, ISupportInitialize
	{
		private static readonly List<BaseValidator> validators = new List<BaseValidator>();

		private readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
		private Control controlToValidate;
		private string errorMessage = string.Empty;
		private bool isValid = true;

		[Category("Behavior"), DefaultValue(null)]
		public Control ControlToValidate
		{
			get => controlToValidate;
			set
			{
				if (controlToValidate != null)
				{
					controlToValidate.Validating -= ControlToValidate_Validating;
				}
				controlToValidate = value;
				lock (validators)
				{
					validators.Remove(this);
					if (controlToValidate != null)
					{
						validators.Add(this);
					}
				}
				if (controlToValidate != null)
				{
					controlToValidate.Validating += ControlToValidate_Validating;
				}
			}
		}

		[Category("Appearance"), DefaultValue("")]
		public string ErrorMessage
		{
			get => errorMessage;
			set
			{
				errorMessage = value ?? string.Empty;
				if (!isValid && controlToValidate != null)
				{
					errorProvider.SetError(controlToValidate, errorMessage);
				}
			}
		}

		/// <summary>The icon shown beside the control while the check fails; null (as LoginForm's designer sets it) keeps the standard error icon.</summary>
		[Category("Appearance")]
		public Icon Icon
		{
			get => errorProvider.Icon;
			set => errorProvider.Icon = value ?? errorProvider.Icon;
		}

		[Browsable(false)]
		public bool IsValid => isValid;

		/// <summary>Checks the control now and shows or clears the error icon.</summary>
		public void Validate()
		{
			if (controlToValidate == null || !validationEnabled || validationSuspended) // switches: used by LoginForm
			{
				isValid = true;
				return;
			}

			isValid = EvaluateIsValid();
			errorProvider.SetError(controlToValidate, isValid ? string.Empty : errorMessage);
		}

		/// <summary>Whether the control's present value passes this validator's check.</summary>
		protected abstract bool EvaluateIsValid();

		/// <summary>The validators whose control lies in <paramref name="container"/> (itself included), in tab order.</summary>
		internal static List<BaseValidator> ValidatorsWithin(Control container)
		{
			var found = new List<BaseValidator>();
			if (container == null)
			{
				return found;
			}

			lock (validators)
			{
				foreach (BaseValidator validator in validators)
				{
					for (Control control = validator.controlToValidate; control != null; control = control.Parent)
					{
						if (control == container)
						{
							found.Add(validator);
							break;
						}
					}
				}
			}

			found.Sort((a, b) => a.controlToValidate.TabIndex.CompareTo(b.controlToValidate.TabIndex));
			return found;
		}

		private void ControlToValidate_Validating(object sender, CancelEventArgs e)
		{
			Validate();
		}

		// used by LoginForm: switching a validator off and on, and a container
		// switching all of its validators off for a while without touching their own switches.
		private bool validationEnabled = true;
		private bool validationSuspended;

		/// <summary>Stops checking: the control counts as valid and its error icon is cleared.</summary>
		public void DisableValidation()
		{
			validationEnabled = false;
			ClearError();
		}

		/// <summary>Checks again from now on; with <paramref name="validate"/> the control is checked at once.</summary>
		public void EnableValidation(bool validate = true)
		{
			validationEnabled = true;
			if (validate)
			{
				Validate();
			}
		}

		/// <summary>Set by a container validator's DisableValidation/EnableValidation.</summary>
		internal bool ValidationSuspended
		{
			get => validationSuspended;
			set
			{
				validationSuspended = value;
				if (value)
				{
					ClearError();
				}
			}
		}

		private void ClearError()
		{
			isValid = true;
			if (controlToValidate != null)
			{
				errorProvider.SetError(controlToValidate, string.Empty);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ControlToValidate = null;
				errorProvider.Dispose();
			}
			base.Dispose(disposing);
		}

		// The designer brackets a validator's settings with BeginInit/EndInit; nothing waits for them.
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
