/*
 * When OnButtonClick runs, writes both dropdowns' selected indices into the label, or an error if
 * the placeholder dropdown has no choice.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;
    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked, with -1 meaning no choice. Indices 2 and 0
        // give "2 - 0".
        text.text = dropdownWithPlaceholder.value > -1
                ? "Selected values:\n" + dropdownWithoutPlaceholder.value.ToString() + " - " + dropdownWithPlaceholder.value.ToString()
                : "Error: Please make a selection";
    }
}
