// Stand-in for the licence server that confirms a site's registration. The real server can't be
// had here, so this stand-in always refuses: every site stays unregistered (the free edition).
namespace WebCode
{
    public class LicenceServer
    {
        public static bool Confirm(string s_host, string s_webId)
        {
            return false;
        }
    }
}
