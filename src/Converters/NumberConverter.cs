using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace GALRAVIO.Converters
{
    class NumberConverter
    {
    }






  public class RegFloatToString : System.Windows.Data.IValueConverter
  {
      /// <summary>
      /// Converts a float two string
      /// </summary>
      /// <param name="value"></param>
      /// <param name="targetType"></param>
      /// <param name="parameters"></param>
      /// <param name="culture"></param>
      /// <returns></returns>
      public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
      {
          // An unboxing cast, so only a boxed float works; one decimal place, e.g. 3.14 shows
          // "3.1".
          float convertedValue = (float)value;
          return convertedValue.ToString("F1");
      }

      /// <summary>
      /// Parses the text entered by the user back into a float.
      /// </summary>
      /// <param name="value"></param>
      /// <param name="targetType"></param>
      /// <param name="parameters"></param>
      /// <param name="culture"></param>
      /// <returns></returns>
      public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
      {
          float convertedValue;
          // Parses with the current thread culture; text that does not parse gives UnsetValue, so
          // the source keeps its old value.
          if(float.TryParse(value as string, out convertedValue))
          {
              return convertedValue;
          }
          return DependencyProperty.UnsetValue;
      }
  }


  public class StringToInt : System.Windows.Data.IValueConverter
  {
    /// <summary>
    /// Converts a string to int.  This is used for converting timer text
    /// to int for sub byte adjustment (conf state - build in time, etc.)
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameters"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
    {
        // Null, empty and unparsable text all give 0, never UnsetValue.
        if (null == value)
        {
            return 0;
        }

        string strValue = value.ToString();

        if (string.IsNullOrEmpty(strValue))
        {
            return 0;
        }

        int intValue;
        if(int.TryParse(strValue, out intValue))
        {
            return intValue;
        }

        //DependencyProperty.UnsetValue triggers a breakpoint in all debug builds of .Net.
        //Have also seen this returned from similar bindings in other areas of this code. However, no exception 
        //gets triggered with these other bindings because they return values that don't trigger actual bindings into
        //any view models.
        return 0;
    }

    public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
    {
        // Throws NullReferenceException for a null value.
        return value.ToString();
    }
  }

  public class RegUInt16ToString : System.Windows.Data.IValueConverter
  {
      public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
      {
          // 0 shows as blank, so the field looks empty rather than showing "0".
          ushort localValue = System.Convert.ToUInt16(value);
          if (0 != localValue)
          {
              return localValue.ToString();
          }
          return DependencyProperty.UnsetValue;
      }

      public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
      {
          string strValue = value as string;

          // Blank, non-numeric and out-of-range input leave the source unchanged.
          object retVal = DependencyProperty.UnsetValue;

          if (null != strValue && strValue != "")
          {
              try
              {
                  // Values above 65535 throw OverflowException and keep the UnsetValue result.
                  retVal = System.UInt16.Parse(strValue);
              }
              catch (FormatException)
              {
              }
              catch (OverflowException)
              {
              }

          }

          return retVal;
      }
  }


  public class RegByteToString : System.Windows.Data.IValueConverter
  {
      /// <summary>
      /// Converts a byte to a string
      /// </summary>
      /// <param name="value"></param>
      /// <param name="targetType"></param>
      /// <param name="parameters"></param>
      /// <param name="culture"></param>
      /// <returns></returns>
      public object Convert(object value, Type targetType, object parameters, CultureInfo culture)
      {
          // 0 displays as blank, matching RegUInt16ToString.
          byte convertedValue = System.Convert.ToByte(value);
          if (0 != convertedValue)
          {
              return convertedValue.ToString();
          }
          return DependencyProperty.UnsetValue;
      }

      /// <summary>
      /// Parses the text entered by the user back into a byte; empty text gives 0.
      /// </summary>
      /// <param name="value"></param>
      /// <param name="targetType"></param>
      /// <param name="parameters"></param>
      /// <param name="culture"></param>
      /// <returns></returns>
      public object ConvertBack(object value, Type targetType, object parameters, CultureInfo culture)
      {
          string strValue = value as string;
          if(null == strValue || strValue == "")
          {
              // Returns a boxed int, not a byte, unlike the parsed result below.
              return 0;
          }
          byte convertedValue;
          if(byte.TryParse(strValue, out convertedValue))
          {
              return convertedValue;
          }

          // Text outside 0 to 255, or not a number, leaves the source unchanged.
          return DependencyProperty.UnsetValue;
      }
  }
}
