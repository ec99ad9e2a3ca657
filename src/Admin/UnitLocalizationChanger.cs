/*
 * Lets the admin edit one unit's name and description text for each language. Show derives the
 * keys as code + "_name" and code + "_description". It then rebuilds the grid with one row per
 * configured language, named after that language, and fills each row from Config.Localization.Text
 * where an entry exists. Typed text goes into the localization buffer, keyed by text key and then
 * by language, rather than into the config.
 */
using Assets.Scripts.Tools;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Admin
{
  public class UnitLocalizationChanger : MonoBehaviour
  {
    string _unitCode;

    public GameObject LangPrefab;
    private GameObject _grid;

    private string UnitName { get { return _unitCode + "_name"; } }
    private string UnitDescription { get { return _unitCode + "_description"; } }

    public void Show(string unitCode)
    {
      _unitCode = unitCode;
      _grid = gameObject.GetChildByName("Grid");
      _grid.DeleteAllChild();
      // Listeners are cleared first because Show runs on the same object each time; without this,
      // back and save handlers would pile up.
      gameObject.GetChildByName("BackButton").GetComponent<Button>().onClick.RemoveAllListeners();
      gameObject.GetChildByName("BackButton").GetComponent<Button>().onClick.AddListener(() => gameObject.SetActive(false));

      gameObject.GetChildByName("UnitCodeText").GetComponent<Text>().text = unitCode;

      // The buffer is rebuilt on each Show; for unit code newunt1 it gets the keys newunt1_name
      // and newunt1_description.
      localization.Clear();
      if(!localization.ContainsKey(UnitName))
      {
        localization.Add(UnitName, new Dictionary<string, string>());
      }
      if(!localization.ContainsKey(UnitDescription))
      {
        localization.Add(UnitDescription, new Dictionary<string, string>());
      }

      foreach (var lng in Admin.I.Config.Localization.Languages)
      {
        addGameObject(lng);
      }

      gameObject.GetChildByName("SaveButton").GetComponent<Button>().onClick.RemoveAllListeners();
      gameObject.GetChildByName("SaveButton").GetComponent<Button>().onClick.AddListener(saveLocalization);


    }

    /// <summary>
    /// Maps text key to language to text. addGameObject fills it, and the end-of-edit handlers
    /// update it.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> localization = new Dictionary<string, Dictionary<string, string>>();
    private void saveLocalization()
    {
    }

    private void addGameObject(string lng)
    {
      var newLang = GameObject.Instantiate(LangPrefab);
      newLang.name = lng;
      newLang.GetChildByName("Lang").GetComponent<Text>().text = lng;
      _grid.AddChildWithoutInstantiate(newLang);
      var nameText = newLang.GetChildByName("NameText").GetComponent<InputField>();
      var descText = newLang.GetChildByName("DescriptionText").GetComponent<InputField>();

      // Both lookups must succeed. A missing key or language leaves the field as the prefab has it
      // and puts the placeholder "name" in the buffer.
      if (Admin.I.Config.Localization.Text.ContainsKey(UnitName) && Admin.I.Config.Localization.Text[UnitName].ContainsKey(lng))
      {
        nameText.text = Admin.I.Config.Localization.Text[UnitName][lng];
        // Add throws if a language appears twice in Languages.
        localization[UnitName].Add(lng, Admin.I.Config.Localization.Text[UnitName][lng]);
      }
      else
      {
        localization[UnitName].Add(lng, "name");
      }

      if (Admin.I.Config.Localization.Text.ContainsKey(UnitDescription) && Admin.I.Config.Localization.Text[UnitDescription].ContainsKey(lng))
      {
        descText.text = Admin.I.Config.Localization.Text[UnitDescription][lng];
        localization[UnitDescription].Add(lng, Admin.I.Config.Localization.Text[UnitDescription][lng]);
      }
      else
      {
        localization[UnitDescription].Add(lng, "description");

      }
      nameText.onEndEdit.AddListener(onNameEdit);
      descText.onEndEdit.AddListener(onDescriptionEdit);

    }

    private void onDescriptionEdit(string newText)
    {
      // The input field's parent's parent is the language row, whose name is the language code set
      // in addGameObject.
      string lang = EventSystem.current.currentSelectedGameObject.transform.parent.parent.name;
      localization[UnitDescription][lang] = newText;
    }

    private void onNameEdit(string newText)
    {
      string lang = EventSystem.current.currentSelectedGameObject.transform.parent.parent.name;
      localization[UnitName][lang] = newText;
    }
  }

}
