using System;

namespace Selratia.Framework.SequentialGuids
{
    /// <summary>
    /// Builds GUIDs whose last six bytes hold a timestamp, so values created later sort later under
    /// SQL Server's uniqueidentifier ordering.
    /// </summary>
    public static class MsSqlServerSequentialGuidCreator
    {
        public static Guid NewGuid()
        {
            return NewSqlServerSequentialCombGuid();
        }

        private static Guid NewSqlServerSequentialCombGuid()
        {
            // Random bytes fill the first ten positions; only the last six are overwritten with
            // time.
            byte[] guidArray = System.Guid.NewGuid().ToByteArray();

            // Days counted from 2000-01-01 UTC; only the two low bytes are kept, so the day count
            // wraps after 65536 days.
            DateTime baseDate = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime now = DateTime.UtcNow;

            // Get the days and milliseconds which will be used to build the byte string 
            TimeSpan days = new TimeSpan(now.Ticks - baseDate.Ticks);
            TimeSpan msecs = now.TimeOfDay;

            // Convert to a byte array 
            byte[] daysArray = BitConverter.GetBytes(days.Days);
            // Time of day in 1/30 ms units: at noon, 43,200,000 ms × 30 = 1,296,000,000, which
            // fits in the four bytes copied below.
            byte[] msecsArray = BitConverter.GetBytes((long)(msecs.TotalMilliseconds * 30));

            // Reverse the bytes to match SQL Servers ordering 
            Array.Reverse(daysArray);
            // Big-endian order puts the most significant bytes last in the array, which are the
            // ones copied so SQL Server compares them first.
            Array.Reverse(msecsArray);

            // Copy the bytes into the guid 
            Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
            Array.Copy(msecsArray, msecsArray.Length - 4, guidArray, guidArray.Length - 4, 4);

            return new System.Guid(guidArray);
        }

        /// <summary>
        /// Variant with a 1900 base, local time and about 1/300 s ticks; NewGuid does not call it.
        /// </summary>
        private static Guid OriginalNHibernateGenerateComb()
        {
            // Get an array of bytes to represent the guid.
            byte[] guidArray = System.Guid.NewGuid().ToByteArray();

            // Get the days and milliseconds which will be used to build the byte string 
            DateTime baseDate = new DateTime(1900, 1, 1);
            DateTime now = DateTime.Now;
            TimeSpan days = new TimeSpan(now.Ticks - baseDate.Ticks);
            TimeSpan msecs = now.TimeOfDay;

            // Convert to a byte array 
            // Note that SQL Server is accurate to 1/300th of a millisecond so we divide by 3.333333
            byte[] daysArray = BitConverter.GetBytes(days.Days);
            byte[] msecsArray = BitConverter.GetBytes((long)(msecs.TotalMilliseconds / 3.333333));

            // Reverse the bytes to match SQL Servers ordering 
            Array.Reverse(daysArray);
            Array.Reverse(msecsArray);

            // Copy the bytes into the guid 
            Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
            Array.Copy(msecsArray, msecsArray.Length - 4, guidArray, guidArray.Length - 4, 4);

            return new System.Guid(guidArray);
        }
    }
}
