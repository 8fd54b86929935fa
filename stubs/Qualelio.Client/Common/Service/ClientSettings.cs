// Stand-in for the Qualelio client's connection and user settings: one JSON file whose folder the QUALELIO_CLIENT_HOME variable names.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Qualelio.Client.Common.Service
{
    public class ClientSettings
    {
        public const string HomeVariable = "QUALELIO_CLIENT_HOME";
        public const string FileName = "settings.json";

        public string LibraryRoot { get; set; }
        public string SiteUrl { get; set; } = "http://localhost/qualelio";
        public string SitePath { get; set; } = "/";
        public string UserName { get; set; } = Environment.UserName;
        public int UserId { get; set; } = 1;
        public string LocalStorageRoot { get; set; }
        public string AutoCadPath { get; set; }
        public string LspFilePath { get; set; }
        public Dictionary<string, string> Cfg { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static string HomePath
        {
            get
            {
                string home = Environment.GetEnvironmentVariable(HomeVariable);
                return String.IsNullOrEmpty(home)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Qualelio", "Client")
                    : home;
            }
        }

        public static string FilePath => Path.Combine(HomePath, FileName);

        public static ClientSettings Load()
        {
            var settings = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<ClientSettings>(File.ReadAllText(FilePath)) ?? new ClientSettings()
                : new ClientSettings();
            settings.LibraryRoot = settings.LibraryRoot ?? Path.Combine(HomePath, "Library");
            settings.LocalStorageRoot = settings.LocalStorageRoot ?? Path.Combine(HomePath, "LocalStorage");
            settings.Cfg = new Dictionary<string, string>(settings.Cfg ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            return settings;
        }

        public void Save()
        {
            Directory.CreateDirectory(HomePath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
