/*
 * Builds the admin grid of unit rows: one row per configured unit, plus a header row on top, each
 * an instance of unitPrefab with a OneUnitEditor. Row buttons act on their own row: plus and minus
 * change one stat, save gathers that row's data, and the ability and localization buttons open
 * their editors. The header's plus, minus and save act on every row in unitsObj, which does not
 * include the header. Handlers find their target from the clicked object's place in the hierarchy,
 * so the prefab's nesting of buttons under skills and skills under rows must stay as it is.
 */
using Assets.Logic.JSONObject;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Logic.LogicBushido.Tools;
using Assets.Scripts.Tools;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Admin
{
  public class UnitEditor : MonoBehaviour
  {
    public GameObject unitPrefab;
    public GameObject grid;
    public GameObject localizationPrefab;
    public GameObject abilityWindow;

    public Button createUnitButton;

    public List<GameObject> unitsObj = new List<GameObject>();

    public void Init()
    {
      // Once the first fill has added rows, unitsObj is no longer empty, so later calls add no
      // rows or listeners again.
      if (unitsObj.Count == 0)
      {
        createUnitButton.onClick.AddListener(CreateNewUnit);
        InitHeader();
        UpdateUnitList();
      }
    }

    public void showLocalizationChanger()
    {
      localizationPrefab.SetActive(true);
      localizationPrefab.GetComponent<UnitLocalizationChanger>().Show(EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.name);
    }

    private void InitHeader()
    {
      var header = Instantiate(unitPrefab);
      header.name = "Header";
      header.transform.SetParent(grid.transform);

      // The header reuses the row prefab. Its red save button saves all rows, and it has no
      // localization button because it stands for no unit.
      header.GetChildByName("SaveButton").GetComponent<Image>().color = Color.red;
      header.GetChildByName("LocalizationButton").SetActive(false);

      var oneUnitEditor = header.GetComponent<OneUnitEditor>();

      foreach (var skill in oneUnitEditor.skills)
      {
        setClickAllSkill(skill);
      }

      header.GetChildByName("SaveButton").GetComponent<Button>().onClick.AddListener(saveAllClick);
    }

    private void setClickAllSkill(GameObject skill)
    {
      skill.GetChildByName("PlusButton").GetComponent<Button>().onClick.AddListener(plusAllClick);
      skill.GetChildByName("MinusButton").GetComponent<Button>().onClick.AddListener(minusAllClick);
    }

    private void minusAllClick()
    {
      // The clicked button's parent is a skill object whose name is the stat key passed to every
      // row.
      var obj = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;

      foreach (var units in unitsObj)
      {
        var editor = units.GetComponent<OneUnitEditor>();
        editor.MinusValue(obj.name);
      }
    }



    private void plusAllClick()
    {
      var obj = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;

      foreach (var units in unitsObj)
      {
        var editor = units.GetComponent<OneUnitEditor>();
        editor.PlusValue(obj.name);
      }

    }




    public void UpdateUnitList()
    {
      
      foreach (KeyValuePair<string, UnitData> unit in Admin.I.Config.Units)
      {
        addNewUnit(unit.Value);
      }
    }

    public void CreateNewUnit()
    {
      // The first configured unit serves as the template, so the config must hold at least one
      // unit.
      var val = Admin.I.Config.Units.FirstOrDefault().Value;
      var unit = (UnitData)val.Clone();

      var unitPrefix = "newunt";
      var number = 1;
      // Both config keys and existing rows are checked, so new rows not yet in the config get distinct codes.
      while(Admin.I.Config.Units.ContainsKey(unitPrefix + number)
        || unitsObj.Any(u => u.GetComponent<OneUnitEditor>().UnitData.UnitCode == unitPrefix + number))
      {
        // For example, with newunt1 and newunt2 taken, the loop stops at 3 and the code becomes
        // newunt3.
        number += 1;
      }

      unit.UnitCode = unitPrefix + number;
      // The name is a localization key in the same code + "_name" form that
      // UnitLocalizationChanger reads and writes.
      unit.Name = unitPrefix + number + "_name";
      addNewUnit(unit);
    }

    private void addNewUnit(UnitData unit)
    {
      var newUnit = Instantiate(unitPrefab);
      // The row is named after the unit code because showLocalizationChanger reads the code back
      // from that name.
      newUnit.name = unit.UnitCode;
      newUnit.transform.SetParent(grid.transform);


      var oneUnitEditor = newUnit.GetComponent<OneUnitEditor>();

      foreach(var stats in unit.Stats)
      {
        oneUnitEditor.SetValue(stats.Key, stats.Value);
      }

      // The listener captures this UnitData, so ability edits change the same object this row
      // later saves.
      newUnit.GetChildByName("AbilityButton").GetComponent<Button>().onClick.AddListener(() => UnitAbilityEditor.I.Show(unit));
      newUnit.GetChildByName("SaveButton").GetComponent<Button>().onClick.AddListener(saveClick);
      newUnit.GetChildByName("LocalizationButton").GetComponent<Button>().onClick.AddListener(showLocalizationChanger);
      foreach (var skill in oneUnitEditor.skills)
      {
        skill.GetChildByName("PlusButton").GetComponent<Button>().onClick.AddListener(plusClick);
        skill.GetChildByName("MinusButton").GetComponent<Button>().onClick.AddListener(minusClick);
      }
      
      oneUnitEditor.UnitData = unit;
      oneUnitEditor.setName( unit.UnitCode);
      unitsObj.Add(newUnit);
    }

    private void minusClick()
    {
      // The path runs from the button to the skill, which is named by the stat key, and on to the
      // row that holds the OneUnitEditor.
      var editor = EventSystem.current.currentSelectedGameObject.transform.parent.parent.gameObject.GetComponent<OneUnitEditor>();
      var obj = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
      editor.MinusValue(obj.name);
    }



    private void plusClick()
    {
      var editor = EventSystem.current.currentSelectedGameObject.transform.parent.parent.gameObject.GetComponent<OneUnitEditor>();
      var obj = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject;
      editor.PlusValue(obj.name);
    }

    private void saveClick()
    {
      // SaveButton sits directly under the row, so its parent carries the OneUnitEditor.
      var oneUnitEditor = EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.GetComponent<OneUnitEditor>();
      var units = new Dictionary<string, UnitData>();
      units.Add(oneUnitEditor.UnitData.UnitCode, oneUnitEditor.UnitData);
      SaveUnitSend(units);
    }

    private void saveAllClick()
    {
      var units = new Dictionary<string, UnitData>();
      foreach (var unitobj in unitsObj)
      {
        var oneUnitEditor = unitobj.GetComponent<OneUnitEditor>();
        // Add throws on a repeated UnitCode, so every row's code must be unique.
        units.Add(oneUnitEditor.UnitData.UnitCode, oneUnitEditor.UnitData);
      }
      SaveUnitSend(units);
    }

    private void SaveUnitSend(Dictionary<string,UnitData> units)
    {
      var json = new JSONObject(Utils.ToJson(units));
    }


  }
}
