// Stand-in for the SDK's privacy policy link.
namespace AMEvents
{
    public static class Policy
    {
        public static string GetPrivacyUrl()
        {
            return "https://example.com/privacy";
        }
    }
}
