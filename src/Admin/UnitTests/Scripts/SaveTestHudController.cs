/*
 * A panel that saves the recorded test. The save button, bound once in Awake, packs the typed
 * name, the description and the actions held by the UnitTestActionSender into a UnitTest. It then
 * passes that test to UnitTestInit and hides the panel.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
  public class SaveTestHudController : MonoBehaviour
  {
    public InputField NameField;

    public InputField DescriptionField;

    public Button SaveButton;

    private void Awake()
    {
      SaveButton.onClick.AddListener(() => 
      {
        var ut = new UnitTest();
        ut.TestName = NameField.text;
        ut.TestDescription = DescriptionField.text;
        ut.Actions = (GameState.Instance.ActionSender as UnitTestActionSender).Results;
        UnitTestInit.Instance.SaveTest(ut);
        gameObject.SetActive(false);
      });
    }

    public void Close()
    {
      gameObject.SetActive(false);
    }
  }
}
