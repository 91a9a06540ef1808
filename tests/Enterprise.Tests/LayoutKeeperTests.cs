/*
 * Checks that a form's bounds survive a save, an XML round trip of the layout store and a restore
 * into a different form with the same name. A UIFormsBO wraps a UIFormsDS dataset, and its
 * FormKeeperSet saves and restores bounds. Because a new Form instance is opened, the bounds can
 * only come back through the name that both forms share.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Xunit;

namespace Enterprise.Tests
{
    public class LayoutKeeperTests
    {
        [Fact]
        public void FormBoundsKeptInTheLayoutStoreComeBackIntoTheNextFormOfThatName()
        {
            var layouts = new UIFormsBO(new UIFormsDS());
            // StartPosition Manual makes Windows Forms honour the Bounds set in code, so the saved
            // and restored rectangles are the ones the test assigns.
            using (var closing = new Form { Name = "RecipeEditor", StartPosition = FormStartPosition.Manual })
            {
                closing.Bounds = new Rectangle(40, 30, 400, 300);
                // GetOrAdd creates the keeper entry on an empty store, and Save then writes this
                // form's bounds into the dataset.
                layouts.FormKeeperSet.GetOrAdd(closing).Save(closing);
            }

            // The store is kept as XML (UIForms.xml) and read back into a new UIFormsBO at the next start.
            var stream = new MemoryStream();
            layouts.DataSet.WriteXml(stream);
            // WriteXml leaves the stream at its end; without this rewind, ReadXml would find
            // nothing to read.
            stream.Position = 0;
            var reread = new UIFormsDS();
            reread.ReadXml(stream);
            var nextStart = new UIFormsBO(reread);

            using var opening = new Form { Name = "RecipeEditor", StartPosition = FormStartPosition.Manual };
            opening.Bounds = new Rectangle(0, 0, 200, 150);
            // The opening form starts at 200x150 at the origin, so reaching 40,30,400,300 shows
            // the LOAD restore replaced its bounds.
            nextStart.FormKeeperSet.Restore(opening, RESTORE_PHASE.LOAD);

            Assert.Equal(new Rectangle(40, 30, 400, 300), opening.Bounds);
        }
    }
}
