/*
 * Reports whether any keyboard or mouse input arrived within the last second, using the Win32
 * GetLastInputInfo call.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixbenix.Helper
{
   public static class ShowKeyboard
   {
      [StructLayout(LayoutKind.Sequential)]
      private struct LASTINPUTINFO
      {
         public uint cbSize;
         public int dwTime;
      }

      [DllImport("user32.dll")]
      static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

      public static bool HasPhysicalKeyboard()
      {
         LASTINPUTINFO lastInputInfo = new LASTINPUTINFO();
         // The struct size must be set before the call.
         lastInputInfo.cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO));
         // Both values are milliseconds since startup; 50,000 minus 49,400 gives 600, which is
         // under 1000, so the result is true.
         return GetLastInputInfo(ref lastInputInfo) && (Environment.TickCount - lastInputInfo.dwTime) < 1000;
      }
   }
}
