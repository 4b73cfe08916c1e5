using System;
using System.Text;

namespace Archangel.Serialization
{
    /// <summary>
    /// Writes the argument's text as Base64 of its UTF-8 bytes: the form of the deck, default
    /// state and audio files. DFormatProvider reads it back.
    /// </summary>
    public class SFormatProvider : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null) return string.Empty;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(arg.ToString()));
        }
    }
}
