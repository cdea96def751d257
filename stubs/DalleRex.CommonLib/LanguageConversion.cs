// Stand-in for DalleRex.CommonLib's LanguageConversion: the fixed formats in which dates and numbers
// are stored (dates as en-GB "dd/MM/yyyy HH:mm:ss", numbers with a '.' decimal point), whatever the
// machine's culture.
using System;
using System.Globalization;

namespace DalleRex.CommonLib
{
    public class LanguageConversion
    {
        private static readonly DateTimeFormatInfo s_objDateTimeFormat = CultureInfo.GetCultureInfo("en-GB").DateTimeFormat;
        private static readonly NumberFormatInfo s_objNumberFormat = CultureInfo.InvariantCulture.NumberFormat;

        public LanguageConversion()
        {
        }

        public DateTimeFormatInfo DateTimeFormat
        {
            get { return s_objDateTimeFormat; }
        }

        public NumberFormatInfo NumberFormat
        {
            get { return s_objNumberFormat; }
        }
    }
}
