/*
 * Registration name entry: Start loads first-name and last-name lists from text assets, hooks up
 * the random button, and mirrors the input field into Perloader.ins.Name. OnRandom fills the field
 * with a random two-word name, which then reaches Perloader.ins.Name through that same
 * value-changed listener.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RegisterScripts : MonoBehaviour
{
    [SerializeField] private TextAsset assetName;
    [SerializeField] private TextAsset firstName;
    [SerializeField] private TextAsset lastName;
    [SerializeField] private Button btnRandom;
    [SerializeField] private TMP_InputField inputText;

    private string[] firstname;
    private string[] lastname;
    int randomType;

    void Start()
    {
        // Only CRLF separates lines, so a file with bare LF line endings splits into a single
        // entry.
        string[] lineSeparator = new string[] { "\r\n" };
        this.firstname = this.firstName.text.Split( lineSeparator, System.StringSplitOptions.None );
        this.lastname = this.lastName.text.Split( lineSeparator, System.StringSplitOptions.None );
        btnRandom.onClick.AddListener( this.OnRandom );
        inputText.onValueChanged.AddListener( name => Perloader.ins.Name = name );
    }

    void OnRandom()
    {
        switch ( Random.Range( 0, 4 ) )
        {
            case 0:
                // Random.Range with ints excludes its upper bound, so with 10 lines the index runs
                // from 0 to 7 and the last two lines are never chosen.
                inputText.text = firstname[ ( Random.Range( 0, firstname.Length - 2 ) ) ] + " " + lastname[ ( Random.Range( 0, lastname.Length - 2 ) ) ];
                break;
            case 1:
                inputText.text = firstname[ ( Random.Range( 0, firstname.Length - 2 ) ) ] + " " + firstname[ ( Random.Range( 0, firstname.Length - 2 ) ) ];
                break;
            case 2:
                inputText.text = lastname[ ( Random.Range( 0, lastname.Length - 2 ) ) ] + " " + firstname[ ( Random.Range( 0, firstname.Length - 2 ) ) ];
                break;
            case 3:
                inputText.text = lastname[ ( Random.Range( 0, lastname.Length - 2 ) ) ] + " " + lastname[ ( Random.Range( 0, lastname.Length - 2 ) ) ];
                break;
        }
    }
}
