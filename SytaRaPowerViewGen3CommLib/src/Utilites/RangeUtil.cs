using System;

namespace SytaRa.PowerViewGen3.CommLib.Utilites
{
    /// <summary>
    /// Helper class for converting ranges between Hunter-Douglass and Crestron
    /// </summary>
    public class RangeUtil
    {
        /// <summary>
        /// SytaRa maximum value
        /// </summary>
        public const float SytaRaMaxValue = 1.0f;

        /// <summary>
        /// SytaRa minimum value
        /// </summary>
        public const float SytaRaMinValue = 0.0f;

        /// <summary>
        /// Crestron max valid value
        /// </summary>
        public const float CrestronMaxValue = 100.0f;

        /// <summary>
        /// Conversion from Crestron to SytaRa
        /// </summary>
        /// <param name="value"></param>
        public static float ConvertFromCrestron(UInt16 value)
        {
            // Dividing by 100 maps Crestron 0..100 onto 0..1, so 50 becomes 0.5; values above 100
            // give results above 1 and are not clamped.
            return value/CrestronMaxValue;
        }

        /// <summary>
        /// Conversion to Crestron from SytaRa with nullable value
        /// </summary>
        /// <param name="value"></param>
        public static UInt16 ConvertToCrestron(float? value)
        {
            // A null position, such as one the hub reports as null, converts to 0 rather than
            // throwing.
            if (value != null)
             {
                // The cast truncates toward zero, so 0.567 gives 56 and not 57; values outside the
                // 16-bit range are not clamped here.
                return (UInt16) (value*CrestronMaxValue);
            }

            return 0;
        }

        /// <summary>
        /// Conversion to Crestron from SytaRa
        /// </summary>
        /// <param name="value"></param>
        public static UInt16 ConvertToCrestron(float value)
        {
            // Same truncating conversion as the nullable overload, for example 0.999 gives 99.
            return (UInt16)(value * CrestronMaxValue);
        }

    }
}
