/*
 * Shows one ability type's localized name and description in Russian and English input fields.
 * Init builds lookup keys from the enum's integer value, such as ability3_name and
 * ability3_description, and reads them from the game config's localization table. A missing key or
 * a missing language shows the text "Empty".
 */
namespace Assets.Admin {
    using Assets.Logic.LogicBushido.Abilities;
    using Assets.Logic.LogicBushido.Data;
    using Newtonsoft.Json;
    using Assets.Logic.JSONObject;
    using UnityEngine;
    using UnityEngine.UI;

    internal class AbilityOneEditor : MonoBehaviour {

        public Text AbilityTypeText;
        public InputField AbilityRuName;
        public InputField AbilityEnName;
        public InputField AbilityRuDescription;
        public InputField AbilityEnDescription;

        /// <summary>
        /// Set by Init and written back as an integer in Save.
        /// </summary>
        private AbilityType _type;

        public void Init(AbilityType type)
        {
            _type = type;
            AbilityTypeText.text = type.ToString();
            // Each localization key maps to a dictionary keyed by language code. A missing key
            // leaves the field null, so both languages fall back to "Empty" below.
            var nameField = !Game.I.Config.Localization.Text.ContainsKey($"ability{(int)type}_name") ? null : Game.I.Config.Localization.Text[$"ability{(int)type}_name"];
            var descriptionField = !Game.I.Config.Localization.Text.ContainsKey($"ability{(int)type}_description") ? null : Game.I.Config.Localization.Text[$"ability{(int)type}_description"];

            if (nameField != null) {
                AbilityRuName.text = !nameField.ContainsKey("ru") ? "Empty" : nameField["ru"];
                AbilityEnName.text = !nameField.ContainsKey("en") ? "Empty" : nameField["en"];
            }
            else {
                AbilityRuName.text = "Empty";
                AbilityEnName.text = "Empty";
            }

            if (descriptionField != null) {
                AbilityRuDescription.text = !descriptionField.ContainsKey("ru") ? "Empty" : descriptionField["ru"];
                AbilityEnDescription.text = !descriptionField.ContainsKey("en") ? "Empty" : descriptionField["en"];
            }
            else {
                AbilityRuDescription.text = "Empty";
                AbilityEnDescription.text = "Empty";
            }
        }

        public void Save() {
            var data = new JSONObject();

            // Name and description are nested objects keyed by language code, matching the layout
            // of the localization table read in Init.
            var name = new JSONObject();
            var description = new JSONObject();

            name.AddField("ru", AbilityRuName.text);
            name.AddField("en", AbilityEnName.text);
            data.AddField("name", name);

            description.AddField("ru", AbilityRuDescription.text);
            description.AddField("en", AbilityEnDescription.text);
            data.AddField("description", description);

            // The type is stored as its integer value, the same number used in the localization
            // keys.
            data.AddField("AbilityType", (int)_type);
        }
    }
}
