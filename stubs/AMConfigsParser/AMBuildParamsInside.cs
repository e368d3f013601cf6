// Stand-in for the SDK's build parameters: read from Config/build_params.json next to the program
// instead of the build's own parameters file.
using System;
using System.IO;
using System.Text.Json;

namespace AMConfigsParser
{
    public static class AMBuildParamsInside
    {
        const string FileName = "Config/build_params.json";

        /// <summary>The kind of build: "release" here ("screenshot" builds give trains away).</summary>
        public static string build_type = "release";
        public static string bundle = "com.example.traingame";
        public static bool hasBanner = true;

        static AMBuildParamsInside()
        {
            string path = Path.Combine(AppContext.BaseDirectory, FileName);
            if (!File.Exists(path))
                return;
            using (var document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement root = document.RootElement;
                JsonElement value;
                if (root.TryGetProperty("build_type", out value))
                    build_type = value.GetString();
                if (root.TryGetProperty("bundle", out value))
                    bundle = value.GetString();
                if (root.TryGetProperty("hasBanner", out value))
                    hasBanner = value.GetBoolean();
            }
        }
    }
}
