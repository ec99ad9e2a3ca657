/*
 * Extension checks on strings. A password must be 6 to 20 ASCII letters or digits. An email needs
 * word, dot or hyphen characters, an @, a domain label and one or more endings of a dot plus two
 * or three word characters. ValidName checks only the length against the configured bounds, and
 * both bounds are allowed.
 */
using System.Text.RegularExpressions;
using Assets.Logic.LogicBushido.Data;
using UnityEngine;

namespace Assets.Scripts.Tools
{
  public static class RegexValid
  {
    private static Regex _emailRegex = new Regex("^([\\w\\.\\-]+)@([\\w\\-]+)((\\.(\\w){2,3})+)$");
    private static Regex _passwordRegex = new Regex("^[0-9a-zA-Z]{6,20}$");
    private static Regex _nameRegex = new Regex("^([0-9a-zA-Z\\.,!-=]+)\\s?([0-9a-zA-Z\\.,!-=]+)$");
    public static bool ValidEmail(this string email) => _emailRegex.Match(email).Success;

    public static bool ValidPassword(this string password) => _passwordRegex.Match(password).Success;

    public static bool ValidName(this string name) => 
      !(name.Length < Game.I.Config.ValidDataInfo.UserName.MinLength || name.Length > Game.I.Config.ValidDataInfo.UserName.MaxLength);
  }
}
