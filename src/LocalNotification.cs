/*
 * A ScriptableObject holding a single notification text.
 */
using UnityEngine;
using UnityEngine.Events;

public class LocalNotification : ScriptableObject
{
    public string text;
}
