using UnityEngine;
using UnityEngine.UI;

/// <summary>A map marker: shows its level, and a tap chooses that level.</summary>
public class LevelChoose : MonoBehaviour
{
    private int level;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), level);
        });
    }

    public void Init(int level)
    {
        this.level = level;
        Utils.FindDeepChild(transform, "Level").GetComponent<CText>().SetText(level + "");
    }
}
