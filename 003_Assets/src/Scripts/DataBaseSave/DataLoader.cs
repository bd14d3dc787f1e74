/*
 * On start, downloads a student list, splits it into records on ';' and logs the Username field of
 * the first record.
 */
using UnityEngine;
using System.Collections;

public class DataLoader : MonoBehaviour {
    public string[] students;
	// Use this for initialization
	IEnumerator Start () {

        WWW studentData = new WWW("http://studentdata.example/saveme/StudentData.php");
        yield return studentData;

        string studentDataString = studentData.text;
        print(studentDataString);

        students = studentDataString.Split(';');
        print(GetDataValue(students[0], "Username:"));

    }
	
    /// <summary>
    /// Returns the text after the key, up to the next '|'. For "Username:abc|Pass:x" with the key
    /// "Username:", it returns "abc".
    /// </summary>
    string GetDataValue(string data, string index) {
        string value = data.Substring(data.IndexOf(index) + index.Length);

        if (value.Contains("|")) value = value.Remove(value.IndexOf("|"));
        return value;

    }
}
