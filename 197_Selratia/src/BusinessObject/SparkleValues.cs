/*
 * Holds five read-only sparkle measurements (grade, area, integral, lorvenex, glint) for one
 * angle. The values are either passed in directly or read from a data row through columns the
 * caller chooses, and missing database values become NaN.
 */
using System.Data;
using System.Diagnostics;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    public class SparkleValues : ISparkleValues
    {
        public SparkleValues(double grade, double area, double integral, double lorvenex, double glint)
        {
            this.grade = grade;
            this.area = area;
            this.integral = integral;
            this.lorvenex = lorvenex;
            this.glint = glint;
        }

        /// <summary>
        /// Each column is checked with IsNull before casting, so a DBNull becomes double.NaN
        /// instead of a failed cast. A non-null cell must already hold a boxed double, because the
        /// unboxing cast accepts no other numeric type.
        /// </summary>
        public SparkleValues(DataRow row, DataColumn gradeCol, DataColumn areaCol, DataColumn integralCol,
            DataColumn lorvenexCol, DataColumn glintCol)
        {
            grade = row.IsNull(gradeCol) ? double.NaN : (double)row[gradeCol];
            area = row.IsNull(areaCol) ? double.NaN : (double)row[areaCol];
            integral = row.IsNull(integralCol) ? double.NaN : (double)row[integralCol];
            lorvenex = row.IsNull(lorvenexCol) ? double.NaN : (double)row[lorvenexCol];
            glint = row.IsNull(glintCol) ? double.NaN : (double)row[glintCol];
        }

        private readonly double grade;
        private readonly double area;
        private readonly double integral;
        private readonly double lorvenex;
        private readonly double glint;

        public double Grade { [DebuggerStepThrough] get => grade; }

        public double Area { [DebuggerStepThrough] get => area; }

        public double Integral { [DebuggerStepThrough] get => integral; }

        public double Lorvenex { [DebuggerStepThrough] get => lorvenex; }

        public double Glint { [DebuggerStepThrough] get => glint; }
    }
}
