using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;

public class RegistryHelper
{
    public static bool CheckAndCreateAlertProtocolKeys()
    {
        string keyPath1 = @"HKEY_CLASSES_ROOT\weltavik";
        string keyPath2 = @"HKEY_CLASSES_ROOT\weltavik\shell\open\command";

        try
        {
            // Check for the first key
            var key1Exists = Registry.GetValue(keyPath1, "", null) != null;

            // If first key doesn't exist, create it and set values
            if (!key1Exists)
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("weltavik"))
                {
                    key.SetValue("", "URL:Alert Protocol");
                    key.SetValue("URL Protocol", "");
                }
            }

            // Check for the second key
            var key2Exists = Registry.GetValue(keyPath2, "", null) != null;

            // If second key doesn't resolve, determine the executable path and set value
            if (!key2Exists)
            {
                string executablePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "WeltaVik.exe");

                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"weltavik\shell\open\command"))
                {
                    key.SetValue("", $"\"{executablePath}\" \"%1\"");
                }
            }

            return true;
        }
        catch (Exception)
        {
            // Handle any exceptions that may occur while accessing or modifying the registry.
            return false;
        }
    }
}
