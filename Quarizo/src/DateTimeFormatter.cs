/*
 * Formats DateTime values as UTC round-trip text when this object is given to String.Format as the
 * provider, optionally dropping an all-zero fraction.
 */
using System;
namespace Quarizo {

  public class DateTimeFormatter : IFormatProvider, ICustomFormatter {

    #region IFormatProvider Members

    public object GetFormat(Type formatType) {
      if (formatType == typeof(ICustomFormatter))
        return this;
      return null;
    }

    #endregion

    #region ICustomFormatter Members

    public string Format(string format, object arg, IFormatProvider formatProvider) {
      // Acts only when this same instance is the provider; returning null lets String.Format fall
      // back to the argument's own formatting.
      if (!this.Equals(formatProvider))
        return null;
      DateTime? date = arg as DateTime?;
      if (!date.HasValue)
        return null;
      string result = string.Format("{0:o}", date.Value.ToUniversalTime());
      // With "u", a fraction of exactly ".0000000Z" becomes "Z", so a whole-second time ends in
      // ":05Z" instead of ":05.0000000Z".
      if (format == "u") {
        string timeZero = result.Substring(0, result.IndexOf("."));
        string zeros = result.Substring(result.IndexOf("."));
        if (zeros == ".0000000Z")
          result = string.Format("{0}Z", timeZero);
      }
      return result;
    }

    #endregion
  }

}
