/*
 * Static helpers that swap two variables in place, clamp a number into a range or into the byte
 * range 0..255, and dispose an object only when it is not null.
 */
using System;

namespace Dranefen.General {
    public static class Memory {
        public static void Swap<T>(ref T x, ref T y) {
            T temp = x;
            x = y;
            y = temp;
        }

        public static void Swap(ref int x, ref int y) {
            int temp = x;
            x = y;
            y = temp;
        }
      
        public static void Swap(ref byte x, ref byte y) {
            byte temp = x;
            x = y;
            y = temp;
        }
       
        public static void Swap(ref float x, ref float y) {
            float temp = x;
            x = y;
            y = temp;
        }

       public static void Swap(ref ComplexF x, ref ComplexF y) {
            ComplexF temp = x;
            x = y;
            y = temp;
        }

        public static void NormalizeValue(ref float value, float lowerBound, float upperBound) {
            // Max is applied before Min, so the upper bound wins when the bounds cross: value 7
            // with bounds 10 and 5 gives 10, then 5.
            value = Math.Min(Math.Max(value, lowerBound), upperBound);
        }
     
        public static void NormalizeValue(ref double value, double lowerBound, double upperBound) {
            value = Math.Min(Math.Max(value, lowerBound), upperBound);
        }
      
        public static byte CropToByte(int value) {
            // Clamping comes before the cast, so 300 becomes 255 and -4 becomes 0.
            return ((byte)Math.Min(Math.Max(value, 0), 255));
        }

     
        public static byte CropToByte(long value) {
            return ((byte)Math.Min(Math.Max(value, 0), 255));
        }
        
        public static byte CropToByte(double value) {
            // After clamping, the cast drops the fraction, so 12.9 becomes 12.
            return ((byte)Math.Min(Math.Max(value, 0), 255));
        }

        public static bool DisposeObject(IDisposable objectToDispose) {
            // Returns true when Dispose was called and false for a null argument.
            if (objectToDispose != null) {
                objectToDispose.Dispose();
                objectToDispose = null;
                return true;
            }

            return false;
        }
    }
}
