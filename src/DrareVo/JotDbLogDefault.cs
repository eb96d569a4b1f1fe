/*
 * Reads and writes the Default table's row of user settings through the JotDbLog base. Create sets
 * only the time zone, the lat/long format and both weight units. The chosen fishing year is
 * checked against the years merged from the Set and Haul logs, and the newest year replaces it
 * when it is not among them.
 */
using System;
using System.Collections.Generic;

namespace DrareVo
{
    public class JotDbLogDefault : JotDbLog
    {
        public const string TABLE = "Default";

        public const string FLD_TIME_ZONE = "default_time_zone";
        public const string FLD_LAT_LONG_FORMAT = "default_lat_long_format";
        public const string FLD_FISHING_YEAR = "default_fishing_year";
        public const string FLD_WEIGHT_UNIT_CATCH = "default_weight_unit_catch";
        public const string FLD_WEIGHT_UNIT_OCTOPUS = "default_weight_unit_octopus";
        public const string FLD_TRAP_TYPE_1 = "default_trap_type_1";
        public const string FLD_TRAP_TYPE_2 = "default_trap_type_2";
        public const string FLD_TRAP_TYPE_3 = "default_trap_type_3";

        public const string DEFAULT_TIME_ZONE = "Pacific Standard Time";
        public const string DEFAULT_WEIGHT_UNIT = "LB";

        public JotDbLogDefault() : base(TABLE)
        {
        }

        // First run: the one row of defaults.
        public void Create()
        {
            // Fishing year and trap types are left out of this insert.
            Insert(new List<string>() { FLD_TIME_ZONE, FLD_LAT_LONG_FORMAT, FLD_WEIGHT_UNIT_CATCH, FLD_WEIGHT_UNIT_OCTOPUS },
                new List<string>() { DEFAULT_TIME_ZONE, JotLatLongFormat.DEFAULT_FORMAT, DEFAULT_WEIGHT_UNIT, DEFAULT_WEIGHT_UNIT },
                new List<FieldType>() { FieldType.String, FieldType.String, FieldType.String, FieldType.String });
        }

        public string GetFishingYear(List<string> aFishingYears)
        {
            string fishingYear = Get(FLD_FISHING_YEAR);
            // Example: a stored year X with the list {A, B} gives B. An empty list returns the
            // stored value unchanged.
            if (!aFishingYears.Contains(fishingYear) && aFishingYears.Count > 0)
            {
                fishingYear = aFishingYears[aFishingYears.Count - 1];
            }
            return fishingYear;
        }

        public List<string> GetFishingYears(ref JotDbLogSet aJotDbLogSet, ref JotDbLogHaul aJotDbLogHaul)
        {
            List<string> fishingYears = aJotDbLogSet.GetFishingYears();
            foreach (string year in aJotDbLogHaul.GetFishingYears())
            {
                if (!fishingYears.Contains(year))
                {
                    fishingYears.Add(year);
                }
            }
            // The default string sort orders four-digit years numerically, so the last entry is
            // the newest.
            fishingYears.Sort();
            return fishingYears;
        }

        public string GetLatLongFormat()
        {
            return Get(FLD_LAT_LONG_FORMAT);
        }

        public DateTime GetTimeZoneDate(DateTime aUtcDateTime)
        {
            // FindSystemTimeZoneById throws when the stored id is unknown to the system.
            // ConvertTimeFromUtc throws when aUtcDateTime has Kind Local.
            return TimeZoneInfo.ConvertTimeFromUtc(aUtcDateTime, TimeZoneInfo.FindSystemTimeZoneById(Get(FLD_TIME_ZONE)));
        }

        public void Update(string aField, string aValue)
        {
            // An empty value clears the field. Text fields are written as strings, and any other
            // field, such as the fishing year, is parsed with int.Parse, so non-numeric text there
            // throws FormatException.
            if (aValue.Length > 0)
            {
                switch (aField)
                {
                    case FLD_TIME_ZONE:
                    case FLD_LAT_LONG_FORMAT:
                    case FLD_WEIGHT_UNIT_CATCH:
                    case FLD_WEIGHT_UNIT_OCTOPUS:
                    case FLD_TRAP_TYPE_1:
                    case FLD_TRAP_TYPE_2:
                    case FLD_TRAP_TYPE_3:
                        SqlUpdate(TABLE, aField, aValue, "");
                        break;
                    default:
                        SqlUpdate(TABLE, aField, int.Parse(aValue), "");
                        break;
                }
            }
            else
            {
                SqlUpdate(TABLE, aField, "");
            }
        }
    }
}
