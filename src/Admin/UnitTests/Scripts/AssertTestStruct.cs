using System.Text;
using UnityEngine;

namespace Assets.Admin.UnitTests.Scripts
{
  /// <summary>
  /// Collects assert failures; each is logged as an error, kept as one line and fails the test.
  /// </summary>
  public class AssertTestStruct
  {
    public bool IsTestComplete = true;

    private StringBuilder _errors = new StringBuilder();

    public string Errors {  get { return _errors.ToString(); } }

    public void AddString(string addedString)
    {
      IsTestComplete = false;
      Debug.LogError(addedString);
      _errors.AppendLine(addedString);
    }
  }
}
