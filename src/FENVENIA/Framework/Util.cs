/*
 * Formats a byte count with a 1024-based unit suffix and no space, such as "2KB".
 */
using System;
using UnityEngine;


namespace FENVENIA.Framework
{
    /// <summary>
    ///获取下载或文件大小
    /// </summary>
    public class Util
    {
        /// <summary>
        ///  获取文件大小
        /// </summary>
        public static string HumanReadableFilesize(double size)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB", "PB" };
            double mod = 1024.0;
            int i = 0;
            // Divides until the value drops below 1024: 1536 → 1.5 at KB, and with 0 decimals and
            // .NET's default round-to-even this gives "2KB". 3 145 728 → "3MB".
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            int decimals = 0;
            // Values in B and KB get no decimals; MB and larger get two.
            if (i == 0 || i == 1)
            {
                decimals = 0;
            }
            else
            {
                decimals = 2;
            }
            return Math.Round(size, decimals) + units[i];
        }
    }

}
