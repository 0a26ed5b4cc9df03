/*
 * Walks a first-time player through starting a fight while the PlayerPrefs key firstTimePlay is
 * absent. A magnifier highlights the quick-play button and then the fight button, and the overlay
 * button btn advances each step. The final click fires the fight event, hides the magnifier and
 * sets the key, so later Starts skip the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour
{
    public static TutorialHandler Ins;
    public RectTransform magnify;
    public RectTransform btnQuickPlay;
    public RectTransform btnFight;
    public Button btn;

    void Awake()
    {
        Ins = GetComponent<TutorialHandler>();
    }

    void Start()
    {
        if (!IsTutorialAvailable())
        {
            return;
        }
        magnify.gameObject.SetActive(true);
        magnify.position = btnQuickPlay.position;
        btn.onClick.AddListener(OnClickQuickPlay);
    }

    public bool IsTutorialAvailable()
    {
        return !PlayerPrefs.HasKey("firstTimePlay");
    }

    void OnClickQuickPlay()
    {
        magnify.sizeDelta = new Vector2(200, 200);
        magnify.position = btnFight.position;
        // The same overlay button is reused, so the quick-play handler is removed before the fight
        // handler is added.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_Fight.ToString());
            magnify.gameObject.SetActive(false);
            PlayerPrefs.SetInt("firstTimePlay", 1);
        });
        // Quick play fires at once, while the magnifier has already moved to the fight button.
        EventManager.fire(Constants.ZCEvent.OnQuickPlay.ToString(), 1);
    }
}
