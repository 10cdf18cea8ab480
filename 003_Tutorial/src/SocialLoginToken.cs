/*
 * Serializable pair of a social login token string and its expiry time, set only through the
 * constructor.
 */
using System;
using System.Security.Cryptography;

[Serializable]
public sealed class SocialLoginToken
{
  public SocialLoginToken(string token, DateTime expirationDate)
  {
    Token = token;
    ExpirationDate = expirationDate;
  }

  public string Token { get; private set; }

  public DateTime ExpirationDate { get; private set; }
}
