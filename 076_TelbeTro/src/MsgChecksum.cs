/*
 * Computes a message checksum as the sum of the low byte of every character in the header text
 * followed by the parameter text, and caches its encoded string.
 */
using TelbeTro.Interfaces;
using TelbeTro.Services;

namespace TelbeTro
{
    internal class MsgChecksum : IMsgChecksum
    {
        #region Fields

        private string? str;

        #endregion Fields

        #region Constructors

        public MsgChecksum(IMsgHeader msgHeader,
            IMsgParameter msgParameters)
        {
            var checkSumSource = msgHeader + msgParameters.ToString();
            int cs = 0;

            foreach (var character in checkSumSource)
            {
                // Masking keeps each character between 0 and 255; for example, the combined text
                // "AB" sums to 65 + 66 = 131.
                short char1 = (short)(character & 0XFF);
                cs += char1;
            }

            CheckSum = cs;
        }

        #endregion Constructors

        #region Public Properties

        public int CheckSum { get; }

        #endregion Public Properties

        #region Public Methods

        public override string ToString() => str ??= M3ApCommandParser.FromInteger(CheckSum);

        #endregion Public Methods
    }
}
