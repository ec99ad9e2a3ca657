/*
 * A panel that gives a card to one side of the current test room. A code missing from Config.Cards
 * makes the field blink instead. Otherwise the card goes to "Right" for an enemy or to "Left", and
 * the panel closes back to the work HUD.
 */
using Assets.Logic.LogicBushido.Action;
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Controllers.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Admin.UnitTests.Scripts
{
  public class CreateCardHudController : MonoBehaviour
  {
    public InputField CardCode;
    public Toggle IsEnemy;

    public void SetUnit()
    {
      var unitCode = CardCode.text;

      if (!Game.I.Config.Cards.ContainsKey(unitCode))
      {
        HighLightTextField(CardCode.textComponent);
        return;
      }

      if (IsEnemy.isOn)
      {
        GameState.Instance.CurrentRoom.AddUnitCardToUser("Right", unitCode);
      }
      else
      {
        GameState.Instance.CurrentRoom.AddUnitCardToUser("Left", unitCode);
      }
      
      Close();
    }

    /// <summary>
    /// Blinks red, black, red, black in 0.3 s steps, so the field ends black about 0.9 s after a
    /// bad entry.
    /// </summary>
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
