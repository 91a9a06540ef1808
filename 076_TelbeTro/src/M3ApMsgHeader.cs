/*
 * Parses the header at the start of a received buffer, reading from offset 0 in this order: the
 * class literal, a short count and a nibble message number. MessageLength then gives how many
 * bytes the whole message spans.
 */
using TelbeTro.Interfaces;
using TelbeTro.Services;
using System.Text;

namespace TelbeTro
{
    internal class M3ApMsgHeader : IMsgHeader
    {

        #region Fields

        protected int Offset;

        #endregion Fields

        #region Constructors

        public M3ApMsgHeader(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // Only an empty buffer is rejected at this point.
            if (bytes.Length < 1)
            {
                throw new ArgumentException(string.Format("Not enough bytes! Length was '{0}'.", bytes.Length),
                    nameof(bytes));
            }

            Bytes = bytes;
            Ascii = Encoding.ASCII.GetString(Bytes);
            Offset = 0;

            var headerClass = M3ApCommandParser.LiteralItem(Ascii, ref Offset);
            Class = MsgClass.FromString(headerClass);

            this.Count = M3ApCommandParser.ShortItem(Ascii, ref Offset);
            var msgN = M3ApCommandParser.NibbleItem(Ascii, ref Offset);
            this.MsgNo = MsgNumber.FromNumber(msgN);
        }

        #endregion Constructors

        #region Public Properties

        public MsgClass Class { get; }
        public int Count { get; }

        /// <summary>
        /// Total length is the 5-byte header, Count parameter bytes and 4 trailing bytes; for
        /// example, Count 12 gives 21.
        /// </summary>
        public int MessageLength => 5 + Count + 4;

        public IMsgNumber MsgNo { get; }

        protected byte[] Bytes { get; }

        protected string Ascii { get; }
        #endregion Public Properties
    }
}
