 /*
  * Models one pump register for a WPF view. It keeps two raw texts, the value last read from the
  * pump and the value edited in the GUI, and converts between raw and displayed units with
  * ScaleFactor and DisplayFormat. Edits come in through the RegisterValue setter into UpdateReg.
  * UpdateReg checks numeric text against the register's .NET type, marks a pending edit, colors
  * the box and posts "RegisterValueChanged" and "ApplyButtonIsEnabled" through Mediator. Pump
  * reads come in through the PumpRegisterValue setter, which brings both values back into line
  * unless RetainValue is set. ClearValue and NullifyValue discard edits, and the IDataErrorInfo
  * indexer flags numeric text that does not parse.
  */
 using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GALRAVIO.Helpers;
using GALRAVIO.Log;
using GALRAVIO.ViewModels;

namespace GALRAVIO.Models
{
    public class GalravioRegister : NotificationObject, IDataErrorInfo
    {
        /// <summary>
        /// Limits and default are raw register text, not yet divided by ScaleFactor. The
        /// constructor formats them for the about text, and NullifyValue loads DefaultValue as if
        /// it had been read from the pump.
        /// </summary>
        public string MinValue;
        public string MaxValue;
        public string DefaultValue;
        /// <summary>
        /// Divisor from raw register units to displayed units and multiplier back; with 100, a raw
        /// 2500 shows as 25.
        /// </summary>
        public UInt32 ScaleFactor;
        /// <summary>
        /// Composite format with one placeholder, "{0}" when none is given. A format containing "D"
        /// shows values as integers and makes UpdateReg reject typed decimals.
        /// </summary>
        public string DisplayFormat;
        private GuiType mEntryType;
        public PumpInformationViewModel.GalravioSerialCommandCode WriteCmd;
        public PumpInformationViewModel.GalravioSerialCommandCode ReadCmd;
        public string TabContainerName;
        public UInt16 BoundsErrorIndex;

        private string mRegisterValueToolTip = String.Empty;

        /// <summary>
        /// Raw value as last entered in the GUI: the typed text multiplied by ScaleFactor when it
        /// parses as a number, otherwise the text itself. Starts at "0".
        /// </summary>
        private String mGuiRegValue;
        /// <summary>
        /// Raw value last received from the pump; RegisterValueChanged compares it with
        /// mGuiRegValue.
        /// </summary>
        private String mPumpRegValue;
        /// <summary>
        /// While true, the PumpRegisterValue setter ignores pump reads, so a kept edit survives a
        /// refresh. ClearValue and NullifyValue reset it.
        /// </summary>
        public bool RetainValue;
        /// <summary>
        /// Set only by SetChanged, after its value has gone through UpdateReg. While set,
        /// RegisterValue shows the formatted GUI value instead of the typed text.
        /// </summary>
        private bool mManuallyChanged;
        /// <summary>
        /// Pending-edit flag behind NeedsClearing and RegistersMatch. UpdateReg sets it on a
        /// recorded change or a failed entry. A pump read, ClearValue, NullifyValue or retyping the
        /// shown text clears it.
        /// </summary>
        private bool mNeedsClearing;
        /// <summary>
        /// Background for a box holding an unapplied edit; TextDefaultColor marks one that agrees
        /// with what was read.
        /// </summary>
        private static SolidColorBrush TextChangedColor = Brushes.LightBlue;
        private static SolidColorBrush TextDefaultColor = Brushes.White;
        private SolidColorBrush mBrushobj = TextDefaultColor;
        /// <summary>
        /// Gets the name of the field to display on the label in the GUI
        /// </summary>
        public string LabelText { get; private set; }
        /// <summary>
        /// Overrides the liel text to the provided string
        /// </summary>
        /// <param name="t">The text that will be used for the label</param>
        public void OverrideLabelText(String t)
        {
            LabelText = t;
        }
        /// <summary>
        /// Gets the units used on the right side of the text fields in the GUI
        /// </summary>
        public string UnitsText { get; private set; }
        /// <summary>
        /// Gets the name of variable in the code
        /// </summary>
        public string FieldName { get; private set; }
        /// <summary>
        /// Gets the about text that is linked to the right click box on the GALRAVIO interface
        /// </summary>
        public string AboutText { get; private set; }

        /// <summary>
        /// The register's .NET type. UpdateReg converts numeric entries to it, so a value outside
        /// its range raises OverflowException.
        /// </summary>
        public System.Type mRegType;

        /// <summary>
        /// Gets or sets the kind of GUI entry used for this register
        /// </summary>
        public GuiType EntryType
        {
            get { return mEntryType; }
            set
            {
                mEntryType = value;
                // Every flag computed from EntryType is re-announced here, because none of those
                // flags has a setter of its own.
                RaisePropertyChanged(() => EntryType);
                RaisePropertyChanged(() => IsRightClickAboutEnabled);
                RaisePropertyChanged(() => IsTextBoxEnabled);
                RaisePropertyChanged(() => IsHidden);
                RaisePropertyChanged(() => IsDisplayFieldEnabled);
                RaisePropertyChanged(() => IsDropDownEnabled);
                RaisePropertyChanged(() => IsTimestampEnabled);
            }
        }

        /// <summary>
        /// Stores the description, builds the about text and chooses the drop-down items. GUI and
        /// pump values both start at "0", so no edit is pending.
        /// </summary>
        public GalravioRegister(System.Type registerType, String fieldName, String labelName, String minValue, String defaultValue, String maxValue,
            String unitsName, UInt32 scaleFactor, String displayFmt, String about, GuiType entryType, PumpInformationViewModel.GalravioSerialCommandCode readCmd,
            PumpInformationViewModel.GalravioSerialCommandCode writeCmd, String tabName, UInt16 boundsErrorIndex, List<ComboBoxPairs> dropDownText = null)
        {
            LabelText = labelName;
            UnitsText = unitsName;
            MinValue = minValue;
            MaxValue = maxValue;
            DefaultValue = defaultValue;
            ScaleFactor = scaleFactor;
            // An empty or null format falls back to "{0}", the value's default text.
            if (!String.IsNullOrEmpty (displayFmt))
            {
                DisplayFormat = displayFmt;
            }
            else
            {
                DisplayFormat = "{0}";
            }
            mRegType = registerType;
            if (!String.IsNullOrEmpty(about))
            {
                AboutText = about;
            }

            // Field-name fragments whose registers get no limits in the about text. Matching
            // ignores case and finds a fragment anywhere in the name.
            List<string> str = new List<string>
            {
                "Name",
                "Level",
                "Enable",
            };

            // Limits are added for any other read command unless the name contains one of the
            // fragments. CONFIRMATION_LIMITS registers get them unless the name contains "type" or
            // "enable", and SERIALNUMBERS registers never get them.
            if ((readCmd != PumpInformationViewModel.GalravioSerialCommandCode.CONFIRMATION_LIMITS &&
                readCmd != PumpInformationViewModel.GalravioSerialCommandCode.SERIALNUMBERS && 
                !str.Any(n => fieldName.ToLowerInvariant ().Contains(n.ToLowerInvariant ()))) || 
                (readCmd == PumpInformationViewModel.GalravioSerialCommandCode.CONFIRMATION_LIMITS &&
                fieldName.ToLowerInvariant().Contains("type") == false && fieldName.ToLowerInvariant().Contains("enable")== false))
            {
                if (entryType != GuiType.DropDown)
                {
                    // A blank line separates given about text from the limits. With no about text,
                    // AboutText is still null and the first limit line starts it, since
                    // concatenating null yields the other string.
                    if (!String.IsNullOrEmpty(maxValue) || !String.IsNullOrEmpty(minValue) || !String.IsNullOrEmpty(defaultValue))
                    {
                        if (!String.IsNullOrEmpty(AboutText))
                        {
                            AboutText = AboutText + Environment.NewLine + Environment.NewLine;
                        }
                    }
                    if (!String.IsNullOrEmpty(maxValue))
                    {
                        // ScaleFactor, DisplayFormat and UnitsText are already set, so limits
                        // appear in display units. For example, maxValue "5000" at factor 100 with
                        // "{0:F1}" gives 50.0, using the culture's decimal separator.
                        AboutText = AboutText + "Upper Limit:    " + GetFormattedScaledValue(maxValue) + " " + UnitsText + Environment.NewLine;
                    }
                    if (!String.IsNullOrEmpty(minValue))
                    {
                        AboutText = AboutText + "Lower Limit:    " + GetFormattedScaledValue(minValue) + " " + UnitsText + Environment.NewLine;
                    }
                    if (!String.IsNullOrEmpty(defaultValue))
                    {
                        AboutText = AboutText + "Default Value:  " + GetFormattedScaledValue(defaultValue) + " " + UnitsText + Environment.NewLine;
                    }
                }
            }

            // Assigned through the property so that the bound flags are announced, including
            // IsRightClickAboutEnabled for the about text just built.
            EntryType = entryType;

            WriteCmd = writeCmd;
            ReadCmd = readCmd;
            FieldName = fieldName;
            // Edit boxes, display-only and None registers carry no item list. Every other type
            // uses the given list or a Disable/Enable pair valued "0" and "1".
            if (entryType == GuiType.NumericEditBox ||
                entryType == GuiType.TextEditBox ||
                entryType == GuiType.DisplayOnly ||
                entryType == GuiType.None)
            {
                DropDownKeyPair = null;
            }
            else if(dropDownText != null)
            {
                DropDownKeyPair = dropDownText;
            }
            else
            {
                DropDownKeyPair = new List<ComboBoxPairs>
                {
                    new ComboBoxPairs("Disable","0"),
                    new ComboBoxPairs("Enable","1"),
                };
            }
            
            TabContainerName = tabName;
            BoundsErrorIndex = boundsErrorIndex;
            // Equal starting texts keep RegisterValueChanged false until the first pump read.
            mGuiRegValue = "0";
            mPumpRegValue = "0";
            mNeedsClearing = false;
            RaisePropertyChanged(() => NeedsClearing);
        }

        /// <summary>
        /// This overload takes the scale factor as text. An empty or non-numeric string gives a
        /// factor of 1, so GetScaledValue never divides by an unparsed factor. The parsed factor
        /// is handed on, so the about text's limits are scaled by it too.
        /// </summary>
        public GalravioRegister(System.Type registerType, String fieldName, String labelName, String minValue, String defaultValue, String maxValue,
            String unitsName, String scaleFactor, String displayFmt, String about, GuiType entryType, PumpInformationViewModel.GalravioSerialCommandCode readCmd,
            PumpInformationViewModel.GalravioSerialCommandCode writeCmd, String tabName, UInt16 boundsErrorIndex, List<ComboBoxPairs> dropDownText = null) :
            this (registerType, fieldName, labelName, minValue, defaultValue, maxValue,unitsName, UInt32.TryParse(scaleFactor, out var parsedScale) ? parsedScale : 1, displayFmt,
                about, entryType, readCmd, writeCmd, tabName, boundsErrorIndex, dropDownText)
        {
            // Repeats the parse that the chained call already did, with the same outcome: 1 for
            // empty or unparsable text. A text such as "0" parses, so a zero factor is kept.
            if (String.IsNullOrEmpty(scaleFactor))
            {
                ScaleFactor = 1;
            }
            else
            {
                uint scale;
                if (UInt32.TryParse (scaleFactor, out scale))
                {
                    ScaleFactor = scale;
                }
                else
                {
                    ScaleFactor = 1;
                }
            }
        }

        public List<ComboBoxPairs> DropDownKeyPair { get; set; }
        /// <summary>
        /// True only for DropDown.
        /// </summary>
        public bool IsDropDownEnabled       { get { return ((EntryType == GuiType.DropDown) && (EntryType != GuiType.DisplayOnly)); } }
        public bool IsTextBoxEnabled        { get { return ((EntryType == GuiType.NumericEditBox || EntryType == GuiType.TextEditBox) && EntryType != GuiType.DisplayOnly); } }
        /// <summary>
        /// Read-only display is also used for NotApplicable registers.
        /// </summary>
        public bool IsDisplayFieldEnabled   { get { return ((EntryType == GuiType.DisplayOnly || EntryType == GuiType.NotApplicable)); } }
        public bool IsTimestampEnabled      { get { return ((EntryType == GuiType.Timestamp)); } }
        /// <summary>
        /// AboutText raises no notification of its own, so bindings re-read this flag only when
        /// EntryType is set.
        /// </summary>
        public bool IsRightClickAboutEnabled{ get { return !(String.IsNullOrEmpty(AboutText)); } }
        public bool IsHidden                { get { return ((EntryType == GuiType.Hidden)); } }

        public string RegisterValueToolTip
        {
            get { return mRegisterValueToolTip; }
            set { mRegisterValueToolTip = value;
                RaisePropertyChanged(() => RegisterValueToolTip); }
        }

        /// <summary>
        /// The getter shows a value set by SetChanged formatted, an edit typed in the box as typed
        /// (until Apply, Undo or a new read), and otherwise the pump value, scaled down for display.
        /// </summary>
        public String RegisterValue
        {
            get
            {
                if (mManuallyChanged)
                {
                    return GetFormattedScaledValue(mGuiRegValue);
                }
                else if (mNeedsClearing || RegisterValueChanged)
                {
                    // The typed text is returned unscaled and unformatted whenever an edit is
                    // pending or the GUI and pump texts differ.
                    return mInputValue;
                }
                else
                {
                    // For example, pump value "250" at factor 10 with format "{0}" shows "25".
                    return GetFormattedScaledValue(mPumpRegValue);
                }
            }
            set
            {
                // Every assignment runs the edit logic in UpdateReg, including the one made by the
                // PumpRegisterValue setter.
                UpdateReg(value);
            }
        }

        /// <summary>
        /// True when no edit is pending, even if the GUI and pump texts differ.
        /// </summary>
        public bool RegistersMatch()
        {
            return (mNeedsClearing == false);
        }

        /// <summary>
        /// Text most recently passed to UpdateReg, kept in display units as typed. The getter shows
        /// it while an edit is pending, and NeedsClearing compares against it.
        /// </summary>
        private String mInputValue = "";
        /// <summary>
        /// Unchanged text resets the pending state. Otherwise numeric boxes are validated by
        /// conversion to mRegType, and a differing raw value is stored, colored and announced. A
        /// failed check stores the text anyway, disables Apply and rethrows naming the field.
        /// </summary>
        private void UpdateReg(String newValue)
        {
            // What the box showed before this edit, read before the edit is recorded.
            String shownValue = RegisterValue;
            // Cleared so that after any edit the getter shows the typed text. SetChanged sets it
            // again after this returns.
            mManuallyChanged = false;
            mInputValue = newValue;

            // "--" or a retype of the shown text counts as no edit. The pending flag and color are
            // reset even if mGuiRegValue still differs from the pump value. GetScaledValue leaves
            // "--" unchanged.
            if ((newValue == "--") || (newValue == shownValue))
            {
                mGuiRegValue = GetScaledValue(newValue, true);
                RaisePropertyChanged(() => RegisterValue);
                Mediator.NotifyColleagues("RegisterValueChanged", this);
                BrushObj = TextDefaultColor;

                mNeedsClearing = false;
                RaisePropertyChanged(() => NeedsClearing);
                RaisePropertyChanged(() => PumpRegisterValue);

                return;
            }

            try
            {
                // Apply is enabled before validation; each catch below disables it again.
                Mediator.NotifyColleagues("ApplyButtonIsEnabled", true);
                if (EntryType == GuiType.NumericEditBox)
                {


                    // Outside the US culture, the US decimal separator is replaced with the
                    // culture's own before parsing.
                    if ((!Utility.IsUSCulture) && (newValue.Contains(Utility.USNumberDecimalSeparator)))
                    {
                        newValue = newValue.Replace(Utility.USNumberDecimalSeparator, Utility.NumberDecimalSeparator);
                    }

                    // Integer formats reject any decimal separator, and the throw lands in the
                    // FormatException handler below.
                    if (DisplayFormat.Contains("D") && (newValue.Contains(Utility.NumberDecimalSeparator)))
                    {
                        throw new System.FormatException();
                    }

                    // The converted value is discarded; this line only validates. double.Parse
                    // throws FormatException on non-numeric text and ArgumentNullException on
                    // null. The conversion throws OverflowException when the scaled value does not
                    // fit mRegType, e.g. "700" times 100 is 70000, beyond a UInt16's 65535.
                    Convert.ChangeType(double.Parse(newValue, System.Globalization.NumberStyles.Any, Utility.CurrentCultureInfo) * ScaleFactor, mRegType);

                    if (ScaleFactor > 1)
                    {
                        if (EntryType == GuiType.NumericEditBox)
                        {
                            // With a factor above 1, the edit is marked pending even when the
                            // scaled value equals the stored one, e.g. typing "25.0" against a
                            // stored "2500" at factor 100.
                            mNeedsClearing = true;
                            RaisePropertyChanged(() => NeedsClearing);

                            if (mGuiRegValue != GetScaledValue(newValue, true))
                            {
                                mGuiRegValue = GetScaledValue(newValue, true);
                                RaisePropertyChanged(() => RegisterValue);
                                Mediator.NotifyColleagues("RegisterValueChanged", this);
                                BrushObj = TextChangedColor;

                                mNeedsClearing = true;
                                RaisePropertyChanged(() => NeedsClearing);

                            }
                        }
                        else
                        {
                            if (mGuiRegValue != GetScaledValue(newValue, true))
                            {
                                if (EntryType == GuiType.DropDown)
                                {
                                    Console.WriteLine("");
                                }

                                mGuiRegValue = GetScaledValue(newValue, true);
                                RaisePropertyChanged(() => RegisterValue);
                                Mediator.NotifyColleagues("RegisterValueChanged", this);
                                BrushObj = TextChangedColor;

                                mNeedsClearing = true;
                                RaisePropertyChanged(() => NeedsClearing);
                            }
                        }
                    }
                    else
                    {
                        // A factor of 0 or 1 marks the edit pending only when the raw text
                        // changes.
                        if (mGuiRegValue != GetScaledValue(newValue, true))
                        {
                            mGuiRegValue = GetScaledValue(newValue, true);
                            RaisePropertyChanged(() => NeedsClearing);
                            RaisePropertyChanged(() => RegisterValue);
                            Mediator.NotifyColleagues("RegisterValueChanged", this);
                            BrushObj = TextChangedColor;

                            mNeedsClearing = true;
                            RaisePropertyChanged(() => NeedsClearing);
                            RaisePropertyChanged(() => PumpRegisterValue);

                        }
                    }
                }
                else
                {
                    // Other entry types skip validation. Their text is still multiplied when it
                    // parses as a number, so a drop-down value "1" is stored as "10" at factor 10.
                    if (mGuiRegValue != GetScaledValue(newValue, true))
                    {
                        mGuiRegValue = GetScaledValue(newValue, true);
                        RaisePropertyChanged(() => NeedsClearing);
                        RaisePropertyChanged(() => RegisterValue);
                        Mediator.NotifyColleagues("RegisterValueChanged", this);
                        BrushObj = TextChangedColor;

                        mNeedsClearing = true;
                        RaisePropertyChanged(() => NeedsClearing);
                        RaisePropertyChanged(() => PumpRegisterValue);

                    }
                }
            }
            catch(FormatException)
            {
                // The rejected text is stored through GetScaledValue, which returns unparsable
                // text unchanged, so the indexer can flag it. The edit stays pending and Apply is
                // disabled before rethrowing with the field name.
                mGuiRegValue = GetScaledValue(newValue, true);
                RaisePropertyChanged(() => RegisterValue);
                Mediator.NotifyColleagues("RegisterValueChanged", this);
                BrushObj = TextChangedColor;
                mNeedsClearing = true;
                RaisePropertyChanged(() => NeedsClearing);

                Mediator.NotifyColleagues("ApplyButtonIsEnabled", false);

                throw new System.FormatException("Wrong format for field: " + FieldName + "newValue: " + newValue);
            }
            catch(ArgumentNullException)
            {
                // A null entry is stored as is, without scaling.
                mGuiRegValue = newValue;
                RaisePropertyChanged(() => RegisterValue);
                Mediator.NotifyColleagues("RegisterValueChanged", this);
                BrushObj = TextChangedColor;
                mNeedsClearing = true;
                RaisePropertyChanged(() => NeedsClearing);

                Mediator.NotifyColleagues("ApplyButtonIsEnabled", false);

                throw new System.ArgumentNullException("Wrong format for field: " + FieldName + "newValue: " + newValue);
            }
            catch (OverflowException)
            {
                // The out-of-range number is stored multiplied. Because it still parses, the
                // indexer does not flag it.
                mGuiRegValue = GetScaledValue(newValue, true);
                RaisePropertyChanged(() => RegisterValue);
                Mediator.NotifyColleagues("RegisterValueChanged", this);
                BrushObj = TextChangedColor;
                mNeedsClearing = true;
                RaisePropertyChanged(() => NeedsClearing);

                Mediator.NotifyColleagues("ApplyButtonIsEnabled", false);

                throw new System.OverflowException("Wrong format for field: " + FieldName + "newValue: " + newValue);
            }

            
        }

        /// <summary>
        /// Accepts an optional sign, digits, at most one culture decimal separator and more digits.
        /// An empty string or a lone sign also matches, since every part is optional. The backslash
        /// escapes the separator's first character.
        /// </summary>
        private bool IsdoubleNumber(string inputString)
        {
            
            string pattern = @"^[-+]?[0-9]*\" + Utility.NumberDecimalSeparator  + "?[0-9]*$";
            return Regex.IsMatch(inputString, pattern);
        }
        public bool RegisterValueChanged
        {
            get
            {
                // A plain text comparison of raw values, so "2500" and "2500.0" count as
                // different.
                return (mGuiRegValue != mPumpRegValue);
            }
        }

        public String PumpRegisterValue
        {
            get
            {
                // Returns the GUI-side raw value, not mPumpRegValue.
                return mGuiRegValue;
            }
            set
            {
                // Ignored while RetainValue is set, so a read does not overwrite a kept edit.
                if (RetainValue == false)
                {
                    mPumpRegValue = value;

                    // The pump text is divided to display units and passed through UpdateReg,
                    // which stores it back multiplied as mGuiRegValue. For example, "250" at
                    // factor 10 becomes "25" and then "250" again, so GUI and pump agree.
                    RegisterValue = GetScaledValue(mPumpRegValue, false);

                    RaisePropertyChanged(() => RegisterValue);
                    RaisePropertyChanged(() => PumpRegisterValue);

                    // UpdateReg may have treated the read as an edit and colored it; a pump value
                    // is not an edit, so both are undone here.
                    mNeedsClearing = false;
                    RaisePropertyChanged(() => NeedsClearing);

                    BrushObj = TextDefaultColor;
                }
            }
        }

        public SolidColorBrush BrushObj
        {
            get
            {
                return mBrushobj;
            }
            set
            {
                // Notifies only when a different brush instance is assigned.
                if(mBrushobj != value)
                {
                    mBrushobj = value;
                    RaisePropertyChanged(() => BrushObj);
                }
            }
        }
        public bool IsReadOnly
        {
            get; 
            set;
        }

        public bool NeedsClearing
        {
            get
            {
                
                if (mNeedsClearing == true)
                {
                    // Compares the shown text with the typed text, padded to two decimals when it
                    // has no separator. With "." as separator: typed "25", shown as typed, gives
                    // "25" versus "25.00", so true; "25.5" gives false. After SetChanged with
                    // "{0:F2}", shown "25.00" equals padded "25", so false.
                    return (RegisterValue != (mInputValue.Contains(Utility.NumberDecimalSeparator) ?
                    mInputValue : mInputValue + Utility.NumberDecimalSeparator + "00"));
                }
                else
                {
                    return false;
                }
                
            }
            // Writes are ignored; the value is always computed by the getter.
            set
            {

            }
        }

        /// <summary>
        /// With reverse true, display text is multiplied into raw units; with false, raw text is
        /// divided into display units. "--", null and text that NumberStyles.Float cannot parse
        /// come back unchanged, e.g. "1,000" with its group separator. At factor 100, "2.5"
        /// reversed gives "250", and "250" forward gives "2.5".
        /// </summary>
        private string GetScaledValue(String currentString, bool reverse)
        {
            String myString = currentString;
            double newDouble;
            if (currentString != "--" && currentString != null &&
                double.TryParse(currentString, System.Globalization.NumberStyles.Float, Utility.CurrentCultureInfo, out newDouble))
            {
                if (reverse)
                {
                    myString = (newDouble * ScaleFactor).ToString(Utility.CurrentCultureInfo);
                }
                else
                {
                    myString = (newDouble / ScaleFactor).ToString(Utility.CurrentCultureInfo);
                }
            }

            return myString;
        }

        /// <summary>
        /// Divides by ScaleFactor, then applies DisplayFormat. Text that does not parse comes back
        /// unchanged.
        /// </summary>
        public string GetFormattedScaledValue(string currentValue)
        {
            double newDouble;

            string myString = currentValue;
            try
            {
                
                
                if (currentValue != "--" && currentValue != null)
                {

                    if (double.TryParse(GetScaledValue(currentValue, false), System.Globalization.NumberStyles.Any, Utility.CurrentCultureInfo, out newDouble))
                    {
                        // The "D" specifier takes only integers, so the value is truncated to int
                        // first. Raw "257" at factor 10 is 25.7, which shows as "25" under "{0:D}"
                        // but "25.7" under "{0:F1}".
                        if (DisplayFormat.Contains("D"))
                        {
                            myString = String.Format(Utility.CurrentCultureInfo, DisplayFormat, (int)newDouble);
                        }
                        else
                        {
                            myString = String.Format(Utility.CurrentCultureInfo, DisplayFormat, newDouble);
                        }


                    }
                    else
                    {
                        myString = currentValue;
                    }
                }
                else
                {
                    myString = currentValue;
                }

            }
            catch (FormatException ex)
            {
                
                  // A format that String.Format rejects lands here. It is logged only when logging
                  // is on, and the input is returned as given.
                  if ( Logging.IfLogging() ){

                    Logging.Error("GetFormattedScaledValue() " + ex.Message);
                };
                myString = currentValue;
            }
            return myString;
        }

        /// <summary>
        /// Discards a pending edit by copying the pump value into the GUI value. Brush and
        /// RetainValue are reset even when nothing was pending. mInputValue stays but is no longer
        /// shown, because the two values now match.
        /// </summary>
        public void ClearValue()
        {
            if ((mGuiRegValue != mPumpRegValue) || (mNeedsClearing == true))
            {
                mNeedsClearing = false;
                RaisePropertyChanged(() => NeedsClearing);
                mGuiRegValue = mPumpRegValue;

                mManuallyChanged = false;
                RaisePropertyChanged(() => RegisterValue);
                RaisePropertyChanged(() => PumpRegisterValue);
            }
            BrushObj = TextDefaultColor;
            RetainValue = false;
        }
        /// <summary>
        /// Sets a value for the galravio register
        /// </summary>
        /// <param name="to">The value that needs to be set</param>
        /// <param name="t">Used to override the entry type (default none)</param>

        public void SetChanged(string to, GuiType t = GuiType.None, bool isReadOnly = true)
        {

            // GuiType.None, the default, keeps the current entry type.
            if (t != GuiType.None)
            {
                EntryType = t;
                RaisePropertyChanged(() => IsTextBoxEnabled);
            }

            // NotApplicable only switches the type, and an empty text leaves the value alone.
            if (t != GuiType.NotApplicable && !String.IsNullOrEmpty(to))
            {
                RegisterValue = to;
                // Set after the assignment because UpdateReg clears it; if UpdateReg throws, it
                // stays clear.
                mManuallyChanged = true;
                // Agreeing with the pump value restores the default color that UpdateReg may have
                // replaced.
                if (RegisterValueChanged == false)
                {
                    BrushObj = TextDefaultColor;
                }
            }
        }
        /// <summary>
        /// Sets the GUI value of the register to "--"
        /// </summary>
        public void NullifyValue()
        {
            // Display-only registers end with "--" as both GUI and pump value, showing "--" with
            // no pending edit. Other types reload DefaultValue as if it had been read.
            if (EntryType == GuiType.DisplayOnly)
            {
                mNeedsClearing = false;
                RaisePropertyChanged(() => NeedsClearing);
                RetainValue = false;
                mGuiRegValue = "--";
                RegisterValue = "--";
                PumpRegisterValue = "--";
                RaisePropertyChanged(() => RegisterValue);
                RaisePropertyChanged(() => PumpRegisterValue);
                BrushObj = TextDefaultColor;
            }
            else
            {
                mNeedsClearing = false;
                RaisePropertyChanged(() => NeedsClearing);
                // Cleared before the pump assignment, which is ignored while RetainValue is set.
                RetainValue = false;
                // DefaultValue is raw text, so it is divided by ScaleFactor for display like any
                // read.
                PumpRegisterValue = DefaultValue;
                BrushObj = TextDefaultColor;
            }
            
        }

        public string Error
        {
            get
            {
                return "test";
            }
        }

        /// <summary>
        /// The property name is ignored: for a numeric box, any bound property reports "bad value"
        /// while the GUI text is not a number, "--" excepted. A null result means no error. A
        /// rejected entry stored by UpdateReg is caught here.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string result = null;

                double prefilterDouble;
                if (EntryType == GuiType.NumericEditBox && mGuiRegValue != "--" &&
                    !double.TryParse(mGuiRegValue, System.Globalization.NumberStyles.Float, Utility.CurrentCultureInfo, out prefilterDouble))
                {
                    result = "bad value";
                }

                return result;
            }
        }

        /// <summary>
        /// This method is used to set the about text of a register
        /// </summary>
        /// <param name="text">The text that will be set as about text</param>
        public void SetAboutText(String text)
        {
            // Like OverrideLabelText, raises no change notification.
            AboutText = text;
        }

    
}
    }
