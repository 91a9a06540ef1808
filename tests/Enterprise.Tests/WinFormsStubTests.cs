/*
 * Drives a name-edit form through its text box and OK button, checking that the name it reports
 * back has its surrounding spaces removed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Spectrometer.Private.Windows.UI;
using Xunit;

namespace Enterprise.Tests;

/// <summary>Screens on the DevExpress stand-in, run under Xvfb.</summary>
public class WinFormsStubTests
{
    [Fact]
    public void SpectroNameEditForm_gives_back_the_trimmed_name_typed_into_it()
    {
        using var form = new SpectroNameEditForm { Text = "Name" };
        form.Show();
        // Single fails the test if the form holds no text box or more than one.
        var nameEdit = form.Controls.OfType<TextEdit>().Single();

        nameEdit.Text = "  Lab 1 ";
        // The editor still keeps the spaces, so the trimming has to happen on OK.
        Assert.Equal("  Lab 1 ", nameEdit.EditValue);
        form.Controls.OfType<SimpleButton>().Single(b => b.Name == "btnOK").PerformClick();

        // "  Lab 1 " loses its leading two and trailing one space.
        Assert.Equal("Lab 1", form.NewName);
    }
}
