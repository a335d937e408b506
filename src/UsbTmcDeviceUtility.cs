/*
 * Looks up a display name for a product code given as text, and returns an empty string for any
 * code not in the table.
 */
using System;
using System.Collections.Generic;

namespace GraphLib
{
    public class UsbTmcDeviceUtility
    {
        private static Dictionary<string, string> productCodeToName;
        static UsbTmcDeviceUtility()
        {
            productCodeToName = new Dictionary<string, string>();
            productCodeToName["0x000F"] = "FRA5022";
            productCodeToName["0x0011"] = "FRA5012";
            productCodeToName["0x0012"] = "FRA5014";
        }

        public static string GetProductName(string productCode)
        {
            try
            {
                // Keys compare as exact, case-sensitive strings, so "0x000f" is not found; a
                // missing or null key is caught below.
                return productCodeToName[productCode];
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
