/*
 * Converts a fixed-width recipe text export into a CSV file with '#' between fields and one output
 * line per recipe. The two browse buttons share one dialog to fill the path boxes. The Convert
 * button calls Convert(string, string), which opens both files and hands the streams to
 * Convert(Stream, Stream). That method counts the lines to size the progress bar, rewinds the
 * input and walks it, turning template and folder codes into names through the two dictionaries
 * given to the constructor. Ingredient fields come from lineTreatment, and problems are gathered
 * into a returned text that the click handler shows as a warning when it is not empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Selratia.ImportExportUI
{
    public class AS400CSVConverterForm : Form
    {
        /// <summary>
        /// Keys are the two trimmed 2-character fields at columns 75 and 77 joined together, so
        /// "01" and "3 " give "013"; the value becomes the template column of the output line.
        /// </summary>
        private readonly Dictionary<string, string> templateMapping;

        /// <summary>
        /// Keys are the trimmed 2-character field at column 79; the value becomes the folder column
        /// of the output line.
        /// </summary>
        private readonly Dictionary<string, string> folderMapping;
        private IContainer components;
        private GroupBox groupBoxAS400;
        private Button buttonConvert;
        private Button buttonOutputFile;
        private Button buttonInputFile;
        private TextBox textBoxOutputFile;
        private TextBox textBoxInputFile;
        private Label labelOutput;
        private Label labelInput;
        private OpenFileDialog openFileDialog;
        private Label labelProgressBar;
        private ProgressBar progressBar;

        public AS400CSVConverterForm()
            : this(null, null)
        {

        }

        /// <summary>
        /// The mappings are stored as passed and read on every Convert call.
        /// </summary>
        public AS400CSVConverterForm(Dictionary<string, string> templateMapping, Dictionary<string, string> folderMapping)
        {
            InitializeComponent();
            this.templateMapping = templateMapping;
            this.folderMapping = folderMapping;

            ToolTip tp = new ToolTip();
            tp.AutoPopDelay = 2500;
            tp.InitialDelay = 500;
            tp.ReshowDelay = 500;
            tp.ShowAlways = true;

            tp.SetToolTip(buttonInputFile, "Select a Input File");
            tp.SetToolTip(buttonOutputFile, "Select a Output File");
        }

        /// <summary>
        /// The dialog is shared with the output button, so its filter is set again on every click.
        /// </summary>
        private void buttonInputFile_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxInputFile.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// This is an open dialog, whose CheckFileExists is true by default, so the chosen path
        /// names an existing file; FileMode.Truncate in Convert(string, string) needs that.
        /// </summary>
        private void buttonOutputFile_Click(object sender, EventArgs e)
        {
            openFileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxOutputFile.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Convert returns warning text rather than throwing for bad records. ArgumentException,
        /// such as from an empty path, and IOException are shown as errors; any other exception
        /// type is not caught here.
        /// </summary>
        private void buttonConvert_Click(object sender, EventArgs e)
        {
            try
            {
                var result = Convert(textBoxInputFile.Text, textBoxOutputFile.Text);
                if (!string.IsNullOrEmpty(result))
                {
                    MessageBox.Show(result, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IOException)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the warning text from the stream overload, or a fixed message when either path
        /// is not found.
        /// </summary>
        public string Convert(string inputFile, string outputFile)
        {
            try
            {
                // Neither FileMode.Open nor FileMode.Truncate creates the file, so the output path must already exist.
                using (var inputStream = new FileStream(inputFile, FileMode.Open))
                using (var outpuStream = new FileStream(outputFile, FileMode.Truncate))
                {
                    return Convert(inputStream, outpuStream);
                }
            }
            catch(FileNotFoundException ex)
            {
                // The box is titled with the exception message and shows the inner exception, or
                // else the whole exception; the click handler then shows the returned text again.
                MessageBox.Show(ex.InnerException?.ToString() ?? ex.ToString(),ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "Could not open import file";
            }

            
        }

        /// <summary>
        /// A header line holds the recipe number in columns 0-14, the name in 15-44, the bracketed
        /// text in 45-74, template codes in 75-78, the folder code in 79-80 and the first
        /// ingredient from 81. Any exception returns "Import file has wrong format" and drops the
        /// warnings gathered so far.
        /// </summary>
        public string Convert(Stream inputStream, Stream outputStream)
        {
            var errorMessages = "";
            try
            {
                using (var sr = new StreamReader(inputStream, System.Text.Encoding.Default))
                {
                    //get number of lines to use them for the progress bar
                    var numberOfLines = CountLinesInFile(sr);
                    // Counting left the reader at the end, so the stream is rewound and the
                    // reader's buffer cleared; without DiscardBufferedData, ReadLine would return
                    // stale buffered text. The stream must be seekable.
                    inputStream.Position = 0;
                    sr.DiscardBufferedData();



                    // Value rises once per header and once per continuation line, so it never
                    // passes the total line count.
                    progressBar.Maximum = numberOfLines;

                    // The writer is never disposed here, so the Flush after the loop is what moves
                    // the text into outputStream.
                    var sw = new StreamWriter(outputStream, System.Text.Encoding.Default);



                    //variables in which we keep the recipe name and recipe number
                    //needed to find all ingredient with are containig the recipe number in the beginning of the line
                    string recipeName;

                    string recipeNumber;

                    //read first line
                    string line = sr.ReadLine();

                    //counter to declare the progress bar going up 
                    var currentProgress = 0;

                    //loop through the file as long there is a new line
                    while (line != null)
                    {
                        //ignore lines which do not have recipe header in them
                        if (line.Length > 81)
                        {
                            //raise the progress bar counter
                            progressBar.Value = ++currentProgress;

                            //parse the recipe name
                            recipeNumber = line.Substring(0, 15);
                            // recipeNumber keeps its 15 untrimmed characters because it is used as
                            // a prefix to match the continuation lines.
                            recipeName = line.Substring(15, 30);

                            // Builds "NUMBER#NAME (TEXT)# TEMPLATE# FOLDER#ingredient#…", for
                            // example "R1#Red Mix (Gloss)# T1# F1#…".
                            var csvLine = recipeNumber.Trim();
                            csvLine += "#" + recipeName.Trim();
                            csvLine += " (" + line.Substring(45, 30).Trim() + ")# ";

                            var templateNumber = line.Substring(75, 2).Trim();
                            templateNumber += (line.Substring(77, 2).Trim());
                            string templateName;
                            if (templateMapping.TryGetValue(templateNumber, out templateName))
                            {
                                csvLine += templateName;
                            }
                            else
                            {
                                // When the template is unmapped, every line that starts with this
                                // recipe number, the header included, is skipped. The progress bar
                                // does not advance for those lines, and the loop restarts on the
                                // first line that does not match.
                                errorMessages += "Recipe: " + recipeNumber.Trim() + ", " + recipeName.Trim() +
                                         " could not be converted because it wasn't mapped to any template. Please check that the template exists in the database as well as in the template mapping file." + Environment.NewLine;


                                //jump to next if block recipe
                                while (line != null && line.StartsWith(recipeNumber))
                                {
                                    line = sr.ReadLine();
                                }
                                continue;
                            }

                            csvLine += "# ";

                            // Only one 2-character code is used here, unlike the template key,
                            // which joins two fields.
                            var folderNumber = line.Substring(79, 2).Trim();
                            string folderName;
                            if (folderMapping.TryGetValue(folderNumber, out folderName))
                            {
                                csvLine += folderName;
                            }
                            else
                            {

                                // The folder column is then left empty after "# ", but the recipe
                                // is still written.
                                errorMessages += "Recipe: " + recipeNumber.Trim() + ", " + recipeName.Trim() +
                                         " will be imported in the import root folder because it wasn't mapped to any folder." + Environment.NewLine;
                            }
                            
                            //reading the ingredients
                            if (line.Substring(81, 15).Trim() != "")
                            {
                                // The header itself carries the first ingredient, from column 81
                                // on.
                                csvLine = csvLine + "#" + lineTreatment(line);

                                //read the next line to check if it contains more ingredients

                                line = sr.ReadLine();
                                // Each following line that starts with the same 15-character
                                // recipe number is treated as a further ingredient line.
                                while (line != null && line.StartsWith(recipeNumber))
                                {
                                    progressBar.Value = ++currentProgress;
                                    var lineWithAdditionalIngredients = lineTreatment(line);
                                    if (lineWithAdditionalIngredients != "")
                                    {
                                        csvLine = csvLine + "#" + lineWithAdditionalIngredients;
                                    }
                                    else
                                    {
                                        errorMessages += "Recipe: " + recipeNumber.Trim() + ", " + recipeName.Trim() +
                                         " has one corrupted ingredient in the import and will be imported without it." + Environment.NewLine;
                                    }
                                    line = sr.ReadLine();
                                    
                                }
                                // A recipe is written only when its header carried a first
                                // ingredient.
                                sw.WriteLine(csvLine);
                                
                            }
                            else
                            {
                                //if recipe has no ingredients now
                                line = sr.ReadLine();
                                // If the next line belongs to the same recipe, no message is added
                                // and the outer loop treats that line as a header in its own
                                // right.
                                if (line == null || !line.StartsWith(recipeNumber))
                                {
                                    errorMessages += "Recipe: " + recipeNumber.Trim() + ", " + recipeName.Trim() + " could not be converted because it has no ingredients." +
                                         Environment.NewLine;
                                }
                             
                            }
                        }
                        else
                        {
                            // Lines of 81 characters or fewer are skipped without moving the
                            // progress bar.
                            line = sr.ReadLine();
                        }

                    }
                    sw.Flush();
                    sr.Close();
                }
            }
            catch(Exception ex)
            {
                // The details go only to the console; the user sees only the returned text.
                Console.WriteLine("Error CommandLine EnterpriseImport " + ex.Message);
                Console.WriteLine("Error CommandLine EnterpriseImport " + ex.StackTrace);
                return "Import file has wrong format";
            }

            Console.WriteLine("File successfully converted");
            // The bar is reset only after a successful run; after an exception it keeps its last
            // value.
            progressBar.Value = 0;
            progressBar.Update();
            return errorMessages;
        }

        /// <summary>
        /// Ingredient fields are the code at 81-95, text at 96-125 and 126-155, a 9-digit amount at
        /// 156-164 and its hex decimal count at 165-166. Returns an empty string for a line that is
        /// too short or fails to parse.
        /// </summary>
        private string lineTreatment(string line)
        {
            string csvline = "";
            try
            {
                csvline += line.Substring(81, 15).Trim();
                csvline = csvline + "#" + line.Substring(96, 30).Trim();
                csvline = csvline + "#" + line.Substring(126, 30).Trim();

                //lenght and decmial potins are in hex in the file so we have to convert it
                //the value like 000000350001C00 9 Char  - 5 decimal positions (02 - > 000000350 001 C00=> 0003,50001C00)
                //0000010F010DC01 9 Char -> 13 decimal positions ( 0D-> 0000010 F01 0DC01 => 00000,1 0F01 0DC01)
                //ne need to be in a try catch as it throws an exception
                if (line.Length < 167)
                {
                    Console.WriteLine("Error CommandLine EnterpriseImport ArgumentOutOfRange: Index and length must refer to a location within the string");
                    return "";
                }
                // Example: "02" gives 2 decimals, and "000000350" becomes "0000003.50" when "." is
                // inserted at 9 - 2 = 7, which parses to 3.5. A count over 9 makes Insert throw,
                // and the catch then returns an empty string.
                var decimals = System.Convert.ToInt32(line.Substring(165, 2).Trim(), 16);
                var amount = line.Substring(156, 9);
                //the numbers have no decimal separator, we add it before conversion to prevent exceptions
                amount = amount.Insert(amount.Length - decimals, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                // Formatting with the invariant culture keeps '.' as the separator, so the decimal
                // point never clashes with the '#' delimiter on any locale.
                csvline += "#" + double.Parse(amount.Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error CommandLine EnterpriseImport " + ex.Message);
                Console.WriteLine("Error CommandLine EnterpriseImport " + ex.StackTrace);
                return "";
            }

            return csvline;
        }
        /// <summary>
        /// Reads the reader to its end, so the caller must rewind the stream before reading again.
        /// </summary>
        private int CountLinesInFile(StreamReader r)
        {
            var lines = 0;
            while (r.ReadLine() != null)
            {
                lines++;
            }
            return lines;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer created one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AS400CSVConverterForm));
            groupBoxAS400 = new GroupBox();
            buttonConvert = new Button();
            buttonOutputFile = new Button();
            buttonInputFile = new Button();
            textBoxOutputFile = new TextBox();
            textBoxInputFile = new TextBox();
            labelOutput = new Label();
            labelInput = new Label();
            openFileDialog = new OpenFileDialog();
            progressBar = new ProgressBar();
            labelProgressBar = new Label();
            groupBoxAS400.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxAS400
            // 
            groupBoxAS400.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxAS400.Controls.Add(labelProgressBar);
            groupBoxAS400.Controls.Add(progressBar);
            groupBoxAS400.Controls.Add(buttonConvert);
            groupBoxAS400.Controls.Add(buttonOutputFile);
            groupBoxAS400.Controls.Add(buttonInputFile);
            groupBoxAS400.Controls.Add(textBoxOutputFile);
            groupBoxAS400.Controls.Add(textBoxInputFile);
            groupBoxAS400.Controls.Add(labelOutput);
            groupBoxAS400.Controls.Add(labelInput);
            groupBoxAS400.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            groupBoxAS400.Location = new Point(12, 12);
            groupBoxAS400.Name = "groupBoxAS400";
            groupBoxAS400.Size = new Size(390, 133);
            groupBoxAS400.TabIndex = 0;
            groupBoxAS400.TabStop = false;
            groupBoxAS400.Text = "AS400 Converter";
            // 
            // buttonConvert
            // 
            buttonConvert.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            buttonConvert.Location = new Point(73, 104);
            buttonConvert.Name = "buttonConvert";
            buttonConvert.Size = new Size(75, 23);
            buttonConvert.TabIndex = 5;
            buttonConvert.Text = "Convert";
            buttonConvert.UseVisualStyleBackColor = true;
            buttonConvert.Click += buttonConvert_Click;
            // 
            // buttonOutputFile
            // 
            buttonOutputFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOutputFile.Location = new Point(351, 48);
            buttonOutputFile.Name = "buttonOutputFile";
            buttonOutputFile.Size = new Size(33, 23);
            buttonOutputFile.TabIndex = 4;
            buttonOutputFile.Text = "...";
            buttonOutputFile.UseVisualStyleBackColor = true;
            buttonOutputFile.Click += buttonOutputFile_Click;
            // 
            // buttonInputFile
            // 
            buttonInputFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonInputFile.Location = new Point(351, 22);
            buttonInputFile.Name = "buttonInputFile";
            buttonInputFile.Size = new Size(33, 23);
            buttonInputFile.TabIndex = 4;
            buttonInputFile.Text = "...";
            buttonInputFile.UseVisualStyleBackColor = true;
            buttonInputFile.Click += buttonInputFile_Click;
            // 
            // textBoxOutputFile
            // 
            textBoxOutputFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxOutputFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxOutputFile.Location = new Point(73, 50);
            textBoxOutputFile.Name = "textBoxOutputFile";
            textBoxOutputFile.Size = new Size(272, 20);
            textBoxOutputFile.TabIndex = 3;
            // 
            // textBoxInputFile
            // 
            textBoxInputFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxInputFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            textBoxInputFile.Location = new Point(73, 24);
            textBoxInputFile.Name = "textBoxInputFile";
            textBoxInputFile.Size = new Size(272, 20);
            textBoxInputFile.TabIndex = 2;
            // 
            // labelOutput
            // 
            labelOutput.AutoSize = true;
            labelOutput.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelOutput.Location = new Point(6, 53);
            labelOutput.Name = "labelOutput";
            labelOutput.Size = new Size(61, 13);
            labelOutput.TabIndex = 1;
            labelOutput.Text = "Output File:";
            // 
            // labelInput
            // 
            labelInput.AutoSize = true;
            labelInput.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelInput.Location = new Point(6, 27);
            labelInput.Name = "labelInput";
            labelInput.Size = new Size(53, 13);
            labelInput.TabIndex = 0;
            labelInput.Text = "Input File:";
            // 
            // progressBar
            // 
            progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar.Location = new Point(73, 75);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(311, 23);
            progressBar.TabIndex = 6;
            // 
            // labelProgressBar
            // 
            labelProgressBar.AutoSize = true;
            labelProgressBar.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelProgressBar.Location = new Point(6, 79);
            labelProgressBar.Name = "labelProgressBar";
            labelProgressBar.Size = new Size(51, 13);
            labelProgressBar.TabIndex = 7;
            labelProgressBar.Text = "Progress:";
            // 
            // AS400CSVConverterForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(414, 157);
            Controls.Add(groupBoxAS400);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MaximumSize = new Size(2000, 195);
            MinimumSize = new Size(200, 195);
            Name = "AS400CSVConverterForm";
            Text = "Converter";
            groupBoxAS400.ResumeLayout(false);
            groupBoxAS400.PerformLayout();
            ResumeLayout(false);
        }
    }
}
