/*
 * Holds a user's name and email as two settable string properties.
 */
using System;

public class UserInfoModel
{
    public String Name { get; set; }
    public String Email { get; set; }
}
