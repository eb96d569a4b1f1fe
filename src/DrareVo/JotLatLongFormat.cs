/*
 * Converts latitude or longitude between decimal degrees and text, splitting a value into whole
 * degrees and minutes, or minutes and seconds, and joining those parts back into decimal degrees;
 * JotDbDfo.Export uses Degree and Minute to fill separate columns.
 */
using System;
using System.Globalization;


namespace DrareVo
{
    internal class JotLatLongFormat
    {
        #region Constants
        /// <summary>
        /// Selector strings that Format switches on; Get returns all three, and any other value
        /// falls back to degrees and minutes.
        /// </summary>
        public const string FORMAT_DEC_DEG = "Degrees";
        public const string FORMAT_DEG_MIN = "Degrees Minutes";
        public const string FORMAT_DEG_MIN_SEC = "Degrees Minutes Seconds";
        public const string DEFAULT_FORMAT = FORMAT_DEG_MIN;
        #endregion

        #region Constructor
        public JotLatLongFormat()
        {
        }
        #endregion

        #region Methods
        // Return all the formats
        public string[] Get()
        {
            return new string[] { FORMAT_DEC_DEG, FORMAT_DEG_MIN, FORMAT_DEG_MIN_SEC };
        }
        
        // Assume the super value is Degree lat or long
        // 42.65555556, return the degree, 42
        // 42.6315065, return the degree, 42
        public string Degree(string aLatLong)
        {
            if (aLatLong.Length <= 0)
            {
                return "";
            }

            // Parses with the current culture and throws on text that is not a number; empty text
            // returns empty text instead.
            return Degree(double.Parse(aLatLong));
        }

        public string Degree(double aLatLong)
        {
            return string.Format("{0}", Math.Truncate(aLatLong));
        }

        // Format the Lat Long based on the format selector
        public string Format(double aLatLong, string aLatLongFormat)
        {
            string xReturn = "";

            switch (aLatLongFormat)
            {
                case FORMAT_DEC_DEG :
                    xReturn = String.Format("{0:0.0000000}°", aLatLong);
                    break;
                case FORMAT_DEG_MIN:
                    // The sign stays on the degrees and the minutes are positive: -123.5 gives
                    // -123° 30.000'.
                    xReturn = String.Format("{0}° {1:0.000}'", Math.Truncate(aLatLong), (Math.Abs(aLatLong) - Math.Abs(Math.Truncate(aLatLong))) * 60);
                    break;
                case FORMAT_DEG_MIN_SEC :
                    double xDegree = Math.Truncate(aLatLong);
                    double xMinute = (Math.Abs(aLatLong) - Math.Abs(xDegree)) * 60;

                    // Whole minutes, then seconds from the leftover fraction: 49.2575 gives 49°
                    // 15' 27.0".
                    xReturn = String.Format("{0}° {1}' {2:0.0}\"", xDegree, Math.Truncate(xMinute), (xMinute - Math.Truncate(xMinute)) * 60);
                    break;
                default :
                    xReturn = String.Format("{0}° {1:0.000}'", Math.Truncate(aLatLong), (Math.Abs(aLatLong) - Math.Abs(Math.Truncate(aLatLong))) * 60);
                    break;
            }

            return xReturn;
        }

        // Format the Lat Long based on the format selector
        public string Format(string aLatLong, string aLatLongFormat)
        {
            string xReturn = "";

            double value = 0;
            // Text that does not parse gives empty text rather than an exception.
            if (double.TryParse(aLatLong, out value)) 
            {
                xReturn = Format(value, aLatLongFormat);
            }

            return xReturn;
        }
        public string Minute(string aLatLong)
        {
            if (aLatLong.Length <= 0)
            {
                return "";
            }

            return Minute(double.Parse(aLatLong));
        }

        public string Minute(double aLatLong)
        {
            // The fractional part as positive minutes, e.g. -123.25 gives 15, written with a dot
            // as the decimal separator.
            return ((Math.Abs(aLatLong) - Math.Abs(Math.Truncate(aLatLong))) * 60).ToString(CultureInfo.InvariantCulture);
        }

        public double ToDegree(double aDegree, double aMinute)
        {
            double xReturn = Math.Abs(aDegree);

            xReturn += (aMinute / 60);

            // Reverses the degree-minute split, and the sign of aDegree sets the result's sign:
            // -123 and 15 give -123.25.
            return xReturn * (aDegree >= 0 ? 1 : -1);
        }

        public double ToDegree(double aDegree, double aMinute, double aSecond)
        {
            double xReturn = Math.Abs(aDegree);

            // Seconds fold into minutes first: 49, 15 and 27 give 49 + 15.45/60 = 49.2575.
            xReturn += ((aMinute + (aSecond / 60)) / 60);

            return xReturn * (aDegree >= 0 ? 1 : -1);
        }
        #endregion
    }
}
