// Stand-in for hidden strings: the original kept the recommendation server's address pattern,
// password and salts hidden. Nothing is decoded here; each member holds a fixed placeholder made
// from its name. The recommendation address is therefore set through the appSettings entry
// RecommendationHandlerUrl (see Recommender).
namespace Dranefen.Global.Virality
{
    internal static class Mod_Server
    {
        internal const string m_url_pattern = "Mod_Server_m_url_pattern";
        internal const string m_password = "Mod_Server_m_password";
        internal const string m_salt = "Mod_Server_m_salt";
        internal const string m_hash_salt_v2 = "Mod_Server_m_hash_salt_v2";
    }
}
