/*
 * A one-button message dialog: SetText formats the message into its Text child, and OK destroys
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogOK : MonoBehaviour
{
    private CText text;

    void Awake()
    {
        text = Utils.FindDeepChild(transform, "Text").GetComponent<CText>();
        Utils.FindDeepChild(transform, "btnOK").GetComponent<Button>().onClick.AddListener(() => Destroy(gameObject));
    }

    public void SetText(string format, params string[] args)
    {
        text.SetText(format, args);
    }
}
