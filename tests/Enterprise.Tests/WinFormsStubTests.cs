using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Navigators;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Selratia.Spectrometer.Private.Windows.UI;
using Xunit;

namespace Enterprise.Tests;

/// <summary>Screens on the DevExpress and UI Process stand-ins, run under Xvfb.</summary>
public class WinFormsStubTests
{
    [Fact]
    public void SpectroNameEditForm_gives_back_the_trimmed_name_typed_into_it()
    {
        using var form = new SpectroNameEditForm { Text = "Name" };
        form.Show();
        var nameEdit = form.Controls.OfType<TextEdit>().Single();

        nameEdit.Text = "  Lab 1 ";
        Assert.Equal("  Lab 1 ", nameEdit.EditValue);
        form.Controls.OfType<SimpleButton>().Single(b => b.Name == "btnOK").PerformClick();

        Assert.Equal("Lab 1", form.NewName);
    }

    [Fact]
    public void A_uip_task_navigates_from_its_start_view_to_the_next_with_the_same_state()
    {
        UIPConfiguration.Current.AddTask(new TaskConfiguration("WinFormsStubTests.Task", typeof(TestController), "First")
            .AddView("First", typeof(FirstView))
            .AddView("Second", typeof(SecondView)));
        var taskId = Guid.NewGuid();

        UIPManager.StartUserControlsTask("WinFormsStubTests.Task", taskId, new TaskArgumentsHolder(taskId, "", "argument"));
        var host = Application.OpenForms.Cast<Form>().Single(f => f.Text == "WinFormsStubTests.Task");
        var first = host.Controls.OfType<FirstView>().Single();
        ((TestController)first.Controller).GoOn("chosen");

        var second = host.Controls.OfType<SecondView>().Single();
        Assert.True(second.Visible && second.Enabled);
        Assert.False(first.Visible);
        Assert.Equal("argument", second.Arguments.TaskArguments);
        Assert.Equal("chosen", second.Controller.State["Choice"]);
        Assert.Equal("Second", second.Controller.State.CurrentView);
        host.Close();
    }

    private sealed class TestController : ControllerBase
    {
        public TestController(Navigator navigator) : base(navigator) { }

        public void GoOn(string choice)
        {
            State["Choice"] = choice;
            Navigate("Second");
        }
    }

    private sealed class FirstView : WindowsFormControlView
    {
    }

    private sealed class SecondView : WindowsFormControlView
    {
        public TaskArgumentsHolder Arguments { get; private set; }

        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings) => Arguments = args;
    }
}
