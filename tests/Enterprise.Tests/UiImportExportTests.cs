using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Ui.ImportExport;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The export tools, run under Xvfb. The export window itself (ExportToolsForm) reads the
    /// cans, recipes and folders from the SQL Server repositories as it opens, so its PrismaPro
    /// configuration panel is opened here as the window fills it: with the cans it read (held in
    /// memory), ordered by their amount.
    /// </summary>
    [Collection("ServiceLocator")]
    public class UiImportExportTests
    {
        /// <summary>
        /// The first row offers the smallest can as the default; each "add can" click adds a row
        /// with a can not chosen yet, and once every can has its row another click adds nothing.
        /// The export reads the chosen cans from CanDictionary: each can once, the first row's the
        /// default.
        /// </summary>
        [Fact]
        public void AddingCanRowsInThePrismaProPanelChoosesEachCanOnce()
        {
            var cans = new List<CanData>
            {
                new CanData { Name = "0.5 l", TotalAmount = 0.5 },
                new CanData { Name = "1 l", TotalAmount = 1 },
                new CanData { Name = "2.5 l", TotalAmount = 2.5 },
            };

            using var host = new Form();
            var panel = new PrismaProConfigurationControl();
            host.Controls.Add(panel);
            host.Show();
            panel.CanList = cans;

            var addCan = (SimpleButton)panel.Controls.Find("simpleButtonAddCan", true).Single();
            for (var i = 0; i < 3; i++) addCan.PerformClick();
            Application.DoEvents();

            var chosen = panel.CanDictionary;
            Assert.Equal(new[] { "0.5 l", "1 l", "2.5 l" }, chosen.Keys.Select(c => c.Name).OrderBy(n => n).ToArray());
            Assert.True(chosen[cans[0]]);
            Assert.Equal(1, chosen.Values.Count(v => v));
            host.Close();
        }

        /// <summary>
        /// When the listed recipes change, the window hands the panel a new can list; the first row
        /// then offers and chooses a can of the new list, none of the old one.
        /// </summary>
        [Fact]
        public void NewCanListInThePrismaProPanelReplacesTheOldCans()
        {
            using var host = new Form();
            var panel = new PrismaProConfigurationControl();
            host.Controls.Add(panel);
            host.Show();
            panel.CanList = new List<CanData> { new CanData { Name = "0.5 l", TotalAmount = 0.5 }, new CanData { Name = "1 l", TotalAmount = 1 } };
            panel.CanList = new List<CanData> { new CanData { Name = "5 l", TotalAmount = 5 } };
            Application.DoEvents();

            Assert.Equal(new[] { "5 l" }, panel.CanDictionary.Keys.Select(c => c.Name).ToArray());
            host.Close();
        }

        /// <summary>
        /// AS400 conversion writes into an existing output file (the command line reuses a temporary one):
        /// what an earlier, longer conversion left there is gone afterwards.
        /// </summary>
        [Fact]
        public void As400ConverterReplacesTheWholeOutputFile()
        {
            var input = System.IO.Path.GetTempFileName();
            var output = System.IO.Path.GetTempFileName();
            try
            {
                // A line of 81 characters or fewer holds no recipe header, so nothing is written.
                System.IO.File.WriteAllText(input, "short line" + System.Environment.NewLine);
                System.IO.File.WriteAllText(output, "stale output of an earlier conversion" + System.Environment.NewLine);

                using (var form = new Selratia.ImportExportUI.AS400CSVConverterForm(new Dictionary<string, string>(), new Dictionary<string, string>()))
                {
                    form.Convert(input, output);
                }

                Assert.DoesNotContain("earlier conversion", System.IO.File.ReadAllText(output));
            }
            finally
            {
                System.IO.File.Delete(input);
                System.IO.File.Delete(output);
            }
        }
    }
}
