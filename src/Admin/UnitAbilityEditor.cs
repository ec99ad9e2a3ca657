using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.LogicBushido.Abilities;
using Assets.Logic.LogicBushido.Data.Units;
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Admin
{
  public class UnitAbilityEditor : MonoBehaviour
  {
    public GameObject AbilityCardPrefab;
    public Transform Grid;
    public RectTransform Content;
    public Text UnitName;
    public Transform UnitGrid;
    public RectTransform UnitContent;
    private UnitData _unit;
    
    /// <summary>
    /// Maps each type shown in UnitGrid to its card. Add throws on a type already present, so Close
    /// has to run between two Show calls.
    /// </summary>
    private Dictionary<AbilityType,GameObject> _unitAbility = new Dictionary<AbilityType, GameObject>();
    
    public static UnitAbilityEditor I { get; private set;}

    public void Init()
    {
      I = this;
      // Init runs on every static data reply, so the cards of the last one are removed first.
      foreach (Transform child in Grid)
      {
        Destroy(child.gameObject);
      }
      foreach (AbilityType abilityType in Enum.GetValues(typeof(AbilityType)))
      {
        AddAbility(abilityType,Grid);
      }

      ResizeView(Content,Enum.GetValues(typeof(AbilityType)).Length);
    }

    /// <summary>
    /// With forAdd true it builds a catalog card whose button appends the type to the open unit.
    /// With false it builds a unit card whose button removes the type, and it registers that card
    /// so it can be destroyed later.
    /// </summary>
    public void AddAbility(AbilityType abilityType, Transform content,bool forAdd = true)
    {
      var card = Object.Instantiate(AbilityCardPrefab);
      card.transform.SetParent(content);
      card.transform.localScale = Vector3.one;

      GameObject button = null;
      if (forAdd)
      {
        button = card.GetChildByName("AddButton");
        button.GetComponent<Button>().onClick.AddListener(()=>AddAbility(abilityType));
        button.SetActive(true);
      }
      else
      {
        _unitAbility.Add(abilityType,card);
        button = card.GetChildByName("DeleteButton");
        button.GetComponent<Button>().onClick.AddListener(()=>DeleteAbility(abilityType));
        button.SetActive(true);
      }

      card.GetChildByName("Name").GetComponent<Text>().text = Helper.GetLocalizationString(Ability.GetNameCodeByType(abilityType));
      card.GetChildByName("Description").GetComponent<Text>().text = Helper.GetLocalizationString(Ability.GetDescriptionCodeByType(abilityType));
    }

    private void ResizeView(RectTransform content, int cardCount)
    {
      // The height is one card height per card, e.g. 80 × 5 cards = 400; the width is kept.
      var height = AbilityCardPrefab.GetComponent<RectTransform>().rect.height*cardCount;
      content.sizeDelta = new Vector2(content.sizeDelta.x,height);
    }

    public void Show(UnitData unit)
    {
      gameObject.SetActive(true);
      _unit = unit;
      UnitName.text = unit.Name.GetLocalizationString();
      foreach (var a in unit.AbilityId)
      {
        AddAbility(a,UnitGrid,false);
      }

      ResizeView(UnitContent,unit.AbilityId.Count);
    }

    public void AddAbility(AbilityType type)
    {
      // A type already in the list is ignored, so one unit never shows the same card twice.
      if (!_unit.AbilityId.Contains(type))
      {
        _unit.AbilityId.Add(type);
        AddAbility(type,UnitGrid,false);
        ResizeView(UnitContent,_unit.AbilityId.Count);
      }
    }
    public void DeleteAbility(AbilityType type)
    {
      if (_unit.AbilityId.Contains(type))
      {
        _unit.AbilityId.Remove(type);
        if (_unitAbility.ContainsKey(type))
        {
          Destroy(_unitAbility[type]);
          _unitAbility.Remove(type);
        }
      }
    }

    public void Close()
    {
      _unitAbility.Clear();
      foreach (Transform child in UnitGrid)
      {
        Destroy(child.gameObject);
      }
      gameObject.SetActive(false);
    }
  }
}
