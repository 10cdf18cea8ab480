/*
 * Login payloads for social networks. SocialNetworkLoginData adds a network player id to
 * LoginData, and the Game Center and Google Play variants add their own verification fields plus a
 * LoginToken. SocialConnectionsData holds one connection record per network, each with its token
 * and expiry.
 */
using System;
using Dranera.Troopers.Common;

public class GameCenterLoginData : SocialNetworkLoginData
{
    public string GameCenterSignature { get; set; }
    public string PublicKeyUrl { get; set; }
    public string Salt { get; set; }
    public ulong SignatureTimestamp { get; set; }

    public string LoginToken { get; set; }
}

public class GooglePlayLoginData : SocialNetworkLoginData
{
    public string AuthCode { get; set; }

    public string LoginToken { get; set; }
}

public class SocialConnectionData
{
    public string InternalId { get; set; }
    public string LoginToken { get; set; }
    public DateTime LoginTokenExpirationDate { get; set; }
}

public class SocialConnectionsData
{
    public SocialConnectionData GameCenter { get; set; }
    public SocialConnectionData Google { get; set; }
}

public class SocialNetworkLoginData : LoginData
{
    public string SocialNetworkPlayerId { get; set; }
}
