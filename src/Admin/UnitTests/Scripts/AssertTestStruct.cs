using System.Text;
using UnityEngine;

namespace Assets.Admin.UnitTests.Scripts
{
  /// <summary>
  /// Collects assert failures; each is logged as an error and kept as one line.
  /// </summary>
  public class AssertTestStruct
  {
    public bool IsTestComplete = true;

    private StringBuilder _errors = new StringBuilder();

    public string Errors {  get { return _errors.ToString(); } }

    public void AddString(string addedString)
    {
      Debug.LogError(addedString);
      _errors.AppendLine(addedString);
    }
  }
}
