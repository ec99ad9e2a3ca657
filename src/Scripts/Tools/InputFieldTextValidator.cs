/*
 * Provides extension methods that check an InputField's text. When a check fails and a description
 * Text is given, they write a localized error message into it in red. Each returns true when the
 * check passes; a null field counts as failure, except in Empty, where it counts as empty. Passing
 * checks leave the description untouched, so an earlier error stays until something else resets
 * it, such as InputFieldDescriptionController on click.
 */
using Assets.Scripts.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public static class InputFieldTextValidator
    {
        public static bool ValidEmail(this InputField inputField, Text description = null)
        {
            if (inputField == null)
                return false;

            // RegexValid decides the accepted format; only its boolean result is used here.
            if (!RegexValid.ValidEmail(inputField.text))
            {
                if (description != null)
                    SetError(description, Helper.GetLocalizationString("ui_incorrect_email"));
                return false;
            }

            return true;
        }

        public static bool ValidPassword(this InputField inputField, Text description = null)
        {
            if (inputField == null)
                return false;

            if (!RegexValid.ValidPassword(inputField.text))
            {
                if (description != null)
                    SetError(description, Helper.GetLocalizationString("ui_incorrect_password"));
                return false;
            }
            return true;
        }

        public static bool Empty(this InputField inputField, Text description = null)
        {
            if (inputField == null)
                return true;

            // Only a zero-length string counts as empty; a field holding only spaces passes.
            if (inputField.text == string.Empty)
            {
                if (description != null)
                    SetError(description, Helper.GetLocalizationString("ui_empty_field"));
                return true;
            }
            return false;
        }

        public static bool PasswordMatch(this InputField inputField, InputField passwordField, Text description = null)
        {
            if (inputField == null || passwordField == null)
                return false;

            // String != compares ordinally, so any difference in case or spacing fails the match.
            if(inputField.text != passwordField.text)
            {
                if (description != null)
                    SetError(description, Helper.GetLocalizationString("ui_password_does_not_match"));
                return false;
            }
            return true;
        }

        public static bool ValidName(this InputField inputField, Text description = null)
        {
            if (inputField == null)
                return false;

            if (!RegexValid.ValidName(inputField.text))
            {
                if (description != null)
                    SetError(description, Helper.GetLocalizationString("profile_name_field_invalid_data"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Changes only the color and text; nothing here resets them.
        /// </summary>
        public static void SetError(this Text text, string errorText)
        {
            text.color = Color.red;
            text.text = errorText;
        }
    }
}
