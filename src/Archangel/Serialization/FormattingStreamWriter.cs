using System;
using System.IO;

namespace Archangel.Serialization
{
    /// <summary>
    /// Creates a <see cref="StreamWriter"/> that use a <see cref="IFormatProvider"/> to
    /// serialize objects. e.g. we could use this class to serialice decimal numbers in a specified
    /// culture format
    /// e.g. FormattingStreamWriter formater = new FormattingStreamWriter(file, new System.Globalization.CultureInfo("en-US"));
    /// this will serialize all the decimal numbers (your custom class)
    /// using the "en-US" (english US) symbol for decimal separator.
    /// </summary>
    public class FormattingStreamWriter : StreamWriter
    {
        private readonly IFormatProvider formatProvider;

        public FormattingStreamWriter(string path, IFormatProvider formatProvider): base(path)
        {
            this.formatProvider = formatProvider;
        }

        public override IFormatProvider FormatProvider
        {
            get { return formatProvider; }
        }

        /// <summary>
        /// Only this overload is replaced. Without a custom formatter, the base writer formats with
        /// FormatProvider. With one, only arg0 is written, formatted with an empty format string,
        /// and the format text itself is not used.
        /// </summary>
        public override void Write(string format, object arg0)
        {
            var formatter = formatProvider as ICustomFormatter;
            if (formatter == null)
            {
                base.Write(format, arg0);
                return;
            }
            base.Write(formatter.Format(string.Empty, arg0, formatProvider));
        }
    }
}
