/*
 * Provides exactly six shared instances numbered 0 to 5; the private constructor blocks any others
 * and gives each one byte as its TypName.
 */
using System;

namespace MelreNix.MelveNex
{
    public class CalcParameterType
    {
        public static readonly CalcParameterType LabChMinus15 = new CalcParameterType(0);
        public static readonly CalcParameterType LabCh15 = new CalcParameterType(1);
        public static readonly CalcParameterType LabCh25 = new CalcParameterType(2);
        public static readonly CalcParameterType LabCh45 = new CalcParameterType(3);
        public static readonly CalcParameterType LabCh75 = new CalcParameterType(4);
        public static readonly CalcParameterType LabCh110 = new CalcParameterType(5);

        /// <summary>
        /// Private, so only the six fields above exist; instances compare by reference because
        /// equality is not overridden.
        /// </summary>
        private CalcParameterType(UInt16 id)
        {
            Id = id;
            TypName = typeof(byte);
        }

        public UInt16 Id { get; private set; }
        public Type TypName { get; private set; }
    }
}
