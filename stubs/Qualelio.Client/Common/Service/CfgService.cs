// Stand-in for the Qualelio client configuration service (Spring "CfgService"): reads the "Cfg" values of the settings file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Qualelio.Client.Common.Service
{
    public interface ICfgService
    {
        string GetAsString(string key, string defaultValue);
        bool GetAsBool(string key, bool defaultValue);
        int GetAsInt(string key, int defaultValue = 0);
        List<string> GetValueList(string key);
    }

    public class CfgService : ICfgService
    {
        public string GetAsString(string key, string defaultValue)
        {
            string value;
            return ClientSettings.Load().Cfg.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool GetAsBool(string key, bool defaultValue)
        {
            bool value;
            return Boolean.TryParse(GetAsString(key, null), out value) ? value : defaultValue;
        }

        public int GetAsInt(string key, int defaultValue = 0)
        {
            int value;
            return Int32.TryParse(GetAsString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public List<string> GetValueList(string key)
        {
            return (GetAsString(key, null) ?? String.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(value => value.Trim())
                .Where(value => value.Length > 0)
                .ToList();
        }
    }
}
