/*
 * Holds inspector-assigned references to a popup's name, parameter and confirm-button texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
    public TextMeshProUGUI popupName;
    public TextMeshProUGUI popupParameter;
    public Button confirmButton;
	public TextMeshProUGUI textConfirmButton;
}
