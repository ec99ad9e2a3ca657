/*
 * Edits one UnitData's stats and name through a UI panel. Awake gathers the five stat panels in a
 * fixed order and hooks the name field. PlusValue and MinusValue change an entry in UnitData.Stats
 * and refresh its display through SetValue. setName updates both the GameObject and the data.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools;
using Assets.Logic.LogicBushido.Data.Units;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Admin {
    public class OneUnitEditor : MonoBehaviour {
        public UnitData UnitData;
        public List<GameObject> skills = new List<GameObject>();

        public GameObject Toughness, Agility, Armor, Skill, WarPoints;
        InputField _inputName;

        void Awake() {
            skills.Add(Toughness);

            skills.Add(Agility);

            skills.Add(Armor);
            
            skills.Add(Skill);

            skills.Add(WarPoints);

            _inputName = Helper.GetChildByName(this.gameObject, "Name").GetComponent<InputField>();
            _inputName.onEndEdit.AddListener(setName);

        }

        /// <summary>
        /// Maps a stat key to its panel. The key "Mastery" writes to the Skill panel, and unmatched
        /// keys change nothing on screen.
        /// </summary>
        public void SetValue(string key, int value) {
            switch (key) {
                case "Agility":
                    Helper.GetChildByName(Agility, "Value").GetComponent<Text>().text = value.ToString();
                    break;
                case "Toughness":
                    Helper.GetChildByName(Toughness, "Value").GetComponent<Text>().text = value.ToString();
                    break;
                case "Armor":
                    Helper.GetChildByName(Armor, "Value").GetComponent<Text>().text = value.ToString();
                    break;
                case "Mastery":
                    Helper.GetChildByName(Skill, "Value").GetComponent<Text>().text = value.ToString();
                    break;
                case "WarPoints":
                    Helper.GetChildByName(WarPoints, "Value").GetComponent<Text>().text = value.ToString();
                    break;
            }
        }

        /// <summary>
        /// Keys missing from Stats are ignored. A key present in Stats but not handled by SetValue
        /// still changes the data without any visible update.
        /// </summary>
        public void PlusValue(string key) {
            if (UnitData.Stats.ContainsKey(key)) {
                UnitData.Stats[key]++;
                SetValue(key, UnitData.Stats[key]);
            }
        }

        /// <summary>
        /// The value is not clamped, so it can drop below zero.
        /// </summary>
        public void MinusValue(string key) {
            if (UnitData.Stats.ContainsKey(key)) {
                UnitData.Stats[key]--;
                SetValue(key, UnitData.Stats[key]);
            }
        }
        /// <summary>
        /// For "Ronin", Name becomes "Ronin_name" while UnitCode stays "Ronin".
        /// </summary>
        public void setName(string Name) {
            gameObject.name = Name;
            _inputName.text = Name;

            UnitData.Name = Name + "_name";
            UnitData.UnitCode = Name;
        }
    }
}
