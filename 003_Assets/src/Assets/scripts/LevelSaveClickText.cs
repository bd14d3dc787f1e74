using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Clicking this text copies it into the save-level input field.
/// </summary>
public class LevelSaveClickText : MonoBehaviour, IPointerClickHandler
{
    GameObject inputFieldText;
    


    // Use this for initialization
    void Start()
    {
        inputFieldText = GameObject.Find("SaveLevelInputField");

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Needs a Text on this object and SaveLevelInputField present at Start.
        inputFieldText.GetComponent<InputField>().text = GetComponent<Text>().text;

    }

}
