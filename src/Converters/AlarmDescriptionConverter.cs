/*
 * Builds the text shown for a logged alarm in a multi-binding. Convert reads the log type first:
 * type 3 entries pass their logged text through unchanged, and all others go to
 * AlarmDescriptionFromData with their severity, code and 32-bit data word. That method adds a
 * severity label from mAlarmSeverityCode, then fills each $tag placeholder in the alarm's template
 * using the tag tables in PumpInformationViewModel. Placeholders are filled in the order they
 * appear. A failure while filling one placeholder leaves that placeholder as written.
 */
namespace GALRAVIO.Converters
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows.Data;
    using System.Globalization;
    using System.Windows;
    using GALRAVIO.ViewModels;

    public class AlarmDescriptionConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Returns an empty string when the code is not in AlarmsDict, so an unknown code gets no
        /// severity prefix either. For example, severity 2 with a known code whose template has no
        /// tags gives "Warning: " followed by the template unchanged.
        /// </summary>
        public static string AlarmDescriptionFromData(int severity, int code, uint data)
        {
            string alarmDescription = "";

            // unpack data

            var dataAsUnsigned     = data;
            // The same 32 bits are read in six ways so that each tag type can pick its own view.
            // For data 0xFFFF0001 the signed whole is -65535, the high word is 65535 unsigned or
            // -1 signed, and the low word is 1 either way.
            var dataAsSigned       = (int)(data);
            var dataAsUnsignedHigh = (ushort)((data >> 16) & 0xFFFF);
            var dataAsUnsignedLow  = (ushort)(data & 0xFFFF);
            var dataAsSignedHigh   = (short)((data >> 16) & 0xFFFF);
            var dataAsSignedLow    = (short)(data & 0xFFFF);

            if (PumpInformationViewModel.AlarmsDict.ContainsKey((PumpInformationViewModel.Alarms)code))
            {
                // deal with seveirty first

                if (severity < mAlarmSeverityCode.Length)
                {
                    // Only the upper bound is checked here. Severities 0 and 1 map to empty
                    // labels, so only 2 to 4 add a visible prefix.
                    alarmDescription += mAlarmSeverityCode[severity];
                }

                string desc = PumpInformationViewModel.AlarmsDict[(PumpInformationViewModel.Alarms)code];
                // Matches a dollar sign followed by word characters, such as "$MODULE". The match
                // list comes from the template as it was before any Replace call, so filling
                // placeholders does not change what is looped over.
                MatchCollection matches = Regex.Matches(desc, "\\$\\w+");

                foreach (Match match in matches)
                {
                    string tagName = match.Value.Replace("$", "");

                    try
                    {
                        // Enum.Parse ignores case, but the MODULE and TIME checks below compare
                        // tagName exactly. A name that is not an AlarmTags member throws, and the
                        // empty catch then leaves that placeholder in the text.
                        PumpInformationViewModel.AlarmTags tag = (PumpInformationViewModel.AlarmTags)Enum.Parse(typeof(PumpInformationViewModel.AlarmTags), tagName, true);

                        // All four table lookups run before the tag kind is tested, so MODULE and
                        // TIME tags also need entries in every table. Otherwise the lookup throws
                        // and the placeholder is left unfilled.
                        int scale      = PumpInformationViewModel.AlarmTagsScalesDict[tag];
                        string units   = PumpInformationViewModel.AlarmTagsUnitsDict[tag];
                        string format  = PumpInformationViewModel.AlarmTagsFormatsDict[tag];
                        bool signed    = PumpInformationViewModel.AlarmTagsSignedDict[tag];

                        if (tagName == "MODULE")
                        {
                            // MODULE
                            if (PumpInformationViewModel.ModulesDict.ContainsKey((PumpInformationViewModel.Modules)dataAsSigned))
                            {
                                // Replace swaps every occurrence of the placeholder text, so a tag
                                // repeated in the template is filled everywhere in one pass.
                                desc = desc.Replace(match.Value, PumpInformationViewModel.ModulesDict[(PumpInformationViewModel.Modules)dataAsSigned]);
                            }
                            else
                            {
                                desc = desc.Replace(match.Value, "UNKNOWN");
                            }
                        }
                        else if (tagName == "TIME")
                        {
                            // TIME
                            DateTime time = UtcTimeConverter.GetTimeFromEpoch(data);
                            // The data word is taken as seconds since the Unix epoch in UTC. It is
                            // shifted to the machine's local zone before being formatted with the
                            // "F" pattern in the application's culture.
                            time = time.ToLocalTime();
                            desc = desc.Replace(match.Value, time.ToString("F", Helpers.Utility.CurrentCultureInfo));
                        }
                        else
                        {
                            // The byte cases use none of the scale, units or format entries. BYTE0
                            // is the most significant byte, so data 0x12345678 gives 18 for BYTE0
                            // and 120 for BYTE3.
                            switch (PumpInformationViewModel.AlarmTagsTypesDict[tag])
                            {
                                case "BYTE0":
                                {
                                    desc = desc.Replace(match.Value, ((byte)((data & 0xFF000000) >> 24)).ToString());
                                    break;
                                }

                                case "BYTE1":
                                {
                                    desc = desc.Replace(match.Value, ((byte)((data & 0xFF0000) >> 16)).ToString());
                                    break;
                                }

                                case "BYTE2":
                                {
                                    desc = desc.Replace(match.Value, ((byte)((data & 0xFF00) >> 8)).ToString());
                                    break;
                                }

                                case "BYTE3":
                                {
                                    desc = desc.Replace(match.Value, ((byte)(data & 0xFF)).ToString());
                                    break;
                                }

                                // WORD0 is the high 16 bits, and the signed flag picks how they
                                // are read. With scale 10, a high word of 0xFFF6 gives -1 when
                                // signed and 6552.6 when unsigned. The number is then formatted,
                                // followed by a space and the units.
                                case "WORD0":
                                {
                                    if (!signed)
                                    {
                                        desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsUnsignedHigh / scale) + " " + units);
                                    }
                                    else
                                    {
                                        desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsSignedHigh / scale) + " " + units);
                                    }
                                    break;
                                }

                                // WORD1 is the low 16 bits and follows the same signed, scale,
                                // format and units rules as WORD0.
                                case "WORD1":
                                {
                                    if (!signed)
                                    {
                                        desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsUnsignedLow / scale) + " " + units);
                                    }
                                    else
                                    {
                                        desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsSignedLow / scale) + " " + units);
                                    }
                                    break;
                                }

                                // LONG always reads the whole word as signed and ULONG as
                                // unsigned, whatever the signed flag says. The division is done in
                                // float, so a scale of 0 yields infinity or NaN rather than an
                                // exception.
                                case "LONG":
                                {
                                    desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsSigned / scale) + " " + units);
                                    break;
                                }

                                case "ULONG":
                                {
                                    desc = desc.Replace(match.Value, string.Format(Helpers.Utility.CurrentCultureInfo, format, (float)dataAsUnsigned / scale) + " " + units);
                                    break;
                                }

                                // An unrecognised type string leaves the placeholder text in the
                                // description.
                                default:
                                {
                                    // nothing
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // The filled template is appended after any severity label.
                alarmDescription += desc;
            }

            return alarmDescription;
        }

        /// <summary>
        /// values[0] is the log type and values[1] the logged text, which is returned as is for system info logs.
        /// For all other logs values[2], values[3] and values[4] hold the severity, alarm code and alarm data, which are used to look up
        /// the alarm in the master list of alarms and substitute in the alarm data if required
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameters"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameters, CultureInfo culture)
        {
            string alarmDescription = "";

            // With two or fewer values the result is an empty string.
            if (values.Length > 2)
            {
                int    logType  = System.Convert.ToInt32(values[0]);
                string desc     = System.Convert.ToString(values[1]);

                // For log type 3 only values[0] and values[1] are read. The severity, code and
                // data slots are ignored.
                if (logType == 3)
                {
                    // system info logs are shown without their code
                    alarmDescription = desc;
                }
                else
                {
                    int    severity = System.Convert.ToInt32(values[2]);
                    int    code     = System.Convert.ToInt32(values[3]);
                    uint   data     = System.Convert.ToUInt32(values[4]);

                    alarmDescription =  AlarmDescriptionFromData(severity, code, data);
                }
            }

            return alarmDescription;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameters, CultureInfo culture)
        {
            // One-way display converter; nothing is written back to the source.
            return null;
        }

        /// <summary>
        /// Indexed directly by severity. Entries 0 and 1 are empty, so those severities get no
        /// prefix.
        /// </summary>
        private static string[] mAlarmSeverityCode = { "", "", "Warning: ", "Error: ", "Critical: " };
    }
}
