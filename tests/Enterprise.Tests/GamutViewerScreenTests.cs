using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Selratia.Factory;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The 3D gamut viewer window, run under Xvfb.</summary>
[Collection("ServiceLocator")]
public class GamutViewerScreenTests
{
    /// <summary>
    /// The viewer is opened as GamutViewerCommand opens it: built by name through
    /// SelratiaInstanceFactory.CreateInstanceGamutViewer and shown. It starts with one collection tab,
    /// "Set1", whose delete button is off. The user presses "new collection" on that tab: a second
    /// tab "Set2" is added and selected, and the first tab may now be deleted.
    /// </summary>
    [Fact]
    public void NewCollectionButtonAddsTheSecondSetTabAndSelectsIt()
    {
        SelratiaBalancesTests.UseDesktopBindings();
        Exception failure = null;
        string[] before = null, after = null;
        string selected = null;
        bool firstDeletableBefore = true, firstDeletableAfter = false;

        var form = SelratiaInstanceFactory.CreateInstanceGamutViewer();
        var tabs = (XtraTabControl)form.Controls.Find("xtraTabControl1", true).Single();
        string[] TabTexts() => tabs.TabPages.Cast<XtraTabPage>().Select(p => p.Text).ToArray();
        SimpleButton Button(XtraTabPage page, string name) => (SimpleButton)page.Controls.Find(name, true).Single();

        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            if (!form.Visible) return;
            timer.Stop();
            try
            {
                var first = tabs.TabPages.Cast<XtraTabPage>().First();
                before = TabTexts();
                firstDeletableBefore = Button(first, "buttonDelete").Enabled;
                Button(first, "buttonNewCollection").PerformClick();
                after = TabTexts();
                selected = tabs.SelectedTabPage?.Text;
                firstDeletableAfter = Button(first, "buttonDelete").Enabled;
            }
            catch (Exception ex) { failure = ex; }
            form.Close();
        };
        timer.Start();
        var closed = false;
        form.FormClosed += (s, e) => closed = true;
        form.Show();
        // The form's messages are pumped here until it closes, not by Application.Run: under Mono the end
        // of Application.Run raises Application.ApplicationExit, and the program's exit handlers (the
        // embedded browser's shutdown with its 10 s process kill) would then end the whole test run.
        var until = DateTime.Now.AddSeconds(30);
        while (!closed && DateTime.Now < until)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
        timer.Dispose();
        form.Dispose();

        Assert.Null(failure);
        Assert.Equal(new[] { "Set1" }, before);
        Assert.False(firstDeletableBefore);
        Assert.Equal(new[] { "Set1", "Set2" }, after);
        Assert.Equal("Set2", selected);
        Assert.True(firstDeletableAfter);
    }
}
