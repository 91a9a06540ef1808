/*
 * Lets the user choose which data field fills one of six report-template header or footer slots
 * and edit that slot's value, including an image read from a file. Initialize stores the template,
 * the position (left, center or right) and the header flag. CurrentDataField and DataFieldValue
 * pick the same slot from HeaderFooterPosition and IsHeader, and they read and write straight into
 * the template's Data.Header or Data.Footer. Changing the field type through CurrentDataField
 * clears the slot's value. OnImageFileLoadAsync turns the first loaded file into a data URI and
 * stores it through DataFieldValue, so it lands in the selected slot.
 */
using System.Text;
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.ColorQualityReportTemplateEditor.Model;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using static Selratia.Domain.Constants.ToastModel;
using ObriLin.Core.Files;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    public class ColorQualityReportTemplateDataFieldSelectorViewModel : ColibriViewModel, IDisposable
    {
        /// <summary>
        /// Logger for Initialize and for failures while loading an image file.
        /// </summary>
        private readonly IColibriLoggerSingleton log;
        private HeaderFooterPositionEnumeration headerFooterPosition;
        private bool isHeader;
        /// <summary>
        /// Holds the text from the last CurrentDataField read; the getter overwrites it on each
        /// read and the setter never writes it.
        /// </summary>
        private string currentDataField;
        /// <summary>
        /// Holds the last value read or written through DataFieldValue; the template slot, not this
        /// field, is the source each getter reads.
        /// </summary>
        private string dataFieldValue;

        public ColorQualityReportTemplateDataFieldSelectorViewModel(IColibriLoggerSingleton log)
        {
            this.WatchPropertyChanges = true;
            this.log = log;
        }

        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public HeaderFooterPositionEnumeration HeaderFooterPosition
        {
            get => this.headerFooterPosition;
            set => this.SetValue(ref this.headerFooterPosition, value);
        }

        public bool IsHeader
        {
            get => this.isHeader;
            set => this.SetValue(ref this.isHeader, value);
        }

        /// <summary>
        /// Must run before CurrentDataField or DataFieldValue is read or written, because both
        /// dereference ColorQualityReportTemplate.Data without a null check.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate, HeaderFooterPositionEnumeration position, bool header)
        {
            this.log.Debug("Initialize ColorQualityReportTemplateDataFieldSelectorViewModel");
            this.ColorQualityReportTemplate = colorQualityReportTemplate;
            this.HeaderFooterPosition = position;
            this.IsHeader = header;
        }

        /// <summary>
        /// Keys are ints, and CurrentDataField carries the chosen enum as that same integer in
        /// decimal text.
        /// </summary>
        public Dictionary<int, string> AllHeaderFooterDataFields => ReportTemplateDataFieldType.AllHeaderFooterDataFields;

        /// <summary>
        /// Example: with HeaderFooterPosition Center and IsHeader false, the getter casts
        /// Footer.Center.DataFieldEnumeration to int, so an enum value of 3 is returned as "3". If
        /// the position matches none of the three branches, the previous cached text is returned
        /// unchanged.
        /// </summary>
        public string CurrentDataField
        {
            get
            {
                if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Left)
                {
                    this.currentDataField = this.IsHeader
                        ? ((int)this.ColorQualityReportTemplate.Data.Header.Left.DataFieldEnumeration).ToString()
                        : ((int)this.ColorQualityReportTemplate.Data.Footer.Left.DataFieldEnumeration).ToString();
                }
                else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Center)
                {
                    this.currentDataField = this.IsHeader
                        ? ((int)this.ColorQualityReportTemplate.Data.Header.Center.DataFieldEnumeration).ToString()
                        : ((int)this.ColorQualityReportTemplate.Data.Footer.Center.DataFieldEnumeration).ToString();
                }
                else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Right)
                {
                    this.currentDataField = this.IsHeader
                        ? ((int)this.ColorQualityReportTemplate.Data.Header.Right.DataFieldEnumeration).ToString()
                        : ((int)this.ColorQualityReportTemplate.Data.Footer.Right.DataFieldEnumeration).ToString();
                }

                return this.currentDataField;
            }

            set
            {
                // Text that is not an integer is ignored silently and nothing changes. An integer
                // is cast to the enum as it stands, so any number is written.
                if (int.TryParse(value, out int enumValue))
                {
                    if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Left)
                    {
                        if (this.IsHeader)
                        {
                            this.ColorQualityReportTemplate.Data.Header.Left.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                        else
                        {
                            this.ColorQualityReportTemplate.Data.Footer.Left.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                    }
                    else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Center)
                    {
                        if (this.IsHeader)
                        {
                            this.ColorQualityReportTemplate.Data.Header.Center.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                        else
                        {
                            this.ColorQualityReportTemplate.Data.Footer.Center.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                    }
                    else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Right)
                    {
                        if (this.IsHeader)
                        {
                            this.ColorQualityReportTemplate.Data.Header.Right.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                        else
                        {
                            this.ColorQualityReportTemplate.Data.Footer.Right.DataFieldEnumeration = (ReportTemplateDataFieldEnumeration)enumValue;
                        }
                    }

                    // Goes through the DataFieldValue setter, which writes null into the same
                    // slot. A value entered for the old field type, such as an image data URI,
                    // therefore does not stay once the type changes.
                    this.DataFieldValue = null;
                }
            }
        }

        public string DataFieldValue
        {
            // Uses three independent ifs rather than else-if, but only one can match. A slot whose
            // DataFieldValue is null gives null through the null-conditional ToString.
            get
            {
                if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Left)
                {
                    this.dataFieldValue = this.IsHeader ? this.ColorQualityReportTemplate.Data.Header.Left.DataFieldValue?.ToString() : this.ColorQualityReportTemplate.Data.Footer.Left.DataFieldValue?.ToString();
                }

                if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Center)
                {
                    this.dataFieldValue = this.IsHeader ? this.ColorQualityReportTemplate.Data.Header.Center.DataFieldValue?.ToString() : this.ColorQualityReportTemplate.Data.Footer.Center.DataFieldValue?.ToString();
                }

                if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Right)
                {
                    this.dataFieldValue = this.IsHeader ? this.ColorQualityReportTemplate.Data.Header.Right.DataFieldValue?.ToString() : this.ColorQualityReportTemplate.Data.Footer.Right.DataFieldValue?.ToString();
                }

                return this.dataFieldValue;
            }

            set
            {
                if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Left)
                {
                    if (this.IsHeader)
                    {
                        this.ColorQualityReportTemplate.Data.Header.Left.DataFieldValue = value;
                    }
                    else
                    {
                        this.ColorQualityReportTemplate.Data.Footer.Left.DataFieldValue = value;
                    }
                }
                else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Center)
                {
                    if (this.IsHeader)
                    {
                        this.ColorQualityReportTemplate.Data.Header.Center.DataFieldValue = value;
                    }
                    else
                    {
                        this.ColorQualityReportTemplate.Data.Footer.Center.DataFieldValue = value;
                    }
                }
                else if (this.HeaderFooterPosition == HeaderFooterPositionEnumeration.Right)
                {
                    if (this.IsHeader)
                    {
                        this.ColorQualityReportTemplate.Data.Header.Right.DataFieldValue = value;
                    }
                    else
                    {
                        this.ColorQualityReportTemplate.Data.Footer.Right.DataFieldValue = value;
                    }
                }

                // The template slot is written first, then the backing field is updated through
                // the same SetValue path the other properties use.
                this.SetValue(ref this.dataFieldValue, value);
            }
        }

        /// <summary>
        /// With a null or empty list, it shows a warning toast, logs a warning and returns without
        /// touching the slot. With several files, it logs an error and uses only the first.
        /// </summary>
        public async Task OnImageFileLoadAsync(IList<FileLoadResult> fileLoadResults)
        {
            try
            {
                if (fileLoadResults == null || fileLoadResults.Count == 0)
                {
                    this.CreateToastr(LiteralsResx.EMPTY, ColibriModule.ColorQuality.DisplayName, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastWarning, null);
                    this.log.WarnFormat("ColorQualityReportTemplateDataFieldSelectorViewModel no File.");
                    return;
                }

                if (fileLoadResults.Count > 1)
                {
                    this.log.Error("More than one file given. Only take one of them for Image.");
                }

                // Rewinds the source so the copy starts at the first byte even if the stream was
                // already read; this needs a seekable stream.
                fileLoadResults[0].Filestream.Position = 0;
                MemoryStream memStreamTemp = new MemoryStream();
                await fileLoadResults[0].Filestream.CopyToAsync(memStreamTemp);

                // The copy leaves the position at the end, so it is rewound before the bytes are
                // read back.
                memStreamTemp.Position = 0;
                // The extension is used as the MIME subtype without change, apart from the svg
                // case below.
                string type = fileLoadResults[0].FileExtension;
                string dataEncoding = "base64";
                string data;
                // SVG is text, so it is embedded as UTF-8 markup with the image/svg+xml type
                // instead of base64, '%' and '#' percent-encoded (a '#' would start the URI's fragment).
                if (type.ToLower() == "svg")
                {
                    type = "svg+xml";
                    dataEncoding = "utf8";
                    using (StreamReader sr = new StreamReader(memStreamTemp, Encoding.UTF8))
                    {
                        data = sr.ReadToEnd().Replace("%", "%25").Replace("#", "%23");
                    }
                }
                else
                {
                    // Every other type is embedded as base64 bytes. For example, a "png" file
                    // gives "data:image/png;base64,iVBOR...".
                    data = Convert.ToBase64String(memStreamTemp.ToArray());
                }

                memStreamTemp.Close();

                // Example: an svg file containing "<svg>#a</svg>" becomes
                // "data:image/svg+xml;utf8,<svg>%23a</svg>". The assignment runs last, so any
                // earlier exception leaves the slot unchanged.
                this.DataFieldValue = "data:image/" + type + ";" + dataEncoding + "," + data;
            }
            catch (Exception ex)
            {
                this.log.Error("ColorQualityReportTemplateDataFieldSelectorViewModel OnImageFileLoad", ex);
                if (fileLoadResults != null)
                {
                    // Adds the first file's name to the log line.
                    this.log.ErrorFormat("ColorQualityReportTemplateDataFieldSelectorViewModel OnImageFileLoad {0} {1}", fileLoadResults[0].Filename, ex.Message);
                }

                this.CreateToastr(ex.Message, ColibriModule.ColorQuality.DisplayName, ToastrTypeEnum.Information, ToastrMessageTypeEnum.ToastError, ex);
            }
        }

        public void Dispose()
        {
        }
    }
}
