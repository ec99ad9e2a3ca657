/*
 * Result data for one test step: one TestPlayerResult per player, with a user id, a MoralCount
 * that starts at -1, the string lists Hand and HandNot, and unit results.
 */
using Assets.Logic.LogicBushido.Data.Units;
using System.Collections.Generic;

namespace Assets.Admin.UnitTests.Scripts
{
  public class TestStepResult
  {
    public List<TestPlayerResult> PlayerResults = new List<TestPlayerResult>();
  }

  public class TestPlayerResult 
  {
    public string UserId = string.Empty;

    public int MoralCount = -1;

    public List<string> Hand = new List<string>();

    public List<string> HandNot = new List<string>();

    public List<TestUnitResult> UnitsResults = new List<TestUnitResult>();
  }
}
