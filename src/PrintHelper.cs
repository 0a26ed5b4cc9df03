/*
 * Debug helpers: HideByName deactivates one active object of that name if there is one, and
 * FindAllUI logs the names of all active buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PrintHelper
{
    public static readonly PrintHelper instance = new PrintHelper();

    public void HideByName(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    public void FindAllUI()
    {
        Debug.Log("UI: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name)));
    }
}
