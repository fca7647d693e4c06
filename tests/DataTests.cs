/*
 * Checks three helpers. First, SparseMatrix storage, dense row and column slices, and reading of
 * coordinate-format text files. Second, FormStateManager keeping a form's bounds by form name
 * across an XML serialization round trip. Third, GlobalizationManager loading an XML file of tag
 * names and texts. Input files are written to temp paths by WriteTempFile and passed to the
 * readers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRASATEC.Application.Globalization;
using Xunit;

namespace BRASATEC.Application.Tests
{
    public class DataTests
    {
        private static string WriteTempFile(string strText)
        {
            // GetTempFileName creates an empty, uniquely named file. The text then overwrites it.
            string strFile = Path.GetTempFileName();
            File.WriteAllText(strFile, strText);
            return strFile;
        }

        [Fact]
        public void SparseMatrixStoresReadsAndSlices()
        {
            SparseMatrix<double> matrix = SparseMatrix<double>.Create(3, 4);
            matrix[1, 2] = 5.5;
            matrix[2, 3] = 1.0;
            // Storing 0.0 over an existing entry must read back as zero, as the column slice below
            // confirms.
            matrix[2, 3] = 0.0;
            Assert.Equal(5.5, matrix[1, 2]);
            // A slice is a dense array the length of the row or column, with zero wherever nothing
            // was stored.
            Assert.Equal(new[] { 0.0, 0.0, 5.5, 0.0 }, matrix.GetRow(1));
            Assert.Equal(new[] { 0.0, 0.0, 0.0 }, matrix.GetColumn(3));

            // Lines starting with % are skipped. The size line "2 3 2" gives 2 rows, 3 columns and
            // 2 entries. Indices in the file are 1-based, so "1 3 7" lands at [0, 2] and "2 1 -4"
            // at [1, 0].
            string strFile = WriteTempFile("%%MatrixMarket matrix coordinate integer general\n% comment\n2 3 2\n1 3 7\n2 1 -4\n");
            SparseMatrix<int> read = SparseMatrix<int>.ReadFromFile(strFile);
            Assert.Equal(2, read.RowCount);
            Assert.Equal(3, read.ColumnCount);
            Assert.Equal(new[] { 0, 0, 7 }, read.GetRow(0));
            Assert.Equal(new[] { 0, -4 }, read.GetColumn(0));

            CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma. Reading "2.5" as 2.5 shows the parser
            // does not depend on the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, SparseMatrix<double>.ReadFromFile(WriteTempFile("1 1 1\n1 1 2.5\n"))[0, 0]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oCulture;
            }
        }

        [Fact]
        public void SparseMatrixRefusesALineWithoutThreeFields()
        {
            // The entry line has two fields instead of three, which the reader rejects with
            // FileLoadException.
            string strFile = WriteTempFile("2 2 1\n1 1\n");
            Assert.Throws<FileLoadException>(() => SparseMatrix<int>.ReadFromFile(strFile));
        }

        [Fact]
        public void FormStateManagerRestoresByNameAfterAnXmlRoundTrip()
        {
            FormStateManager manager = new FormStateManager();
            using (Form frm = new Form { Name = "Main", StartPosition = FormStartPosition.Manual })
            {
                // The form is attached before it is shown and moved. The bounds set afterwards are
                // what must come back after Close and the XML round trip.
                manager.Attach(frm);
                frm.Show();
                frm.Location = new System.Drawing.Point(40, 30);
                frm.Size = new System.Drawing.Size(320, 210);
                frm.Close();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(FormStateManager));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, manager);
            FormStateManager loaded = (FormStateManager)serializer.Deserialize(new StringReader(writer.ToString()));

            using (Form frm = new Form { Name = "Main" })
            using (Form other = new Form { Name = "Other" })
            {
                // Restore looks the form up by Name. "Main" gets the saved rectangle and returns
                // true, while "Other" has no entry and returns false.
                Assert.True(loaded.Restore(frm));
                Assert.Equal(new System.Drawing.Rectangle(40, 30, 320, 210), frm.Bounds);
                Assert.False(loaded.Restore(other));
            }
        }

        [Fact]
        public void GlobalizationManagerReadsTheLanguageFile()
        {
            // The root element uses the GlobalizationResources namespace, and each tag pairs a
            // tagname with its tagtext.
            string strFile = WriteTempFile("<?xml version=\"1.0\"?><GlobalizationResources xmlns=\"GlobalizationResources\"><application>Demo</application><language>Deutsch</language>"
                + "<tags><tag><tagname>Title</tagname><tagtext>Titel</tagtext></tag><tag><tagname>MainForm_buttonOK</tagname><tagtext>Gut</tagtext></tag></tags></GlobalizationResources>");
            GlobalizationManager manager = GlobalizationManager.LoadGlobalizationFile(strFile);
            Assert.Equal("Demo", manager.Application);
            Assert.Equal("Deutsch", manager.Language);
            Assert.Equal("Titel", manager.GetTagText("Title"));
            // The two-argument lookup joins form and control names with an underscore, so
            // ("MainForm", "buttonOK") finds "MainForm_buttonOK".
            Assert.Equal("Gut", manager.GetTagText("MainForm", "buttonOK"));
        }

        [Fact]
        public void GlobalizationManagerThrowsForAMissingFile()
        {
            // A missing file surfaces as FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => GlobalizationManager.LoadGlobalizationFile(Path.Combine(Path.GetTempPath(), "no such language.xml")));
        }
    }
}
