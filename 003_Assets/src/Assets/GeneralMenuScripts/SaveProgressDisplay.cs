/*
 * Shows save progress as a percentage in the child Text. SetUpSteps resets the count and works out
 * the step size as 100 / totalSaveObjectCount with integer division. Each UpdateCount, called by a
 * saver when it finishes, adds one; when the count equals the total the text shows 100% and
 * ConfirmSaveDone is started on the "Save Button" SaveAll component. With a total of 3 the step is
 * 33, so the text reads 33%, 66% and then 100%.
 */
using UnityEngine;

public class SaveProgressDisplay : MonoBehaviour
{
    public int totalSaveObjectCount;//set to total things saving

    public int stepCount;

    private int step;

    private int totalStep;

    private GameObject saveAll;

    private UnityEngine.UI.Text countText;


    private void Start () 
    {
        countText = gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
        countText.text =  "0%";

        stepCount = 0;

        totalStep = 0;

        saveAll = GameObject.Find("Save Button");
    }

    public void SetUpSteps () 
    {
        saveAll = GameObject.Find("Save Button");

        stepCount = 0;

        countText = gameObject.GetComponentInChildren<UnityEngine.UI.Text>();
        countText.text =  "0%";

        totalStep = 0;

        // totalSaveObjectCount must be above zero, because a total of 0 makes this integer
        // division throw DivideByZeroException.
        step = 100/totalSaveObjectCount;
    }

    public void UpdateCount()
    {
        stepCount = stepCount + 1 ;

        print ("step count is " + stepCount);

        saveAll = GameObject.Find("Save Button");

        // The test is for equality, so a call made after the total has been reached goes to the
        // else branch and adds another step.
        if (stepCount == totalSaveObjectCount) // if the 2 are the same show 100%
        {
            print ("total obj count is " + totalSaveObjectCount);

            countText.text =  "100%";

            StartCoroutine(saveAll.GetComponent<SaveAll>().ConfirmSaveDone());
        }
        else//update the number
        {
            totalStep += step;
            countText.text =  totalStep.ToString() + "%";
        }
    }
}
