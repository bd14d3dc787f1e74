/*
 * Posts a new student's name, initial and password as form fields to a fixed remote script.
 */
using UnityEngine;
using System.Net.Sockets;

public class DataInsert : MonoBehaviour {
    public string name;
    public string initial;
    public string password;

    string createStudentURL = "https://www.studentdata.example/saveme/InsertStudent.php";

	// Use this for initialization
	void Start () {
	}

    void Update() {
    }

    public void CreateStudent(string name, string initial, string password) {

        WWWForm form = new WWWForm();

        form.AddField("namePost", name);
        form.AddField("initialPost", initial);
        form.AddField("passwordPost", password);

        // Constructing the WWW object starts the POST; the response is never awaited or read.
        WWW www = new WWW(createStudentURL, form);
    }
}
