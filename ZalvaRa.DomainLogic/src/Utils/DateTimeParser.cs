using System;
using System.Globalization;

namespace ZalvaRa.DomainLogic.Utils
{
    /// <summary>
    /// Reads a date written with DateTime.ToString() in whatever culture wrote it: the current
    /// culture first, then the invariant one, then every specific culture.
    /// </summary>
    public static class DateTimeParser
    {
        public static DateTime Parse(string s)
        {
            DateTime d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                if (DateTime.TryParse(s, ci, DateTimeStyles.None, out d))
                    return d;
            throw new FormatException("Unrecognised date: " + s);
        }
    }
}
