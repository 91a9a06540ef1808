/*
 * Supplies PrivacyStatementTextView as the view type for the privacy statement text; the
 * constructor adds nothing to the base.
 */
using System;
using ObriLin.Core;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.Views;

namespace Selratia.Ui.Login.ViewModels
{
    public class PrivacyStatementTextViewModel : RamphastosViewModel, IPrivacyStatementTextViewModel
    {
        /// <inheritdoc />
        public PrivacyStatementTextViewModel() : base()
        {

        }

        /// <inheritdoc />
        public Type TypeofView => typeof(PrivacyStatementTextView);
    }

}
