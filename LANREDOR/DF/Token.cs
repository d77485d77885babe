/*
 * Eight string properties named like OAuth 2.0 token response fields. expires_in and
 * refresh_expires_in are text, so any expiry arithmetic must parse them first.
 */
using System.Web;

namespace LANREDOR.DF
{
    public class Token
    {
        public string access_token { get; set; }
        public string expires_in { get; set; }
        public string refresh_expires_in { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public string not_before_policy { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }
    }
}
