/*
 * A base newspaper event holding its text asset and a name that GetText returns by default.
 */
using UnityEngine;

public class FarmEvent : ScriptableObject
{
    public NewspaperText newspaperText;
    public string name = string.Empty;

    public virtual string GetText()
    {
        return name;
    }

}
