// Stand-in for the Facebook SDK (Facebook.Unity): nobody is signed in, so there is no access token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get { return null; } }

        public string TokenString { get; private set; }
    }
}
