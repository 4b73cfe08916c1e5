using System;
using System.Text;

namespace Archangel.Serialization
{
    /// <summary>
    /// Reads back what SFormatProvider wrote: the argument's text as Base64 of UTF-8 bytes.
    /// </summary>
    public class DFormatProvider : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null) return string.Empty;
            return Encoding.UTF8.GetString(Convert.FromBase64String(arg.ToString()));
        }
    }
}
