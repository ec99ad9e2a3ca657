/*
 * Adds one row per finished test to the results list, showing the test name and whether all its
 * asserts passed. Passing false keeps the row's local layout instead of its world position.
 */
using Assets.Logic.JSONObject;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
  public class AllTestResultHudController : MonoBehaviour
  {
    public GameObject Field;
    public GameObject Content;
    public GameObject OneTextField;

    public void ShowTestResult(AssertTestStruct sStruct, UnitTest test)
    {
      GameObject obj = GameObject.Instantiate(Field); 
      obj.GetChildByName("Field").GetComponent<Text>().text = test.TestName;
      obj.GetChildByName("Value").GetComponent<Text>().text = sStruct.IsTestComplete.ToString();
      obj.transform.SetParent(Content.transform, false);
    }
  }
}
