using System;

/// <summary>
/// Facebook access token and user id of the logged-in player.
/// </summary>
public class FacebookModel
{
    public String AccessToken { get; set; }
    public String UserID { get; set; }
}
