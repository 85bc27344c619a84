/*
 * Producer item popup that formats a countdown in seconds and resizes its background to fit the
 * text. Hide disposes claimTimer only after isFirstTime has been cleared.
 */
using item;
using UnityEngine;

public class ProducerItemDialog : Dialog {
    public UISprite background;
    public UISprite arrow;
    public UILabel timerLbl;
    [SerializeField] private int defaultSize;
    [SerializeField] private int delta;
    private util.Timer claimTimer;
    private bool isFirstTime = true;

    public void Show(ProducerItem item) {
        base.Show();
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds and drops leading zero units, narrowing the
    /// background by delta for each unit dropped. For example, 3725 gives "1h 2m 5s" at
    /// defaultSize, 125 gives "2m 5s" at defaultSize - delta, and 0 gives an empty string at
    /// defaultSize - 2 * delta.
    /// </summary>
    public string SecondsToFormattedTime(int time) {
        string formatted;
        int totalSec = time;

        int h = totalSec / 3600;
        int secondsLeft = totalSec - (h * 3600);
        int m = secondsLeft / 60;
        secondsLeft -= (m * 60);
        int s = (secondsLeft);

        formatted = h + "h " + m + "m " + s + "s";
        background.width = defaultSize;
        if (h == 0) {
            background.width = defaultSize - delta;
            formatted = m + "m " + s + "s";
            if (m == 0) {
                background.width = defaultSize - 2 * delta;
                formatted = s + "s";
                if (s == 0) {
                    formatted = string.Empty;
                }
            }
        }

        return formatted;
    }

    public override void Hide() {
        // While isFirstTime is still true, Dispose is skipped.
        if (!isFirstTime) {
            claimTimer.Dispose(gameScene);
        }

        base.Hide();
    }

    void Start() {

    }

    void Update() {
    }
}
