// Stand-in for the remote config service: the config is a JSON file shipped next to the program
// (Config/remote_config.json) instead of one fetched from a server.
using System;
using System.IO;
using System.Text.Json;

public static class GCCconfigsHandler
{
    const string FileName = "Config/remote_config.json";

    static string configs;

    /// <summary>Version of the offers part of the config, as reported to analytics.</summary>
    public static string save_version_congig_offers;
    /// <summary>Version of the balance part of the config, as reported to analytics.</summary>
    public static string save_version_congig_balancer;

    static GCCconfigsHandler()
    {
        Load();
    }

    /// <summary>Fetches the config (here: reads the file again).</summary>
    public static void GCCConfigs()
    {
        Load();
    }

    /// <summary>The whole config as JSON text.</summary>
    public static string GetConfigs()
    {
        return configs;
    }

    /// <summary>One top-level section of the config as JSON text, "{}" when there is none.</summary>
    public static string GetParamConfigOffersToString(string section)
    {
        using (var document = JsonDocument.Parse(configs))
        {
            JsonElement value;
            if (document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty(section, out value))
                return value.GetRawText();
        }
        return "{}";
    }

    static void Load()
    {
        string path = Path.Combine(AppContext.BaseDirectory, FileName);
        configs = File.Exists(path) ? File.ReadAllText(path) : "{}";
        save_version_congig_offers = Version("version_config_offers");
        save_version_congig_balancer = Version("version_config_balancer");
    }

    static string Version(string key)
    {
        using (var document = JsonDocument.Parse(configs))
        {
            JsonElement value;
            if (document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty(key, out value))
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }
        return string.Empty;
    }
}
