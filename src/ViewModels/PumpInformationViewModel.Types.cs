/*
 * Declares the numbers the program shares with the unit, and static lookup tables keyed by them,
 * as nested types of the view model. Commands go out as one byte, replies carry a ushort
 * ReturnCodes value, and status is a short StatusCodes value. Module, sensor error, trace, alarm
 * tag, alarm and self-test enums cover the rest. Each table turns one of these values into text, a
 * unit, a scale or a format, or links a self test to its registers and commands. The tables are
 * static fields with no initializer, so each stays null until assigned, and every instance shares
 * the same ones.
 */
using System;
using System.Collections.Generic;
using GALRAVIO.Models;

namespace GALRAVIO.ViewModels
{
    public partial class PumpInformationViewModel
    {
        /// <summary>
        /// Serial command codes sent to the unit (one byte on the wire).
        /// </summary>
        public enum GalravioSerialCommandCode : byte
        {
            /// <summary>
            /// The codes fall in blocks by their high hex digit: 0x0_ for VERSION to
            /// CONFIRMATION_LIMITS, 0x1_ for profile traces, 0x2_ for self tests, 0x3_ for flash,
            /// 0x4_ for status and the alarm log, 0x6_ for curves and 0x8_ for tables. The
            /// underlying type is byte, so a value above 0xFF does not compile. Casting any byte to
            /// this type succeeds even where no member has that value.
            /// </summary>
            VERSION = 0x01,
            SERIALNUMBERS = 0x02,
            CONFIRMATION_LIMITS = 0x03,
            GET_PROFILE_TRACE_INFO = 0x10,
            GET_PROFILE_TRACE = 0x11,
            /// <summary>
            /// Each WRITE_ member is the code of the same name plus one: 0x20/0x21, 0x22/0x23,
            /// 0x24/0x25, and later 0x80/0x81 and 0x82/0x83. The three test names match DiagTests
            /// members, but their numbers differ. 0x20 here is 32, which is
            /// DiagTests.TEST_ANALOG_OUTPUTS and not DiagTests.TEST_SENSOR_REZERO (30), so
            /// converting between the two enums by number picks the wrong test.
            /// </summary>
            TEST_SENSOR_REZERO = 0x20,
            WRITE_TEST_SENSOR_REZERO = 0x21,
            TEST_ANALOG_OUTPUTS = 0x22,
            WRITE_TEST_ANALOG_OUTPUTS = 0x23,
            TEST_TEMPERATURE_REZERO = 0x24,
            WRITE_TEST_TEMPERATURE_REZERO = 0x25,
            FLASH_SEGMENT = 0x30,
            FLASH_DATA_SERIALIZED = 0x31,
            GET_REALTIME_STATUS = 0x40,
            GET_SYSTEM_STATUS = 0x41,
            GET_ALARM_LOG = 0x42,
            /// <summary>
            /// GET_CURVES stands alone at 0x60; no member uses the 0x5_ or 0x7_ blocks.
            /// </summary>
            GET_CURVES = 0x60,
            CONCN_TABLE = 0x80,
            WRITE_CONCN_TABLE = 0x81,
            /// <summary>
            /// RITEMPCOMP keeps the plus-one pairing with its WRITE_ partner, and 0x83 is the
            /// highest command code.
            /// </summary>
            RITEMPCOMP = 0x82,
            WRITE_RITEMPCOMP = 0x83,
        }

        /// <summary>
        /// Unit return codes, carried in the reply header's ReturnCode (0 is success). The network
        /// platform's own codes (1001 and up, see NPReturnCodesDict) lie above ST_RET_CODE_MAX.
        /// </summary>
        public enum ReturnCodes : ushort
        {
            SUCCESS = 0,
            /// <summary>
            /// SUCCESS and ST_RET_OK share the value 0, so they are one key in any dictionary.
            /// Adding both to ReturnCodesDict throws ArgumentException for a duplicate key, and
            /// ToString on 0 may give either name.
            /// </summary>
            ST_RET_OK = SUCCESS,
            /// <summary>
            /// The unit's codes run from 1 to 64 with no gap and are numbered without regard to
            /// meaning. A new code therefore takes 65, and ST_RET_CODE_MAX stays one above the last
            /// code only if it moves up with it.
            /// </summary>
            ST_RET_UPPER_CONCN_BOUND_EXCEEDED = 1,
            ST_RET_BAD_CMD = 2,
            ST_RET_DIAG_FAIL = 3,
            ST_RET_SVID_TOO_MANY = 4,
            ST_RET_MODULE_REQUEST_IN_PROCESS = 5,
            ST_RET_EEPROM_BUSY = 6,
            /// <summary>
            /// Codes of one subsystem are scattered: the DATAFLASH codes are 7, 15, 21, 41 and 45.
            /// A numeric range cannot pick out a subsystem, so match by member.
            /// </summary>
            ST_RET_DATAFLASH_VERIFY_ERROR = 7,
            ST_RET_BAD_SVID = 8,
            ST_RET_MODULE_NV_ERRORS = 9,
            ST_RET_MODULE_NV_VERIFY_ERROR = 10,
            ST_RET_BOUNDS_LOW = 11,
            ST_RET_INVALID_ENTRY_IN_TABLE = 12,
            ST_RET_SENSOR_ADC_BUSY_NOT_RESPONDING = 13,
            ST_RET_SENSOR_INITIALIZATION_INCOMPLETE_MAXCURRENT = 14,
            ST_RET_DATAFLASH_CRC_ERROR = 15,
            ST_RET_DUPLICATE_ENTRY_IN_TABLE = 16,
            ST_RET_MODULE_NV_TIMEOUT = 17,
            ST_RET_INTERNAL = 18,
            ST_RET_SERIAL_TRIGGER_DISABLED = 19,
            ST_RET_BAD_DIAG = 20,
            ST_RET_DATAFLASH_CHIPERROR = 21,
            ST_RET_SENSOR_INITIALIZATION_INCOMPLETE = 22,
            ST_RET_BAD_CURVE_NUM = 23,
            ST_RET_FIRMWARE_WRONG_NUMSEGMENTS = 24,
            ST_RET_BAD_PASSWORD = 25,
            ST_RET_SENSOR_DIVIDEBYZEROPIXELS_ERROR = 26,
            ST_RET_NV_ERROR = 27,
            ST_RET_BAD_AIR_REFERENCE = 28,
            ST_RET_SENSOR_DARK_READING_ERROR = 29,
            ST_RET_BUSY = 30,
            ST_RET_BAD_SIZE = 31,
            ST_RET_SENSOR_IN_AIR_ERROR = 32,
            ST_RET_SINGLE_VALID_ENTRY = 33,
            ST_RET_TOTAL_VOLUME_LOW = 34,
            ST_RET_NEGATIVE_SLOPE_ENTERED = 35,
            ST_RET_BAD_CHEMISTRY_NUMBER = 36,
            ST_RET_COMM_ERROR = 37,
            ST_RET_FIRMWARE_TOO_MANY_SEGMENTS = 38,
            ST_RET_BAD_CRC = 39,
            ST_RET_FIRMWARE_DUPLICATE = 40,
            ST_RET_DATAFLASH_ERROR = 41,
            ST_RET_FIRMWARE_VALIDATION = 42,
            ST_RET_FIRMWARE_NO_SEGMENT = 43,
            ST_RET_TOTAL_VOLUME_HIGH = 44,
            ST_RET_DATAFLASH_READ_SIZE_ERROR = 45,
            ST_RET_SENSOR_TEMP_ERROR = 46,
            ST_RET_FIRMWARE_SEGMENT_OVERLAP = 47,
            ST_RET_BAD_STEP_CHANGE = 48,
            ST_RET_BOUNDS_HIGH = 49,
            ST_RET_SENSOR_INIT_BUSY = 50,
            ST_RET_FIRMWARE_BAD_CRC = 51,
            /// <summary>
            /// Bound errors are scattered too: UPPER_CONCN is 1 and LOWER_CONCN is 52, LOWER_RI is
            /// 58 and UPPER_RI is 64, and BOUNDS_LOW is 11 and BOUNDS_HIGH is 49.
            /// </summary>
            ST_RET_LOWER_CONCN_BOUND_EXCEEDED = 52,
            ST_RET_EEPROM_ERROR = 53,
            ST_RET_PROFILE_CYCLE = 54,
            ST_RET_SENSOR_IN_ERROR = 55,
            ST_RET_FIRMWARE_ILLEGAL_ADDRESS = 56,
            ST_RET_FIRMWARE_NOT_SEQUENTIAL = 57,
            ST_RET_LOWER_RI_BOUND_EXCEEDED = 58,
            ST_RET_EEPROM_CRC_ERROR = 59,
            ST_RET_SENSOR_LIGHT_READING_ERROR = 60,
            ST_RET_PROFILE_START = 61,
            ST_RET_DECODING_ERROR = 62,
            ST_RET_NO_RECORDS = 63,
            ST_RET_UPPER_RI_BOUND_EXCEEDED = 64,
            /// <summary>
            /// A raw value x with 1 &lt;= x &lt; 65 names a unit error, while 1001 fails that test
            /// and is looked up in NPReturnCodesDict. Because the enum is ushort, any ushort casts
            /// to it, including values such as 70 that no member names, so a cast alone does not
            /// prove the code is known.
            /// </summary>
            ST_RET_CODE_MAX = 65
        }

        /// <summary>
        /// Module types the unit reports (also the data of a $MODULE alarm tag).
        /// </summary>
        public enum Modules
        {
            /// <summary>
            /// Each value is a family base plus a type index: ICON covers 0 to 15, GV148 covers 16
            /// to 31, and LAB_BOX starts at 32. GV148_TYPE_5 is 16 + 5 = 21, and integer division
            /// by 16 gives 0, 1 or 2 for the three families (21 / 16 = 1).
            /// </summary>
            MODULE_TYPE_INTERNAL_ICON_TYPE_0 = 0,
            MODULE_TYPE_INTERNAL_ICON_TYPE_1 = 1,
            MODULE_TYPE_INTERNAL_ICON_TYPE_2 = 2,
            MODULE_TYPE_INTERNAL_ICON_TYPE_3 = 3,
            MODULE_TYPE_INTERNAL_ICON_TYPE_4 = 4,
            MODULE_TYPE_INTERNAL_ICON_TYPE_5 = 5,
            MODULE_TYPE_INTERNAL_ICON_TYPE_6 = 6,
            MODULE_TYPE_INTERNAL_ICON_TYPE_7 = 7,
            MODULE_TYPE_INTERNAL_ICON_TYPE_8 = 8,
            MODULE_TYPE_INTERNAL_ICON_TYPE_9 = 9,
            MODULE_TYPE_INTERNAL_ICON_TYPE_10 = 10,
            MODULE_TYPE_INTERNAL_ICON_TYPE_11 = 11,
            MODULE_TYPE_INTERNAL_ICON_TYPE_12 = 12,
            MODULE_TYPE_INTERNAL_ICON_TYPE_13 = 13,
            MODULE_TYPE_INTERNAL_ICON_TYPE_14 = 14,
            MODULE_TYPE_INTERNAL_ICON_TYPE_15 = 15,
            MODULE_TYPE_INTERNAL_GV148_TYPE_0 = 16,
            MODULE_TYPE_INTERNAL_GV148_TYPE_1 = 17,
            MODULE_TYPE_INTERNAL_GV148_TYPE_2 = 18,
            MODULE_TYPE_INTERNAL_GV148_TYPE_3 = 19,
            MODULE_TYPE_INTERNAL_GV148_TYPE_4 = 20,
            MODULE_TYPE_INTERNAL_GV148_TYPE_5 = 21,
            MODULE_TYPE_INTERNAL_GV148_TYPE_6 = 22,
            MODULE_TYPE_INTERNAL_GV148_TYPE_7 = 23,
            MODULE_TYPE_INTERNAL_GV148_TYPE_8 = 24,
            MODULE_TYPE_INTERNAL_GV148_TYPE_9 = 25,
            MODULE_TYPE_INTERNAL_GV148_TYPE_10 = 26,
            MODULE_TYPE_INTERNAL_GV148_TYPE_11 = 27,
            MODULE_TYPE_INTERNAL_GV148_TYPE_12 = 28,
            MODULE_TYPE_INTERNAL_GV148_TYPE_13 = 29,
            MODULE_TYPE_INTERNAL_GV148_TYPE_14 = 30,
            MODULE_TYPE_INTERNAL_GV148_TYPE_15 = 31,
            /// <summary>
            /// LAB_BOX has only types 0 and 1, so 32 and 33 are the top values, and 34 to 47 carry
            /// no name.
            /// </summary>
            MODULE_TYPE_LAB_BOX_TYPE_0 = 32,
            MODULE_TYPE_LAB_BOX_TYPE_1 = 33
        }

        /// <summary>
        /// System status codes (PumpRealTimeStatus.Status). The last two are never sent by the unit:
        /// the program shows them while it connects and while it is not connected.
        /// </summary>
        public enum StatusCodes : short
        {
            /// <summary>
            /// Values 0 to 14 are single states. Each multi-step activity after them owns its own
            /// hundred block, with the step number added to the block base.
            /// </summary>
            ST_STATUS_READY = 0,
            ST_STATUS_INIT_PENDING = 1,
            ST_STATUS_INIT_START = 2,
            ST_STATUS_INIT_STEP_1 = 3,
            ST_STATUS_INIT_STEP_2 = 4,
            ST_STATUS_OPERATION_PENDING = 5,
            ST_STATUS_CLEAR_ERROR_PENDING = 6,
            ST_STATUS_ERROR = 7,
            ST_STATUS_ERROR_CRITICAL = 8,
            ST_STATUS_MAINTENANCE_MODE = 9,
            ST_STATUS_MAINTENANCE_MODE_TIMEOUT = 10,
            ST_STATUS_DOWNLOAD_FIRMWARE = 11,
            ST_STATUS_FIXED_TRIGGER_DELAY = 12,
            ST_STATUS_END_CYCLE = 13,
            ST_STATUS_START_PROFILING = 14,
            /// <summary>
            /// SAVING_REF is the block base 100, and SAVING_REF_n is 100 + n, up to 112.
            /// </summary>
            ST_STATUS_SAVING_REF = 100,
            ST_STATUS_SAVING_REF_1 = 101,
            ST_STATUS_SAVING_REF_2 = 102,
            ST_STATUS_SAVING_REF_3 = 103,
            ST_STATUS_SAVING_REF_4 = 104,
            ST_STATUS_SAVING_REF_5 = 105,
            ST_STATUS_SAVING_REF_6 = 106,
            ST_STATUS_SAVING_REF_7 = 107,
            ST_STATUS_SAVING_REF_8 = 108,
            ST_STATUS_SAVING_REF_9 = 109,
            ST_STATUS_SAVING_REF_10 = 110,
            ST_STATUS_SAVING_REF_11 = 111,
            ST_STATUS_SAVING_REF_12 = 112,
            /// <summary>
            /// Recipe segments start at 1: RECIPE_SEGMENT_n is 200 + n, and 200 itself has no
            /// member.
            /// </summary>
            ST_STATUS_RECIPE_SEGMENT_1 = 201,
            ST_STATUS_RECIPE_SEGMENT_2 = 202,
            ST_STATUS_RECIPE_SEGMENT_3 = 203,
            ST_STATUS_RECIPE_SEGMENT_4 = 204,
            ST_STATUS_RECIPE_SEGMENT_5 = 205,
            ST_STATUS_RECIPE_SEGMENT_6 = 206,
            ST_STATUS_RECIPE_SEGMENT_7 = 207,
            ST_STATUS_RECIPE_SEGMENT_8 = 208,
            ST_STATUS_RECIPE_SEGMENT_9 = 209,
            ST_STATUS_RECIPE_SEGMENT_10 = 210,
            ST_STATUS_RECIPE_SEGMENT_11 = 211,
            ST_STATUS_RECIPE_SEGMENT_12 = 212,
            ST_STATUS_RECIPE_SEGMENT_13 = 213,
            ST_STATUS_RECIPE_SEGMENT_14 = 214,
            ST_STATUS_RECIPE_SEGMENT_15 = 215,
            /// <summary>
            /// PROFILING_n is 300 + n for n from 0 to 4, so here step 0 is the base.
            /// </summary>
            ST_STATUS_PROFILING_0 = 300,
            ST_STATUS_PROFILING_1 = 301,
            ST_STATUS_PROFILING_2 = 302,
            ST_STATUS_PROFILING_3 = 303,
            ST_STATUS_PROFILING_4 = 304,
            /// <summary>
            /// Here the base 400 has its own name and STEP_0 sits at 401, so STEP_n is 401 + n;
            /// STEP_3 is 401 + 3 = 404. This is one higher than in the PROFILING and test blocks,
            /// where step 0 is the base.
            /// </summary>
            ST_STATUS_SENSOR_INITIALIZATION_START = 400,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_0 = 401,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_1 = 402,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_2 = 403,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_3 = 404,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_4 = 405,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_5 = 406,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_6 = 407,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_7 = 408,
            ST_STATUS_SENSOR_INITIALIZATION_START_STEP_8 = 409,
            /// <summary>
            /// The 500, 600 and 700 blocks share their test names with DiagTests members, but no
            /// arithmetic links them: DiagTests numbers are 30 to 32. Step n is block + n, up to
            /// 516, 610 and 710.
            /// </summary>
            ST_STATUS_SENSOR_REZERO_TEST_0 = 500,
            ST_STATUS_SENSOR_REZERO_TEST_1 = 501,
            ST_STATUS_SENSOR_REZERO_TEST_2 = 502,
            ST_STATUS_SENSOR_REZERO_TEST_3 = 503,
            ST_STATUS_SENSOR_REZERO_TEST_4 = 504,
            ST_STATUS_SENSOR_REZERO_TEST_5 = 505,
            ST_STATUS_SENSOR_REZERO_TEST_6 = 506,
            ST_STATUS_SENSOR_REZERO_TEST_7 = 507,
            ST_STATUS_SENSOR_REZERO_TEST_8 = 508,
            ST_STATUS_SENSOR_REZERO_TEST_9 = 509,
            ST_STATUS_SENSOR_REZERO_TEST_10 = 510,
            ST_STATUS_SENSOR_REZERO_TEST_11 = 511,
            ST_STATUS_SENSOR_REZERO_TEST_12 = 512,
            ST_STATUS_SENSOR_REZERO_TEST_13 = 513,
            ST_STATUS_SENSOR_REZERO_TEST_14 = 514,
            ST_STATUS_SENSOR_REZERO_TEST_15 = 515,
            ST_STATUS_SENSOR_REZERO_TEST_16 = 516,
            ST_STATUS_ANALOG_OUTPUTS_TEST_0 = 600,
            ST_STATUS_ANALOG_OUTPUTS_TEST_1 = 601,
            ST_STATUS_ANALOG_OUTPUTS_TEST_2 = 602,
            ST_STATUS_ANALOG_OUTPUTS_TEST_3 = 603,
            ST_STATUS_ANALOG_OUTPUTS_TEST_4 = 604,
            ST_STATUS_ANALOG_OUTPUTS_TEST_5 = 605,
            ST_STATUS_ANALOG_OUTPUTS_TEST_6 = 606,
            ST_STATUS_ANALOG_OUTPUTS_TEST_7 = 607,
            ST_STATUS_ANALOG_OUTPUTS_TEST_8 = 608,
            ST_STATUS_ANALOG_OUTPUTS_TEST_9 = 609,
            ST_STATUS_ANALOG_OUTPUTS_TEST_10 = 610,
            ST_STATUS_TEMPERATURE_REZERO_TEST_0 = 700,
            ST_STATUS_TEMPERATURE_REZERO_TEST_1 = 701,
            ST_STATUS_TEMPERATURE_REZERO_TEST_2 = 702,
            ST_STATUS_TEMPERATURE_REZERO_TEST_3 = 703,
            ST_STATUS_TEMPERATURE_REZERO_TEST_4 = 704,
            ST_STATUS_TEMPERATURE_REZERO_TEST_5 = 705,
            ST_STATUS_TEMPERATURE_REZERO_TEST_6 = 706,
            ST_STATUS_TEMPERATURE_REZERO_TEST_7 = 707,
            ST_STATUS_TEMPERATURE_REZERO_TEST_8 = 708,
            ST_STATUS_TEMPERATURE_REZERO_TEST_9 = 709,
            ST_STATUS_TEMPERATURE_REZERO_TEST_10 = 710,
            /// <summary>
            /// The step response test has a status block and alarms but no DiagTests member, so
            /// none of the tables keyed by DiagTests can hold it.
            /// </summary>
            ST_STATUS_STEP_RESPONSE_TEST_0 = 800,
            ST_STATUS_STEP_RESPONSE_TEST_1 = 801,
            ST_STATUS_STEP_RESPONSE_TEST_2 = 802,
            ST_STATUS_STEP_RESPONSE_TEST_3 = 803,
            ST_STATUS_STEP_RESPONSE_TEST_4 = 804,
            ST_STATUS_STEP_RESPONSE_TEST_5 = 805,
            ST_STATUS_STEP_RESPONSE_TEST_6 = 806,
            ST_STATUS_STEP_RESPONSE_TEST_7 = 807,
            ST_STATUS_STEP_RESPONSE_TEST_8 = 808,
            ST_STATUS_STEP_RESPONSE_TEST_9 = 809,
            ST_STATUS_STEP_RESPONSE_TEST_10 = 810,
            ST_STATUS_STEP_RESPONSE_TEST_11 = 811,
            ST_STATUS_STEP_RESPONSE_TEST_12 = 812,
            ST_STATUS_STEP_RESPONSE_TEST_13 = 813,
            ST_STATUS_STEP_RESPONSE_TEST_14 = 814,
            ST_STATUS_STEP_RESPONSE_TEST_15 = 815,
            ST_STATUS_STEP_RESPONSE_TEST_16 = 816,
            /// <summary>
            /// Both values fit in short, whose top is 32767, and they lie far above every block the
            /// unit uses.
            /// </summary>
            ST_STATUS_SYSTEM_CONNECTING = 10000,
            ST_STATUS_SYSTEM_DISCONNECTED = 10001
        }

        /// <summary>
        /// Sensor error codes.
        /// </summary>
        public enum SensorErrors
        {
            /// <summary>
            /// Numbering starts at 1, so default(SensorErrors), which is 0, is not one of the named
            /// errors.
            /// </summary>
            ST_SENSOR_DISCONNECTED_ERROR = 1,
            ST_SENSOR_EEPROM_ERROR = 2,
            ST_SENSOR_ADC_NOT_RESPONDING_ERROR = 3,
            ST_SENSOR_IN_AIR_ERROR = 4,
            ST_SENSOR_ERROR = 5,
            ST_SENSOR_READING_EDGE_OF_CAPABILITY = 6,
            ST_SENSOR_DIVIDE_BY_ZERO_ERROR = 7,
            ST_SENSOR_AIR_REFERENCE_ERROR = 8,
            ST_SENSOR_EXTERNAL_TEMP_ERROR = 9,
            ST_SENSOR_PP2RI_CAL_ERROR = 10,
            ST_SENSOR_DARK_READ_ERROR = 11,
            ST_SENSOR_LIGHT_READ_ERROR = 12,
            ST_SENSOR_PP2RI_CAL_BOUNDS_ERROR = 13
        }

        /// <summary>
        /// Profile traces, numbered as the unit numbers them (TracesProfileNumDict); ST_TRACE_ALL stands
        /// for no single trace.
        /// </summary>
        public enum Traces
        {
            /// <summary>
            /// LOW and HIGH members come in adjacent pairs, concentration at 0 and 1 and refractive
            /// index at 2 and 3. In both pairs LOW is even and its HIGH partner is LOW + 1.
            /// </summary>
            ST_TRACE_CONCN_READING_LOW = 0,
            ST_TRACE_CONCN_READING_HIGH = 1,
            ST_TRACE_REFRACTIVE_INDEX_LOW = 2,
            ST_TRACE_REFRACTIVE_INDEX_HIGH = 3,
            ST_TRACE_SYSTEM_STATUS = 4,
            ST_TRACE_FLUID_TEMP = 5,
            /// <summary>
            /// 0xFF is 255, the largest one-byte value and well above the top trace number 5, so it
            /// cannot be mistaken for a single trace.
            /// </summary>
            ST_TRACE_ALL = 0xFF
        }

        /// <summary>
        /// The $TAG names an alarm text may hold, filled in from the alarm's data word.
        /// </summary>
        public enum AlarmTags
        {
            /// <summary>
            /// No member has an explicit value, so each is numbered by position: SRI is 0, MODULE
            /// is 12 and CPERC1 is 28. Inserting or reordering members renumbers every member after
            /// them, which changes anything that stores or sends the number rather than the name.
            /// </summary>
            SRI,
            ML_1,
            ML_0,
            MSECS,
            TIME,
            LONG,
            /// <summary>
            /// Several tags come in numbered halves declared out of order: USHORT1 (6) comes before
            /// USHORT0 (8), and SHORT1 (13) before SHORT0 (16). The suffix digit therefore does not
            /// follow the position number.
            /// </summary>
            USHORT1,
            MTEMP,
            USHORT0,
            MPERC,
            CTEMP0,
            CTEMP1,
            MODULE,
            SHORT1,
            ULONG,
            MPRESSURE,
            SHORT0,
            CSECS0,
            CSECS1,
            /// <summary>
            /// BYTE0 to BYTE3 are consecutive, 19 to 22, the only run of more than two related
            /// tags.
            /// </summary>
            BYTE0,
            BYTE1,
            BYTE2,
            BYTE3,
            PRESSURE1,
            PRESSURE0,
            MLS_1,
            MLS_0,
            CPERC0,
            CPERC1
        }

        /// <summary>
        /// Alarm codes of the unit's alarm log.
        /// </summary>
        public enum Alarms
        {
            /// <summary>
            /// Values run from 1 to 194 without gaps but in no order of meaning. Related alarms
            /// cannot be found by range, and a number cannot change without changing which alarm a
            /// logged code names. 0 has no member.
            /// </summary>
            ST_ALARM_NEW_PRODUCT = 1,
            ST_ALARM_FIX_PASSWORDS = 2,
            ST_ALARM_INIT_ENGINEERING_PARAMETERS = 3,
            ST_ALARM_START_SENSOR_LED_ONLY_INITIALIZATION = 4,
            ST_ALARM_INIT_FIRMWAREINFO = 5,
            /// <summary>
            /// Each test reports through several scattered codes. The sensor rezero test uses
            /// STARTED 181, PASSED 89, FAILED 108, INCOMPLETE 28 and STDDEV_FAILED 6, and the
            /// temperature rezero, analog output and step response tests are spread the same way.
            /// </summary>
            ST_ALARM_TEST_SENSOR_REZERO_STDDEV_FAILED = 6,
            ST_ALARM_INIT_SENSOR_CALIBRATION = 7,
            ST_ALARM_SOFTWARE_RESET = 8,
            /// <summary>
            /// Warnings and their clears have no fixed offset: CONTRIBUTING_PIXEL_THRESHOLD clears
            /// at 9 but warns at 115, and LIGHT_READING clears at 92 and warns at 139. Each partner
            /// must be found by name.
            /// </summary>
            ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_CLEAR_WARNING = 9,
            ST_ALARM_SENSOR_ADC_NOT_RESPONDING = 10,
            ST_ALARM_MODULE_SYNCS = 11,
            ST_ALARM_CYCLECOUNTERS_READ = 12,
            ST_ALARM_CYCLECOUNTERS_ERASE = 13,
            ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MINIMUMS = 14,
            ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MAXIMUMS = 15,
            /// <summary>
            /// The STEP_RESPONSE_RESULTS letters are not in value order: A to C are 37 to 39, D and
            /// E are 33 and 34, F is 16, G is 36, and H to J are 30 to 32.
            /// </summary>
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_F = 16,
            /// <summary>
            /// INIT_ and FIX_ members of the same name are not linked by number either:
            /// INIT_PASSWORDS is 17 and FIX_PASSWORDS is 2.
            /// </summary>
            ST_ALARM_INIT_PASSWORDS = 17,
            ST_ALARM_TEST_STEP_RESPONSE_STARTED = 18,
            ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_RESUMED = 19,
            ST_ALARM_SENSOR_DISCONNECTED = 20,
            ST_ALARM_FIX_ESENSORDATA = 21,
            ST_ALARM_INIT_TESTINFORMATION = 22,
            ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_CLEAR_WARNING = 23,
            ST_ALARM_CYCLECOUNTERS_WRITE = 24,
            ST_ALARM_PP2RI_CALIBRATION_BOUNDS = 25,
            ST_ALARM_FACTORY_RESTORE_STRUCTURE_FAIL = 26,
            ST_ALARM_TEST_TEMPERATURE_REZERO_STDDEV_FAILED = 27,
            ST_ALARM_TEST_SENSOR_REZERO_INCOMPLETE = 28,
            ST_ALARM_INIT_RECIPE = 29,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_H = 30,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_I = 31,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_J = 32,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_D = 33,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_E = 34,
            ST_ALARM_TEST_ANALOG_OUTPUTS_INCOMPLETE = 35,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_G = 36,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_A = 37,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_B = 38,
            ST_ALARM_TEST_STEP_RESPONSE_RESULTS_C = 39,
            ST_ALARM_FIX_TESTINFORMATION = 40,
            ST_ALARM_NEW_MAJOR = 41,
            ST_ALARM_FACTORY_CONFIGURATION_SAVED = 42,
            ST_ALARM_TEST_TEMPERATURE_REZERO_STARTED = 43,
            ST_ALARM_INIT_SYSTEMNAMES = 44,
            ST_ALARM_CLEARED_REINIT = 45,
            ST_ALARM_TEST_TEMPERATURE_REZERO_FAILED = 46,
            ST_ALARM_INITIALIZATION_LED_ONLY_SUCCESSFUL = 47,
            ST_ALARM_TRIGGER_WHEN_BUSY = 48,
            ST_ALARM_INIT_CONFIRMATION_LIMITS = 49,
            ST_ALARM_TRIGGER_HELD = 50,
            ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_RESUMED = 51,
            ST_ALARM_MAINTENANCE_MODE_ERROR = 52,
            ST_ALARM_NOTE_SAVED = 53,
            ST_ALARM_FIX_MODEL = 54,
            ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_CONCN_OVERRIDE = 55,
            ST_ALARM_INIT_RITEMPCOMP_CALIBRATION = 56,
            ST_ALARM_RTC_PROBLEM = 57,
            ST_ALARM_INIT_SERIALNUMBERS = 58,
            ST_ALARM_CONFIRMATION_PROFILE_FAILURE = 59,
            ST_ALARM_TEST_USHORTS = 60,
            ST_ALARM_INIT_CYCLECOUNTERS = 61,
            ST_ALARM_INIT_VERSION = 62,
            ST_ALARM_MODULE_MEMORY_CORRUPT = 63,
            ST_ALARM_MAINTENANCE_MODE = 64,
            ST_ALARM_MAINTENANCE_TIMEOUT = 65,
            ST_ALARM_DIVIDE_BY_ZERO_PIXELS_WARNING = 66,
            ST_ALARM_CYCLE_REFERENCE_SAVED = 67,
            ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_LIGHTREAD = 68,
            ST_ALARM_FIX_SERIALNUMBERS = 69,
            ST_ALARM_FIX_SYSTEMNAMES = 70,
            ST_ALARM_TEST_PRESSURES = 71,
            ST_ALARM_TEST_STEP_RESPONSE_FAILED = 72,
            ST_ALARM_TEST_ANALOG_OUTPUTS_PASSED = 73,
            /// <summary>
            /// The CONFIRMATION_RESERVED_TEST suffixes run against the values. TEST_24 is 74 and
            /// TEST_1 is 88, TEST_8 jumps to 91, and TEST_19 down to TEST_9 fill 155 to 165, so the
            /// suffix cannot be computed from the value.
            /// </summary>
            ST_ALARM_CONFIRMATION_RESERVED_TEST_24 = 74,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_25 = 75,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_22 = 76,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_23 = 77,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_20 = 78,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_21 = 79,
            ST_ALARM_FIX_SENSOR_SERIALNUMBER = 80,
            ST_ALARM_TEST_TEMPERATURE_REZERO_INCOMPLETE = 81,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_7 = 82,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_6 = 83,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_5 = 84,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_4 = 85,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_3 = 86,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_2 = 87,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_1 = 88,
            ST_ALARM_TEST_SENSOR_REZERO_PASSED = 89,
            ST_ALARM_FIX_SENSOR_CALIBRATION = 90,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_8 = 91,
            ST_ALARM_LIGHT_READING_CLEAR_WARNING = 92,
            ST_ALARM_AIR_REFERENCE_ERROR = 93,
            ST_ALARM_TEMPERATURE_REZERO_CLEARED = 94,
            ST_ALARM_FIX_CONCN_CALIBRATION = 95,
            ST_ALARM_PLL_LIMP = 96,
            ST_ALARM_INVALID_PRODUCT = 97,
            ST_ALARM_FIX_ANALOG_PARAMETERS = 98,
            ST_ALARM_COUNTERS_RESET = 99,
            ST_ALARM_INIT_ESENSORDATA = 100,
            ST_ALARM_CLEARED_ALARMS = 101,
            ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MINIMUMS = 102,
            ST_ALARM_INIT_READ_CURVE = 103,
            ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_EXCEEDED = 104,
            ST_ALARM_INIT_DC_PROFILE = 105,
            ST_ALARM_INITIALIZATION_SUCCESSFUL = 106,
            ST_ALARM_USER_REQUESTED_REINIT = 107,
            ST_ALARM_TEST_SENSOR_REZERO_FAILED = 108,
            ST_ALARM_MODULE_ERRORS = 109,
            ST_ALARM_PASSWORDS_SET = 110,
            ST_ALARM_MODULE_COMMUNICATIONS = 111,
            ST_ALARM_SENSOR_FLUID_TEMP_CLEAR_WARNING = 112,
            ST_ALARM_SENSOR_POTTING_TEMP_ERROR = 113,
            ST_ALARM_INIT_CYCLE_INFO = 114,
            ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_WARNING = 115,
            ST_ALARM_FACTORY_CONFIGURATION_SAVE_FAILED = 116,
            ST_ALARM_TEST_SENSOR_REZERO_RESULTS_D = 117,
            ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_DARKREAD = 118,
            ST_ALARM_TEST_ANALOG_OUTPUTS_STARTED = 119,
            ST_ALARM_TEST_SENSOR_REZERO_RESULTS_A = 120,
            ST_ALARM_TEST_SENSOR_REZERO_RESULTS_B = 121,
            ST_ALARM_TEST_SENSOR_REZERO_RESULTS_C = 122,
            ST_ALARM_SENSOR_FLUID_TEMP_WARNING = 123,
            ST_ALARM_INITIALIZATION_FAILED_WRITE = 124,
            ST_ALARM_FIX_FIRMWAREINFO = 125,
            ST_ALARM_INIT_ANALOG_PARAMETERS = 126,
            ST_ALARM_INIT_SYSTEM_PARAMETERS = 127,
            ST_ALARM_FIX_READ_CURVE = 128,
            ST_ALARM_UNKNOWN_NEW_MODULE = 129,
            ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_RI_OVERRIDE = 130,
            ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_EXCEEDED = 131,
            ST_ALARM_START_SENSOR_INITIALIZATION = 132,
            ST_ALARM_PASSWORDS_FAIL = 133,
            ST_ALARM_POWER_ON = 134,
            ST_ALARM_DARK_READING_WARNING = 135,
            ST_ALARM_TEST_TIME = 136,
            ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MAXIMUMS = 137,
            ST_ALARM_TEST_TEMPERATURE_REZERO_PASSED = 138,
            ST_ALARM_LIGHT_READING_WARNING = 139,
            ST_ALARM_CONFIRMATION_RECIPE_NOT_DETECTED = 140,
            ST_ALARM_TEST_STEP_RESPONSE_PASSED = 141,
            ST_ALARM_REFRACTIVE_INDEX_REZERO_CLEARED = 142,
            ST_ALARM_FIX_ENGINEERING_PARAMETERS = 143,
            ST_ALARM_PP2RI_CAL_TABLE_ERROR = 144,
            ST_ALARM_INIT_MODEL = 145,
            ST_ALARM_PLL_WRONG = 146,
            ST_ALARM_INIT_RECHARGE = 147,
            ST_ALARM_FIX_SYSTEM_PARAMETERS = 148,
            ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_TEMP_OVERRIDE = 149,
            /// <summary>
            /// In value, B and C are swapped here: A is 150, C is 151, B is 152 and D is 153.
            /// Likewise SENSOR_REZERO_RESULTS_D (117) lies below its A to C (120 to 122).
            /// </summary>
            ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_A = 150,
            ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_C = 151,
            ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_B = 152,
            ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_D = 153,
            ST_ALARM_FIX_RITEMPCOMP_CALIBRATION = 154,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_19 = 155,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_18 = 156,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_17 = 157,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_16 = 158,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_15 = 159,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_14 = 160,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_13 = 161,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_12 = 162,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_11 = 163,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_10 = 164,
            ST_ALARM_CONFIRMATION_RESERVED_TEST_9 = 165,
            ST_ALARM_MAINTENANCE_MODE_END = 166,
            ST_ALARM_INIT_CONCN_CALIBRATION = 167,
            ST_ALARM_FACTORY_RESTORE_VERSION = 168,
            ST_ALARM_DARK_READING_CLEAR_WARNING = 169,
            ST_ALARM_TEST_LONG = 170,
            ST_ALARM_TEST_MLS = 171,
            ST_ALARM_NEW_MINOR = 172,
            ST_ALARM_FLASH = 173,
            ST_ALARM_FACTORY_CONFIGURATION_RESTORED = 174,
            ST_ALARM_INITIALIZATION_FAILED_TIMEOUT = 175,
            ST_ALARM_CLOCK_SET = 176,
            ST_ALARM_TEST_STEP_RESPONSE_INCOMPLETE = 177,
            ST_ALARM_INIT_BAUDRATE = 178,
            ST_ALARM_MAINTENANCE_TIMEOUT_END = 179,
            ST_ALARM_DIVIDE_BY_ZERO_PIXELS_CLEAR_WARNING = 180,
            ST_ALARM_TEST_SENSOR_REZERO_STARTED = 181,
            ST_ALARM_INIT_SENSOR_SERIALNUMBER = 182,
            ST_ALARM_INITIALIZATION_FAILED_MAXCURRENT = 183,
            ST_ALARM_FACTORY_RESTORE_BAD_CRC = 184,
            ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_WARNING = 185,
            ST_ALARM_TEST_ANALOG_OUTPUTS_FAILED = 186,
            ST_ALARM_TEST_BYTES = 187,
            ST_ALARM_MODULE_REMOTE_ERRORS = 188,
            ST_ALARM_TEST_SHORTS = 189,
            ST_ALARM_SENSOR_EEPROM_UNRESPONSIVE = 190,
            ST_ALARM_SENSOR_WINDOW_TEMP_ERROR = 191,
            ST_ALARM_INITIALIZATION_FAILED_AIRREFERENCE = 192,
            ST_ALARM_NEW_MODULE = 193,
            ST_ALARM_SENSOR_PCB_TEMP_ERROR = 194
        }

        /// <summary>
        /// Self tests; the values are the profile type codes of their profiles (ProfileTypeCodesCaptionsDict).
        /// </summary>
        public enum DiagTests
        {
            /// <summary>
            /// These values are profile type codes, not command codes. ProfileTypeCodesCaptionsDict
            /// is keyed by UInt32, so a lookup takes (uint)DiagTests.TEST_ANALOG_OUTPUTS, which is
            /// 32. A test's commands come from DiagTestsCmdsDict, not from this number.
            /// </summary>
            TEST_SENSOR_REZERO = 30,
            TEST_TEMPERATURE_REZERO = 31,
            TEST_ANALOG_OUTPUTS = 32
        }

        // Filled by the static constructor (PumpInformationViewModel.cs).
        public static Dictionary<ReturnCodes, string> ReturnCodesDict;
        /// <summary>
        /// ReturnCodes, StatusCodes, SensorErrors and Alarms each have a pair of string tables, a
        /// plain Dict and a DescriptionDict, keyed the same way. The pair holds separate entries,
        /// so a code added to one needs an entry in the other, or that table's indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<ReturnCodes, string> ReturnCodesDescriptionDict;
        /// <summary>
        /// VERSION_INFO reports the module as a ushort ModuleType, which needs a cast to Modules
        /// before it can index this table.
        /// </summary>
        public static Dictionary<Modules, string> ModulesDict;
        /// <summary>
        /// The status value arrives as a short, the enum's underlying type, so it casts straight to
        /// StatusCodes for both tables.
        /// </summary>
        public static Dictionary<StatusCodes, string> StatusCodesDict;
        public static Dictionary<StatusCodes, string> StatusCodesDescriptionDict;
        public static Dictionary<SensorErrors, string> SensorErrorsDict;
        public static Dictionary<SensorErrors, string> SensorErrorsDescriptionDict;
        /// <summary>
        /// Nine tables describe each trace by its Traces key: text, units, scale, axis bounds, axis
        /// text, visibility, display format and the unit's trace number. A trace missing from any
        /// of them makes that table's indexer throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<Traces, string> TracesDict;
        public static Dictionary<Traces, string> TracesUnitsDict;
        public static Dictionary<Traces, int> TracesScaleDict;
        public static Dictionary<Traces, double> TracesAxisMinDict;
        public static Dictionary<Traces, double> TracesAxisMaxDict;
        public static Dictionary<Traces, int> TracesProfileNumDict;
        /// <summary>
        /// Unlike the other trace tables, this one is keyed by int and gives an array of Traces, so
        /// one key can stand for several traces.
        /// </summary>
        public static Dictionary<int, Traces[]> TracesFourBytePairsDict;
        public static Dictionary<Traces, String> TracesAxisDict;
        public static Dictionary<Traces, bool> TracesVisibleDict;
        public static Dictionary<Traces, String> TracesDisplayFormatsDict;
        /// <summary>
        /// Five tables give each alarm tag a type, scale, units, format and signedness. The type is
        /// held as a string, not a System.Type, so it cannot go straight to RegisterPacking, which
        /// compares System.Type values.
        /// </summary>
        public static Dictionary<AlarmTags, String> AlarmTagsTypesDict;
        public static Dictionary<AlarmTags, int> AlarmTagsScalesDict;
        public static Dictionary<AlarmTags, String> AlarmTagsUnitsDict;
        public static Dictionary<AlarmTags, String> AlarmTagsFormatsDict;
        public static Dictionary<AlarmTags, Boolean> AlarmTagsSignedDict;
        /// <summary>
        /// Keyed by UInt32 rather than an enum, so DiagTests values and the product IDs of the next
        /// table need a cast before lookup.
        /// </summary>
        public static Dictionary<UInt32, String> ProfileTypeCodesCaptionsDict;
        public static Dictionary<UInt32, String> ProductIDCodesCaptionsDict;
        public static Dictionary<Alarms, String> AlarmsDict;
        public static Dictionary<Alarms, String> AlarmsDescriptionDict;
        /// <summary>
        /// The three register lists are static List objects, so every view model instance works on
        /// the same lists and sees any change made through another instance.
        /// </summary>
        public static List<GalravioRegister> TEST_SENSOR_REZERORegisters;
        public static List<GalravioRegister> TEST_ANALOG_OUTPUTSRegisters;
        public static List<GalravioRegister> TEST_TEMPERATURE_REZERORegisters;
        /// <summary>
        /// Four tables keyed by DiagTests link a test to its name, register list, command array and
        /// caption. DiagTests has three members, so each table needs three entries for every test
        /// to resolve.
        /// </summary>
        public static Dictionary<DiagTests, String> DiagTestsNamesDict;
        public static Dictionary<DiagTests, List<GalravioRegister>> DiagTestsRegistersDict;
        /// <summary>
        /// Each test maps to an array of command codes rather than a single code, so one test can
        /// involve more than one command.
        /// </summary>
        public static Dictionary<DiagTests, GalravioSerialCommandCode[]> DiagTestsCmdsDict;
        public static Dictionary<DiagTests, String> DiagTestsCaptionsDict;
        /// <summary>
        /// Platform codes from 1001 up have no ReturnCodes member, and this table is keyed by
        /// UInt16 instead, so a raw ushort return code indexes it with no cast.
        /// </summary>
        public static Dictionary<UInt16, String> NPReturnCodesDict;
    }
}
