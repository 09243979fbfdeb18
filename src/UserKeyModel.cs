using System;

/// <summary>
/// Id and key the score server gave this player.
/// </summary>
public class UserKeyModel
{
    public int Id { get; set; }
    public String GameKey { get; set; }
}
