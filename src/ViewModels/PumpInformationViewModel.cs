/*
 * Builds the static lookup tables that turn device codes into text and display settings. It covers
 * command return codes, status codes, module types, sensor errors, live traces, alarm messages,
 * profile and product captions, diagnostic self-tests and numeric return codes 1001 to 1014. All
 * of the work happens in the static constructor, so every table is filled once, before the type is
 * first used. Alarm message and description strings contain placeholders such as $SHORT1, $SRI and
 * $CTEMP1 that match AlarmTags member names. The AlarmTags tables then give each placeholder a
 * word type, a scale, a unit, a format string and a signedness flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using GALRAVIO.Models;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace GALRAVIO.ViewModels
{
    public partial class PumpInformationViewModel : BaseViewModel
    {
        /// <summary>
        /// The runtime runs this once per application domain, before any static member is read or
        /// any instance is created. Each table uses a collection initializer, which calls
        /// Dictionary.Add, so a repeated key throws ArgumentException here. That surfaces as a
        /// TypeInitializationException on every later use of the type, so each new key must be
        /// unique within its table. Assignment order matters only where one table refers to
        /// another. DiagTestsRegistersDict takes the three register lists by reference, so those
        /// lists must be assigned above it or it would store null values. The trace tables share
        /// the Traces keys but do not all cover the same members: axis, visibility and format
        /// entries exist only for the low-word refractive index, low-word concentration and fluid
        /// temperature traces. TracesFourBytePairsDict keys 0 and 2 match the TracesProfileNumDict
        /// numbers of the two low-word traces, and each key pairs a low trace with its high trace.
        /// </summary>
        static PumpInformationViewModel()
        {
            // Maps each return code to a short caption. ReturnCodesDescriptionDict holds a longer
            // explanation for only part of these codes; for example, ST_RET_OK and ST_RET_BAD_CRC
            // have a caption here but no description entry. A caller that reads both tables has to
            // expect a missing description. Several codes share the same caption text, such as the
            // dark-reading and light-reading sensor errors and the two
            // sensor-initialization-incomplete codes. The text alone therefore cannot identify the
            // code. The bounds-low and bounds-high captions refer to problem fields shown in red,
            // so they read as input-validation messages.
            ReturnCodesDict = new Dictionary<ReturnCodes, string>
            {
                {ReturnCodes.ST_RET_UPPER_CONCN_BOUND_EXCEEDED, "Upper concentration bounds exceeded"},
                {ReturnCodes.ST_RET_BAD_CMD, "Unknown Command"},
                {ReturnCodes.ST_RET_DIAG_FAIL, "Diag failed"},
                {ReturnCodes.ST_RET_SVID_TOO_MANY, "SVID List too large"},
                {ReturnCodes.ST_RET_MODULE_REQUEST_IN_PROCESS, "Module already processing command request"},
                {ReturnCodes.ST_RET_EEPROM_BUSY, "EEPROM write in progress"},
                {ReturnCodes.ST_RET_DATAFLASH_VERIFY_ERROR, "Dataflash verify failure"},
                {ReturnCodes.ST_RET_BAD_SVID, "Unknown SVID"},
                {ReturnCodes.ST_RET_MODULE_NV_ERRORS, "Module NV errors detected"},
                {ReturnCodes.ST_RET_MODULE_NV_VERIFY_ERROR, "Module NV data verification error detected"},
                {ReturnCodes.ST_RET_BOUNDS_LOW, "One or more of the values you just entered is below the minimum value for that parameter.  The problem fields are highlighted in red."},
                {ReturnCodes.ST_RET_INVALID_ENTRY_IN_TABLE, "Invalid RI or Concentration entry in table"},
                {ReturnCodes.ST_RET_SENSOR_ADC_BUSY_NOT_RESPONDING, "Sensor busy line not responding."},
                {ReturnCodes.ST_RET_SENSOR_INITIALIZATION_INCOMPLETE_MAXCURRENT, "Sensor initialization is incomplete."},
                {ReturnCodes.ST_RET_OK, "Good"},
                {ReturnCodes.ST_RET_DATAFLASH_CRC_ERROR, "Dataflash failed CRC"},
                {ReturnCodes.ST_RET_DUPLICATE_ENTRY_IN_TABLE, "Duplicate entry in table"},
                {ReturnCodes.ST_RET_MODULE_NV_TIMEOUT, "Module NV memory timed out"},
                {ReturnCodes.ST_RET_INTERNAL, "Unknown Internal Error (should not happen)"},
                {ReturnCodes.ST_RET_SERIAL_TRIGGER_DISABLED, "Serial Trigger commmands have been disabled"},
                {ReturnCodes.ST_RET_BAD_DIAG, "Bad Diagnostic"},
                {ReturnCodes.ST_RET_DATAFLASH_CHIPERROR, "Dataflash chiperror failure"},
                {ReturnCodes.ST_RET_SENSOR_INITIALIZATION_INCOMPLETE, "Sensor initialization is incomplete."},
                {ReturnCodes.ST_RET_BAD_CURVE_NUM, "Bad Curve Number"},
                {ReturnCodes.ST_RET_FIRMWARE_WRONG_NUMSEGMENTS, "Error in firmware image (number of segments)"},
                {ReturnCodes.ST_RET_BAD_PASSWORD, "N/A"},
                {ReturnCodes.ST_RET_SENSOR_DIVIDEBYZEROPIXELS_ERROR, "Sensor is unable to execute requested operation"},
                {ReturnCodes.ST_RET_NV_ERROR, "Non volatile Error"},
                {ReturnCodes.ST_RET_BAD_AIR_REFERENCE, "Bad air reference has been calculated"},
                {ReturnCodes.ST_RET_SENSOR_DARK_READING_ERROR, "Background light is too high for sensor to execute requested operation"},
                {ReturnCodes.ST_RET_BUSY, "The system is busy with a previous command. Please wait for READY status, then try again."},
                {ReturnCodes.ST_RET_BAD_SIZE, "Size Error"},
                {ReturnCodes.ST_RET_SENSOR_IN_AIR_ERROR, "Sensor does not have sufficient chemistry to execute requested operation"},
                {ReturnCodes.ST_RET_SINGLE_VALID_ENTRY, "Table contains only one valid entry"},
                {ReturnCodes.ST_RET_TOTAL_VOLUME_LOW, "Total recipe volume too low"},
                {ReturnCodes.ST_RET_NEGATIVE_SLOPE_ENTERED, "Entries in table create duplicate Concentration for one RI"},
                {ReturnCodes.ST_RET_BAD_CHEMISTRY_NUMBER, "Bad Chemistry Number"},
                {ReturnCodes.ST_RET_COMM_ERROR, "Comm Error"},
                {ReturnCodes.ST_RET_FIRMWARE_TOO_MANY_SEGMENTS, "Flash too many segments"},
                {ReturnCodes.ST_RET_BAD_CRC, "Bad CRC"},
                {ReturnCodes.ST_RET_FIRMWARE_DUPLICATE, "Flash Duplicate"},
                {ReturnCodes.ST_RET_DATAFLASH_ERROR, "Dataflash failure"},
                {ReturnCodes.ST_RET_FIRMWARE_VALIDATION, "No firmware validation code received"},
                {ReturnCodes.ST_RET_FIRMWARE_NO_SEGMENT, "Flash no segment"},
                {ReturnCodes.ST_RET_TOTAL_VOLUME_HIGH, "Total recipe volume too high"},
                {ReturnCodes.ST_RET_DATAFLASH_READ_SIZE_ERROR, "Dataflash read size mismatch"},
                {ReturnCodes.ST_RET_SENSOR_TEMP_ERROR, "Temperature is too extreme for sensor to execute requested operation"},
                {ReturnCodes.ST_RET_FIRMWARE_SEGMENT_OVERLAP, "Flash segment overlap"},
                {ReturnCodes.ST_RET_BAD_STEP_CHANGE, "Step change from base to test RI needs to exceed +-0.0002nD Accuracy Band"},
                {ReturnCodes.ST_RET_BOUNDS_HIGH, "One or more of the values you just entered is above the maximum value for that parameter.  The problem fields are highlighted in red."},
                {ReturnCodes.ST_RET_SENSOR_INIT_BUSY, "Sensor Initialization in progress. Loading and Recording curves are disabled during this process."},
                {ReturnCodes.ST_RET_FIRMWARE_BAD_CRC, "Error in firmware image (CRC)"},
                {ReturnCodes.ST_RET_LOWER_CONCN_BOUND_EXCEEDED, "Lower concentration bounds exceeded"},
                {ReturnCodes.ST_RET_EEPROM_ERROR, "EEPROM failure"},
                {ReturnCodes.ST_RET_PROFILE_CYCLE, "No profile for this cycle"},
                {ReturnCodes.ST_RET_SENSOR_IN_ERROR, "Sensor is in an error state"},
                {ReturnCodes.ST_RET_FIRMWARE_ILLEGAL_ADDRESS, "Flash Illegal Address"},
                {ReturnCodes.ST_RET_FIRMWARE_NOT_SEQUENTIAL, "Download not sequential"},
                {ReturnCodes.ST_RET_LOWER_RI_BOUND_EXCEEDED, "Lower RI bounds of RI exceeded"},
                {ReturnCodes.ST_RET_EEPROM_CRC_ERROR, "EEPROM failed CRC"},
                {ReturnCodes.ST_RET_SENSOR_LIGHT_READING_ERROR, "Background light is too high for sensor to execute requested operation"},
                {ReturnCodes.ST_RET_PROFILE_START, "Bounds error for profile data start"},
                {ReturnCodes.ST_RET_DECODING_ERROR, "Error decoding trace data"},
                {ReturnCodes.ST_RET_NO_RECORDS, "No records available"},
                {ReturnCodes.ST_RET_UPPER_RI_BOUND_EXCEEDED, "Upper RI bounds of RI exceeded"},
                {ReturnCodes.ST_RET_CODE_MAX, "This is the max code"}
            };

            // Return Codes Description
            ReturnCodesDescriptionDict = new Dictionary<ReturnCodes, string>
            {
                { ReturnCodes.ST_RET_UPPER_CONCN_BOUND_EXCEEDED, "The calibration table requires concentrations entered be between -10000 and 10000 (units)." },
                { ReturnCodes.ST_RET_NEGATIVE_SLOPE_ENTERED, "Points entered in the table result in more than one concentration for a given refractive index." },
                { ReturnCodes.ST_RET_MODULE_REQUEST_IN_PROCESS, "Module is already processing a command request for a certain packet type." },
                { ReturnCodes.ST_RET_LOWER_CONCN_BOUND_EXCEEDED, "The calibration table requires concentrations entered be between -10000 and 10000 (units)." },
                { ReturnCodes.ST_RET_EEPROM_ERROR, "EEPROM failure or sensor not connected.  Power cycle and try again." },
                { ReturnCodes.ST_RET_SENSOR_LIGHT_READING_ERROR, "Please reduce background light and try again." },
                { ReturnCodes.ST_RET_SENSOR_INITIALIZATION_INCOMPLETE, "The operation may have taken too long to complete and was terminated before it finished." },
                { ReturnCodes.ST_RET_SENSOR_IN_ERROR, "The sensor is in an error state that needs to be eliminated before being able to successfully execute test." },
                { ReturnCodes.ST_RET_SENSOR_DIVIDEBYZEROPIXELS_ERROR, "Please try again." },
                { ReturnCodes.ST_RET_MODULE_NV_TIMEOUT, "Module memory is not responding." },
                { ReturnCodes.ST_RET_MODULE_NV_ERRORS, "Module memory errors have been returned." },
                { ReturnCodes.ST_RET_DUPLICATE_ENTRY_IN_TABLE, "Either an RI or Concentration value has been duplicated in the entered table." },
                { ReturnCodes.ST_RET_MODULE_NV_VERIFY_ERROR, "Module memory has not been written and read correctly." },
                { ReturnCodes.ST_RET_BOUNDS_LOW, "One or more of the values you just entered is below the minimum value for that parameter.  The problem fields are highlighted in red." },
                { ReturnCodes.ST_RET_INVALID_ENTRY_IN_TABLE, "Either an invalid RI corresponding to a valid Concentration or an invalid Concentration corresponding to a valid RI has been entered in the table." },
                { ReturnCodes.ST_RET_SENSOR_DARK_READING_ERROR, "Please reduce background light and try again." },
                { ReturnCodes.ST_RET_TOTAL_VOLUME_HIGH, "The sum of the segment volumes is too high.  Reduce one or more of the segment volumes." },
                { ReturnCodes.ST_RET_SENSOR_ADC_BUSY_NOT_RESPONDING, "Sensor busy line not responding." },
                { ReturnCodes.ST_RET_LOWER_RI_BOUND_EXCEEDED, "The calibration table requires RI entered be between 1.28 and 1.44." },
                { ReturnCodes.ST_RET_SENSOR_INITIALIZATION_INCOMPLETE_MAXCURRENT, "This operation failed due to the sensor reaching it's maximum recommended current." },
                { ReturnCodes.ST_RET_UPPER_RI_BOUND_EXCEEDED, "The calibration table requires RI entered be between 1.28 and 1.44." },
                { ReturnCodes.ST_RET_SENSOR_TEMP_ERROR, "Please reduce temperature and try again." },
                { ReturnCodes.ST_RET_BOUNDS_HIGH, "One or more of the values you just entered is above the maximum value for that parameter.  The problem fields are highlighted in red." },
                { ReturnCodes.ST_RET_BAD_AIR_REFERENCE, "A bad air reference has been calculated resulting in a divide by zero situation.  The sensor cannot obtain valid measurements until a valid air reference has been obtained." },
                { ReturnCodes.ST_RET_SENSOR_INIT_BUSY, "Curve information cannot be obtained while a sensor initialization is in progress. If Record Curves is in process, it will be stopped." },
                { ReturnCodes.ST_RET_SENSOR_IN_AIR_ERROR, "Please provide sufficient chemistry to the sensor and try again." },
                { ReturnCodes.ST_RET_BAD_CURVE_NUM, "Curve number is not an air reference." },
                { ReturnCodes.ST_RET_SINGLE_VALID_ENTRY, "The calibration table requires at least two valid points." },
                { ReturnCodes.ST_RET_DECODING_ERROR, "This is an internal error when the actual decoded size is not equal to the expected decoded size." },
                { ReturnCodes.ST_RET_TOTAL_VOLUME_LOW, "The sum of the segment volumes is too low." }
            };


            // Module identifiers associated with each Module Type auto assigned from the embedded system
            ModulesDict = new Dictionary<Modules, string>
            {
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_15, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_14, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_13, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_12, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_11, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_10, "ICON"},
                {Modules.MODULE_TYPE_LAB_BOX_TYPE_1, "LAB_BOX"},
                {Modules.MODULE_TYPE_LAB_BOX_TYPE_0, "LAB_BOX"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_9, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_8, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_3, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_2, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_1, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_0, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_7, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_6, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_5, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_ICON_TYPE_4, "ICON"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_15, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_14, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_13, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_12, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_11, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_10, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_9, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_8, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_7, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_6, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_5, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_4, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_3, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_2, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_1, "GV148"},
                {Modules.MODULE_TYPE_INTERNAL_GV148_TYPE_0, "GV148"}
            };

            // Status Code Names
            StatusCodesDict = new Dictionary<StatusCodes, string>
            {
                {StatusCodes.ST_STATUS_SYSTEM_CONNECTING, "System attempting to connect"},
                {StatusCodes.ST_STATUS_ERROR_CRITICAL, "Critical System Error"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_15, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_14, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_16, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_11, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_10, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_13, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_12, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_START_PROFILING, "Starting profile operation"},
                {StatusCodes.ST_STATUS_INIT_START, "Start System Initialization"},
                {StatusCodes.ST_STATUS_PROFILING_3, "System Profiling"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_9, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_INIT_PENDING, "System Initialization Pending"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_1, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_0, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_3, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_2, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_5, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_4, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_7, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_6, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_8, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_SAVING_REF, "Reference Profile Saving"},
                {StatusCodes.ST_STATUS_DOWNLOAD_FIRMWARE, "Downloading Firmware"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_10, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_9, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_8, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_MAINTENANCE_MODE, "System is in Maintenance Mode"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_1, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_0, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_3, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_2, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_5, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_4, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_7, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_6, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_PROFILING_1, "System Profiling"},
                {StatusCodes.ST_STATUS_PROFILING_0, "System Profiling"},
                {StatusCodes.ST_STATUS_ERROR, "System Error"},
                {StatusCodes.ST_STATUS_PROFILING_2, "System Profiling"},
                {StatusCodes.ST_STATUS_PROFILING_4, "System Profiling"},
                {StatusCodes.ST_STATUS_FIXED_TRIGGER_DELAY, "Start Recipe Cycle"},
                {StatusCodes.ST_STATUS_SAVING_REF_7, "Reference Profile Saving - Recipe 7"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_5, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_MAINTENANCE_MODE_TIMEOUT, "System is in Maintenance Mode with a Timeout"},
                {StatusCodes.ST_STATUS_CLEAR_ERROR_PENDING, "Clear Error Pending"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_4, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_END_CYCLE, "System Cycle - Complete"},
                {StatusCodes.ST_STATUS_SYSTEM_DISCONNECTED, "System is not connected"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_9, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_8, "Recipe segment 8"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_9, "Recipe segment 9"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_6, "Recipe segment 6"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_7, "Recipe segment 7"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_4, "Recipe segment 4"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_5, "Recipe segment 5"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_2, "Recipe segment 2"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_3, "Recipe segment 3"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_1, "Recipe segment 1"},
                {StatusCodes.ST_STATUS_SAVING_REF_4, "Reference Profile Saving - Recipe 4"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_15, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_14, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_16, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_11, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_10, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_13, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_SENSOR_REZERO_TEST_12, "Rezeroing Refractive Index"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_6, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_7, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_4, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_5, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_2, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_3, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_0, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_1, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_3, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_2, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_1, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_0, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_7, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_ANALOG_OUTPUTS_TEST_6, "Testing Analog Outputs"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_8, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_9, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_STEP_RESPONSE_TEST_8, "Self Test - Step Response"},
                {StatusCodes.ST_STATUS_OPERATION_PENDING, "Operation Pending"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_14, "Recipe segment 14"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_15, "Recipe segment 15"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_10, "Recipe segment 10"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_11, "Recipe segment 11"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_12, "Recipe segment 12"},
                {StatusCodes.ST_STATUS_RECIPE_SEGMENT_13, "Recipe segment 13"},
                {StatusCodes.ST_STATUS_SAVING_REF_10, "Reference Profile Saving - Recipe 10"},
                {StatusCodes.ST_STATUS_SAVING_REF_11, "Reference Profile Saving - Recipe 11"},
                {StatusCodes.ST_STATUS_SAVING_REF_12, "Reference Profile Saving - Recipe 12"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_8, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_1, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_0, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_3, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_2, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_5, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_4, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_7, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_SENSOR_INITIALIZATION_START_STEP_6, "Initializing Sensor"},
                {StatusCodes.ST_STATUS_TEMPERATURE_REZERO_TEST_10, "Rezeroing Fluid Temperature"},
                {StatusCodes.ST_STATUS_READY, "Monitoring"},
                {StatusCodes.ST_STATUS_SAVING_REF_8, "Reference Profile Saving - Recipe 8"},
                {StatusCodes.ST_STATUS_SAVING_REF_9, "Reference Profile Saving - Recipe 9"},
                {StatusCodes.ST_STATUS_SAVING_REF_6, "Reference Profile Saving - Recipe 6"},
                {StatusCodes.ST_STATUS_INIT_STEP_1, "System Initialization"},
                {StatusCodes.ST_STATUS_INIT_STEP_2, "System Initialization"},
                {StatusCodes.ST_STATUS_SAVING_REF_5, "Reference Profile Saving - Recipe 5"},
                {StatusCodes.ST_STATUS_SAVING_REF_2, "Reference Profile Saving - Recipe 2"},
                {StatusCodes.ST_STATUS_SAVING_REF_3, "Reference Profile Saving - Recipe 3"},
                {StatusCodes.ST_STATUS_SAVING_REF_1, "Reference Profile Saving - Recipe 1"}
            };

            // Status Code Descriptions
            StatusCodesDescriptionDict = new Dictionary<StatusCodes, string>
            {
                {StatusCodes.ST_STATUS_SYSTEM_CONNECTING, "not a real system codeused in HMI only"},
                {StatusCodes.ST_STATUS_ERROR_CRITICAL, "System is in a critical error state and is not functioning. The system requires immediate action and will disable most system features from executing.  In order to clear this error, the violating entries in the alarm log must be addressed otherwise the error will remain latched through execution of a clear alarms command."},
                {StatusCodes.ST_STATUS_SAVING_REF_8, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SAVING_REF, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_OPERATION_PENDING, "The UUT is transitioning into an active operation state.  This state should be very short in most cases never seen by the user."},
                {StatusCodes.ST_STATUS_SAVING_REF_4, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_ERROR, "System is in error state and is not fully functional. The system requires immediate action and will disable many system features from executing.  In order to clear this error, the violating entries in the alarm log must be addressed otherwise the error will remain latched through execution of a clear alarms command."},
                {StatusCodes.ST_STATUS_SAVING_REF_10, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SAVING_REF_11, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SAVING_REF_12, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_MAINTENANCE_MODE_TIMEOUT, "In this mode, users will not be able to execute many operations on the system.  Enabling this mode can allow technicians to work on the system while many of the system features are disabled. Disabling system features during maintenance results in confidence that operations such as system initializations, re-zeros, profiling, or firmware upgrades have not taken place during this time.  The maintenance mode timeout has been enabled so the system will automatically return to ready when the timeout expires."},
                {StatusCodes.ST_STATUS_SAVING_REF_2, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_FIXED_TRIGGER_DELAY, "Debounce Trigger Delay"},
                {StatusCodes.ST_STATUS_SAVING_REF_3, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_READY, "System is ready for any operation"},
                {StatusCodes.ST_STATUS_MAINTENANCE_MODE, "In this mode, users will not be able to execute many operations on the system.  Enabling this mode can allow technicians to work on the system while many of the system features are disabled. Disabling system features during maintenance results in confidence that operations such as system initializations, re-zeros, profiling, or firmware upgrades have not taken place during this time."},
                {StatusCodes.ST_STATUS_SAVING_REF_9, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SAVING_REF_6, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SAVING_REF_7, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_CLEAR_ERROR_PENDING, "Clear Error Pending"},
                {StatusCodes.ST_STATUS_SAVING_REF_5, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_DOWNLOAD_FIRMWARE, "The system is held out of ready during the firmware download process.  The downloading operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."},
                {StatusCodes.ST_STATUS_SYSTEM_DISCONNECTED, "not a real system codeused in HMI only"},
                {StatusCodes.ST_STATUS_SAVING_REF_1, "The system is held out of ready during the reference profile saving.  The saving operation will take several seconds so it is necessary to prevent any possible corruption of the profile data."}
            };
            
            // Sensor Errors
            SensorErrorsDict = new Dictionary<SensorErrors, string>
            {
                {SensorErrors.ST_SENSOR_DISCONNECTED_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_EEPROM_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_ADC_NOT_RESPONDING_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_IN_AIR_ERROR, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_READING_EDGE_OF_CAPABILITY, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_DIVIDE_BY_ZERO_ERROR, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_AIR_REFERENCE_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_EXTERNAL_TEMP_ERROR, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_PP2RI_CAL_ERROR, "Critical Sensor Error"},
                {SensorErrors.ST_SENSOR_DARK_READ_ERROR, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_LIGHT_READ_ERROR, "Sensor Warning"},
                {SensorErrors.ST_SENSOR_PP2RI_CAL_BOUNDS_ERROR, "Sensor Warning"}
            };

            // Sensor Error Descriptions
            SensorErrorsDescriptionDict = new Dictionary<SensorErrors, string>
            {
                {SensorErrors.ST_SENSOR_DISCONNECTED_ERROR, "The sensor has become disconnected from the system or is malfunctioning.  Try cycling power or inspect unit for damage."},
                {SensorErrors.ST_SENSOR_EEPROM_ERROR, "The sensor is malfunctioning.  Try cycling power or inspect unit for damage."},
                {SensorErrors.ST_SENSOR_ADC_NOT_RESPONDING_ERROR, "The sensor is malfunctioning.  Try cycling power or inspect unit for damage."},
                {SensorErrors.ST_SENSOR_IN_AIR_ERROR, "The sensor cannot obtain a valid reading.  The sensor may be exposed to air, ensure chemistry is sufficiently being supplied to sensor."},
                {SensorErrors.ST_SENSOR_ERROR, "The sensor cannot obtain a valid temperature measurement, it may have come disconnected from the system or is malfunctioning."},
                {SensorErrors.ST_SENSOR_READING_EDGE_OF_CAPABILITY, "The sensor cannot obtain a valid reading.  The sensor is measuring on the very edge of its capability, modify the refractive index of the chemistry."},
                {SensorErrors.ST_SENSOR_DIVIDE_BY_ZERO_ERROR, "The sensor cannot obtain a valid reading.  No valid reading on any pixel. The sensor may be defective."},
                {SensorErrors.ST_SENSOR_AIR_REFERENCE_ERROR, "The sensor cannot obtain a valid reading.  The sensor needs to be re-initialized."},
                {SensorErrors.ST_SENSOR_EXTERNAL_TEMP_ERROR, "The sensor cannot obtain a valid temperature measurement.  Please ensure the sensor is not in extreme temperature conditions."},
                {SensorErrors.ST_SENSOR_PP2RI_CAL_ERROR, "The sensor cannot obtain a valid reading. The refractive index calibration is not valid.  Try factory restoring the configuration."},
                {SensorErrors.ST_SENSOR_DARK_READ_ERROR, "The sensor cannot obtain a valid reading.  The sensor may be exposed to too much light, reduce the sensor exposure to ambient light."},
                {SensorErrors.ST_SENSOR_LIGHT_READ_ERROR, "The sensor received too much light during a light read.  The sensor may be exposed to too much light, reduce the sensor exposure to ambient light."},
                {SensorErrors.ST_SENSOR_PP2RI_CAL_BOUNDS_ERROR, "The sensor cannot obtain a valid reading. The sensor cannot obtain a valid reading. The refractive index reading is out of range."}
            };
        
            // Trace Names
            TracesDict = new Dictionary<Traces, string>
            {
                {Traces.ST_TRACE_FLUID_TEMP, "Sensor Fluid Temp"},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, "Refractive Index Low Byte"},
                {Traces.ST_TRACE_CONCN_READING_LOW, "Concentration Low Byte"},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, "Refractive Index High Byte"},
                {Traces.ST_TRACE_CONCN_READING_HIGH, "Concentration High Byte"},
                {Traces.ST_TRACE_SYSTEM_STATUS, "System Status"}
            };


            // Trace Units
            TracesUnitsDict = new Dictionary<Traces, string>
            {
                {Traces.ST_TRACE_FLUID_TEMP, "DegC"},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, "nD"},
                {Traces.ST_TRACE_CONCN_READING_LOW, "CONC_UNIT"},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, "nD"},
                {Traces.ST_TRACE_CONCN_READING_HIGH, "CONC_UNIT"},
                {Traces.ST_TRACE_SYSTEM_STATUS, "code"}
            };

            // Trace Scales
            TracesScaleDict = new Dictionary<Traces, int>
            {
                {Traces.ST_TRACE_FLUID_TEMP, 100},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, 1000000},
                {Traces.ST_TRACE_CONCN_READING_LOW, 1000},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, 1000000},
                {Traces.ST_TRACE_CONCN_READING_HIGH, 1000},
                {Traces.ST_TRACE_SYSTEM_STATUS, 1}
            };


            // Trace Min Display Scales
            TracesAxisMinDict = new Dictionary<Traces, double>
            {
                {Traces.ST_TRACE_FLUID_TEMP, 0.0},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, 1.3},
                {Traces.ST_TRACE_CONCN_READING_LOW, 0.0},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, 1.3},
                {Traces.ST_TRACE_CONCN_READING_HIGH, 0.0},
                {Traces.ST_TRACE_SYSTEM_STATUS, 0.0}
            };


            // Trace Max Display Scales
            TracesAxisMaxDict = new Dictionary<Traces, double>
            {
                {Traces.ST_TRACE_FLUID_TEMP, 50.0},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, 1.4},
                {Traces.ST_TRACE_CONCN_READING_LOW, 40.0},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, 1.4},
                {Traces.ST_TRACE_CONCN_READING_HIGH, 40.0},
                {Traces.ST_TRACE_SYSTEM_STATUS, 32767.0}
            };


            // Trace Profile Num
            TracesProfileNumDict = new Dictionary<Traces, int>
            {
                {Traces.ST_TRACE_FLUID_TEMP, 5},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, 2},
                {Traces.ST_TRACE_CONCN_READING_LOW, 0},
                {Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH, 3},
                {Traces.ST_TRACE_CONCN_READING_HIGH, 1},
                {Traces.ST_TRACE_SYSTEM_STATUS, 4}
            };

            // Trace Four Byte Pairs
            TracesFourBytePairsDict = new Dictionary
                <int, Traces[]>
             { { 0, new[] { Traces.ST_TRACE_CONCN_READING_LOW, Traces.ST_TRACE_CONCN_READING_HIGH } }, { 2, new[] { Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, Traces.ST_TRACE_REFRACTIVE_INDEX_HIGH } } };


            // Trace Axis Position
            TracesAxisDict = new Dictionary<Traces, String>
            {
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, "Left"},
                {Traces.ST_TRACE_CONCN_READING_LOW, "Right"},
                {Traces.ST_TRACE_FLUID_TEMP, "Right"},
            };


            // Trace Visibility First Load
            TracesVisibleDict = new Dictionary<Traces, bool>
            {
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, true},
                {Traces.ST_TRACE_CONCN_READING_LOW, true},
                {Traces.ST_TRACE_FLUID_TEMP, true}
            };

            // Trace Display Formats
            TracesDisplayFormatsDict = new Dictionary<Traces, String>
            {
                {Traces.ST_TRACE_REFRACTIVE_INDEX_LOW, "{0:F6}"},
                {Traces.ST_TRACE_CONCN_READING_LOW, "{0:F2}"},
                {Traces.ST_TRACE_FLUID_TEMP, "{0:F3}"},
            };


            // Alarm Variables
            AlarmTagsTypesDict = new Dictionary<AlarmTags, String>
            {
                {AlarmTags.SRI, "ULONG"},
                {AlarmTags.ML_1, "WORD1"},
                {AlarmTags.ML_0, "WORD0"},
                {AlarmTags.MSECS, "LONG"},
                {AlarmTags.TIME, "ULONG"},
                {AlarmTags.LONG, "LONG"},
                {AlarmTags.USHORT1, "WORD1"},
                {AlarmTags.MTEMP, "LONG"},
                {AlarmTags.USHORT0, "WORD0"},
                {AlarmTags.MPERC, "LONG"},
                {AlarmTags.CTEMP0, "WORD0"},
                {AlarmTags.CTEMP1, "WORD1"},
                {AlarmTags.MODULE, "ULONG"},
                {AlarmTags.SHORT1, "WORD1"},
                {AlarmTags.ULONG, "ULONG"},
                {AlarmTags.MPRESSURE, "LONG"},
                {AlarmTags.SHORT0, "WORD0"},
                {AlarmTags.CSECS0, "WORD0"},
                {AlarmTags.CSECS1, "WORD1"},
                {AlarmTags.BYTE0, "BYTE0"},
                {AlarmTags.BYTE1, "BYTE1"},
                {AlarmTags.BYTE2, "BYTE2"},
                {AlarmTags.BYTE3, "BYTE3"},
                {AlarmTags.PRESSURE1, "WORD1"},
                {AlarmTags.PRESSURE0, "WORD0"},
                {AlarmTags.MLS_1, "WORD1"},
                {AlarmTags.MLS_0, "WORD0"},
                {AlarmTags.CPERC0, "WORD0"},
                {AlarmTags.CPERC1, "WORD1"}
            };


            // Alarm Scales
            AlarmTagsScalesDict = new Dictionary<AlarmTags, int>
            {
                {AlarmTags.SRI, 1000000},
                {AlarmTags.ML_1, 1000},
                {AlarmTags.ML_0, 1000},
                {AlarmTags.MSECS, 1000},
                {AlarmTags.TIME, 1},
                {AlarmTags.LONG, 1},
                {AlarmTags.USHORT1, 1},
                {AlarmTags.MTEMP, 1000},
                {AlarmTags.USHORT0, 1},
                {AlarmTags.MPERC, 1000},
                {AlarmTags.CTEMP0, 100},
                {AlarmTags.CTEMP1, 100},
                {AlarmTags.MODULE, 1},
                {AlarmTags.SHORT1, 1},
                {AlarmTags.ULONG, 1},
                {AlarmTags.MPRESSURE, 1000},
                {AlarmTags.SHORT0, 1},
                {AlarmTags.CSECS0, 100},
                {AlarmTags.CSECS1, 100},
                {AlarmTags.BYTE0, 1},
                {AlarmTags.BYTE1, 1},
                {AlarmTags.BYTE2, 1},
                {AlarmTags.BYTE3, 1},
                {AlarmTags.PRESSURE1, 100},
                {AlarmTags.PRESSURE0, 100},
                {AlarmTags.MLS_1, 1000},
                {AlarmTags.MLS_0, 1000},
                {AlarmTags.CPERC0, 100},
                {AlarmTags.CPERC1, 100}
            };

            // Alarm Units
            AlarmTagsUnitsDict = new Dictionary<AlarmTags, String>
            {
                {AlarmTags.SRI, "nD"},
                {AlarmTags.ML_1, "mL"},
                {AlarmTags.ML_0, "mL"},
                {AlarmTags.MSECS, "seconds"},
                {AlarmTags.TIME, ""},
                {AlarmTags.LONG, ""},
                {AlarmTags.USHORT1, ""},
                {AlarmTags.MTEMP, "deg"},
                {AlarmTags.USHORT0, ""},
                {AlarmTags.MPERC, "%"},
                {AlarmTags.CTEMP0, "deg"},
                {AlarmTags.CTEMP1, "deg"},
                {AlarmTags.MODULE, ""},
                {AlarmTags.SHORT1, ""},
                {AlarmTags.ULONG, ""},
                {AlarmTags.MPRESSURE, "PSI"},
                {AlarmTags.SHORT0, ""},
                {AlarmTags.CSECS0, "seconds"},
                {AlarmTags.CSECS1, "seconds"},
                {AlarmTags.BYTE0, ""},
                {AlarmTags.BYTE1, ""},
                {AlarmTags.BYTE2, ""},
                {AlarmTags.BYTE3, ""},
                {AlarmTags.PRESSURE1, "PSI"},
                {AlarmTags.PRESSURE0, "PSI"},
                {AlarmTags.MLS_1, "mL/s"},
                {AlarmTags.MLS_0, "mL/s"},
                {AlarmTags.CPERC0, "%"},
                {AlarmTags.CPERC1, "%"}
            };

            // Alarm Formats
            AlarmTagsFormatsDict = new Dictionary<AlarmTags, String>
            {
                {AlarmTags.SRI, "{0:F6}"},
                {AlarmTags.ML_1, "{0:F3}"},
                {AlarmTags.ML_0, "{0:F3}"},
                {AlarmTags.MSECS, "{0:F3}"},
                {AlarmTags.TIME, "{0:F0}"},
                {AlarmTags.LONG, "{0:F0}"},
                {AlarmTags.USHORT1, "{0:F0}"},
                {AlarmTags.MTEMP, "{0:F3}"},
                {AlarmTags.USHORT0, "{0:F0}"},
                {AlarmTags.MPERC, "{0:F3}"},
                {AlarmTags.CTEMP0, "{0:F2}"},
                {AlarmTags.CTEMP1, "{0:F2}"},
                {AlarmTags.MODULE, "{0:F0}"},
                {AlarmTags.SHORT1, "{0:F0}"},
                {AlarmTags.ULONG, "{0:F0}"},
                {AlarmTags.MPRESSURE, "{0:F3}"},
                {AlarmTags.SHORT0, "{0:F0}"},
                {AlarmTags.CSECS0, "{0:F2}"},
                {AlarmTags.CSECS1, "{0:F2}"},
                {AlarmTags.BYTE0, "{0:F0}"},
                {AlarmTags.BYTE1, "{0:F0}"},
                {AlarmTags.BYTE2, "{0:F0}"},
                {AlarmTags.BYTE3, "{0:F0}"},
                {AlarmTags.PRESSURE1, "{0:F2}"},
                {AlarmTags.PRESSURE0, "{0:F2}"},
                {AlarmTags.MLS_1, "{0:F3}"},
                {AlarmTags.MLS_0, "{0:F3}"},
                {AlarmTags.CPERC0, "{0:F2}"},
                {AlarmTags.CPERC1, "{0:F2}"}
            };

            // Alarm is Signed Values
            AlarmTagsSignedDict = new Dictionary<AlarmTags, Boolean>
            {
                {AlarmTags.SRI, false},
                {AlarmTags.ML_1, true},
                {AlarmTags.ML_0, true},
                {AlarmTags.MSECS, true},
                {AlarmTags.TIME, false},
                {AlarmTags.LONG, true},
                {AlarmTags.USHORT1, false},
                {AlarmTags.MTEMP, true},
                {AlarmTags.USHORT0, false},
                {AlarmTags.MPERC, true},
                {AlarmTags.CTEMP0, true},
                {AlarmTags.CTEMP1, true},
                {AlarmTags.MODULE, false},
                {AlarmTags.SHORT1, true},
                {AlarmTags.ULONG, false},
                {AlarmTags.MPRESSURE, true},
                {AlarmTags.SHORT0, true},
                {AlarmTags.CSECS0, true},
                {AlarmTags.CSECS1, true},
                {AlarmTags.BYTE0, true},
                {AlarmTags.BYTE1, true},
                {AlarmTags.BYTE2, true},
                {AlarmTags.BYTE3, true},
                {AlarmTags.PRESSURE1, true},
                {AlarmTags.PRESSURE0, true},
                {AlarmTags.MLS_1, true},
                {AlarmTags.MLS_0, true},
                {AlarmTags.CPERC0, true},
                {AlarmTags.CPERC1, true}
            };


            // Profile Type Captions
            ProfileTypeCodesCaptionsDict = new Dictionary<UInt32, String>
            {
                {32, "SELF-TEST: ANALOG OUTPUTS"},
                {1, "USER INITITATED PROFILE"},
                {31, "SELF-TEST: TEMPERATURE REZERO"},
                {30, "SELF-TEST: REFRACTIVE INDEX REZERO"},
                {0, "UNKNOWN"},
            };

            // Product Code Captions
            ProductIDCodesCaptionsDict = new Dictionary<UInt32, String>
            {
                {0, ""}
            };

            // Alarm Codes
            AlarmsDict = new Dictionary<Alarms, String>
            {
                {Alarms.ST_ALARM_NEW_PRODUCT, "New Product ID detected ($SHORT0->$SHORT1)"},
                {Alarms.ST_ALARM_FIX_PASSWORDS, "Fixing Passwords LB  $SHORT1"},
                {Alarms.ST_ALARM_INIT_ENGINEERING_PARAMETERS, "Writing Engineering Parameters: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_START_SENSOR_LED_ONLY_INITIALIZATION, "Sensor Initialization (LED only) has started"},
                {Alarms.ST_ALARM_INIT_FIRMWAREINFO, "Writing Firmware Info: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_STDDEV_FAILED, "Self Test Failed: Referactive Index not stable enough ($SRI)"},
                {Alarms.ST_ALARM_INIT_SENSOR_CALIBRATION, "Writing Sensor Calibration ($SHORT1)"},
                {Alarms.ST_ALARM_SOFTWARE_RESET, "Software reset"},
                {Alarms.ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_CLEAR_WARNING, "The sensor has resumed obtaining valid measurements"},
                {Alarms.ST_ALARM_SENSOR_ADC_NOT_RESPONDING, "The refractive index sensor busy line is not functioning"},
                {Alarms.ST_ALARM_MODULE_SYNCS, "Synchronization Error with interface module (Syncs=$LONG)"},
                {Alarms.ST_ALARM_CYCLECOUNTERS_READ, "Cycle counters fail (lb=$USHORT0, ptr=$USHORT1)"},
                {Alarms.ST_ALARM_CYCLECOUNTERS_ERASE, "Cycle counters fail (lb=$USHORT0)"},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MINIMUMS, "Writing Analog Output Minimum Calibration"},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MAXIMUMS, "Writing Analog Output Maximum Calibration"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_F, "Self Test Results: Stability15sec = $SRI"},
                {Alarms.ST_ALARM_INIT_PASSWORDS, "Writing Passwords"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_STARTED, "Self Test Started: Step Response"},
                {Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_RESUMED, "The UUT Fluid Temperature has resumed operation within temperature specification ($CTEMP1)"},
                {Alarms.ST_ALARM_SENSOR_DISCONNECTED, "Refractive index sensor not connected"},
                {Alarms.ST_ALARM_FIX_ESENSORDATA, "Fixing eSensor Data LB $SHORT1"},
                {Alarms.ST_ALARM_INIT_TESTINFORMATION, "Writing Test Information ($SHORT1)"},
                {Alarms.ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_CLEAR_WARNING, "The sensor is now being supplied with sufficient chemistry for the sensor to resume obtaining valid measurements"},
                {Alarms.ST_ALARM_CYCLECOUNTERS_WRITE, "Cycle counters fail (lb=$USHORT0, ptr=$USHORT1)"},
                {Alarms.ST_ALARM_PP2RI_CALIBRATION_BOUNDS, "The pixel position is outside the range of the sensor callibration table"},
                {Alarms.ST_ALARM_FACTORY_RESTORE_STRUCTURE_FAIL, "Factory Restore partially failed. One or more structures were not restored."},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_STDDEV_FAILED, "Self Test Failed: Temperature Rezero Stability Not Accurate Enough ($CTEMP1)"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_INCOMPLETE, "Self Test Incomplete: Referactive Index Rezero Error"},
                {Alarms.ST_ALARM_INIT_RECIPE, "Writing Recipe $SHORT1: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_H, "Self Test Results: Accuracy15sec_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_I, "Self Test Results: Accuracy25sec_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_J, "Self Test Results: Propagation Delay_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_D, "Self Test Results: SettlingTime_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_E, "Self Test Results: RiseTime_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_INCOMPLETE, "Self Test Incomplete: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_G, "Self Test Results: Stability25sec = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_A, "Self Test Input: Setpoint = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_B, "Self Test Results: Overshoot_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_C, "Self Test Results: Undershoot_RI = $SRI"},
                {Alarms.ST_ALARM_FIX_TESTINFORMATION, "Fixing Test Information  LB $SHORT1"},
                {Alarms.ST_ALARM_NEW_MAJOR, "New Major Version ($SHORT1->$SHORT0)"},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_SAVED, "The Factory Configuration has been saved"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_STARTED, "Self Test Started: Temperature Rezero"},
                {Alarms.ST_ALARM_INIT_SYSTEMNAMES, "Writing System Names: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_CLEARED_REINIT, "$SHORT1 alarms were cleared by the user - Re init was required"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_FAILED, "Self Test Failed: Temperature Rezero Not Accurate Enough"},
                {Alarms.ST_ALARM_INITIALIZATION_LED_ONLY_SUCCESSFUL, "Sensor LED has been successfully initialized with Intensity = $CPERC1"},
                {Alarms.ST_ALARM_TRIGGER_WHEN_BUSY, "A trigger line was asserted while the system was not ready"},
                {Alarms.ST_ALARM_INIT_CONFIRMATION_LIMITS, "Writing Confirmation Limits ($SHORT1)"},
                {Alarms.ST_ALARM_TRIGGER_HELD, "Trigger held active"},
                {Alarms.ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_RESUMED, "The UUT Fluid Temperature has resumed operation within temperature specification ($CTEMP1)"},
                {Alarms.ST_ALARM_MAINTENANCE_MODE_ERROR, "Maintenance mode ended by a system error"},
                {Alarms.ST_ALARM_NOTE_SAVED, "User note saved at record: $ULONG"},
                {Alarms.ST_ALARM_FIX_MODEL, "Fixing Model Strings LB $SHORT1"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_CONCN_OVERRIDE, "Self Test Results: Concentration Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_INIT_RITEMPCOMP_CALIBRATION, "Writing RI Temperature Compensation ($SHORT1)"},
                {Alarms.ST_ALARM_RTC_PROBLEM, "The RTC time is off by $LONG seconds"},
                {Alarms.ST_ALARM_INIT_SERIALNUMBERS, "Writing Serial Numbers ($SHORT1)"},
                {Alarms.ST_ALARM_CONFIRMATION_PROFILE_FAILURE, "Confirmation failure, reference profile load failure. code:$SHORT1"},
                {Alarms.ST_ALARM_TEST_USHORTS, "short0 = $USHORT0 short1 = $USHORT1"},
                {Alarms.ST_ALARM_INIT_CYCLECOUNTERS, "Cycle counters fail (lb=$USHORT0, ptr=$USHORT1)"},
                {Alarms.ST_ALARM_INIT_VERSION, "Writing Version: ($SHORT1)"},
                {Alarms.ST_ALARM_MODULE_MEMORY_CORRUPT, "The interface module is not responding"},
                {Alarms.ST_ALARM_MAINTENANCE_MODE, "Maintenance mode was started with a no timeout"},
                {Alarms.ST_ALARM_MAINTENANCE_TIMEOUT, "Maintenance mode was started with a timeout of $LONG minutes"},
                {Alarms.ST_ALARM_DIVIDE_BY_ZERO_PIXELS_WARNING, "The sensor cannot obtain a valid measurement"},
                {Alarms.ST_ALARM_CYCLE_REFERENCE_SAVED, "Cycle reference saved for Recipe $SHORT1"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_LIGHTREAD, "Sensor initialization failed due to too much ambient light"},
                {Alarms.ST_ALARM_FIX_SERIALNUMBERS, "Fixing Serial Numbers  LB $SHORT1"},
                {Alarms.ST_ALARM_FIX_SYSTEMNAMES, "Fixing System Names LB  $SHORT1"},
                {Alarms.ST_ALARM_TEST_PRESSURES, "pressure0 = $PRESSURE0 pressure1 =$PRESSURE1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_FAILED, "Self Test Failed: Step Response"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_PASSED, "Self Test Passed: Analog Outputs"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_24, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_25, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_22, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_23, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_20, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_21, "reserved for future use"},
                {Alarms.ST_ALARM_FIX_SENSOR_SERIALNUMBER, "Fixing Sensor Serial Numbers  LB $SHORT1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_INCOMPLETE, "Self Test Incomplete: Temperature Rezero Error"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_7, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_6, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_5, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_4, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_3, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_2, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_1, "reserved for future use"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_PASSED, "Self Test Passed: Referactive Index Rezero"},
                {Alarms.ST_ALARM_FIX_SENSOR_CALIBRATION, "Fixing Sensor Calibration parameters LB  $SHORT1"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_8, "reserved for future use"},
                {Alarms.ST_ALARM_LIGHT_READING_CLEAR_WARNING, "Background light in light read has been sufficiently reduced for sensor to resume obtaining valid measurements"},
                {Alarms.ST_ALARM_AIR_REFERENCE_ERROR, "The refractive index sensor requires Sensor Initialization"},
                {Alarms.ST_ALARM_TEMPERATURE_REZERO_CLEARED, "Temperature rezero has been cleared"},
                {Alarms.ST_ALARM_FIX_CONCN_CALIBRATION, "Fixing Concentration Calibration  LB $SHORT1"},
                {Alarms.ST_ALARM_PLL_LIMP, "PLL Limp Mode: DIV=$USHORT1 DIVSEL=$USHORT0"},
                {Alarms.ST_ALARM_INVALID_PRODUCT, "Product ID invalid. Product ID was defaulted ($SHORT0->$SHORT1)"},
                {Alarms.ST_ALARM_FIX_ANALOG_PARAMETERS, "Fixing Analog Parameters LB $SHORT1"},
                {Alarms.ST_ALARM_COUNTERS_RESET, "Counter $LONG was reset (0=A, 1=B)"},
                {Alarms.ST_ALARM_INIT_ESENSORDATA, "eSensor structures were initialized"},
                {Alarms.ST_ALARM_CLEARED_ALARMS, "$SHORT1 alarms were cleared by the user"},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MINIMUMS, "Writing Analog Input Minimum Calibration"},
                {Alarms.ST_ALARM_INIT_READ_CURVE, "Writing Air Reference ($SHORT1)"},
                {Alarms.ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_EXCEEDED, "The UUT Fluid Temperature has reached a temperature below the minimum recommended operating temperature ($CTEMP1)"},
                {Alarms.ST_ALARM_INIT_DC_PROFILE, "Writing DC Profile ($SHORT1)"},
                {Alarms.ST_ALARM_INITIALIZATION_SUCCESSFUL, "Air Reference has been updated and sensor LED has been successfully initialized with Intensity = $CPERC1"},
                {Alarms.ST_ALARM_USER_REQUESTED_REINIT, "The re-init hardware line was activated"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_FAILED, "Self Test Failed: Referactive Index Rezero Not Accurate Enough"},
                {Alarms.ST_ALARM_MODULE_ERRORS, "Too many errors with interface module: $ULONG"},
                {Alarms.ST_ALARM_PASSWORDS_SET, "Passwords Set"},
                {Alarms.ST_ALARM_MODULE_COMMUNICATIONS, "Lost communication with the interface module (Syncs=$LONG)"},
                {Alarms.ST_ALARM_SENSOR_FLUID_TEMP_CLEAR_WARNING, "The sensor fluid temperature measurement is now within normal limitations required for valid measurement"},
                {Alarms.ST_ALARM_SENSOR_POTTING_TEMP_ERROR, "The refractive index sensor cannot obtain valid sensor temperature measurement"},
                {Alarms.ST_ALARM_INIT_CYCLE_INFO, "Writing Cycle Info Reference  ($SHORT1)"},
                {Alarms.ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_WARNING, "The sensor cannot obtain a valid measurement, the pixel edge detected is = $USHORT0"},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_SAVE_FAILED, "The Factory Configuration save has failed."},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_D, "Self Test Results: Calculated Stddev during selftest = $SRI"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_DARKREAD, "Sensor initialization failed due to too much ambient light"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_STARTED, "Self Test Started: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_A, "Self Test Input: Target RI = $SRI"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_B, "Self Test Results: Calculated RI Offset = $SRI"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_C, "Self Test Results: Calculated Offset from Target RI = $SRI"},
                {Alarms.ST_ALARM_SENSOR_FLUID_TEMP_WARNING, "The sensor fluid temperature measurement is too extreme to make a valid measurement"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_WRITE, "Sensor initialization failed due to write to memory"},
                {Alarms.ST_ALARM_FIX_FIRMWAREINFO, "Fixing Firmware Info LB  $SHORT1"},
                {Alarms.ST_ALARM_INIT_ANALOG_PARAMETERS, "Writing Analog Parameters: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_INIT_SYSTEM_PARAMETERS, "Writing System Parameters: On flash memory page $SHORT1"},
                {Alarms.ST_ALARM_FIX_READ_CURVE, "Fixing Curve  LB $SHORT1"},
                {Alarms.ST_ALARM_UNKNOWN_NEW_MODULE, "New unknown module type: $LONG"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_RI_OVERRIDE, "Self Test Results: Refractive Index Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_EXCEEDED, "The UUT Fluid Temperature has reached a temperature above the maximum recommended operating temperature ($CTEMP1)"},
                {Alarms.ST_ALARM_START_SENSOR_INITIALIZATION, "Sensor Initialization (LED + Air Reference) has started"},
                {Alarms.ST_ALARM_PASSWORDS_FAIL, "Bad password given for command $USHORT1"},
                {Alarms.ST_ALARM_POWER_ON, "System power on. Total power ons: $LONG"},
                {Alarms.ST_ALARM_DARK_READING_WARNING, "Background light in dark read is too high for sensor to obtain valid measurement"},
                {Alarms.ST_ALARM_TEST_TIME, "time = $TIME"},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MAXIMUMS, "Writing Analog Input Maximum Calibration"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_PASSED, "Self Test Passed: Temperature Rezero"},
                {Alarms.ST_ALARM_LIGHT_READING_WARNING, "Background light in light read is too high for sensor to obtain valid measurement"},
                {Alarms.ST_ALARM_CONFIRMATION_RECIPE_NOT_DETECTED, "Confirmation failure, recipe not detected during confirmation"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_PASSED, "Self Test Passed: Step Response"},
                {Alarms.ST_ALARM_REFRACTIVE_INDEX_REZERO_CLEARED, "Refractive Index rezero has been cleared"},
                {Alarms.ST_ALARM_FIX_ENGINEERING_PARAMETERS, "Fixing Engineering Parameters info LB  $SHORT1"},
                {Alarms.ST_ALARM_PP2RI_CAL_TABLE_ERROR, "The refractive index sensor requires calibration"},
                {Alarms.ST_ALARM_INIT_MODEL, "Writing Model Information ($SHORT1)"},
                {Alarms.ST_ALARM_PLL_WRONG, "PLL changed: DIV=$USHORT1 DIVSEL=$USHORT0"},
                {Alarms.ST_ALARM_INIT_RECHARGE, "Writing Recharge Parameters ($SHORT1)"},
                {Alarms.ST_ALARM_FIX_SYSTEM_PARAMETERS, "Fixing System Parameters LB $SHORT1"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_TEMP_OVERRIDE, "Self Test Results: Temperature Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_A, "Self Test Input: Target Temperature = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_C, "Self Test Results: Calculated Offset from Target = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_B, "Self Test Results: Calculated Fluid Temperature Offset = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_D, "Self Test Results: Calculated STDDEV during selftest = $CTEMP1"},
                {Alarms.ST_ALARM_FIX_RITEMPCOMP_CALIBRATION, "Fixing RITempComp calibration LB  $SHORT1"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_19, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_18, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_17, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_16, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_15, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_14, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_13, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_12, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_11, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_10, "reserved for future use"},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_9, "reserved for future use"},
                {Alarms.ST_ALARM_MAINTENANCE_MODE_END, "Maintenance mode ended by the user"},
                {Alarms.ST_ALARM_INIT_CONCN_CALIBRATION, "Writing Concentration Calibration ($SHORT1)"},
                {Alarms.ST_ALARM_FACTORY_RESTORE_VERSION, "Factory Restore failed do to old version"},
                {Alarms.ST_ALARM_DARK_READING_CLEAR_WARNING, "Background light in dark read has been sufficiently reduced for sensor to resume obtaining valid measurements"},
                {Alarms.ST_ALARM_TEST_LONG, "long = $LONG"},
                {Alarms.ST_ALARM_TEST_MLS, "ml0 = $ML_0  ml1 = $ML_1"},
                {Alarms.ST_ALARM_NEW_MINOR, "New Minor Version ($SHORT1->$SHORT0)"},
                {Alarms.ST_ALARM_FLASH, "Flashing firmware: Past Firmware Version: $USHORT1"},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_RESTORED, "The Factory Configuration has been restored"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TIMEOUT, "Sensor initialization failed due to timeout"},
                {Alarms.ST_ALARM_CLOCK_SET, "Clock time set (was $TIME)"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_INCOMPLETE, "Self Test Incomplete: Step Response"},
                {Alarms.ST_ALARM_INIT_BAUDRATE, "Communications baudrate ($USHORT1)"},
                {Alarms.ST_ALARM_MAINTENANCE_TIMEOUT_END, "Maintenance mode was ended by timeout"},
                {Alarms.ST_ALARM_DIVIDE_BY_ZERO_PIXELS_CLEAR_WARNING, "The sensor has resumed obtaining valid measurements"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_STARTED, "Self Test Started: Referactive Index Rezero"},
                {Alarms.ST_ALARM_INIT_SENSOR_SERIALNUMBER, "Writing Sensor Serial Number ($SHORT1)"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_MAXCURRENT, "Sensor initialization failed due to the sensor reaching it's maximum recommended current = $CPERC1"},
                {Alarms.ST_ALARM_FACTORY_RESTORE_BAD_CRC, "Factory Restore failed do to bad CRC, No CONFIG saved?"},
                {Alarms.ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_WARNING, "The sensor does not have sufficient chemistry to obtain valid measurement"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_FAILED, "Self Test Failed: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_BYTES, "byte0=$BYTE0 byte1=$BYTE1 byte2=$BYTE2 byte3=$BYTE3"},
                {Alarms.ST_ALARM_MODULE_REMOTE_ERRORS, "Too many errors reported by interface module: $ULONG"},
                {Alarms.ST_ALARM_TEST_SHORTS, "short0 = $SHORT0 short1 = $SHORT1"},
                {Alarms.ST_ALARM_SENSOR_EEPROM_UNRESPONSIVE, "The refractive index sensor memory is not functioning"},
                {Alarms.ST_ALARM_SENSOR_WINDOW_TEMP_ERROR, "The refractive index sensor cannot obtain valid sensor temperature measurement"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_AIRREFERENCE, "Sensor initialization failed due to an invalid air reference obtained"},
                {Alarms.ST_ALARM_NEW_MODULE, "New Module:  $MODULE"},
                {Alarms.ST_ALARM_SENSOR_PCB_TEMP_ERROR, "The refractive index sensor cannot obtain valid sensor temperature measurement"},
            };

            // Alarm Code Descriptions
            AlarmsDescriptionDict = new Dictionary<Alarms, String>
            {
                {Alarms.ST_ALARM_NEW_PRODUCT, "The Product ID is set by a dip switch setting on the Internal PCB.  This alarm will typically happen on the first power-up and never happen again.  It could mean that the hardware switchs were set incorrectly for the hardware.  It could also mean that the Internal or Main PCB has failed."},
                {Alarms.ST_ALARM_FIX_PASSWORDS, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_INIT_ENGINEERING_PARAMETERS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_START_SENSOR_LED_ONLY_INITIALIZATION, "Sensor Initialization (LED only) has started."},
                {Alarms.ST_ALARM_INIT_FIRMWAREINFO, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_STDDEV_FAILED, "Self Test Failed: Referactive Index not stable enough ($SRI)"},
                {Alarms.ST_ALARM_INIT_SENSOR_CALIBRATION, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_SOFTWARE_RESET, "A software reset was performed."},
                {Alarms.ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_CLEAR_WARNING, "The sensor has resumed obtaining valid measurements, no action is required."},
                {Alarms.ST_ALARM_SENSOR_ADC_NOT_RESPONDING, "Busy line from sensor not responding correctly."},
                {Alarms.ST_ALARM_MODULE_SYNCS, "The connection to the interface module has errors."},
                {Alarms.ST_ALARM_CYCLECOUNTERS_READ, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_CYCLECOUNTERS_ERASE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MINIMUMS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_OUTPUT_MAXIMUMS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_F, "Self Test Results: Stability15sec = $SRI"},
                {Alarms.ST_ALARM_INIT_PASSWORDS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_STARTED, "Self Test Started: Step Response"},
                {Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_RESUMED, "The UUT Fluid Temperature has resumed operation within temperature specification."},
                {Alarms.ST_ALARM_FIX_ESENSORDATA, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_INIT_TESTINFORMATION, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_CLEAR_WARNING, "Sufficient chemistry is now being supplied for the sensor to resume obtaining valid measurements, no action is required."},
                {Alarms.ST_ALARM_CYCLECOUNTERS_WRITE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_FACTORY_RESTORE_STRUCTURE_FAIL, "Factory Restore partially failed. One or more structures were not restored."},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_STDDEV_FAILED, "Self Test Failed: Temperature Rezero Stability Not Accurate Enough ($CTEMP1)"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_INCOMPLETE, "Self Test Incomplete: Referactive Index Rezero Error"},
                {Alarms.ST_ALARM_INIT_RECIPE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_H, "Self Test Results: Accuracy15sec_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_I, "Self Test Results: Accuracy25sec_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_J, "Self Test Results: Propagation Delay_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_D, "Self Test Results: SettlingTime_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_E, "Self Test Results: RiseTime_ms = $SHORT1"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_INCOMPLETE, "Self Test Incomplete: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_G, "Self Test Results: Stability25sec = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_A, "Self Test Results: Target RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_B, "Self Test Results: Overshoot_RI = $SRI"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_RESULTS_C, "Self Test Results: Undershoot_RI = $SRI"},
                {Alarms.ST_ALARM_NEW_MAJOR, "Displays the major version of the system after an upgrade"},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_SAVED, "The Factory Configuration has been saved by the factory"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_STARTED, "Self Test Started: Temperature Rezero"},
                {Alarms.ST_ALARM_INIT_SYSTEMNAMES, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_CLEARED_REINIT, "(#) alarms were cleared and system required a re-initialization."},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_FAILED, "Self Test Failed: Temperature Rezero Not Accurate Enough"},
                {Alarms.ST_ALARM_INITIALIZATION_LED_ONLY_SUCCESSFUL, "Sensor initialization (LED only) has successfully completed."},
                {Alarms.ST_ALARM_TRIGGER_WHEN_BUSY, "A digital input was triggered while system was busy."},
                {Alarms.ST_ALARM_INIT_CONFIRMATION_LIMITS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TRIGGER_HELD, "Trigger was already active when system reached ready state."},
                {Alarms.ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_RESUMED, "The UUT Fluid Temperature has resumed operation within temperature specification."},
                {Alarms.ST_ALARM_MAINTENANCE_MODE_ERROR, "A critical error was triggered caused the end of maintenance mode."},
                {Alarms.ST_ALARM_NOTE_SAVED, "A note was saved to the log"},
                {Alarms.ST_ALARM_FIX_MODEL, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_CONCN_OVERRIDE, "Self Test Results: Concentration Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_INIT_RITEMPCOMP_CALIBRATION, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_SERIALNUMBERS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_CONFIRMATION_PROFILE_FAILURE, "This is an internal debug alarm, this case should not happen. Please contact Zenrofen field service for assistance"},
                {Alarms.ST_ALARM_TEST_USHORTS, "Used for internal testing"},
                {Alarms.ST_ALARM_INIT_CYCLECOUNTERS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_VERSION, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_MODULE_MEMORY_CORRUPT, "The interface module is not responding correctly."},
                {Alarms.ST_ALARM_MAINTENANCE_MODE, "Maintenance mode started without a set timeout."},
                {Alarms.ST_ALARM_MAINTENANCE_TIMEOUT, "Maintenance mode was started with a timeout."},
                {Alarms.ST_ALARM_DIVIDE_BY_ZERO_PIXELS_WARNING, "The sensor cannot obtain a valid measurement."},
                {Alarms.ST_ALARM_CYCLE_REFERENCE_SAVED, "A new reference profile was saved."},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_LIGHTREAD, "Sensor initialization failed due to too much ambient light."},
                {Alarms.ST_ALARM_FIX_SERIALNUMBERS, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_FIX_SYSTEMNAMES, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_TEST_PRESSURES, "Used for internal testing"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_FAILED, "Self Test Failed: Step Response"},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_PASSED, "Self Test Passed: Analog Outputs"},
                {Alarms.ST_ALARM_SENSOR_DISCONNECTED, "The refractive index sensor is not responding.  The sensor may be malfunctioning or has become disconnected."},
                {Alarms.ST_ALARM_CONFIRMATION_RESERVED_TEST_25, "The total cycle time is different than what was expected by the confirmation test limits."},
                {Alarms.ST_ALARM_FIX_SENSOR_SERIALNUMBER, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_INCOMPLETE, "Self Test Incomplete: Temperature Rezero Error"},
                {Alarms.ST_ALARM_PP2RI_CALIBRATION_BOUNDS, "The pixel position is outside the range of the sensor callibration table. Check for material on sensor."},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_PASSED, "Self Test Passed: Referactive Index Rezero"},
                {Alarms.ST_ALARM_FIX_SENSOR_CALIBRATION, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_FIX_TESTINFORMATION, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_AIR_REFERENCE_ERROR, "The refractive index sensor requires Sensor Initialization."},
                {Alarms.ST_ALARM_TEMPERATURE_REZERO_CLEARED, "Temperature rezero has been cleared"},
                {Alarms.ST_ALARM_FIX_CONCN_CALIBRATION, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_PLL_LIMP, "PLL Limp Mode - OSCCLK is removed or absent from the system"},
                {Alarms.ST_ALARM_INVALID_PRODUCT, "The Product ID that was set by the hardware is invalid.  The product ID was default to 0"},
                {Alarms.ST_ALARM_FIX_ANALOG_PARAMETERS, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_INIT_ESENSORDATA, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_CLEARED_ALARMS, "(#) alarms were cleared and system did not require a re-initialization."},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MINIMUMS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_READ_CURVE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_LOWER_TEMPERATURE_SPECIFICATION_EXCEEDED, "The UUT Fluid Temperature has reached a temperature below the minimum recommended operating temperature."},
                {Alarms.ST_ALARM_INIT_DC_PROFILE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INITIALIZATION_SUCCESSFUL, "Sensor initialization (LED + Air Reference) has successfully completed."},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_FAILED, "Self Test Failed: Referactive Index Rezero Not Accurate Enough"},
                {Alarms.ST_ALARM_MODULE_ERRORS, "The connection to the interface module has errors."},
                {Alarms.ST_ALARM_PASSWORDS_SET, "Classified as a warning when an Operator sets a password. Classified as Information when a Owner-Admin sets passwords."},
                {Alarms.ST_ALARM_MODULE_COMMUNICATIONS, "The connection to the interface module has errors."},
                {Alarms.ST_ALARM_SENSOR_FLUID_TEMP_CLEAR_WARNING, "The sensor fluid temperature measurement is now within normal limitations required for valid measurement, no action is required."},
                {Alarms.ST_ALARM_INIT_CYCLE_INFO, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_CONTRIBUTING_PIXEL_THRESHOLD_WARNING, "The sensor cannot obtain a valid measurement.  The chemistry applied to the sensor is measuring at the edge of it's capability."},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_SAVE_FAILED, "Failed to save the Factory Configuration data to NV ram"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_D, "Self Test Results: Calculated Stddev during selftest = $SRI"},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TOOMUCHLIGHT_DARKREAD, "Sensor initialization failed due to too much ambient light."},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_STARTED, "Self Test Started: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_A, "Self Test Results: Target RI = $SRI"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_B, "Self Test Results: Calculated RI Offset = $SRI"},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_RESULTS_C, "Self Test Results: Calculated Offset from Target RI = $SRI"},
                {Alarms.ST_ALARM_SENSOR_FLUID_TEMP_WARNING, "Extreme or invalid temperatures are being measured.  Please ensure sensor is not in extreme environment, a temperature rezero may be required."},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_WRITE, "Sensor initialization failed because the collected information could not written to memory correctly."},
                {Alarms.ST_ALARM_FIX_FIRMWAREINFO, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_INIT_ANALOG_PARAMETERS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INIT_SYSTEM_PARAMETERS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_FIX_READ_CURVE, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_UNKNOWN_NEW_MODULE, "The system does not recognize the module type."},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_RI_OVERRIDE, "Self Test Results: Refractive Index Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_UPPER_TEMPERATURE_SPECIFICATION_EXCEEDED, "The UUT Fluid Temperature has reached a temperature above the maximum recommended operating temperature."},
                {Alarms.ST_ALARM_START_SENSOR_INITIALIZATION, "Sensor Initialization (LED + Air Reference) has started."},
                {Alarms.ST_ALARM_PASSWORDS_FAIL, "A bad password was given for the command."},
                {Alarms.ST_ALARM_POWER_ON, "Information: The unit was powered on or reset (#) times."},
                {Alarms.ST_ALARM_DARK_READING_WARNING, "The background light is too high for the sensor to read properly. Please reduce background light and try again."},
                {Alarms.ST_ALARM_TEST_TIME, "Used for internal testing"},
                {Alarms.ST_ALARM_INIT_ANALOG_CALIBRATION_INPUT_MAXIMUMS, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_PASSED, "Self Test Passed: Temperature Rezero"},
                {Alarms.ST_ALARM_LIGHT_READING_WARNING, "The background light is too high for the sensor to read properly. Please reduce background light and try again."},
                {Alarms.ST_ALARM_CONFIRMATION_RECIPE_NOT_DETECTED, "This is an internal debug alarm, this case should not happen. Please contact Zenrofen field service for assistance"},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_PASSED, "Self Test Passed: Step Response"},
                {Alarms.ST_ALARM_REFRACTIVE_INDEX_REZERO_CLEARED, "Refractive Index rezero has been cleared"},
                {Alarms.ST_ALARM_FIX_ENGINEERING_PARAMETERS, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_PP2RI_CAL_TABLE_ERROR, "The refractive index sensor requires calibration."},
                {Alarms.ST_ALARM_INIT_MODEL, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_PLL_WRONG, "PLL Corrected"},
                {Alarms.ST_ALARM_INIT_RECHARGE, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_FIX_SYSTEM_PARAMETERS, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_RESULTS_TEMP_OVERRIDE, "Self Test Results: Temperature Analog Output Overridden = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_A, "Self Test Results: Target Temperature = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_C, "Self Test Results: Calculated Offset from Target = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_B, "Self Test Results: Calculated Fluid Temperature Offset = $CTEMP1"},
                {Alarms.ST_ALARM_TEST_TEMPERATURE_REZERO_RESULTS_D, "Self Test Results: Calculated STDDEV during selftest = $CTEMP1"},
                {Alarms.ST_ALARM_FIX_RITEMPCOMP_CALIBRATION, "All fields were initialized to defaults."},
                {Alarms.ST_ALARM_TEST_SENSOR_REZERO_STARTED, "Self Test Started: Referactive Index Rezero"},
                {Alarms.ST_ALARM_LIGHT_READING_CLEAR_WARNING, "The background light has been sufficiently reduced for sensor to resume obtaining valid measurements, no action is required."},
                {Alarms.ST_ALARM_COUNTERS_RESET, "The resettable counter was reset."},
                {Alarms.ST_ALARM_USER_REQUESTED_REINIT, "A signal from the track to reinitialize was received."},
                {Alarms.ST_ALARM_RTC_PROBLEM, "The software RTC and the hardware RTC are out of sync. Solution: Contact Zenrofen Support if the problem persists"},
                {Alarms.ST_ALARM_SENSOR_POTTING_TEMP_ERROR, "The sensor has stopped measuring valid sensor temperature, it may have open or short circuited."},
                {Alarms.ST_ALARM_MAINTENANCE_MODE_END, "Maintenance mode function was canceled by user."},
                {Alarms.ST_ALARM_INIT_CONCN_CALIBRATION, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_FACTORY_RESTORE_VERSION, "Factory Restore Image is from a newer version of firmware than the current firmware"},
                {Alarms.ST_ALARM_DARK_READING_CLEAR_WARNING, "The background light has been sufficiently reduced for sensor to resume obtaining valid measurements, no action is required."},
                {Alarms.ST_ALARM_TEST_LONG, "Used for internal testing"},
                {Alarms.ST_ALARM_TEST_MLS, "Used for internal testing"},
                {Alarms.ST_ALARM_NEW_MINOR, "Displays the minor version of the system after an upgrade"},
                {Alarms.ST_ALARM_FLASH, "New firmware was installed."},
                {Alarms.ST_ALARM_FACTORY_CONFIGURATION_RESTORED, "The user has restored the unit to factory settings."},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_TIMEOUT, "Sensor initialization failed because the operation took too long to complete and terminated before it finished."},
                {Alarms.ST_ALARM_CLOCK_SET, "The time was set in the real time clock.  The previous value is shown for reference."},
                {Alarms.ST_ALARM_TEST_STEP_RESPONSE_INCOMPLETE, "Self Test Incomplete: Step Response"},
                {Alarms.ST_ALARM_INIT_BAUDRATE, "Baudrate of communication set"},
                {Alarms.ST_ALARM_MAINTENANCE_TIMEOUT_END, "Maintenance mode ended by a timeout timeout."},
                {Alarms.ST_ALARM_DIVIDE_BY_ZERO_PIXELS_CLEAR_WARNING, "The sensor has resumed obtaining valid measurements, no action is required."},
                {Alarms.ST_ALARM_INIT_SENSOR_SERIALNUMBER, "Saved structure in memory is corrupted."},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_MAXCURRENT, "Sensor initialization failed bcause the LED on the sensor has exceeded recommended maximum current specification."},
                {Alarms.ST_ALARM_FACTORY_RESTORE_BAD_CRC, "Factory Restore failed do to bad CRC, No CONFIG saved?"},
                {Alarms.ST_ALARM_NOT_ENOUGH_CONTRIBUTING_PIXELS_WARNING, "The sensor may be exposed to air, ensure chemistry is sufficiently being supplied to sensor."},
                {Alarms.ST_ALARM_TEST_ANALOG_OUTPUTS_FAILED, "Self Test Failed: Analog Outputs"},
                {Alarms.ST_ALARM_TEST_BYTES, "Used for internal testing"},
                {Alarms.ST_ALARM_MODULE_REMOTE_ERRORS, "The connection to the interface module has errors."},
                {Alarms.ST_ALARM_TEST_SHORTS, "Used for internal testing"},
                {Alarms.ST_ALARM_SENSOR_EEPROM_UNRESPONSIVE, "Memory on the sensor not responding correctly."},
                {Alarms.ST_ALARM_SENSOR_WINDOW_TEMP_ERROR, "The sensor has stopped measuring valid sensor temperature, it may have open or short circuited."},
                {Alarms.ST_ALARM_INITIALIZATION_FAILED_AIRREFERENCE, "Sensor initialization failed due to an invalid air reference obtained."},
                {Alarms.ST_ALARM_SENSOR_PCB_TEMP_ERROR, "The sensor has stopped measuring valid sensor temperature, it may have open or short circuited."},
            };

            // Diag Test Registers
            TEST_SENSOR_REZERORegisters = new List<GalravioRegister>
            {
                new GalravioRegister(typeof(float), "Target_RI", "Input: RI Value to Rezero", "1.32", "1.332987", "1.4", "nD", 1, "{0:F6}", "Sets the target RI Rezero Value", GuiType.NumericEditBox, GalravioSerialCommandCode.TEST_SENSOR_REZERO, GalravioSerialCommandCode.WRITE_TEST_SENSOR_REZERO, "TEST_SENSOR_REZERO", 0),
                new GalravioRegister(typeof(float), "Pre_RefractiveIndex", "Result: Pre Avg RI", "", "", "", "nD", 1, "{0:F6}", "Displays the averaged Refractive Index prior to the Rezero operation", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_SENSOR_REZERO, GalravioSerialCommandCode.WRITE_TEST_SENSOR_REZERO, "TEST_SENSOR_REZERO", 4),
                new GalravioRegister(typeof(float), "Post_RefractiveIndex", "Result: Post Avg RI", "", "", "", "nD", 1, "{0:F6}", "Displays the averaged Refractive Index after the Rezero operation", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_SENSOR_REZERO, GalravioSerialCommandCode.WRITE_TEST_SENSOR_REZERO, "TEST_SENSOR_REZERO", 8),
            };

            // Builds the register list for the analog output self-test. It is assigned before
            // DiagTestsRegistersDict, which stores this same list object. The three drop-down
            // registers each offer the choices Normal, Low and High with values "0", "1" and "2".
            // These match their string arguments "0", "0", "2" and keep the selectable values
            // inside that span. The duration register pairs the unit "seconds" with a factor of
            // 1000 and the format "{0:F2}". Its middle value, 30000, divided by 1000 gives 30.00,
            // and its upper value, 3600000, gives 3600.00. The final integer argument runs 0 to 3
            // across the four registers, giving each a distinct position within the test.
            TEST_ANALOG_OUTPUTSRegisters = new List<GalravioRegister>
            {
                new GalravioRegister(typeof(uint), "Duration_ms", "Input: Self Test Duration", "1000", "30000", "3600000", "seconds", 1000, "{0:F2}", "This sets the amount of time the analog output would be forced low, high or to its current value", GuiType.NumericEditBox, GalravioSerialCommandCode.TEST_ANALOG_OUTPUTS, GalravioSerialCommandCode.WRITE_TEST_ANALOG_OUTPUTS, "TEST_ANALOG_OUTPUTS", 0),
                new GalravioRegister(typeof(UInt16), "ConcnOutput", "Input: Concentration Output", "0", "0", "2", "", "", "", "Forces the Concentration analog output low, high or to its current value (normal)", GuiType.DropDown, GalravioSerialCommandCode.TEST_ANALOG_OUTPUTS, GalravioSerialCommandCode.WRITE_TEST_ANALOG_OUTPUTS, "TEST_ANALOG_OUTPUTS", 1,
                    new List<ComboBoxPairs>
                    {
                        new ComboBoxPairs("Normal", "0"),
                        new ComboBoxPairs("Low", "1"),
                        new ComboBoxPairs("High", "2")
                    }),
                new GalravioRegister(typeof(UInt16), "TempOutput", "Input: Temperature Output", "0", "0", "2", "", "", "", "Forces the Temperature analog output low, high or to its current value (normal)", GuiType.DropDown, GalravioSerialCommandCode.TEST_ANALOG_OUTPUTS, GalravioSerialCommandCode.WRITE_TEST_ANALOG_OUTPUTS, "TEST_ANALOG_OUTPUTS", 2,
                    new List<ComboBoxPairs>
                    {
                        new ComboBoxPairs("Normal", "0"),
                        new ComboBoxPairs("Low", "1"),
                        new ComboBoxPairs("High", "2")
                    }),
                new GalravioRegister(typeof(UInt16), "RIOutput", "Input: RI Output", "0", "0", "2", "", "", "", "Forces the Refractive Index analog output low, high or to its current value (normal)", GuiType.DropDown, GalravioSerialCommandCode.TEST_ANALOG_OUTPUTS, GalravioSerialCommandCode.WRITE_TEST_ANALOG_OUTPUTS, "TEST_ANALOG_OUTPUTS", 3,
                    new List<ComboBoxPairs>
                    {
                        new ComboBoxPairs("Normal", "0"),
                        new ComboBoxPairs("Low", "1"),
                        new ComboBoxPairs("High", "2")
                    }),
            };

            // Builds the register list for the temperature rezero self-test.
            // DiagTestsRegistersDict keeps this list by reference, so this assignment must stay
            // above it. Only the first two registers use GuiType.NumericEditBox; the five result
            // registers are GuiType.DisplayOnly and pass empty strings for all three value
            // arguments. The averaging register uses the factor 1000 with the unit "seconds", so
            // its middle value of 20000 reads as 20.00 and its upper value of 60000 as 60.00 under
            // "{0:F2}". The temperature stability result uses "{0:F3}", one more decimal place
            // than the other temperature results. Every register in the list names the same read
            // and write command codes as DiagTestsCmdsDict lists for TEST_TEMPERATURE_REZERO.
            TEST_TEMPERATURE_REZERORegisters = new List<GalravioRegister>
            {
                new GalravioRegister(typeof(float), "Target_Temp", "Input: Rezero Temperature", "20", "20", "40", "degC", 1, "{0:F2}", "Sets the target temperature to rezero", GuiType.NumericEditBox, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 0),
                new GalravioRegister(typeof(UInt32), "Averaging_ms", "Input: Averaging Time", "1000", "20000", "60000", "seconds", 1000, "{0:F2}", "This sets time for averaging temperature in order to Rezero", GuiType.NumericEditBox, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 1),
                new GalravioRegister(typeof(float), "Pre_Calculated_Offset_Temp", "Result: Pre Delta Temp", "", "", "", "degC", 1, "{0:F2}", "Calculates the measured offset from target", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 2),
                new GalravioRegister(typeof(float), "Pre_Temp", "Result: Pre Avg Temp", "", "", "", "degC", 1, "{0:F2}", "Displays the averaged temperature over the specified time period", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 3),
                new GalravioRegister(typeof(float), "Post_Calculated_Offset_Temp", "Result: Post Delta Temp", "", "", "", "degC", 1, "{0:F2}", "Calculates the measured offset from target", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 4),
                new GalravioRegister(typeof(float), "Post_Temp", "Result: Post Avg Temp", "", "", "", "degC", 1, "{0:F2}", "Displays the averaged temperature over the specified time period", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 5),
                new GalravioRegister(typeof(float), "Sensor_stddev_Temp", "Result: Sensor Temp Stability", "", "", "", "degC", 1, "{0:F3}", "Displays the sensor temperature stability", GuiType.DisplayOnly, GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO, "TEST_TEMPERATURE_REZERO", 6),
            };

            // Diag Test Names
            DiagTestsNamesDict = new Dictionary<DiagTests, String>
            {
                {DiagTests.TEST_SENSOR_REZERO, "Self Test: Refractive Index Rezero"},
                {DiagTests.TEST_ANALOG_OUTPUTS, "Self Test: Analog Outputs"},
                {DiagTests.TEST_TEMPERATURE_REZERO, "Self Test: Temperature Rezero"}
            };

            // Diag Test Registers
            DiagTestsRegistersDict = new Dictionary<DiagTests, List<GalravioRegister>>
            {
                {DiagTests.TEST_SENSOR_REZERO, TEST_SENSOR_REZERORegisters},
                {DiagTests.TEST_ANALOG_OUTPUTS, TEST_ANALOG_OUTPUTSRegisters},
                {DiagTests.TEST_TEMPERATURE_REZERO, TEST_TEMPERATURE_REZERORegisters}
            };

            // Diag Test Commands
            DiagTestsCmdsDict = new Dictionary<DiagTests, GalravioSerialCommandCode[]>
            {
                {DiagTests.TEST_SENSOR_REZERO, new[] {GalravioSerialCommandCode.TEST_SENSOR_REZERO, GalravioSerialCommandCode.WRITE_TEST_SENSOR_REZERO}},
                {DiagTests.TEST_ANALOG_OUTPUTS, new[] {GalravioSerialCommandCode.TEST_ANALOG_OUTPUTS, GalravioSerialCommandCode.WRITE_TEST_ANALOG_OUTPUTS}},
                {DiagTests.TEST_TEMPERATURE_REZERO, new[] {GalravioSerialCommandCode.TEST_TEMPERATURE_REZERO, GalravioSerialCommandCode.WRITE_TEST_TEMPERATURE_REZERO}}
            };

            // Diag Test Captions
            DiagTestsCaptionsDict = new Dictionary<DiagTests, String>
            {
                {DiagTests.TEST_SENSOR_REZERO, "This self-test will run for ~40 seconds.  It will calculate an offset between the measured RI and target RI value.  The offset is then applied to the RI reading.  During the self-test, the RI & Temperature must be within the user defined stability maximum values."},
                {DiagTests.TEST_ANALOG_OUTPUTS, "This self test will force the analog outputs low, high or its normal value to assist the user in confirming proper operation"},
                {DiagTests.TEST_TEMPERATURE_REZERO, "This test is designed to calculate and apply an offset between sensor fluid temperature and reference fluid temperature.  Target temperature must be within 0.5 Degrees of sensor fluid temperature without offset for a successful rezero"}
            };

            // Return Codes
            NPReturnCodesDict = new Dictionary<UInt16, String>
            {
                {1001, "Internal Network Platform error"},
                {1002, "Unknown command"},
                {1003, "Malformed packet"},
                {1004, "Unknown serial port"},
                {1005, "Disabled serial port"},
                {1006, "Input invalid CRC"},
                {1007, "Extra data"},
                {1008, "Invalid serial data"},
                {1009, "invalid cookie data"},
                {1010, "Interface locked"},
                {1011, "Interface not locked"},
                {1012, "Invalid cookie"},
                {1013, "Serial command failed"},
                {1014, "Short read"}
            };
        }
    }
}
