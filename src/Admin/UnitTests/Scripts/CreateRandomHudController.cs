/*
 * A panel that sends a list of fixed random values as a UnitTestSetRandom action; the payload is
 * the UnitTestRandom type that ActionUnitTestSetRandom reads. On close it returns to the record
 * HUD while recording, and to the work HUD otherwise.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
  public class CreateRandomHudController : MonoBehaviour
  {
    public InputField Randoms;

    public void SetRandoms()
    {
      var randomString = Randoms.text;
      var values = randomString.Split(',');
      var intList = new List<int>();
      foreach (var val in values)
      {
        int localValue = -1;
        // TryParse writes 0 on failure and allows spaces around the digits. So "3, 5" gives 3 and
        // 5, while "3,x" or "3,,5" yields a 0 and is rejected, as is any entry of 0 or -1. One bad
        // entry means nothing is sent.
        int.TryParse(val, out localValue);
        if (localValue == -1 || localValue == 0)
        {
          HighLightTextField(Randoms.textComponent);
          return;
        }
        intList.Add(localValue);
      }
      GameState.Instance.ActionSender.SendAction(Logic.LogicBushido.Action.ActionType.UnitTestSetRandom, Utils.ToJson(new UnitTestRandom(intList)), null);
      Close();
    }

    private void HighLightTextField(Text textField)
    {
      textField.color = Color.red;
      Waiter.Instance.Wait(0.3f, () =>
      {
        textField.color = Color.black;
        Waiter.Instance.Wait(0.3f, () =>
        {
          textField.color = Color.red;
          Waiter.Instance.Wait(0.3f, () =>
          {
            textField.color = Color.black;
          });
        });

      });
    }

    public void Close()
    {
      if (UnitTestControllerStart.Instance.IsRecord)
      {
        UnitTestControllerStart.Instance.RecordHUD.SetActive(true);
      }
      else  
      {
        UnitTestControllerStart.Instance.WorkHUD.SetActive(true);
      }
      gameObject.SetActive(false);
      
    }
  }
}
