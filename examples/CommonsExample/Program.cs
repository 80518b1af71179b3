/*
 * Opens a GRadar settings database in a folder from the command line. It writes each Name=Value
 * argument to the matching GRadarSettings property through reflection, then prints every public
 * property. It returns 2 on bad input and 0 otherwise.
 */
using System;
using System.Globalization;
using ElbeVia.Commons.Model.Settings;

namespace CommonsExample
{
    /// <summary>
    /// CommonsExample.exe FOLDER [Name=Value ...]: opens the GRadar settings in FOLDER with write
    /// access, sets each named GRadarSettings property, and prints them all.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: CommonsExample.exe FOLDER [Name=Value ...]");
                return 2;
            }

            System.IO.Directory.CreateDirectory(args[0]);
            var settings = new GRadarSettings(new GRadarDatabase(null, null, args[0], true));

            for (var i = 1; i < args.Length; i++)
            {
                // Splits at the first '=' only, so "A=b=c" sets A to "b=c"; an argument without
                // '=' is reported as unknown.
                var pair = args[i].Split(new[] { '=' }, 2);
                var property = pair.Length == 2 ? typeof(GRadarSettings).GetProperty(pair[0]) : null;
                if (property == null)
                {
                    Console.Error.WriteLine($"unknown setting: {args[i]}");
                    return 2;
                }
                // Values are parsed with the invariant culture, so decimals use a dot, as in
                // "1.5".
                property.SetValue(settings, Convert.ChangeType(pair[1], property.PropertyType, CultureInfo.InvariantCulture));
            }

            foreach (var property in typeof(GRadarSettings).GetProperties())
            {
                Console.WriteLine($"{property.Name}: {property.GetValue(settings)}");
            }
            return 0;
        }
    }
}
