/*
 * Reads typed values from .NET configuration appSettings. TryGetAppSettingsValue takes the running
 * application's settings and hands the lookup to the NameValueCollection overload of
 * TryGetValueFromCollection, which trims the text and converts it to T with the type's
 * TypeConverter. A second overload does the same for the KeyValueConfigurationCollection of an
 * opened configuration. TryGetAppSettingDictFromAssembly instead copies every key and value of
 * another executable's configuration into a dictionary. The TryGetValue methods report failure
 * through their bool result and leave the out value at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

namespace TaldaNor.Common.Tools {
    public class ConfigUtils {

        public static bool TryGetAppSettingsValue<T>(string name, out T t) {
            bool result = false; t = default(T);

            // Any exception, including one raised while the configuration loads, is written to
            // Debug output and reported as false.
            try {
                // Get the AppSettings section.
                var settings = ConfigurationManager.AppSettings;
                if (settings != null) {
                    result = TryGetValueFromCollection(settings, name, out t);
                }
            }

            catch (Exception e) {
                Debug.WriteLine(e.ToString());
            }

            return result;
        }
        public static bool TryGetAppSettingDictFromAssembly(string fileName, out Dictionary<string, string> dict) {
            // fileName is the path of an executable whose configuration file is opened. Exceptions
            // from opening it are not caught here and reach the caller.
            bool result = false; dict = new Dictionary<string, string>();

            // Opens configuration file
            var config = ConfigurationManager.OpenExeConfiguration(fileName);
            if (config != null) {
                // Gets Settings
                var section = config.AppSettings;
                if (section != null) {
                    var settings = section.Settings;
                    if (settings != null) {
                        foreach (string key in settings.AllKeys) {
                            var kv = settings[key];
                            // A key already in the dictionary keeps its first value.
                            if (!dict.ContainsKey(key))
                                dict.Add(key, kv.Value);
                        }

                        // True means a settings collection was read, even if it held no keys.
                        result = true;
                    }
                }
            }

            return result;
        }
        public static bool TryGetValueFromCollection<T>(NameValueCollection settings, string paramName, out T t) {
            bool result = false; t = default(T);

            if (settings == null) { return result; }
            // If nothing is passed
            if (String.IsNullOrEmpty(paramName)) { return result; }
            // If we got an empty collection
            if (settings.Count <= 0) { return result; }

            try {
                var name = settings[paramName];
                if (name != null) {
                    name = name.Trim();
                }

                // If element found then you have a value.
                if (!String.IsNullOrEmpty(name)) {
                    TypeConverter conv = TypeDescriptor.GetConverter(typeof(T));
                    if (conv != null) {
                        // A conversion failure, e.g. "abc" for int, throws inside the try and ends
                        // as false with t still at its default. A value of " 42 " for int gives 42
                        // after trimming.
                        t = (T)conv.ConvertFromString(name);
                        result = true;
                    }
                }
            }

            catch (Exception e) {
                Debug.WriteLine(e.ToString());
            }

            return result;
        }
        public static bool TryGetValueFromCollection<T>(KeyValueConfigurationCollection settings, string paramName, out T t) {
            bool result = false; t = default(T);

            if (settings == null) { return result; }
            // If nothing is passed
            if (String.IsNullOrEmpty(paramName)) { return result; }
            // If we got an empty collection
            if (settings.Count <= 0) { return result; }

            try {
                // The indexer returns null for a missing key, which leaves the result false.
                var elem = settings[paramName];

                if (elem != null) {
                    var name = elem.Value;

                    if (!String.IsNullOrEmpty(name)) {
                        name = name.Trim();
                    }

                    // If element found then you have a value.
                    if (!String.IsNullOrEmpty(name)) {
                        TypeConverter conv = TypeDescriptor.GetConverter(typeof(T));
                        if (conv != null) {
                            t = (T)conv.ConvertFromString(name);
                            result = true;
                        }
                    }
                }
            }

            catch (Exception e) {
                Debug.WriteLine(e.ToString());
            }

            return result;
        }
    }    
}
