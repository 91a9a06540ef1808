/*
 * Holds either a QC job or a recipe result and turns its results into grid rows. For each result a
 * block of standard rows comes first, then rows for every result sequence that passes the user's
 * QC filters, and those rows are paired by position with the standard rows. Built row lists are
 * cached per OID in resultGridDataTable and reused by paging, sorting, XML export and report
 * building. Filtering reads the shared user QC settings and this instance's date and last-only
 * flags, and it writes totalResultCount, which paging also updates. Save checks the job name
 * against other jobs before storing, and the Fire and Is methods pair string keys for
 * value-changed notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using C5.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Spectrum;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Controls;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Print;
using Selratia.QC.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.UI.Charts;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;

namespace Selratia.QC.Model
{
    /// <summary>
    /// Wraps one job, one recipe result, or both. The two are preferred in different places: Name
    /// and Slot look at the job first, while Bo and GetResult return the recipe result whenever one
    /// is set, even if a job is also present.
    /// </summary>
    public class QcData : DataModel, IQCData
    {
        /// <summary>
        /// Dirty flag that callers set through NeedSaving. Save and Reload clear it, and so does
        /// Save without a job. Save leaves it set when it returns early because the name is blank
        /// or the user declines the duplicate-name question.
        /// </summary>
        private bool needSaving;
        /// <summary>
        /// Starts true. SetEnabled compares against it, so a notification is only raised on an
        /// actual change.
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Copies the job, the recipe result and the two sample-visibility flags. Paging, the date
        /// filter, multi-angle separation and the row cache start at their defaults. The job is
        /// assigned through the Job setter, so the copy builds its own display data the first time
        /// QcDisplayData is read.
        /// </summary>
        public QcData(QcData qcData)
        {
            Job = qcData.Job;
            RecipeResult = qcData.RecipeResult;
            ShowInactiveSamples = qcData.ShowInactiveSamples;
            ShowOnlyLastSample = qcData.ShowOnlyLastSample;
        }

        /// <summary>
        /// Assigns through the Job setter, so qcDisplayData is still null afterwards and is built
        /// lazily for this job.
        /// </summary>
        public QcData(IJob job)
        {
            Job = job;
        }

        /// <summary>
        /// Builds a fresh list on every read: the static columns first, then one column per custom
        /// property definition of jobs, standards and samples. Because a new
        /// CustomPropertyContainerImpl is created each time, property definitions added at runtime
        /// show up on the next read. The static WriteXml reads this once per exported line, so the
        /// list is rebuilt for every line.
        /// </summary>
        private static IEnumerable<QCTableColumn> ReportColumns
        {
            get
            {
                // The extra 10 is only the starting capacity. The list grows past it when there
                // are more custom properties.
                List<QCTableColumn> columns = new List<QCTableColumn>(StaticReportColumns.Length + 10);
                columns.AddRange(StaticReportColumns);
                // Job custom properties are tagged JOB_FIELD, so WriteXml resolves them through
                // GetJobAttribute, which checks custom properties before its built-in names.
                foreach(ICustomPropertyType propertyType in new CustomPropertyContainerImpl(CustomPropertiesType.JOB).CustomPropertyTypes)
                {
                    QCTableColumn column = new QCTableColumn(propertyType.ID, QC_ATTRIBUTE_TYPE.JOB_FIELD);
                    columns.Add(column);
                }
                // Standard custom property types are enumerated twice, here tagged
                // MASTER_STANDARD_FIELD and below tagged STANDARD_FIELD. Each standard property is
                // therefore exported once for the master standard and once for the dependent
                // standard of a line.
                foreach(ICustomPropertyType propertyType in new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD).CustomPropertyTypes)
                {
                    QCTableColumn column = new QCTableColumn(propertyType.ID, QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD);
                    columns.Add(column);
                }
                foreach(ICustomPropertyType propertyType in new CustomPropertyContainerImpl(CustomPropertiesType.STANDARD).CustomPropertyTypes)
                {
                    QCTableColumn column = new QCTableColumn(propertyType.ID, QC_ATTRIBUTE_TYPE.STANDARD_FIELD);
                    columns.Add(column);
                }
                // Sample custom property types become SAMPLE_FIELD columns and are read from the
                // line's physical sample through GetStandardAttribute.
                foreach(ICustomPropertyType propertyType in new CustomPropertyContainerImpl(CustomPropertiesType.SAMPLE).CustomPropertyTypes)
                {
                    QCTableColumn column = new QCTableColumn(propertyType.ID, QC_ATTRIBUTE_TYPE.SAMPLE_FIELD);
                    columns.Add(column);
                }
                return columns;
            }
        }

        /// <summary>
        /// Fixed column set for the XML export. Its order is the order of the elements inside every
        /// Line element, and WriteXml chooses a value source by each column's attribute type. For
        /// JOB_FIELD, STANDARD_FIELD, MASTER_STANDARD_FIELD, SAMPLE_FIELD and LIMIT_FIELD the name
        /// must match a case in GetJobAttribute, GetStandardAttribute or GetLimitAttribute.
        /// Otherwise a job or standard column is written as an empty element, and a limit column is
        /// written with its own name as the value. OTHER, COORD and LIMIT columns are read from the
        /// grid row's GetText.
        /// </summary>
        private static readonly QCTableColumn[] StaticReportColumns =
        {
            new QCTableColumn("OID", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Name", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("ID", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Status", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Geometry", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("ResultStrategy", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Passed", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Owner", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("DATE", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("CREATION_DATE", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("User", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Brand", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("OID", QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn("Name", QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn("ID", QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn("Device", QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L), QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a), QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b), QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C), QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.h), QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn("OID", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("Name", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("ID", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("DATE", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("Device", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("Name", QC_ATTRIBUTE_TYPE.LIMIT_FIELD),
            new QCTableColumn("Illuminant", QC_ATTRIBUTE_TYPE.LIMIT_FIELD),
            new QCTableColumn("CorrectionMode", QC_ATTRIBUTE_TYPE.LIMIT_FIELD),
            new QCTableColumn("Nr", QC_ATTRIBUTE_TYPE.RESULT_FIELD),
            new QCTableColumn("Name", QC_ATTRIBUTE_TYPE.SAMPLE_FIELD),
            new QCTableColumn("Passed", QC_ATTRIBUTE_TYPE.RESULT_FIELD),
            new QCTableColumn("Active", QC_ATTRIBUTE_TYPE.RESULT_FIELD),
            new QCTableColumn("DATE", QC_ATTRIBUTE_TYPE.SAMPLE_FIELD),
            new QCTableColumn("Category", QC_ATTRIBUTE_TYPE.RESULT_FIELD),
            new QCTableColumn("Device", QC_ATTRIBUTE_TYPE.SAMPLE_FIELD),
            new QCTableColumn("Memo", QC_ATTRIBUTE_TYPE.SAMPLE_FIELD),
            new QCTableColumn("Memo", QC_ATTRIBUTE_TYPE.RESULT_FIELD),
            new QCTableColumn("Memo", QC_ATTRIBUTE_TYPE.STANDARD_FIELD),
            new QCTableColumn("Memo", QC_ATTRIBUTE_TYPE.JOB_FIELD),
            new QCTableColumn("Memo", QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.h), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.h), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.L), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.A), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.B), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.C), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.H), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DA), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DB), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DA), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DB), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dL), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.da), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.db), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dCMC), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE00), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.CMC_L), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.CMC_C), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaLCmc), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaCCmc), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaHCmc), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SHADE_CMC), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KL_2000), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KC_2000), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KH_2000), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KL_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KC_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaLprimeE00), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaCprimeE00), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaHprimeE00), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DL_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.KH_94), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.GLOSS), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DeltaGloss), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.GRAININESS_DIFF), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.GRAININESS), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SPARKLE_GRADE), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SPARKLE_AREA), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SPARKLE_INTENSITY), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SPARKLE_DIFF), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.TRANSPARENCY), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.CONTRAST_RATIO), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.COLOR_STRENGTH), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.METAMERISM), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.WHITENESS), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.TINT), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.YELLOWNESS), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_DIN99_O), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DL_DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_DIN99), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_CAM02), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DL_CAM02), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_CAM02), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_CAM02), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_CAM16), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.X), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Z), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.x), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.y), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.X), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Y), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.Z), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.x), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.y), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.R), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.G), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.R), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.G), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.X), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.Y), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.Z), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.XB), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.YB), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.RB), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.GB), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.BB), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.OPACITY), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_94), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_HUNTER), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DA_HUNTER), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_CMC), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DB_HUNTER), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_HUNTER), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_2000), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_CMC), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC_CMC), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH_CMC), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_DIN99), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_2000), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC_2000), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH_2000), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_CAM02), QC_ATTRIBUTE_TYPE.STANDARD_COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_94), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_CMC), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DB_HUNTER), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_HUNTER), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DA_HUNTER), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_HUNTER), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_2000), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_CMC), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC_CMC), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH_CMC), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_DIN99), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DL_2000), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DC_2000), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DH_2000), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_CAM02), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dC), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dh), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE_Hunter), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dL_Hunter), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DL_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DL_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.da_Hunter), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DA_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DA_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.db_Hunter), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DB_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DB_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_HUNTER), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DC_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_HUNTER), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_HUNTER_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DH_HUNTER_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.DE_2000), QC_ATTRIBUTE_TYPE.COORD),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DS), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DS_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DS_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DT), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DT_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DT_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE1), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE1_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE1_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE2), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE2_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE2_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE3), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE3_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE3_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE4), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE4_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE4_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE5), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE5_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE5_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE6), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE6_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE6_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE7), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE7_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE7_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE8), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE8_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE8_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE9), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE9_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE9_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE10), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE10_MIN), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.DE_ANGLE10_MAX), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn(Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.SHADE_SORT), QC_ATTRIBUTE_TYPE.LIMIT),
            new QCTableColumn("CONCENTRATION", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("DELTA_CONTRAST", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("DELTA_TRANSPARENCY", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("DELTA_TRANSPARENCY_DIN53147", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("DELTA_OPACITY", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("DELTA_COLOR_STRENGTH", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("OPTICAL_CONTACT", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("THICKNESS", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Substrate", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Whitebase", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Geometry", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Specular", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Instrument", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SerialNo", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Aperture", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Resolution", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Filter", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SpectrumConditions", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Gloss", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("Graininess", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleGrade15", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleGrade45", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleGrade75", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleArea15", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleArea45", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleArea75", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleInt15", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleInt45", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("SparkleInt75", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("InstrumentFactor", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("InstrumentOffset", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("BrightnessIso2470", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("PigmentWeight", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("BinderWeight", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("PigmentAddition", QC_ATTRIBUTE_TYPE.OTHER),
            new QCTableColumn("BinderAddition", QC_ATTRIBUTE_TYPE.OTHER)
        };

        /// <summary>
        /// Written directly by Bo and Clear, which bypasses the Job setter's reset of
        /// qcDisplayData. The QcDisplayData getter compares job OIDs, so the display data is still
        /// rebuilt on the next read when the job has changed.
        /// </summary>
        private IJob job;
        /// <summary>
        /// When non-null, IsRecipeResult returns true. GetResultGridData(Guid, ILimit) then
        /// rebuilds this result's rows on every call instead of reading the cache.
        /// </summary>
        private IRecipeResult recipeResult;
        /// <summary>
        /// Child keys passed to FireValueChanged. Each Is...Event method compares an event's child
        /// with one of these strings, so renaming a value changes which events listeners recognise.
        /// </summary>
        private const String Enabled = "Enabled";
        private const String AcceptData = "AcceptData";
        private const String UpdateStandard = "UpdateStandard";
        private const String UpdateSlot = "UpdateSlot";
        private const String UpdatePage = "UpdatePage";
        private const String UpdateStatistics = "UpdateStatistics";
        private const String UpdateStatus = "UpdateStatus";
        private const String UpdatePassedFailedStrategy = "UpdatePassedFailedStrategy";
        private const String UpdatePath = "UpdatePath";
        private const String UpdatePathAndId = "UpdatePathAndId";
        /// <summary>
        /// Used by FireUpdateStandardSortOrder, which recalculates the job's color preview before
        /// raising the event.
        /// </summary>
        private const String UpdateStandardSortOrder = "UpdateStandardSortOrder";

        /// <summary>
        /// Passed straight to GetResultSequenceEnum when rows are built. It defaults to true, so
        /// inactive sequences are listed unless a caller turns this off.
        /// </summary>
        private bool showInactiveSamples = true;
        /// <summary>
        /// When set, the QC-settings filter returns only the last sequence and sets
        /// totalResultCount to 1. The row builder also switches to the last-only filter when this
        /// is set.
        /// </summary>
        private bool showOnlyLastSample;
        /// <summary>
        /// Takes effect only when a job is present and its slot geometry is multi-angle. Each limit
        /// then produces NumberOfAngles standard rows and the same number of rows per sequence.
        /// </summary>
        private bool separateMultiAngles;
        private bool ignoreVisibility;
        /// <summary>
        /// One-based page number used by PageResultGridDataList. Page 1 and any value below it
        /// start at the first sequence, because the computed start index is clamped at 0.
        /// </summary>
        private int resultPage;
        /// <summary>
        /// Set to 1 by the last-only filter and to the number of sequences on the page-able list by
        /// PageResultGridDataList.
        /// </summary>
        private int totalResultCount;
        /// <summary>
        /// Gates the date range. fromDate and toDate are ignored unless this is true and at least
        /// one of them is set.
        /// </summary>
        private bool filterDate;

        /// <summary>
        /// Row cache keyed by OID. GetResultGridData(IResult, ...) overwrites the entry on every
        /// build, and AddResultGridData writes under the result sequence's OID. The cached lists
        /// are returned to callers as they are, so a bound grid and later lookups share one
        /// instance.
        /// </summary>
        private readonly Dictionary<Guid, BindingList<ResultGridData>> resultGridDataTable =
            new Dictionary<Guid, BindingList<ResultGridData>>();

           /// <summary>
           /// Lower bound of the date filter, compared with the measurement date converted to local
           /// time. A sequence measured before it is skipped.
           /// </summary>
           private DateTime? fromDate;
        /// <summary>
        /// Upper bound of the date filter. The filter replaces it with the last second of its own
        /// day and stores the result back here, so later reads return the widened value.
        /// </summary>
        private DateTime? toDate;

        /// <summary>
        /// Lazily built display settings (precision, per-attribute precisions, columns) for the
        /// current job, or for the default job template when there is no job.
        /// </summary>
        private QcDisplayData qcDisplayData;

        /// <summary>
        /// Job stays null, so Name and Slot come from the recipe result, and QcDisplayData is built
        /// from the factory's default job template.
        /// </summary>
        public QcData(IRecipeResult recipeResult)
        {
            this.recipeResult = recipeResult;
        }

        /// <summary>
        /// With neither a job nor a recipe result, Name returns an empty string, Slot returns null,
        /// and Bo returns null.
        /// </summary>
        public QcData()
        {
        }

        #region QCHeaderData

        /// <summary>
        /// Job name first, then recipe result name, then an empty string. A job with an empty name
        /// still wins over the recipe result.
        /// </summary>
        public string Name
        {
            get
            {
                if(Job != null)
                {
                    return Job.Name;
                }
                if (RecipeResult != null)
                {
                    return RecipeResult.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// When a job is present its slot is returned even if that slot is null. The recipe
        /// result's slot is used only when there is no job.
        /// </summary>
        public ISlot Slot
        {
            get
            {
                if(Job != null)
                {
                    return Job.Slot;
                }
                return RecipeResult?.Slot;
            }
        }

        /// <summary>
        /// Recreated whenever the cached display data belongs to a job with a different OID.
        /// Without a job the factory's default template is fetched on every read, and the cache is
        /// kept as long as that template's OID stays the same.
        /// </summary>
        public QcDisplayData QcDisplayData
        {
            get
            {
                IJob jobToTakeDisplayDataFrom = Job ?? ColibriBusinessObjectFactory.GetDefaultJobTemplate();
                // Comparing by OID also catches job changes made through the job field directly,
                // where the setter's reset did not run.
                if(qcDisplayData == null || qcDisplayData.Job.OID != jobToTakeDisplayDataFrom.OID)
                {
                    qcDisplayData = new QcDisplayData(jobToTakeDisplayDataFrom);
                }
                return qcDisplayData;
            }
        }

        #endregion

        /// <summary>
        /// The setter compares references, so assigning the same instance keeps the cached display
        /// data. Assigning a different job, even one with the same OID, drops it.
        /// </summary>
        public IJob Job
        {
            get => job;
            set
            {
                if(job != value)
                {
                    job = value;
                    qcDisplayData = null;
                }
            }
        }

        public IRecipeResult RecipeResult
        {
            get => recipeResult;
            set => recipeResult = value;
        }

        /// <summary>
        /// True whenever a recipe result is set, even if a job is also set. Bo and GetResult rely
        /// on this to choose the recipe result.
        /// </summary>
        public bool IsRecipeResult()
        {
            return recipeResult != null;
        }

        public bool ShowInactiveSamples
        {
            get => showInactiveSamples;
            set => showInactiveSamples = value;
        }

        public bool ShowOnlyLastSample
        {
            get => showOnlyLastSample;
            set => showOnlyLastSample = value;
        }

        /// <summary>
        /// Stored in the user's QC settings, not on this instance, so every QcData reads and writes
        /// the same value. int.MinValue means no last-N limit.
        /// </summary>
        public int NumberOfLastSamplesToShow
        {
            get => UserSettings.Instance.GetQCSettings().NumLastSamplesToShow;
            set
            {
                // Setting a count also resets the three pass-class toggles to visible, so a new
                // last-N value never starts with some classes hidden.
                QCSettings qcSettings = UserSettings.Instance.GetQCSettings();
                qcSettings.NumLastSamplesToShow = value;
                // Passing int.MinValue switches the last-N filter off. Any other value, including
                // 0, switches it on. With 0 the filter returns an empty list, because the limit is
                // reached before the first sequence.
                qcSettings.ShowLastFilterActive = value != int.MinValue;
                qcSettings.ShowOkSamples = true;
                qcSettings.ShowBorderSamples = true;
                qcSettings.ShowFailedSamples = true;
            }
        }

        /// <summary>
        /// Reads the shared setting, so the answer can change when another QcData sets
        /// NumberOfLastSamplesToShow.
        /// </summary>
        public bool IsNumberOfLastSamplesToShowDefined()
        {
            return NumberOfLastSamplesToShow != int.MinValue;
        }

        /// <summary>
        /// One-based. PageResultGridDataList multiplies (ResultPage - 1) by ItemsPerPage to find
        /// the first sequence on the page.
        /// </summary>
        public int ResultPage
        {
            get => resultPage;
            set => resultPage = value;
        }

        /// <summary>
        /// Also written by the filter and by paging, so its value reflects the most recent build,
        /// not a separate count.
        /// </summary>
        public int TotalResultCount
        {
            get => totalResultCount;
            set => totalResultCount = value;
        }

        /// <summary>
        /// Date range switch. The bounds in FromDate and ToDate take effect only while this is
        /// true.
        /// </summary>
        public bool FilterDateTime
        {
            get => filterDate;
            set => filterDate = value;
        }

        public DateTime? FromDate
        {
            get => fromDate;
            set => fromDate = value;
        }

        public DateTime? ToDate
        {
            get => toDate;
            set => toDate = value;
        }

        /// <summary>
        /// Only affects multi-angle slots. For other geometries the row builders keep numAngles at
        /// 0.
        /// </summary>
        public bool SeparateMultiAngles
        {
            get => separateMultiAngles;
            set => separateMultiAngles = value;
        }

        public bool IgnoreVisibility
        {
            get => ignoreVisibility;
            set => ignoreVisibility = value;
        }

        /// <summary>
        /// Steps in order: show any warnings collected on the job, recalculate pass information
        /// unless it is overridden, and offer to complete an external QC job. For other jobs it
        /// then rejects a blank name and asks before saving a duplicate name in the same folder.
        /// Only the blank-name check and a declined duplicate question stop the save. A failed
        /// completion shows a warning and the job is still saved.
        /// </summary>
        public void Save()
        {
            if(job != null)
            {
                // Set to true below for jobs the external QC integration claims. Those jobs skip
                // the name and duplicate checks.
                bool isExternalQCJob = false;

                // CreateString returns null for an empty warning list, so the message box only
                // appears when at least one warning exists.
                string warning = CreateString(job.AllTheWarnings);
                if(warning != null)
                {
                    MessageBoxHelper.Instance.Warning(warning);
                }

                // A manual override (anything other than UNDEFINED) is kept as is. Only jobs
                // without an override get their pass state recalculated before saving.
                if(job.OverridePassed == Passed.UNDEFINED)
                {
                    job.CalculatePassedInfo();
                }

                // A null integration means no external QC handling, and the job goes through the
                // normal name checks.
                IExternalQCJob externalQCJob = ExternalQCJob.GetExternalQCJob();
                if(externalQCJob != null)
                {
                    if(externalQCJob.IsExternalQCJob(job))
                    {
                        isExternalQCJob = true;
                        // Completed or archived jobs are not asked again. For them the external
                        // path only suppresses the name checks.
                        if(!job.Status.Equals(LifeCycleStatus.COMPLETED) && !job.Status.Equals(LifeCycleStatus.ARCHIVED))
                        {
                            // Only a Yes answer attempts completion. No and Cancel leave the
                            // status unchanged, and the job is still saved afterwards.
                            if(MessageBoxHelper.Instance.YesNoCancelQuestionWithCaption("IS_EXTERNAL_QCJOB_COMPLETED", "QUESTION")
                                                == System.Windows.Forms.DialogResult.Yes)
                            {
                                string errorMessage;
                                // When completion fails, the returned error message is shown as a
                                // warning and the job keeps its current status. Control still
                                // falls through to job.Save.
                                if(externalQCJob.TryCompleteQCJob(job, out errorMessage))
                                {
                                    // ensure that the COMPLETED status is set even if it was modified to IN_PROGRESS to save the changes locally (see AbstractMeasurementResultUi)  
                                    job.Status = LifeCycleStatus.COMPLETED;
                                }
                                else
                                {
                                    MessageBoxHelper.Instance.Warning(errorMessage);
                                }
                            }
                        }
                    }
                }

                if(!isExternalQCJob)
                {
                    // Trim makes a whitespace-only name count as empty. Returning here skips
                    // job.Save and leaves needSaving set.
                    if(job.Name.Trim().Length == 0)
                    {
                        //no valid name
                        MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("QC_JOB_WITHOUT_NAME"));
                        return;
                    }
                    // The lookup can include this job itself when it is already stored, so it is
                    // counted and excluded by OID below.
                    IList<IJob> jobsWithSameName = ColibriBusinessObjectFactory.GetJobsByName(job.Name);
                    // Jobs whose parent folder OID is Guid.Empty are dropped before counting, so
                    // they never trigger the duplicate question.
                    RemoveJobsWithoutParent(jobsWithSameName);
                    // A match needs checking only when there are at least two jobs, or one job
                    // that is not this one. For example, a list holding just this job's OID saves
                    // without a question, while this job plus one other goes on to the folder
                    // check.
                    if(jobsWithSameName.Count > 0)
                    {
                        // current job already exists and is not the loaded one from the database
                        if(jobsWithSameName.Count > 1 || jobsWithSameName[0].OID != job.OID)
                        {
                            //check also path
                            int atLeastOneWithSamePath = 0;
                            // Only other jobs in the same parent folder count. A job with the same
                            // name in another folder does not trigger the question.
                            foreach (IJob j in jobsWithSameName)
                            {
                                if(j.OID != job.OID && j.ParentFolder_OID == job.ParentFolder_OID)
                                {
                                    atLeastOneWithSamePath++;
                                }
                            }
                            // The message lists every other job with the same name from the
                            // filtered lookup, including those in other folders, each on its own
                            // line after the literal text.
                            if(atLeastOneWithSamePath > 0)
                            {
                                //there are other jobs with the same name
                                StringBuilder message =
                                    new StringBuilder(Literals.Instance.GetLiteral("QC_JOB_WITH_NAME_EXISTS"));
                                message.Append("\n");
                                foreach (IJob j in jobsWithSameName)
                                {
                                    if(j.OID != job.OID)
                                    {
                                        message.Append("\n");
                                        message.Append(j.PathAndName);
                                    }
                                }
                                // Any answer other than Yes returns without saving and leaves
                                // needSaving set.
                                if(System.Windows.Forms.DialogResult.Yes != MessageBoxHelper.Instance.YesNoQuestion(message.ToString()))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // Reached for external QC jobs, for names that are unique in their folder, and
                // after a confirmed duplicate.
                job.Save();
            }
            // Also runs when there is no job, so Save on a recipe-only instance just clears the
            // flag.
            needSaving = false;
        }

        /// <summary>
        /// Appends each string followed by a newline. For example, "a" and "b" give "a\nb\n". Null
        /// is returned only when the builder is empty: an input holding one empty string gives
        /// "\n", which still shows a warning box.
        /// </summary>
        private static string CreateString(IEnumerable<string> strings)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string s in strings)
            {
                builder.Append(s);
                builder.Append('\n');
            }
            if(builder.Length == 0)
            {
                return null;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Walks from the end so that RemoveAt does not shift the indices still to be visited. With
        /// three items where index 1 is parentless, index 2 is checked, then index 1 is removed,
        /// then index 0 is checked.
        /// </summary>
        private static void RemoveJobsWithoutParent(IList<IJob> jobs)
        {
            for(int i = jobs.Count - 1; i >= 0; --i)
            {
                if(jobs[i].ParentFolder_OID == Guid.Empty)
                {
                    jobs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Reloads only the job. The recipe result, the row cache and the cached display data stay
        /// as they are.
        /// </summary>
        public void Reload()
        {
            job?.Reload();
            needSaving = false;
        }

        public bool NeedSaving
        {
            get => needSaving;
            set => needSaving = value;
        }

        /// <summary>
        /// Returns early when the state is unchanged, so listeners see an Enabled event only on
        /// real transitions.
        /// </summary>
        public void SetEnabled(bool on)
        {
            if(enabled == on)
            {
                return;
            }
            enabled = on;
            FireValueChanged(Enabled);
        }

        public bool IsEnabled => enabled;

        /// <summary>
        /// Each Fire method passes its own constant to FireValueChanged. Listeners identify the
        /// event with the matching Is...Event method.
        /// </summary>
        public void FireAcceptData()
        {
            FireValueChanged(AcceptData);
        }

        public void FireUpdateStandard()
        {
            FireValueChanged(UpdateStandard);
        }

        public void FireUpdateSlot()
        {
            FireValueChanged(UpdateSlot);
        }

        public void FireUpdatePage()
        {
            FireValueChanged(UpdatePage);
        }

        public void FireUpdateStatistics()
        {
            FireValueChanged(UpdateStatistics);
        }

        public void FireUpdateStatus()
        {
            FireValueChanged(UpdateStatus);
        }

        public void FireUpdatePassedFailedStrategy()
        {
            FireValueChanged(UpdatePassedFailedStrategy);
        }

        public void FireUpdatePath()
        {
            FireValueChanged(UpdatePath);
        }

        public void FireUpdatePathAndId()
        {
            FireValueChanged(UpdatePathAndId);
        }

        /// <summary>
        /// The job's color preview is recalculated before the notification, so handlers that react
        /// to the new sort order read an updated preview. Without a job only the event is raised.
        /// </summary>
        public void FireUpdateStandardSortOrder()
        {
            Job?.CalculateColorPreview(false, true);
            FireValueChanged(UpdateStandardSortOrder);
        }

        /// <summary>
        /// Each Is...Event method returns false when the event carries no child. Otherwise
        /// string.Equals(object) is true only for a string child with exactly the same characters,
        /// and case matters.
        /// </summary>
        public bool IsEnabledEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return Enabled.Equals(ev.child);
        }

        public bool IsAcceptDataEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return AcceptData.Equals(ev.child);
        }

        public bool IsUpdateStandardEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdateStandard.Equals(ev.child);
        }

        public bool IsUpdateSlotEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdateSlot.Equals(ev.child);
        }

        public bool IsUpdateStatisticsEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdateStatistics.Equals(ev.child);
        }

        public bool IsUpdateStatusEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdateStatus.Equals(ev.child);
        }

        public bool IsUpdatePassedFailedStrategyEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdatePassedFailedStrategy.Equals(ev.child);
        }

        public bool IsUpdatePathEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdatePath.Equals(ev.child);
        }

        public bool IsUpdatePageEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdatePage.Equals(ev.child);
        }

        public bool IsUpdatePathAndIdEvent(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdatePathAndId.Equals(ev.child);
        }

        /// <summary>
        /// Recognises events raised by FireUpdateStandardSortOrder.
        /// </summary>
        public bool IsUpdateStandardSortOrder(Domain.Notification.ValueChangedEvent ev)
        {
            if(ev.child == null)
            {
                return false;
            }
            return UpdateStandardSortOrder.Equals(ev.child);
        }

        /// <summary>
        /// Appends the rows of one result sequence to the cached list for that sequence's OID,
        /// unless a row for the same OID and Sequence is already there. The list's standard rows
        /// are collected first so the new rows can be paired with them by index.
        /// </summary>
        public void AddResultGridData(IResultSequence resultSequence)
        {
            List<ResultSequenceStandardLine> standardLines = new List<ResultSequenceStandardLine>();
            // Reads through GetResultGridData, which can build and cache a list when none is
            // cached. The list returned is the one extended and stored again below.
            BindingList<ResultGridData> gridData = GetResultGridData(resultSequence.OID);
            bool newResultSequence = true;
            foreach(ResultGridData resultGridData in gridData)
            {
                // Standard rows are collected in list order. The new sequence rows take their
                // standard line by position from this array, in the order of the result's limits.
                if(resultGridData is StandardGridData standardLine)
                {
                    if(standardLine.ResultSequenceLine is ResultSequenceStandardLine line)
                    {
                        standardLines.Add(line);
                    }
                }
                else
                {
                    // A row counts as already present only when both the OID and the Sequence of
                    // its result sequence match the incoming one.
                    if(resultGridData.ResultSequenceLine.ResultSequence.OID == resultSequence.OID &&
                       resultGridData.ResultSequenceLine.ResultSequence.Sequence == resultSequence.Sequence)
                    {
                        newResultSequence = false;
                    }
                }
            }

            if(newResultSequence)
            {
                // Row-change notifications are switched off while rows are added and then one
                // ResetBindings runs, so bound controls refresh once instead of once per row.
                gridData.RaiseListChangedEvents = false;
                foreach(ResultGridData resultGridData in GetResultSequenceGridData(resultSequence, standardLines.ToArray()))
                {
                    gridData.Add(resultGridData);
                }
                gridData.RaiseListChangedEvents = true;
                gridData.ResetBindings();
                // Writes the same list instance back under the sequence OID, so the cache entry
                // and any bound grid stay the same object.
                resultGridDataTable[resultSequence.OID] = gridData;
            }
        }

        public BindingList<ResultGridData> GetResultGridData(Guid resultOid) => 
            GetResultGridData(resultOid, null);

        public BindingList<ResultGridData> GetPagedResultGridData(Guid resultOid) => 
            GetPagedResultGridData(resultOid, null);

        /// <summary>
        /// Copies the paged rows into a new interface-typed list. The cache is not changed, and
        /// changes to the copy's membership do not reach it.
        /// </summary>
        public BindingList<IResultGridData> GetPagedIResultGridData(Guid resultOid, ILimit limit)
        {
            var resultGridData = new BindingList<IResultGridData>();
            resultGridData.RaiseListChangedEvents = false;
            foreach(ResultGridData listItem in GetPagedResultGridData(resultOid, limit))
            {
                resultGridData.Add(listItem);
            }
            resultGridData.RaiseListChangedEvents = true;
            resultGridData.ResetBindings();
            return resultGridData;
        }

        /// <summary>
        /// Same copy as GetPagedIResultGridData, taken from the unpaged rows.
        /// </summary>
        public BindingList<IResultGridData> GetIResultGridData(Guid resultOid, ILimit limit)
        {
            var resultGridData = new BindingList<IResultGridData>();
            resultGridData.RaiseListChangedEvents = false;
            foreach(ResultGridData listItem in GetResultGridData(resultOid, limit))
            {
                resultGridData.Add(listItem);
            }
            resultGridData.RaiseListChangedEvents = true;
            resultGridData.ResetBindings();
            return resultGridData;
        }

        /// <summary>
        /// Filtering by limit happens before paging, so a page counts only the rows left after the
        /// limit filter.
        /// </summary>
        public BindingList<ResultGridData> GetPagedResultGridData(Guid resultOid, ILimit limit) => 
            PageResultGridDataList(GetResultGridData(resultOid, limit));

        /// <summary>
        /// Picks the rows in this order: a matching recipe result is rebuilt on every call, a
        /// cached list is reused, and otherwise the job's results are searched and the first one
        /// with this OID is built, which also caches it. If nothing matches, a new empty list is
        /// returned. A non-null limit then narrows the rows to those with an equal limit.
        /// </summary>
        public BindingList<ResultGridData> GetResultGridData(Guid resultOid, ILimit limit)
        {
            BindingList<ResultGridData> gridData = new BindingList<ResultGridData>();
            gridData.RaiseListChangedEvents = false;
            if(recipeResult != null && recipeResult.OID == resultOid)
            {
                // Precision -1 and null precision maps make the builder use QcDisplayData's
                // defaults, and null limits make it use the result's displayable limits.
                gridData = GetResultGridData(recipeResult, null, -1, null);
            }
            else if(!resultGridDataTable.ContainsKey(resultOid))
            {
                // Linear search over all of the job's results, stopping at the first match. Null
                // entries are skipped.
                IEnumerator<IResult> resultEnum = Job.AllResultEnum;
                while(resultEnum.MoveNext())
                {
                    IResult result = resultEnum.Current;
                    if(result != null && result.OID == resultOid)
                    {
                        gridData = GetResultGridData(result, null, -1, null);
                        break;
                    }
                }
            }
            else
            {
                // The cached instance itself is returned, so callers share it with the grid and
                // with later lookups.
                gridData = resultGridDataTable[resultOid];
            }

            // Builds a new list. An item is added once for each of its limits that EqualLimit
            // accepts, so the cached list is left untouched.
            if(limit != null)
            {
                BindingList<ResultGridData> filteredGridData = new BindingList<ResultGridData>();
                filteredGridData.RaiseListChangedEvents = false;
                foreach(ResultGridData item in gridData)
                {
                    foreach(ILimit limitToCompare in item.Limits)
                    {
                        if(limit.EqualLimit(limitToCompare))
                        {
                            filteredGridData.Add(item);
                        }
                    }
                }
                gridData = filteredGridData;
                filteredGridData.RaiseListChangedEvents = true;
                filteredGridData.ResetBindings();
            }
            gridData.RaiseListChangedEvents = true;
            gridData.ResetBindings();
            return gridData;
        }

        /// <summary>
        /// Applies the user's QC display settings to a sequence list. It returns early for
        /// last-only, missing settings, no active filter, or all pass classes hidden. Otherwise it
        /// walks from the newest sequence back, applying the date range and then the pass-class and
        /// last-N rules, and prepends each kept sequence so the result stays in the input's order.
        /// </summary>
        public IList<IResultSequence> ResultSequenceListFilterAccordingQcSettings(IList<IResultSequence> list)
        {
            if(showOnlyLastSample)
            {
                // Set to 1 even when the input is empty, in which case the input is returned
                // unchanged.
                totalResultCount = 1;
                return ResultSequenceListFilterLastOnly(list);
            }

            QCSettings qcSettings = UserSettings.Instance.GetQCSettings();
            if(qcSettings == null)
            {
                // no chance
                return list;
            }

            // With neither the last-N filter nor the date filter active, the same list instance is
            // returned unfiltered.
            if(!qcSettings.ShowLastFilterActive && !filterDate)
            {
                // no chance
                return list;
            }

            // All three classes hidden with last-N active means nothing can qualify, so a new
            // empty list is returned.
            if(qcSettings.ShowLastFilterActive && !qcSettings.ShowOkSamples &&
               !qcSettings.ShowBorderSamples && !qcSettings.ShowFailedSamples)
            {
                return new List<IResultSequence>();
            }

            int numberOfLastFilterUsed = 0;
            LinkedList<IResultSequence> filteredList = new LinkedList<IResultSequence>();

            // Walking backwards makes the last-N count pick the newest sequences. AddFirst then
            // restores the original order in the result.
            for(int i = list.Count - 1; i >= 0; --i)
            {
                IResultSequence resultSequence = list[i];

                // Stops as soon as N sequences are kept. For example, with N = 3 and ten sequences
                // that all qualify, the last three are returned in their original order.
                if(qcSettings.ShowLastFilterActive && numberOfLastFilterUsed >= qcSettings.NumLastSamplesToShow)
                {
                    // If number of samples to show filter is active, stop looking as soon as show last N samples is reached!
                    return filteredList.ToList();
                }

                // The date check needs at least one bound. Only sequences with a physical sample
                // are compared. Sequences without one skip this block and go on to the pass-class
                // checks.
                if(filterDate && (this.fromDate != null || this.toDate != null))
                {
                    if(resultSequence.HasPhysicalSample && resultSequence.PhysicalSample != null)
                    {
                        // The sample date is converted to local time, so the bounds are compared
                        // as local times.
                        DateTime dateTime = resultSequence.PhysicalSample.MeasurementDate.ToLocalTime();

                        if(this.toDate.HasValue)
                        {
                            // Widens the upper bound to the last second of its day and stores it
                            // in the field. A bound of day D becomes D at 23:59:59, and later
                            // calls start from that value.
                            this.toDate = new DateTime(this.toDate.Value.Year, this.toDate.Value.Month, this.toDate.Value.Day, 23,
                                                         59, 59);
                        }
                        // Skips samples earlier than fromDate, or at or after the widened toDate.
                        if((this.fromDate != null && this.fromDate > dateTime) ||
                           (this.toDate != null && this.toDate <= dateTime))
                        {
                            continue;
                        }

                        // From and To are OK.
                        // We can stop measuring samples when number of show filter is used.
                        if(!qcSettings.ShowLastFilterActive)
                        {
                            // With last-N off, a sequence inside the date range is kept whatever
                            // its pass class. Sequences without a physical sample, or with no
                            // bound set, cannot reach this point, and the later pass-class branch
                            // adds only while last-N is active.
                            filteredList.AddFirst(resultSequence);
                            numberOfLastFilterUsed++;
                            continue;
                        }
                    }
                }

                // When last-N is active and all classes are visible, every sequence is taken until
                // the count is reached, without computing its pass state.
                if(qcSettings.ShowLastFilterActive && qcSettings.ShowOkSamples && qcSettings.ShowBorderSamples
                    && qcSettings.ShowFailedSamples
                    && numberOfLastFilterUsed < qcSettings.NumLastSamplesToShow)
                {
                    //CASE is display last filter and all sample types are displayed and still samples left
                    filteredList.AddFirst(resultSequence);
                    numberOfLastFilterUsed++;
                    continue;
                }

                // The pass state is evaluated for this instance's Slot, so it follows the job's
                // slot, or the recipe result's slot when there is no job.
                Domain.Interfaces.Biz.IPassed passed = resultSequence.GetPassed(Slot);
                // Sorts sequences into three classes: OK is PASSED or OVERRIDE_PASSED, borderline
                // is BORDERLINE, and every other state, including undefined, counts as failed.
                if((qcSettings.ShowOkSamples && (passed == Passed.PASSED || passed == Passed.OVERRIDE_PASSED ))
                   || (qcSettings.ShowBorderSamples && passed == Passed.BORDERLINE)
                   || (qcSettings.ShowFailedSamples && passed != Passed.PASSED && passed != Passed.OVERRIDE_PASSED && passed != Passed.BORDERLINE))
                {
                    // Adds a matching sequence only while last-N is active and below its count.
                    // With last-N off, sequences reach the result only through the date branch.
                    if(numberOfLastFilterUsed < qcSettings.NumLastSamplesToShow && qcSettings.ShowLastFilterActive)
                    {
                        filteredList.AddFirst(resultSequence);
                        numberOfLastFilterUsed++;
                    }
                }
             }

            return filteredList.ToList();
        }

        /// <summary>
        /// Returns the input unchanged when paging is off. Otherwise it builds a new list: the
        /// leading standard rows, then the rows of the requested page. It assumes every sequence
        /// contributes as many rows as there are standard rows, and it also sets totalResultCount
        /// to the number of sequences.
        /// </summary>
        private BindingList<ResultGridData> PageResultGridDataList(BindingList<ResultGridData> gridData)
        {
            QCSettings settings = UserSettings.Instance.GetQCSettings();
            if(settings == null || !settings.EnablePaging)
            {
                // showing all
                return gridData;
            }

            // Page 1 gives 0. Page 0 or a negative page gives a negative value, which the next
            // line clamps to 0 so the first page is shown.
            int pagingStartIndex = (resultPage - 1) * (settings.ItemsPerPage);
            pagingStartIndex = pagingStartIndex > 0 ? pagingStartIndex : 0;

            // for every standard (==limit) in qc result there are 1 + #NumberOfAnglesInSlot lines
            BindingList<ResultGridData> pagedGridData = new BindingList<ResultGridData>();
            pagedGridData.RaiseListChangedEvents = false;

            // When the list has no more rows than pagingStartIndex, the result is an empty list
            // without standard rows, and totalResultCount keeps its earlier value.
            if(gridData.Count > pagingStartIndex)
            {
                // Copies rows up to the first non-standard row. That count becomes the row block
                // size used for all index arithmetic below.
                foreach(ResultGridData resultGridData in gridData)
                {
                    if(!resultGridData.IsStandardGridData)
                    {
                        break;
                    }
                    pagedGridData.Add(resultGridData);
                }
                int standardLines = pagedGridData.Count;

                // Worked example: with ItemsPerPage 10, ResultPage 2 and 3 standard lines,
                // pagingStartIndex is 10, startIndex is 10*3+3 = 33 and endIndex is 10*3+33 = 63.
                // That page holds gridData[33]..gridData[62], which is ten sequences of three lines each.
                // The offset of standardLines skips the standard block at the top of the list,
                // because those rows were already copied into pagedGridData.
                int startIndex = pagingStartIndex * standardLines + standardLines;
                // Integer division over the rows after the standard block. For example, 33 rows
                // with 3 standard rows give 30 / 3 = 10 sequences.
                totalResultCount = (gridData.Count - standardLines) / standardLines;
                int endIndex = settings.ItemsPerPage * standardLines + startIndex;
                // The loop stops at the end of the list, so a last page can be short. For example,
                // 63 rows, 3 standard rows, 15 items per page and page 2 give startIndex 48 and
                // endIndex 93, and only rows 48 to 62 (five sequences) are copied.
                for(int i = startIndex; i < endIndex && i < gridData.Count; i++)
                {
                    pagedGridData.Add(gridData[i]);
                }
            }
            pagedGridData.RaiseListChangedEvents = true;
            pagedGridData.ResetBindings();
            return pagedGridData;
        }

        /// <summary>
        /// Returns a new one-element list holding the last sequence. An empty input is returned as
        /// the same instance.
        /// </summary>
        public static IList<IResultSequence> ResultSequenceListFilterLastOnly(IList<IResultSequence> list)
        {
            if(list.Count >= 1)
            {
                IList<IResultSequence> filteredList = new List<IResultSequence>(1) {list.Last()};
                return filteredList;
            }
            return list;
        }

        /// <summary>
        /// Keeps the newest N sequences. For example, ten sequences with N = 3 skip seven. With no
        /// count defined (int.MinValue), or a list no longer than N, the input itself is returned.
        /// N is read from the shared user settings each time.
        /// </summary>
        public IList<IResultSequence> ResultSequenceListFilterLastN(IList<IResultSequence> list)
        {
            if(NumberOfLastSamplesToShow == Int32.MinValue || list.Count <= NumberOfLastSamplesToShow)
            {
                return list;
            }

            return list.Skip(Math.Max(0, list.Count() - NumberOfLastSamplesToShow)).ToList();
        }

        public BindingList<ResultGridData> GetResultGridData(IResult result,
                                                              IList<ILimit> limits,
                                                              int precision,
                                                              IDictionary<string, int> precisions)
        {
            // Forwards with summary false, so the QC-settings filter applies unless
            // ShowOnlyLastSample is set.
            return GetResultGridData(result, limits, precision, precisions, false);
        }

        public BindingList<ResultGridData> GetPagedResultGridData(IResult result,
                                                       IList<ILimit> limits,
                                                       int precision,
                                                       IDictionary<string, int> precisions)
        {
            // Builds and caches the full list first, then returns a separate paged copy. The cache
            // keeps all rows.
            return PageResultGridDataList(GetResultGridData(result, limits, precision, precisions, false));
        }

        /// <summary>
        /// Main row builder. It resolves precision and the displayable limits, creates one standard
        /// row block (merged, per limit, per limit and angle, or a single no-limit row), then
        /// appends rows for each filtered result sequence with alternating zebra flags. The
        /// finished list replaces the cache entry for the result's OID, and that cached instance is
        /// returned.
        /// </summary>
        public BindingList<ResultGridData> GetResultGridData(IResult result,
                                                              IList<ILimit> limits,
                                                              int precision,
                                                              IDictionary<string, int> precisions,
                                                              bool summary)
        {
            List<ResultGridData> bindingList = new List<ResultGridData>();
            // A null result gives a new empty list and nothing is cached.
            if(result == null)
            {
                return new BindingList<ResultGridData>();
            }
            // A negative precision means use the display default. The format string is built from
            // it below: precision 2 gives "f2", which formats 3.14159 as "3.14".
            if(precision < 0)
            {
                precision = QcDisplayData.Precision;
            }
            if(precisions == null)
            {
                precisions = QcDisplayData.Precisions;
            }
            IDependentStandard dependentStandard = result.DependentStandard;
            if(limits == null)
            {
                limits = new List<ILimit>();
            }
            // GetDisplayLimits returns a new list of displayable limits. Any limits added below go
            // into that copy and do not change the caller's list.
            limits = GetDisplayLimits(limits);
            // With no displayable limits passed in, the result's own limits marked for display are
            // used instead.
            if(limits.Count == 0)
            {
                IEnumerator<ILimit> limitEnum = result.LimitEnum;
                while(limitEnum.MoveNext())
                {
                    if(limitEnum.Current != null && limitEnum.Current.Display)
                    {
                        limits.Add(limitEnum.Current);
                    }
                }
            }
            // Last fallback when no displayable limit exists at all. These limits are used as they
            // come back, without the Display check.
            if(limits.Count == 0)
            {
                limits = LimitImpl.GetSomeLimits();
            }

            // Runs before the sequences are enumerated and before Job.Slot is read for the angle
            // count.
            job?.InitSlot();

            // The method group becomes a ResultSequenceListFilter delegate. Summary builds and
            // ShowOnlyLastSample switch to the static last-only filter.
            ResultSequenceListFilter filter = ResultSequenceListFilterAccordingQcSettings;
            if(ShowOnlyLastSample || summary)
            {
                filter = ResultSequenceListFilterLastOnly;
            }

            // The enumerator is created here but only consumed in the row loop after the standard
            // rows are built.
            IEnumerator<IResultSequence> resultSequenceEnum = result.GetResultSequenceEnum(showInactiveSamples, filter);

            bool firstCoordinates = true;
            string format = "f" + precision;
            // When the result reports a swapped sequence, that sequence's physical sample is cast
            // to IDependentStandard and replaces the dependent standard for every standard row
            // built below.
            IResultSequence swapped = result.Swapped;
            if(swapped != null)
            {
                dependentStandard = (IDependentStandard)swapped.PhysicalSample;
            }

            // separate multi angles
            int numAngles = 0;
            // numAngles stays 0 unless separation is on, a job exists, and its slot geometry is
            // multi-angle.
            if(separateMultiAngles && Job != null && Job.Slot.GeometryType.IsMultiAngle)
            {
                numAngles = Job.Slot.GeometryType.NumberOfAngles;
            }

            // Holds the standard lines that sequence rows are paired with. With no limits one slot
            // is enough for the single no-limit line. Otherwise the size is limits times
            // max(angles, 1): two limits and three angles give six slots.
            ResultSequenceStandardLine[] resultSequenceStandardLines = new ResultSequenceStandardLine[1];
            if(limits.Count > 0)
            {
                resultSequenceStandardLines = new ResultSequenceStandardLine[limits.Count * Math.Max(numAngles, 1)];
            }
            int standardIndex = 0;

            // Merged mode produces one standard grid row that covers all limits. The array is
            // still filled once per limit, and merged sequence rows take their partner from index
            // 0.
            if(Job != null && Job.MergeLimits)
            {
                List<ResultSequenceLine> resultSequenceStandardLinesList = new List<ResultSequenceLine>();

                foreach(ILimit resultSequenceLimit in limits)
                {
                    var resultSequenceLine = new ResultSequenceStandardLine(dependentStandard, job, resultSequenceLimit, swapped,
                                                                         QcDisplayData);
                    resultSequenceStandardLines[standardIndex++] = resultSequenceLine;
                    resultSequenceStandardLinesList.Add(resultSequenceLine);
                    firstCoordinates = false;
                }

                var gridResult = new StandardGridData(resultSequenceStandardLinesList, format, precisions);
                bindingList.Add(gridResult);
            }
            else
            {
                // Per-limit mode. Each limit adds one standard row, or one row per angle numbered
                // 1 to numAngles through MultiAngleSequence, and the array is filled in the same
                // limit-then-angle order.
                foreach(ILimit resultSequenceLimit in limits)
                {
                    if(numAngles > 0)
                    {
                        for(int j = 0; j < numAngles; j++)
                        {
                            var resultSequenceLine = new ResultSequenceStandardLine(dependentStandard, job, resultSequenceLimit,
                                                                                 swapped, QcDisplayData);
                            resultSequenceStandardLines[standardIndex++] = resultSequenceLine;

                            StandardGridData gridResult = new StandardGridData(resultSequenceLine, format, precisions);
                            gridResult.MultiAngleSequence = j + 1;
                            bindingList.Add(gridResult);
                        }
                    }
                    else
                    {
                        var resultSequenceLine = new ResultSequenceStandardLine(dependentStandard, job, resultSequenceLimit, swapped,
                                                                             QcDisplayData);
                        resultSequenceStandardLines[standardIndex++] = resultSequenceLine;

                        StandardGridData gridResult = new StandardGridData(resultSequenceLine, format, precisions);
                        bindingList.Add(gridResult);
                    }
                    firstCoordinates = false;
                }
            }
            // True only when the limits list is empty. One standard row without a limit then
            // stands in for all sequence rows.
            if(firstCoordinates)
            {
                //there were no limits
                var resultSequenceLine = new ResultSequenceStandardLine(dependentStandard, job, null, swapped, QcDisplayData);
                resultSequenceStandardLines[standardIndex] = resultSequenceLine;
                StandardGridData gridResult = new StandardGridData(resultSequenceLine, format, precisions);
                bindingList.Add(gridResult);
            }
            // Starts true and flips after every enumerated sequence, including sequences that
            // produce no rows because they lack a physical sample.
            bool zebra = true;
            while(resultSequenceEnum.MoveNext())
            {
                IEnumerable<ResultGridData> resultSequenceGridData = GetResultSequenceGridData(
                    resultSequenceEnum.Current,
                   limits,
                   numAngles, precision, precisions,
                   resultSequenceStandardLines, zebra);

                bindingList.AddRange(resultSequenceGridData);
                zebra = !zebra;
            }
            // Replaces any earlier cache entry for this result. The cached instance is returned,
            // so the caller and later GetResultGridData(Guid) calls share it.
            resultGridDataTable[result.OID] = new BindingList<ResultGridData>(bindingList);
            return resultGridDataTable[result.OID];
        }

        /// <summary>
        /// Returns a new list of the limits whose Display is true, in their original order and with
        /// duplicates kept. The input list is not changed.
        /// </summary>
        private IList<ILimit> GetDisplayLimits(IList<ILimit> limits)
        {
            List<ILimit> displayLimits = new List<ILimit>();
            foreach(ILimit limit in limits)
            {
                if(limit.Display)
                {
                    displayLimits.Add(limit);
                }
            }
            return displayLimits;
        }

        /// <summary>
        /// Rebuilds the limit list from the sequence's result, without the Display filter, because
        /// the inner builder checks Display itself. Falls back to GetSomeLimits when the result has
        /// none. Uses the display precision and a zebra of true, since these rows are appended
        /// outside a full build.
        /// </summary>
        private IEnumerable<ResultGridData> GetResultSequenceGridData(
            IResultSequence resultSequence, ResultSequenceStandardLine[] rssls)
        {
            IList<ILimit> limits = new List<ILimit>();
            IEnumerator<ILimit> limitEnum = resultSequence.Result.LimitEnum;
            while(limitEnum.MoveNext())
            {
                limits.Add(limitEnum.Current);
            }
            if(limits.Count == 0)
            {
                limits = LimitImpl.GetSomeLimits();
            }

            // separate multi angles
            int numAngles = 0;
            if(separateMultiAngles && Job != null && Job.Slot.GeometryType.IsMultiAngle)
            {
                numAngles = Job.Slot.GeometryType.NumberOfAngles;
            }

            return GetResultSequenceGridData(
            resultSequence,
            limits,
            numAngles, QcDisplayData.Precision, QcDisplayData.Precisions,
            rssls, true);
        }

        /// <summary>
        /// Builds the rows for one result sequence. The rsslIndex walk follows the same
        /// limit-then-angle order in which the standard lines were created. Each sample row
        /// therefore gets the standard line of its own limit and angle, but only when the limit
        /// list has the same displayed limits in the same order as the one the standard lines came
        /// from.
        /// </summary>
        private IEnumerable<ResultGridData> GetResultSequenceGridData(
            IResultSequence resultSequence,
            IEnumerable<ILimit> limits,
            int numberOfAngles, int precision, IDictionary<string, int> precisions,
            ResultSequenceStandardLine[] rssls, bool zebra)
        {
            List<ResultGridData> bindingList = new List<ResultGridData>();

            // Sequences without a physical sample produce no rows. The caller still flips the
            // zebra for them.
            if(!resultSequence.HasPhysicalSample)
            {
                //we don't want to show the processed sample
                return bindingList;
            }

            string format = "f" + precision;
            bool firstCoordinates = true;

            if(Job != null && Job.MergeLimits)
            {
                // Merged mode creates one row holding all limits, paired with the first standard
                // line.
                ResultGridData mergedResult = new ResultGridData(job, recipeResult, resultSequence, limits, format, precisions,
                                                      QcDisplayData, rssls[0]);
                mergedResult.ResultSequenceLine.Zebra = zebra;
                bindingList.Add(mergedResult);
                firstCoordinates = false;
            }
            else
            {
                int rsslIndex = 0;
                foreach(ILimit limit in limits)
                {
                    // Limits not marked for display are skipped and do not advance rsslIndex, so
                    // the pairing stays aligned with standard lines built from displayed limits
                    // only.
                    if(limit.Display)
                    {
                        if(numberOfAngles > 0)
                        {
                            for(int j = 0; j < numberOfAngles; j++)
                            {
                                // One row per angle for this limit. MultiAngleSequence numbers
                                // them from 1 to match the standard rows' numbering.
                                ResultGridData resultGridData = new ResultGridData(job,
                                                                                              recipeResult,
                                                                                              resultSequence,
                                                                                              limit,
                                                                                              format,
                                                                                              precisions,
                                                                                              QcDisplayData,
                                                                                              rssls[rsslIndex++]);
                                resultGridData.ResultSequenceLine.Zebra = zebra;
                                resultGridData.MultiAngleSequence = j + 1;
                                bindingList.Add(resultGridData);
                            }
                        }
                        else
                        {
                            ResultGridData resultGridData = new ResultGridData(job,
                                                                                          recipeResult,
                                                                                          resultSequence,
                                                                                          limit,
                                                                                          format, precisions,
                                                                                          QcDisplayData, rssls[rsslIndex++]);
                            resultGridData.ResultSequenceLine.Zebra = zebra;
                            bindingList.Add(resultGridData);
                        }
                        firstCoordinates = false;
                    }
                }
            }
            // Reached when no displayed limit produced a row. The null is cast to
            // IEnumerable<ILimit> to pick the constructor taking a limit collection, and the row
            // is paired with the first standard line.
            if(firstCoordinates)
            {
                //there were no limits
                ResultGridData resultGridData = new ResultGridData(job, recipeResult, resultSequence, (IEnumerable<ILimit>)null, format, precisions,
                                                            QcDisplayData, rssls[0]);
                resultGridData.ResultSequenceLine.Zebra = zebra;
                bindingList.Add(resultGridData);
            }
            return bindingList;
        }

        
        /// <summary>
        /// Writes only Line elements, one per sample row, with no surrounding root element, so the
        /// caller must supply the document around them. A job exports every dependent standard's
        /// result. A recipe-only instance exports its single result, and an instance with neither
        /// writes nothing. Cached rows are reused and are neither paged nor filtered by limit.
        /// </summary>
        public void WriteXml(StreamWriter outStream)
        {
            if(job == null)
            {
                if(recipeResult != null)
                {
                    WriteXml(GetResultGridData(recipeResult.OID), outStream);
                }
            }
            else
            {
                IEnumerator<IDependentStandard> standardEnum = job.DependentStandardEnum;
                while(standardEnum.MoveNext())
                {
                    // The result of each dependent standard is looked up on the job, and its rows
                    // are read by OID through the cache.
                    IResult result = job.GetResult(standardEnum.Current);
                    WriteXml(GetResultGridData(result.OID), outStream);
                }
            }
        }

        /// <summary>
        /// For each sample row it finds the matching standard row and the spectrum measurements of
        /// the sample, the standard and the master standard. It then writes one element per report
        /// column, two fixed extra elements and the job's custom properties. A null list writes
        /// nothing.
        /// </summary>
        public static void WriteXml(IList<ResultGridData> data, StreamWriter outStream)
        {
            // Shared out-parameters for the limit lookups below. They are reused for every limit
            // attribute and line.
            String name = null;
            double value = 0;
            if (data == null)
            {
                return;
            }

            // Evaluated once per call from the current user's principal. It decides the second
            // argument of the job's GetCustomProperties call near the end of each line.
            bool writeDelta = ClaimsPrincipalExtensions.HasColibriPermission(Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal,
                Permission.JobPrivatepropertiesR);

            foreach(ResultGridData gridData in data)
            {
                // Standard rows are not exported as lines of their own. They only supply the
                // standard values of the sample rows.
                if (gridData == null || gridData is StandardGridData)
                {
                    continue;
                }

                ISlot gridDataResultSlot = gridData.ResultSequenceLine?.Slot;

                // Uses the row's associated standard row when it has one. Otherwise it takes the
                // first standard row holding the same limit instance.
                StandardGridData standardGridData = gridData.AssociatedStandardGridData ?? GetStandardGridData(data, gridData.ResultSequenceLine?.Limit);
                IColorCoordinateLegacy masterSampleCoord = standardGridData?.ResultSequenceLine?.ColorCoordinates;
                IColorCoordinateLegacy sampleCoord = gridData.ResultSequenceLine?.ColorCoordinates;
                // The standard's measurement for the line's slot comes from the color differences
                // first. If none is found there, the first measurement of the standard row's
                // dependent standard for that slot is used.
                ISpectrumMeas sampleOrStandardSpecCond = gridData.ResultSequenceLine?.ColorDifferences?.GetStandardMeas(gridDataResultSlot);
                if (sampleOrStandardSpecCond == null && standardGridData != null)
                {
                    IEnumerator<ISpectrumMeas> enumeration = standardGridData.ResultSequenceLine?.DependentStandard?.SpectrumMeasCollection
                        ?.GetSpectrumMeasEnum(gridDataResultSlot);
                    if (enumeration != null && enumeration.MoveNext())
                    {
                        sampleOrStandardSpecCond = enumeration.Current;
                    }
                }

                ISpectrumMeas sampleSpectrumMeas = gridData.ResultSequenceLine?.ColorDifferences?.GetSampleMeas(gridDataResultSlot);
                IMasterStandard masterSample = gridData.ResultSequenceLine?.DependentStandard?.MasterStandard;
                IColorCoordinateLegacy masterSampleOverWhiteStandardColor = null;
                ISpectrumMeas masterSpectrumMeas = null;
                // For a master standard, the measurement with the same spectrum conditions as the
                // standard is preferred, with the first measurement for the slot as the fallback.
                // Its color is then computed from the first over-white spectrum using the line's
                // calculation condition.
                if (masterSample != null)
                {
                    if (sampleOrStandardSpecCond != null)
                    {
                        masterSpectrumMeas = masterSample.SpectrumMeasCollection
                                           ?.GetMeasurement(sampleOrStandardSpecCond.SpectrumConditions);
                    }

                    if(masterSpectrumMeas == null)
                    {
                        IEnumerator<ISpectrumMeas> enumeration = masterSample.SpectrumMeasCollection?.GetSpectrumMeasEnum(gridDataResultSlot);
                        if(enumeration != null && enumeration.MoveNext())
                        {
                            masterSpectrumMeas = enumeration.Current;
                        }
                    }

                    if(masterSpectrumMeas != null)
                    {
                        IEnumerator<ISpectrumLegacy> enumeration = masterSpectrumMeas.OverWhiteSpectrum?.SpectrumEnum;
                        if(enumeration != null && enumeration.MoveNext())
                        {
                            masterSampleOverWhiteStandardColor = enumeration.Current?.GetIColorCoordinate(
                                                                    gridData.ResultSequenceLine?.CoordCalcCondition, 
                                                                    ColorDepthLevel.DEFAULT);
                        }
                    }
                }

                // Line elements are indented by one space and value elements by two, through
                // WriteValueXml.
                outStream.WriteLine(" <Line>");
                // The column list is rebuilt here for every line, so its order sets the order of
                // elements in each Line.
                foreach (QCTableColumn column in ReportColumns)
                {
                    if(column.AttributeType == QC_ATTRIBUTE_TYPE.JOB_FIELD)
                    {
                        WriteValueXml(outStream, column.ReportName, GetJobAttribute(gridData.ResultSequenceLine?.Job, column.Name));
                    }
                    else if (column.AttributeType == QC_ATTRIBUTE_TYPE.RESULT_FIELD)
                    {
                        switch(column.Name)
                        {
                            case "Passed":
                                // Writes the numeric pass code in invariant culture, or an empty
                                // element when the line has no pass state.
                                WriteValueXml(outStream, column.ReportName, gridData.ResultSequenceLine?.GetPassed()?.Code.ToString(CultureInfo.InvariantCulture) ?? "");
                                break;
                            case "Active":
                                IResultSequence rs = gridData.ResultSequenceLine?.ResultSequence;
                                // Defaults to "1", so a line without a result sequence is exported
                                // as active. Only a sequence that exists and is inactive gives
                                // "0".
                                string activeValue = "1";
                                if (rs != null && !rs.IsActive)
                                {
                                    activeValue = "0";
                                }
                                WriteValueXml(outStream, column.ReportName, activeValue);
                                break;
                            case "Memo":
                                WriteValueXml(outStream, column.ReportName, gridData.ResultSequenceLine?.ResultSequence?.Memo);
                                break;
                            default:
                                WriteValueXml(outStream, column.ReportName, gridData.GetText(column));
                                break;
                        }
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.STANDARD_FIELD)
                    {
                        // Standard fields take the standard's measurement and the standard row's
                        // dependent standard. The coordinates passed in are the standard row's
                        // color coordinates.
                        WriteValueXml(outStream, column.ReportName, GetStandardAttribute(sampleOrStandardSpecCond,
                                                                                                 standardGridData?.ResultSequenceLine?.DependentStandard, 
                                                                                                 masterSampleCoord, column.Name));
                    }
                    else if (column.AttributeType == QC_ATTRIBUTE_TYPE.LIMIT_FIELD)
                    {
                        // Limit fields come from the line's own limit. A missing limit writes an
                        // empty element.
                        WriteValueXml(outStream, column.ReportName, GetLimitAttribute(gridData.ResultSequenceLine?.Limit, column.Name));
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.MASTER_STANDARD_FIELD)
                    {
                        WriteValueXml(outStream, column.ReportName, GetStandardAttribute(masterSpectrumMeas, 
                                                                                                 masterSample, 
                                                                                                 masterSampleOverWhiteStandardColor, column.Name));
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.SAMPLE_FIELD)
                    {
                        WriteValueXml(outStream, column.ReportName, GetStandardAttribute(sampleSpectrumMeas, 
                                                                                                 gridData.ResultSequenceLine?.PhysicalSample, 
                                                                                                 sampleCoord, column.Name));
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.LIMIT)
                    {
                        // Writes the value, then, for a limited attribute, an element named after
                        // the column with "_passed" holding the pass code. After that comes one
                        // "Limit_" element for each absolute, lower or upper limit the attribute
                        // has. These extra element names use ColumnName, not ReportName, and the
                        // limit values use invariant culture.
                        WriteValueXml(outStream, column.ReportName, gridData.GetText(column));
                        ILimitAttribute la = gridData.ResultSequenceLine?.GetAttribute(column.ColumnName);
                        if(la != null && ((Biz.Sample.LimitAttribute)la).IsLimited)
                        {
                            Domain.Interfaces.Biz.IPassed status = la.Passed;
                            WriteValueXml(outStream, column.ColumnName + "_passed",
                                          status?.Code.ToString(CultureInfo.InvariantCulture) ?? "");

                            if(((Biz.Sample.LimitAttribute)la).GetAbsoluteLimit(out name, out value))
                            {
                                WriteValueXml(outStream, "Limit_" + name, value.ToString(CultureInfo.InvariantCulture));
                            }
                            if(((Biz.Sample.LimitAttribute)la).GetLowerLimit(out name, out value))
                            {
                                WriteValueXml(outStream, "Limit_" + name, value.ToString(CultureInfo.InvariantCulture));
                            }
                            if(((Biz.Sample.LimitAttribute)la).GetUpperLimit(out name, out value))
                            {
                                WriteValueXml(outStream, "Limit_" + name, value.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                    } 
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.COORD)
                    {
                        WriteValueXml(outStream, column.ReportName, gridData.GetText(column));
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.STANDARD_COORD)
                    {
                        // Values from the matched standard row. With no standard row the null
                        // becomes an empty element.
                        WriteValueXml(outStream, column.ReportName, standardGridData?.GetText(column));
                    }
                    else if(column.AttributeType == QC_ATTRIBUTE_TYPE.OTHER)
                    {
                        WriteValueXml(outStream, column.ReportName, gridData.GetText(column));
                    }
                }
                // Written after all report columns, so they follow the columns in every Line.
                WriteValueXml(outStream, "Fulltone_Sample_OID", gridData.FulltoneSampleOid);
                WriteValueXml(outStream, "BreakdownLevel", gridData.BreakdownLevel);


                // Keys are trimmed, spaces become underscores and dots are removed before
                // encoding. For example, " Lot No. " becomes "Lot_No". Properties whose value is
                // null are skipped entirely rather than written empty.
                KeyValuePairs values = new KeyValuePairs();
                gridData.ResultSequenceLine?.Job?.GetCustomProperties(values, writeDelta, false);
                foreach(string key in values.GetKeyList())
                {
                    string elementName = key.Trim();
                    elementName = elementName.Replace(" ", "_");
                    elementName = elementName.Replace(".", "");
                    if(values.Get(key) != null)
                    {
                        WriteValueXml(outStream, elementName, values.Get(key) + "");
                    }
                }
                outStream.WriteLine(" </Line>");
            }
        }

        /// <summary>
        /// A null limit gives an empty string. An unknown attribute name returns the name itself as
        /// the value: asking for "Foo" writes "Foo".
        /// </summary>
        private static string GetLimitAttribute(ILimit limit, string attributeName)
        {
            if(limit==null)
            {
                return "";
            }
            switch(attributeName)
            {
                case "Name": return limit.Name;
                case "Illuminant": return limit.IlluminantObserver.ToString();
                // The correction mode is written as its numeric code in invariant culture.
                case "CorrectionMode": return limit.SpectrumAdjustmentModeAttribute.Code.ToString(CultureInfo.InvariantCulture); 
            }
            return attributeName;
        }

        /// <summary>
        /// Returns the first standard row whose limit is the same instance. A null limit matches
        /// the standard row built without a limit, and no match gives null.
        /// </summary>
        private static StandardGridData GetStandardGridData(IEnumerable<ResultGridData> data, ILimit limit)
        {
            foreach(ResultGridData gridData in data)
            {
                if(gridData is StandardGridData sgd && sgd.ResultSequenceLine.Limit == limit)
                {
                    return sgd;
                }
            }
            return null;
        }

        /// <summary>
        /// A null value becomes an empty self-closing element. XmlConvert.EncodeName makes the name
        /// a legal XML name by escaping characters not allowed there, for example a space becomes
        /// _x0020_.
        /// </summary>
        private static void WriteValueXml(TextWriter outStream, string name, string value)
        {
            if (value == null)
                value = "";

            name = XmlConvert.EncodeName(name);

            if (value.Length == 0)
            {
                outStream.Write("  <");
                outStream.Write(name);
                outStream.WriteLine(" />");
                return;
            }
            outStream.Write("  <");
            outStream.Write(name);
            outStream.Write(">");
            // The ampersand is replaced first, so the entities added by the later replacements are
            // not escaped again: "<" becomes "&lt;", not "&amp;lt;".
            value = value.Replace("&", "&amp;");
            value = value.Replace("<", "&lt;");
            value = value.Replace(">", "&gt;");
            value = value.Replace("\"", "&quot;");
            value = value.Replace("'", "&#39;");
            outStream.Write(value);
            outStream.Write("</");
            outStream.Write(name);
            outStream.WriteLine(">");
        }

        /// <summary>
        /// A custom property with the requested name takes priority over the built-in names below.
        /// A null job gives an empty string, and an unknown name gives null, which WriteValueXml
        /// writes as an empty element.
        /// </summary>
        public static string GetJobAttribute(IJob job, string attr)
        {
            if (job == null)
            {
                return "";
            }
            ICustomPropertyValue cpv = job.GetCustomProperty(attr);
            if (cpv != null)
            {
                return cpv.Type.GetDisplayText(cpv);
            }
            if (attr == "OID")
            {
                return job.OID.ToString();
            }
            if (attr == "Name")
            {
                return job.Name;
            }
            if (attr == "ID")
            {
                return job.ID;
            }
            if (attr == "Status")
            {
                return job.Status.Name;
            }
            if (attr == "ResultStrategy")
            {
                return job.ResultStrategyAttribute.Code.ToString(CultureInfo.InvariantCulture);
            }
            if (attr == "Passed")
            {
                return job.PassedInfo.Code.ToString(CultureInfo.InvariantCulture);
            }
            if (attr == "Owner")
            {
                IPartner partner = job.JobOwner;
                return partner == null ? "" : partner.Name;
            }
            if (attr == "DATE")
            {
                // DateTime.ToString with the invariant culture gives the month/day/year pattern
                // with a 24-hour time, whatever the user's locale.
                return job.ModificationDateLocal.ToString(CultureInfo.InvariantCulture);
            }
            if (attr == "CREATION_DATE")
            {
                return job.CreationDateLocal.ToString(CultureInfo.InvariantCulture);
            }
            if (attr == "Geometry")
            {
                // A job without a slot is exported as "-" rather than empty.
                if(job.Slot == null)
                {
                    return "-";
                }
                return job.Slot.ToString();
            }
            if (attr == "User")
            {
                return job.UserName;
            }
            if (attr == "Memo")
            {
                return job.Memo;
            }
            if (attr == "Brand")
            {
                // An empty string is returned when any link from design to brand name is missing.
                if(job.Design?.Brand?.Name!=null)
                {
                    return job.Design.Brand.Name;
                }
                return "";
            }
            return null;
        }

        /// <summary>
        /// A null sample gives an empty string, and a custom property with that name takes
        /// priority. Built-in names follow. The five Lab and LCh coordinates are only available
        /// when coordinates are given, and an unknown name returns null.
        /// </summary>
        public static string GetStandardAttribute(ISpectrumMeas meas, ISample sample, IColorCoordinateLegacy colorCoordinate, string attr)
        {
            if (sample == null)
            {
                return "";
            }

            ICustomPropertyValue cpv = sample.Properties.GetCustomProperty(attr);
            if (cpv != null)
            {
                return cpv.Type.GetDisplayText(cpv);
            }

            if (attr == "OID")
            {
                return sample.OID.ToString();
            }
            if (attr == "Name")
            {
                return sample.Name;
            }
            if (attr == "ID")
            {
                return sample.ID;
            }
            if (attr == "DATE")
            {
                // A missing measurement or a creation date equal to DateTime.MinValue counts as no
                // date and gives an empty string.
                DateTime time = meas?.CreationDate ?? DateTime.MinValue;
                if (time != DateTime.MinValue)
                {
                    return time.ToLocalTime().ToString(CultureInfo.InvariantCulture);
                }
                return "";
            }
            if(attr == "CONCENTRATION")
            {
                // "f1" without a format provider uses the current culture, so the decimal
                // separator follows the user's locale. THICKNESS below uses the invariant culture
                // instead.
                return sample.Concentration.ToString("f1");
            }
            if (attr == "CONTRAST")
            {
                return sample.CalculatedContrast.ToString("f1");
            }
            if (attr == "OPTICAL_CONTACT")
            {
                // Written as "1" or "0" instead of a culture-dependent boolean text.
                return sample.OpticalContact ? "1" : "0"; 
            }
            if (attr == "THICKNESS")
            {
                return sample.Thickness.ToString(CultureInfo.InvariantCulture);
            }
            if (attr == "Substrate")
            {
                ISubstrate substrate = sample.Substrate;
                // The substrate and the white base are cast to ISample only to read their names. A
                // missing one gives an empty string.
                return substrate == null ? "" : ((ISample)substrate).Name;
            }
            if (attr == "Whitebase")
            {
                IStandard standard = sample.WhiteBase;
                return standard == null ? "" : ((ISample)standard).Name;
            }
            if (attr == "Device")
            {
                ISpectrumConditions sc = meas?.SpectrumConditions;
                return sc == null ? "" : sc.InstrumentType;
            }
            if (attr == "Memo")
            {
                return sample.Memo;
            }
            if (colorCoordinate != null)
            {
                if(attr == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.L))
                {
                    // One decimal in the current culture: 52.36 is written as "52.4".
                    return colorCoordinate.L.ToString("f1");
                }
                if (attr == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.a))
                {
                    return colorCoordinate.a.ToString("f1");
                }
                if (attr == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.b))
                {
                    return colorCoordinate.b.ToString("f1");
                }
                if (attr == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.C))
                {
                    return colorCoordinate.C.ToString("f1");
                }
                if (attr == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.h))
                {
                    return colorCoordinate.h.ToString("f1");
                }
            }
            return null;
        }

        /// <summary>
        /// Only the job field is cleared. The recipe result and the row cache stay. The display
        /// data is rebuilt for the default template on its next read, because the OID check sees
        /// the change.
        /// </summary>
        public void Clear()
        {
            job = null;
        }

        /// <summary>
        /// The getter prefers the recipe result. The setter assigns by runtime type, fills both
        /// fields when the value implements both interfaces, and ignores null and other types
        /// because the type patterns do not match them. Neither field is cleared by this setter.
        /// </summary>
        public IBO Bo
        {
            get
            {
                if(IsRecipeResult())
                {
                    return recipeResult;
                }
                return job;
            }
            set
            {
                if(value is IJob job)
                {
                    this.job = job;
                }

                if(value is IRecipeResult recipeResult)
                {
                    this.recipeResult = recipeResult;
                }
            }
        }

        /// <summary>
        /// A recipe result is returned whatever standard is passed. Otherwise the job's result for
        /// that standard is returned, so a job must be set in that case.
        /// </summary>
        public IResult GetResult(IDependentStandard standard)
        {
            if(IsRecipeResult())
            {
                return recipeResult;
            }
            return Job.GetResult(standard);
        }

        /// <summary>
        /// In sequential mode the job's own limits are used. Otherwise the result's limits are
        /// used, and with neither source an empty list is returned. Null entries are copied as they
        /// come.
        /// </summary>
        public IList<ILimit> GetAllLimits(IResult result)
        {
            IEnumerator<ILimit> limitEnum = null;
            if(Job != null && Job.SequentialMode)
            {
                limitEnum = Job.JobLimitEnum;
            }
            else if(result != null)
            {
                limitEnum = result.LimitEnum;
            }

            IList<ILimit> limits = new List<ILimit>();
            while(limitEnum != null && limitEnum.MoveNext())
            {
                limits.Add(limitEnum.Current);
            }
            return limits;
        }

        /// <summary>
        /// Reloads the job and then evicts it from the factory cache by OID. The local row cache
        /// and display data are left unchanged.
        /// </summary>
        public void RemoveFromCache()
        {
            if(Job != null)
            {
                Job.Reload();
                ColibriBusinessObjectFactory.RemoveFromCache(Job.OID);
            }
        }

        /// <summary>
        /// Fills and returns the same KeyValuePairs instance it was given. The recipe-result path
        /// does not use useDisplayValue, and it writes nothing when there is neither a job nor a
        /// recipe result.
        /// </summary>
        public KeyValuePairs GetCustomProperties(KeyValuePairs keyValuePairs, bool readPrivateProperties, bool useDisplayValue)
        {
            if(Job != null)
            {
                Job.GetCustomProperties(keyValuePairs, readPrivateProperties, useDisplayValue);
            }
            else
            {
                ((CustomPropertyContainerImpl)RecipeResult?.Properties)?.GetKeyValuePairs(keyValuePairs, readPrivateProperties);
            }
            return keyValuePairs;
        }

        /// <summary>
        /// Builds the report data set: one job attribute row with status and pass images, a one-row
        /// custom property table, and statistics per limit. For each dependent standard it adds
        /// charts, CIE Lab images per limit, result rows and spectra, then change log data when
        /// enabled. Job is read from the first lines on, so a job must be set.
        /// </summary>
        public JobReportDS GetJobReportDs()
        {
            // Chart images are rendered at 650 by 350 pixels, and every color preview and the
            // pass-state square at 100 by 100.
            Size size = new Size(650, 350);
            Size colorPreviewSize = new Size(100, 100);
            JobReportDS dataSet = new JobReportDS();

            Image jobStatusImage;
            ILifeCycleStatus status = Job.Status;
            // Each known life-cycle status has its own image. Any other status gets the
            // undefined-status image.
            if(status.Equals(LifeCycleStatus.ARCHIVED))
            {
                jobStatusImage = ImageLoader.Instance.GetJobArchivedStatus128();
            }
            else if(status.Equals(LifeCycleStatus.COMPLETED))
            {
                jobStatusImage = ImageLoader.Instance.GetJobCompletedStatus128();
            }
            else if(status.Equals(LifeCycleStatus.CREATION))
            {
                jobStatusImage = ImageLoader.Instance.GetJobCreationStatus128();
            }
            else if(status.Equals(LifeCycleStatus.IN_PROGRESS))
            {
                jobStatusImage = ImageLoader.Instance.GetJobInProgressStatus128();
            }
            else
            {
                jobStatusImage = ImageLoader.Instance.GetJobUndefinedStatus128();
            }

            // A 100 by 100 square filled with the job's pass color, used as the overall QC result
            // image.
            Bitmap overallQcResultStatusImage = new Bitmap(colorPreviewSize.Width, colorPreviewSize.Height);
            Graphics g = Graphics.FromImage(overallQcResultStatusImage);
            SolidBrush passedBrush = new SolidBrush(Color.FromArgb(
                Job.PassedInfo.Color.A,
                Job.PassedInfo.Color.R,
                Job.PassedInfo.Color.G,
                Job.PassedInfo.Color.B));
            g.FillRectangle(passedBrush, 0, 0, colorPreviewSize.Width, colorPreviewSize.Height);

            IImageConverter imageConverter = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IImageConverter>();
            IDevExpressHelper devExpressHelper = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IDevExpressHelper>();
            // The status image is stored as PNG bytes, while the pass square and the color preview
            // are stored as BMP bytes.
            dataSet.JobAttributes.AddJobAttributesRow(Job.OID, Job.Name, Job.ID, Job.UserName, Job.Status.Name,
                imageConverter.ImageToByteArrayUsingPngFormat(jobStatusImage), Job.CreationDateLocal, Job.ModificationDateLocal,
                         Job.QCMethodName, Job.ColorimetrySampleType.ToString(), Job.ResultStrategyAttribute.ToString(),
                         Job.OverridePassed.ToString(), Job.PassedInfo.ToString(), imageConverter.ImageToByteArrayUsingBmpFormat(overallQcResultStatusImage),
                         Job.Slot == null ? "-" : Job.Slot.ToString(), Job.MeasureBlackWhite.ToString(), Job.Memo,
                         Job.ColorPreview,
                         imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(Job.ColorPreview, colorPreviewSize.Width, colorPreviewSize.Height)),
                         Job?.Design?.Brand?.Name);
            // Display values and private properties are requested. The table gets one column per
            // key and a single row holding all values in key order.
            KeyValuePairs keyValuePairs = new KeyValuePairs();
            keyValuePairs = GetCustomProperties(keyValuePairs, true, true);
            IList<string> keys = keyValuePairs.GetKeyList();
            DataTable JobPropertiesTable = new DataTable("CustomProperties");
            object[] propertyValues = new object[keys.Count];
            for(int index = 0; index < keys.Count; index++)
            {
                string key = keys[index];
                propertyValues[index] = keyValuePairs.Get(keys[index]);
                JobPropertiesTable.Columns.Add(key);
            }

            JobPropertiesTable.Rows.Add(propertyValues);
            dataSet.Tables.Add(JobPropertiesTable);

            // Each statistics table gets an image column and is merged with the typed statistics
            // schema. The merge adds the columns the typed table defines, including Limit_OID,
            // which is filled in the loop below. Each row then gets its color preview image and
            // its limit OID, and one limit row is added per table before the rows are merged into
            // the data set.
            QcStatisticsDisplayData qcStatisticsDisplayData = new QcStatisticsDisplayData(this); 
            var statisticsDataTables = qcStatisticsDisplayData.CalculateStatisticsTables();
            foreach (StatisticsTable table in statisticsDataTables)
            {
                DataColumn dataColumn = new DataColumn("ColorPreviewImage", typeof(byte[]), null, MappingType.Element);
                table.StatisticsDataTable.Columns.Add(dataColumn);
                table.StatisticsDataTable.Merge(new JobReportDS.StatisticsDataTable());
                for(int i = 0; i < table.StatisticsDataTable.Rows.Count; ++i)
                {
                    // The ColorPreview cell is cast to string, so each statistics row must hold a
                    // string there.
                    string colorPreview = (string)table.StatisticsDataTable.Rows[i]["ColorPreview"];
                    table.StatisticsDataTable.Rows[i]["ColorPreviewImage"] = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(colorPreview, colorPreviewSize.Width, colorPreviewSize.Height));
                    table.StatisticsDataTable.Rows[i]["Limit_OID"] = table.Limit.OID;
                }
                dataSet.Limit.AddLimitRow(table.Limit.OID, table.Limit.DisplayName);
                dataSet.Statistics.Merge(table.StatisticsDataTable);
            }

            IList<IDependentStandard> standards = Job.DependentStandardList;
            DataTable jobDataTable = new DataTable("QCResults");
            // Result table layout: ColorPreview, then Nr, then one column per default display
            // column named AttributeType_ColumnName. The x and y columns get a _Yxy_ infix and R,
            // G, B get _RGB_, so their names differ from X, Y and b in more than letter case.
            IList<QCTableColumn> qcTableColumns = QcDisplayData.DefaultColumns;
            var lines = new List<IPrintGridColumn>();

            StandardPrintGridColumn colorPreviewColumn = new StandardPrintGridColumn(new QCTableColumn(0, "ColorPreview", QC_ATTRIBUTE_TYPE.OTHER, 60), true);
            lines.Add(colorPreviewColumn);
            jobDataTable.Columns.Add("ColorPreview");

            StandardPrintGridColumn nrColumn = new StandardPrintGridColumn(new QCTableColumn(0, "Nr", QC_ATTRIBUTE_TYPE.OTHER, 20), true);
            lines.Add(nrColumn);
            jobDataTable.Columns.Add("Nr");

            foreach (QCTableColumn qcTableColumn in qcTableColumns)
            {
                lines.Add(new StandardPrintGridColumn(qcTableColumn, false));

                if(qcTableColumn.ColumnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.x)
                    ||qcTableColumn.ColumnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.y))
                    jobDataTable.Columns.Add(qcTableColumn.AttributeType + "_Yxy_" + qcTableColumn.ColumnName);
                else if (qcTableColumn.ColumnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.R)
                         || qcTableColumn.ColumnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.G)
                         || qcTableColumn.ColumnName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.B))
                    jobDataTable.Columns.Add(qcTableColumn.AttributeType + "_RGB_" + qcTableColumn.ColumnName);
                else 
                    jobDataTable.Columns.Add(qcTableColumn.AttributeType + "_" + qcTableColumn.ColumnName);
            }
            // Standard_OID and ColorPreviewImage are appended after the two leading columns and
            // the default columns. Their indexes are qcTableColumns.Count + 2 and + 3: with ten
            // default columns they sit at 12 and 13, which the row filling below relies on.
            DataColumn calcCoreSampleOid = new DataColumn("Standard_OID", typeof(Guid), null, MappingType.Element);
            jobDataTable.Columns.Add(calcCoreSampleOid);

            DataColumn colorpreviewImage = new DataColumn("ColorPreviewImage", typeof(byte[]), null, MappingType.Element);
            jobDataTable.Columns.Add(colorpreviewImage);

            dataSet.Tables.Add(jobDataTable);

            // Passing false creates the relation without constraints, so result rows are not
            // checked against a parent standards row when they are added.
            DataRelation dataRelation = new DataRelation("Standards_QCResults", dataSet.Standards.Standard_OIDColumn, jobDataTable.Columns["Standard_OID"], false);
            dataSet.Relations.Add(dataRelation);
            //Sample measurements table----------------------------------------------------
            DataTable sampleMeasurementTable = new DataTable("SpectrumData");
            // One double column per value of the chosen spectrum format. Column k is named
            // FirstValue + k × Step in invariant culture, and the spectra below are converted to
            // this format so every row fits.
            SpectrumFormat smSpecFormat = SpectrumFormat.R4001031;
            for (int k = 0; k < smSpecFormat.ValuesCount; k++)
            {
                DataColumn dataColumnSmt = new DataColumn((smSpecFormat.FirstValue + k * smSpecFormat.Step).ToString(CultureInfo.InvariantCulture), typeof(double), null, MappingType.Element);
                sampleMeasurementTable.Columns.Add(dataColumnSmt); 
            }

            DataColumn smKey = new DataColumn("Standard_OID", typeof(Guid), null, MappingType.Element);
            sampleMeasurementTable.Columns.Add(smKey);
            sampleMeasurementTable.Columns.Add("Name");
            
            DataColumn smColorpreviewImage = new DataColumn("ColorPreviewImage", typeof(byte[]), null, MappingType.Element);
            sampleMeasurementTable.Columns.Add(smColorpreviewImage);

            dataSet.Tables.Add(sampleMeasurementTable);

            // Links the spectra to their standards row by Standard_OID, again without constraints.
            DataRelation dataRelationSM = new DataRelation("Standards_SpectrumData", dataSet.Standards.Standard_OIDColumn, sampleMeasurementTable.Columns["Standard_OID"], false);
            dataSet.Relations.Add(dataRelationSM);

            // For each dependent standard: charts and the standards row first, then CIE Lab
            // charts, then result rows, then spectra. The CIE Lab rows reference the standards
            // row, so it must already exist when they are added.
            foreach(IDependentStandard standard in standards)
            {
                IResult result = Job.GetResult(standard);
                // This enumerator is only advanced by the CIE Lab loop below, which therefore
                // makes one chart per limit.
                IEnumerator<ILimit> limits = result.LimitEnum;
                ResultSequenceListFilter filter = ResultSequenceListFilterAccordingQcSettings;
                IEnumerator<IResultSequence> resultSequences = result.GetResultSequenceEnum(ShowInactiveSamples, filter);
                IResultSequence last = null;
                // Walks the whole filtered enumeration to find its last sequence. The enumerator
                // is reset later so the spectra can be read from the start.
                while(resultSequences.MoveNext())
                {
                    last = resultSequences.Current;
                }
                QcSpectrumChartNplot coordinateChart = new QcSpectrumChartNplot
                {
                    ShowLegend = true,
                    PrintMode = true,
                    Size = size
                };
                // The spectrum chart uses this instance's Slot, while the CIE Lab charts below
                // pass Job.Slot.
                coordinateChart.SetResult(result, last, null, Slot, ShowInactiveSamples, filter);

                // Takes the normal image, turns on ordinal auto-zoom for a second image, then
                // turns it off again. UpdateView runs after each change so each snapshot shows
                // that setting.
                Image master = coordinateChart.GetImagePdf();
                coordinateChart.AutoZoomOrdinal = true;
                coordinateChart.UpdateView();
                Image masterZoomed = coordinateChart.GetImagePdf();
                coordinateChart.AutoZoomOrdinal = false;
                coordinateChart.UpdateView();
                TrendChartModel trendChartModel = new TrendChartModel(this, result);
                Image trendChart = null;
                // A trend chart is drawn only when the model has attributes. Its height is 160
                // pixels per attribute: three attributes give a 650 by 480 image, stored as PNG.
                if(trendChartModel.AttributeCount > 0)
                {
                    using(TrendChartContainerControlOld tccc = new TrendChartContainerControlOld())
                    {
                        tccc.TrendChartModel = trendChartModel;
                        int height = trendChartModel.AttributeCount * 160;
                        Size controlSize = new Size(size.Width, height);
                        tccc.Size = controlSize;
                        trendChart = tccc.GetImage(controlSize.Width, controlSize.Height);
                    }
                }
                // The standards row is created before the CIE Lab rows because they take it as
                // their parent row.
                JobReportDS.StandardsRow standardsRow = dataSet.Standards.AddStandardsRow(
                    standard.OID,
                    standard.Name,
                    standard.ColorPreview,
                    imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(standard.ColorPreview, colorPreviewSize.Width,
                                                                             colorPreviewSize.Height)),
                    imageConverter.ImageToByteArrayUsingBmpFormat(master),
                    trendChart == null ? null : imageConverter.ImageToByteArrayUsingPngFormat(trendChart),
                    imageConverter.ImageToByteArrayUsingBmpFormat(masterZoomed),
                    null /*qualityStamp*/
                    );
                    
                // Cie lab charts
                bool limitExists = false;
                while(limits.MoveNext())
                {
                    limitExists = true;
                    // BeginInit and EndInit bracket the setup, so size and data are applied
                    // together before the image is taken. Every row gets a new sequential GUID as
                    // its key.
                    CieLabChartNplot cieLabChart = new CieLabChartNplot(-1, null, null);
                    cieLabChart.BeginInit();
                    cieLabChart.ShowLabels = true;
                    cieLabChart.Autoupdate = true;
                    cieLabChart.SetResult(result, last, limits.Current, Job.Slot, ShowInactiveSamples, filter);
                    cieLabChart.SetSize(size);
                    cieLabChart.EndInit();
                    Image cielabImage = cieLabChart.GetImage(size.Width, size.Height);
                    dataSet.CieLabCharts.AddCieLabChartsRow(SequentialGuidCreator.NewGuid(), standardsRow, standard.Name, limits.Current.Name, limits.Current.DisplayName,
                                                            imageConverter.ImageToByteArrayUsingBmpFormat(cielabImage));
                }

                // A result without limits still gets one CIE Lab chart, drawn without a limit and
                // stored with null limit names.
                if(!limitExists)
                {
                    //return limit cie lab chart anyway
                    CieLabChartNplot cieLabChart = new CieLabChartNplot(-1, null, null);
                    cieLabChart.BeginInit();
                    cieLabChart.ShowLabels = true;
                    cieLabChart.Autoupdate = true;
                    cieLabChart.SetResult(result, last, null, Job.Slot, ShowInactiveSamples, filter);
                    cieLabChart.SetSize(size);
                    cieLabChart.EndInit();
                    Image cielabImage = cieLabChart.GetImage(size.Width, size.Height);
                    dataSet.CieLabCharts.AddCieLabChartsRow(SequentialGuidCreator.NewGuid(), standardsRow, standard.Name, null, null,
                                                            imageConverter.ImageToByteArrayUsingBmpFormat(cielabImage));
                }

                // Rows are sorted by the job's sort order on a copy. Every row, standard rows
                // included, is expanded into one print line per limit, so a merged row becomes one
                // line for each of its limits.
                IList<ResultGridData> gridList = GetSortedResultGridData(result.OID);
                List<IPrintGridLine> values1 = new List<IPrintGridLine>();
                if(gridList != null)
                {
                    foreach(ResultGridData gridData in gridList)
                    {
                        foreach(ILimit lim in gridData.Limits)
                        {
                            ResultGridData resultGridData = new ResultGridData(gridData.GetResultSequenceLine(lim.OID), gridData.Precision, gridData.Precisions);
                            values1.Add(new StandardPrintGridLine(resultGridData));
                        }
                    }
                }

                // The leading columns are filled in the order of the lines list, which matches the
                // table's column order. The standard OID and the color preview image are then
                // placed by index after them.
                foreach(IPrintGridLine printGridLine in values1)
                {
                    object[] values = new object[jobDataTable.Columns.Count];
                    int columnCount = 0;

                    foreach(IPrintGridColumn column in lines)
                    {
                        values[columnCount] = printGridLine.GetText(column);
                        columnCount++;
                    }
                    values[qcTableColumns.Count + 2] = standard.OID;
                    var colorpreview = printGridLine.GetText(colorPreviewColumn);
                    values[qcTableColumns.Count + 3] = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(colorpreview, colorPreviewSize.Width, colorPreviewSize.Height));
                    dataSet.Tables["QCResults"].Rows.Add(values);
                }
                // The first sequence supplies the dependent standard's spectrum, followed by that
                // sequence's own sample if present. Each remaining sequence with a sample adds
                // its spectrum. An empty or unnamed name is written as "Sample".
                resultSequences.Reset();
                if(resultSequences.MoveNext())
                {
                    // The dependent standard of the first sequence supplies the standard spectrum.
                    // Its default measurement enumerator is advanced once to reach the first
                    // measurement.
                    IEnumerator<ISpectrumMeas> smEnum = resultSequences.Current.DependentStandard.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
                    if(smEnum != null)
                    {
                        smEnum.MoveNext();
                        ISpectrumMeas spectrumMeas = smEnum.Current;
                        // Uses the over-white spectrum at the geometry's default sequence. The
                        // values are converted to the table's spectrum format, so every row has
                        // the same number of value columns.
                        ISpectrumLegacy whiteMaskedSpectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);
                        double[] spectrumValues = SpectrumHelper.ConvertSpectrumFormat(whiteMaskedSpectrum.YData, whiteMaskedSpectrum.SpectrumConditions.SpectrumFormat, smSpecFormat);
                        // Three extra cells after the spectrum values: standard OID, name and
                        // preview image, matching the columns added after the value columns.
                        object[] values = new object[spectrumValues.Length + 3];

                        for(int k = 0; k < spectrumValues.Length; k++)
                        {
                            values[k] = spectrumValues[k];
                        }
                        values[spectrumValues.Length] = standard.OID;
                        // The standard spectrum row is named after the loop's standard, with
                        // "Sample" when that name is null or empty.
                        values[spectrumValues.Length + 1] = (string.IsNullOrEmpty(standard.Name)) ? "Sample" : standard.Name;
                        values[spectrumValues.Length + 2] = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(standard.ColorPreview, colorPreviewSize.Width, colorPreviewSize.Height));
                        sampleMeasurementTable.Rows.Add(values);

                        if(resultSequences.Current.PhysicalSample != null)
                        {
                            smEnum = resultSequences.Current.PhysicalSample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
                            smEnum.MoveNext();
                            spectrumMeas = smEnum.Current;
                            whiteMaskedSpectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);
                            spectrumValues = SpectrumHelper.ConvertSpectrumFormat(whiteMaskedSpectrum.YData, whiteMaskedSpectrum.SpectrumConditions.SpectrumFormat, smSpecFormat);
                            values = new object[spectrumValues.Length + 3];
                            for(int k = 0; k < spectrumValues.Length; k++)
                            {
                                values[k] = spectrumValues[k];
                            }
                            values[spectrumValues.Length] = standard.OID;
                            values[spectrumValues.Length + 1] = (string.IsNullOrEmpty(resultSequences.Current.PhysicalSample.Name)) ? "Sample" : resultSequences.Current.PhysicalSample.Name;
                            values[spectrumValues.Length + 2] = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(resultSequences.Current.PhysicalSample.ColorPreview, colorPreviewSize.Width, colorPreviewSize.Height));
                            sampleMeasurementTable.Rows.Add(values);
                        }
                        // The remaining sequences add only their sample spectra. Sequences without
                        // a physical sample are skipped.
                        while (resultSequences.MoveNext())
                        {
                            if(resultSequences.Current.PhysicalSample == null)
                            {
                                continue;
                            }
                            smEnum = resultSequences.Current.PhysicalSample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
                            smEnum.MoveNext();
                            spectrumMeas = smEnum.Current;
                            whiteMaskedSpectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);
                            spectrumValues = SpectrumHelper.ConvertSpectrumFormat(whiteMaskedSpectrum.YData, whiteMaskedSpectrum.SpectrumConditions.SpectrumFormat, smSpecFormat);
                            values = new object[spectrumValues.Length + 3];
                            for(int k = 0; k < spectrumValues.Length; k++)
                            {
                                values[k] = spectrumValues[k];
                            }
                            values[spectrumValues.Length] = standard.OID;
                            values[spectrumValues.Length + 1] = (string.IsNullOrEmpty(resultSequences.Current.PhysicalSample.Name)) ? "Sample" : resultSequences.Current.PhysicalSample.Name;
                            values[spectrumValues.Length + 2] = imageConverter.ImageToByteArrayUsingBmpFormat(devExpressHelper.GetColorPreviewImage(resultSequences.Current.PhysicalSample.ColorPreview, colorPreviewSize.Width, colorPreviewSize.Height));
                            sampleMeasurementTable.Rows.Add(values);
                        }
                    }
                }
            }
            //Change Log Information------
            if(ColibriStatus.ChangeLogEnabled)
            {
                // Change log data is added only when the change log is enabled. The table is
                // created even if the job has no entries.
                DataTable changeLogTable = new DataTable("ChangeLog");
                changeLogTable.Columns.Add(new DataColumn("Date", typeof(DateTime), null, MappingType.Element));
                changeLogTable.Columns.Add(new DataColumn("User", typeof(string), null, MappingType.Element));
                changeLogTable.Columns.Add(new DataColumn("EventType", typeof(int), null, MappingType.Element));
                changeLogTable.Columns.Add(new DataColumn("Change", typeof(string), null, MappingType.Element));
                dataSet.Tables.Add(changeLogTable);

                // Approval columns are added to the job attribute table after its single row
                // exists. That row keeps DBNull in them unless the job has change log entries.
                DataColumn approvedBy = new DataColumn("ApprovedBy", typeof(string), null, MappingType.Element);
                DataColumn approvedDate = new DataColumn("ApprovedDate", typeof(DateTime), null, MappingType.Element);
                dataSet.JobAttributes.Columns.Add(approvedBy);
                dataSet.JobAttributes.Columns.Add(approvedDate);

                if(Job?.ChangeLog != null && Job.ChangeLog.ChangeLogEntries != null)
                {
                    // Index 0 is the one job attribute row added earlier in this method.
                    dataSet.JobAttributes[0][approvedBy] = Job.ApprovedBy;
                    if(Job.ApprovedDate.HasValue)
                    {
                        dataSet.JobAttributes[0][approvedDate] = Job.ApprovedDate;
                    }

                    foreach(IChangeLogEntry changeLogEntry in Job.ChangeLog.ChangeLogEntries)
                    {
                        // An entry without a date is stored as DBNull, because the Date column is
                        // typed DateTime.
                        object dateTime = DBNull.Value;
                        if(changeLogEntry.Date.HasValue)
                        {
                            dateTime = changeLogEntry.Date.Value;
                        }
                        changeLogTable.Rows.Add(new object[] { dateTime, changeLogEntry.User, changeLogEntry.EventType, changeLogEntry.ChangeMessage });
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Gets the sorted result grid data accoriding to the currently configured sort order in the gui.
        /// </summary>
        /// <param name="standardOid">The result oid.</param>
        /// <returns>The sorted list if <see cref="Job"/> is not <code>null </code>and has a valid sort order. Otherwise the unsorted result list.</returns>
        public IList<ResultGridData> GetSortedResultGridData(Guid standardOid)
        {
            // Sorting a copy leaves the cached list, which bound grids share, in its original
            // order.
            BindingList<ResultGridData> gridData = GetResultGridData(standardOid);
            List<ResultGridData> sortedGridData = new List<ResultGridData>(gridData.Count);
            foreach(ResultGridData item in gridData)
            {
                sortedGridData.Add(item);
            }
            if(Job != null && !string.IsNullOrEmpty(Job.SortOrder))
            {
                sortedGridData.Sort(new ResultGridDataComparer(Job.SortOrder));
            }

            return sortedGridData;
        }

        /// <summary>
        /// Gets the visible columns of a tab for display. With merged job limits, limit and
        /// coordinate columns of the color coordinate and color difference groups are expanded into
        /// one column per displayed job limit. Otherwise columns are kept as they are, with
        /// limit-parameter labels set when job limits come before standard limits. Grouping by
        /// limit then reorders the result.
        /// </summary>
        public List<QCTableColumn> GetAttributes(int tabIndex, IList<ResultGridData> data)
        {
            List<QCTableColumn> columns = QcDisplayData.GetAttributes(tabIndex);
            List<QCTableColumn> viewColumns = new List<QCTableColumn>(columns.Count);

            IList<ILimit> jobLimits = null;
            if(Job != null && Job.MergeLimits)
            {
                // The limits of the first data row are used unless the job puts its limits before
                // standard limits or there is no data. In those cases the job's own limits are
                // used.
                if(!Job.JobBeforeStandardLimits && data != null && data.Count > 0)
                {
                    jobLimits = data[0].Limits;
                }
                else
                {
                    jobLimits = Job.JobLimits;
                }

            }
            foreach(QCTableColumn column in columns)
            {
                if (column.Visible)
                {
                    // Expansion needs job limits from merged mode, a LIMIT or COORD column, and a
                    // column in the color coordinate or color difference group. Every other
                    // visible column is copied once.
                    if (jobLimits != null && (column.AttributeType == QC_ATTRIBUTE_TYPE.LIMIT || column.AttributeType == QC_ATTRIBUTE_TYPE.COORD)
                        && (column.ParameterGroup == QC_PARAMETER_GROUP.COLOR_COORDINATE || column.ParameterGroup == QC_PARAMETER_GROUP.COLOR_DIFFERENCE))
                    {
                        foreach(ILimit limit in jobLimits)
                        {
                            if(limit.Display)
                            {
                                // One column per displayed limit. Limits with Display false add no
                                // column.
                                QCTableColumn newColumn = new QCTableColumn(column, limit);
                                viewColumns.Add(newColumn);
                            }
                        }
                    }
                    else
                    {
                        viewColumns.Add(column);
                        if(Job != null && Job.JobBeforeStandardLimits)
                        {
                            // Labels come from the first job limit only. The first number uses the
                            // current culture and the remaining ones come from
                            // StringBuilder.Append.
                            if (Job.JobLimits != null && Job.JobLimits.Count > 0)
                            {
                                ILimit limit = Job.JobLimits[0];
                                if (column.Name == Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dCMC))
                                {
                                    // Builds the CMC label as l:c. For example, l = 2 and c = 1
                                    // gives "2:1".
                                    column.LimitName = new StringBuilder(limit.Sample_LimitsRow.dCMC_l.ToString(CultureInfo.CurrentCulture))
                                                        .Append(":")
                                                        .Append(limit.Sample_LimitsRow.dCMC_c).ToString();
                                }
                                else if (column.Name == Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE94))
                                {
                                    // Builds the dE94 label as kl:kc:kh, for example "1:1:1". The
                                    // dE00 branch below uses the CIEDE2000 factors in the same
                                    // order.
                                    column.LimitName = new StringBuilder(limit.Sample_LimitsRow.dE_94_kl.ToString(CultureInfo.CurrentCulture))
                                                        .Append(":")
                                                        .Append(limit.Sample_LimitsRow.dE_94_kc)
                                                        .Append(":")
                                                        .Append(limit.Sample_LimitsRow.dE_94_kh).ToString();
                                }
                                else if (column.Name == Biz.Sample.LimitAttribute.AttributeName(Biz.Sample.LimitAttribute.AttributeIndex.dE00))
                                {
                                    column.LimitName = new StringBuilder(limit.Sample_LimitsRow.dE_2000_kl.ToString(CultureInfo.CurrentCulture))
                                                        .Append(":")
                                                        .Append(limit.Sample_LimitsRow.dE_2000_kc)
                                                        .Append(":")
                                                        .Append(limit.Sample_LimitsRow.dE_2000_kh).ToString();
                                }
                            }
                        }
                    }
                }
            }

            // Grouping orders the per-limit columns limit by limit. All visible columns whose name
            // was not expanded are then put in front, in their original order, because the reverse
            // walk inserts each one at index 0.
            if(Job != null && Job.GroupByLimit && jobLimits != null && jobLimits.Count>0)
            {
                List<QCTableColumn> groupedViewColumns = new List<QCTableColumn>(viewColumns.Count);
                foreach (ILimit limit in jobLimits)
                {
                    // For each job limit in order, takes the view columns carrying that limit's
                    // OID, keeping their order within the limit.
                    groupedViewColumns.AddRange(viewColumns.Where(c => c.LimitOid == limit.OID));
                }

                // Names already in the grouped list, used to skip those columns when the rest are
                // put in front.
                var columnNames = new HashSet<string>(groupedViewColumns.Select(c=>c.ColumnName));

                // Walks the tab's columns in reverse, not the view columns, so a visible column
                // whose name is not among the grouped names is inserted at index 0.
                for (var index = columns.Count-1; index >= 0; index--)
                {
                    var column = columns[index];
                    if (column.Visible && !columnNames.Contains(column.ColumnName))
                    {
                        groupedViewColumns.Insert(0, column);
                    }
                }
                return groupedViewColumns;
            }

            return viewColumns;
        }
    }
}
