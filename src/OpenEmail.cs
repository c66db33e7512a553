/*
 * Opens a mailto link to email, with a subject and body that Start localizes from the given keys
 * and Open percent-escapes.
 */
using UnityEngine;

public class OpenEmail : MonoBehaviour {

    public string email;
    public string subjectKey;
    public string bodyKey;

    string subject;
    string body;

	// Use this for initialization
	void Start ()
    {
        subject = I2.Loc.ScriptLocalization.Get(subjectKey);
        body = I2.Loc.ScriptLocalization.Get(bodyKey);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Open()
    {
        string escapedSubject = GetEscapeURL(subject);
        string escapedBody = GetEscapeURL(body);

        Application.OpenURL("mailto:" + email + "?subject=" + escapedSubject + "&body=" + escapedBody);

    }
    string GetEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
