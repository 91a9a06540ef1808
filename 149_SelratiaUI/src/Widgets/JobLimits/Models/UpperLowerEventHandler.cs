/*
 * Plain event delegate taking a sender and EventArgs, declared for the job limits models.
 */
using System;

namespace Selratia.Ui.Widgets.JobLimits.Models
{
    public delegate void UpperLowerEventHandler(object sender, EventArgs e);
}
