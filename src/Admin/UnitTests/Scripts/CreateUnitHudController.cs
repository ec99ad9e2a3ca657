/*
 * A panel that places a unit on the test map from a typed code, level and experience. The checks
 * run in the order code, level, experience, and the first failure flashes that field and stops. A
 * valid entry builds UnitDynamicData with a fresh GUID, sets the owner side and hands it to
 * UnitTestControllerStart.
 */
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Controllers.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
  public class CreateUnitHudController : MonoBehaviour
  {
    public Text UnitCode;
    public Text UnitLevel;
    public Text UnitExp;
    public Toggle IsEnemy;

    public void SetUnit()
    {
      var unitCode = UnitCode.text;

      var unitLevel = 2;
      var unitExp = 0;
      // TryParse writes 0 when the text is not a number. An empty or bad level therefore becomes 0
      // and is then raised to 2 below, and bad experience becomes 0.
      int.TryParse(UnitLevel.text,out unitLevel);
      int.TryParse(UnitExp.text,out unitExp);

      if (unitLevel < 2)
        unitLevel= 2;

      if (!Game.I.Config.Units.ContainsKey(unitCode))
      {
        HighLightTextField(UnitCode);
        return;
      }
      if (unitLevel < 2 || unitLevel > 5)
      {
        HighLightTextField(UnitLevel);
        return;
      }
      if (unitExp < 0)
      {
        HighLightTextField(UnitExp);
        return;
      }

      var unitDynamicData = new UnitDynamicData();
      // The level is cast straight to Quality, so levels 2 to 5 map to the Quality values with
      // those numbers.
      unitDynamicData.Quality = (Quality)unitLevel;
      unitDynamicData.Experience = unitExp;
      unitDynamicData.UniqId = Guid.NewGuid().ToString();
      unitDynamicData.UnitCode = unitCode;
      // Only a fully valid entry reaches this point, so after any failed check the panel stays
      // open for a retry.
      gameObject.SetActive(false);
      var unitAdderData = new UnitAdderData();
      unitAdderData.UnitDynamic = unitDynamicData;

      if (IsEnemy.isOn)
      {
        unitAdderData.OwnerId = "Right";
      }
      else
      {
        unitAdderData.OwnerId = "Left";
      }

      UnitTestControllerStart.Instance.SetUnitToMap(unitAdderData);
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
      UnitTestControllerStart.Instance.WorkHUD.SetActive(true);
      gameObject.SetActive(false);
    }
  }
}
