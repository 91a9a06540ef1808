using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Ui.Validators
{
	/// <summary>The validators a container validator found, in the tab order of their controls.</summary>
	public class ValidatorCollection : IEnumerable<BaseValidator>
	{
		private readonly List<BaseValidator> validators;

		internal ValidatorCollection(List<BaseValidator> validators)
		{
			this.validators = validators;
		}

		public int Count => validators.Count;

		public BaseValidator this[int index] => validators[index];

		public BaseValidatorCollectionEnumerator GetEnumerator()
		{
			return new BaseValidatorCollectionEnumerator(validators);
		}

		IEnumerator<BaseValidator> IEnumerable<BaseValidator>.GetEnumerator() => validators.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => validators.GetEnumerator();

		public class BaseValidatorCollectionEnumerator : IEnumerator<BaseValidator>
		{
			private readonly List<BaseValidator> validators;
			private int index = -1;

			internal BaseValidatorCollectionEnumerator(List<BaseValidator> validators)
			{
				this.validators = validators;
			}

			public BaseValidator Current => validators[index];

			object IEnumerator.Current => Current;

			public bool MoveNext()
			{
				return ++index < validators.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Dispose()
			{
			}
		}
	}

	/// <summary>
	/// Validates every validator whose control lies in the container it stands for; IsValid is
	/// true when all of them pass. The container is the hosting form unless a subclass names
	/// another.
	/// </summary>
	public abstract class BaseContainerValidator : Component, ISupportInitialize
	{
		private bool isValid = true;
		private Form hostingForm;

		[Category("Behavior"), DefaultValue(null)]
		public Form HostingForm
		{
			get => hostingForm;
			set
			{
				hostingForm = value;
				OnHostingFormChanged();
			}
		}

		protected virtual void OnHostingFormChanged()
		{
		}

		[Browsable(false)]
		public bool IsValid => isValid;

		/// <summary>The control whose validators this one runs.</summary>
		protected virtual Control Container => HostingForm;

		public ValidatorCollection GetValidators()
		{
			return new ValidatorCollection(BaseValidator.ValidatorsWithin(Container));
		}

		/// <summary>Runs every validator (each shows its own icon) and keeps whether all passed.</summary>
		public void Validate()
		{
			bool valid = true;
			foreach (BaseValidator validator in GetValidators())
			{
				validator.Validate();
				valid &= validator.IsValid;
			}
			isValid = valid;
		}

		/// <summary>Switches off every validator of the container (their own switches stay as they are).</summary>
		public void DisableValidation()
		{
			foreach (BaseValidator validator in GetValidators())
			{
				validator.ValidationSuspended = true;
			}
		}

		/// <summary>Switches the container's validators on again; with <paramref name="validate"/> they check at once.</summary>
		public void EnableValidation(bool validate = true)
		{
			foreach (BaseValidator validator in GetValidators())
			{
				validator.ValidationSuspended = false;
				if (validate)
				{
					validator.Validate();
				}
			}
		}

		// The designer brackets a form validator's settings with BeginInit/EndInit, as a validator's; nothing waits for them.
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	/// <summary>Validates the validators of the controls inside ContainerToValidate.</summary>
	public class ContainerValidator : BaseContainerValidator
	{
		[Category("Behavior"), DefaultValue(null)]
		public Control ContainerToValidate { get; set; }

		protected override Control Container => ContainerToValidate ?? HostingForm;
	}

	/// <summary>
	/// Validates the validators of the whole hosting form. With ValidateOnAccept (the default) a
	/// click on the form's accept button validates first, and an invalid form is not closed.
	/// </summary>
	public class FormValidator : BaseContainerValidator
	{
		private Form hookedForm;
		private IButtonControl hookedButton;
		private bool validateOnAccept = true;

		[Category("Behavior"), DefaultValue(true)]
		public bool ValidateOnAccept
		{
			get => validateOnAccept;
			set
			{
				validateOnAccept = value;
			}
		}

		protected override void OnHostingFormChanged()
		{
			Hook();
		}

		/// <summary>Attaches to the hosting form's Load, where its accept button is known.</summary>
		private void Hook()
		{
			if (hookedForm == HostingForm)
			{
				return;
			}
			if (hookedForm != null)
			{
				hookedForm.Load -= HostingForm_Load;
			}
			hookedForm = HostingForm;
			if (hookedForm != null)
			{
				hookedForm.Load += HostingForm_Load;
			}
		}

		private void HostingForm_Load(object sender, EventArgs e)
		{
			if (hookedButton is Control oldButton)
			{
				oldButton.Click -= AcceptButton_Click;
			}
			hookedButton = hookedForm.AcceptButton;
			if (hookedButton is Control button)
			{
				button.Click += AcceptButton_Click;
			}
		}

		private void AcceptButton_Click(object sender, EventArgs e)
		{
			if (!validateOnAccept || HostingForm == null)
			{
				return;
			}
			Validate();
			if (!IsValid)
			{
				HostingForm.DialogResult = DialogResult.None;
			}
		}
	}
}
