/*
 * Adds Tab and Enter handling to a group of input fields. Tab moves focus from the focused field
 * to the next one, wrapping to the first, and Enter invokes the Click button's onClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tools
{
    public class InputGroup : MonoBehaviour
    {
        public Button Click;

        private List<InputField> _inputFields;

        void Start()
        {
            _inputFields = new List<InputField>();
            // Scans only direct children, in hierarchy order, and only once at Start, so fields
            // added later are not cycled.
            foreach (Transform child in transform)
            {
                InputField inputField = child.GetComponent<InputField>();
                if (inputField != null)
                    _inputFields.Add(inputField);
            }

        }

        void Update()
        {
           
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                int index = 0;
                foreach (var inputField in _inputFields)
                {
                    if (inputField.isFocused)
                    {
                        // With three fields and the third focused (index 2), focus moves to index
                        // 0. If no field is focused, Tab does nothing.
                        int nextIndex = index + 1 == _inputFields.Count ? 0 : index + 1;
                        Helper.Focus(_inputFields[nextIndex]);
                        break;
                    }
                    index += 1;
                }
            }

            // Runs whichever field, if any, is focused.
            if (Input.GetKeyDown(KeyCode.Return) && Click != null)
            {
                Click.onClick.Invoke();
            }
        }

     
    }
}
