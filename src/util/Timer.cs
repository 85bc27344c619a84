/*
 * Adds the time given by whoever calls Update and fires completeTimerHandler once duration is
 * reached; Dispose stops it and removes it from a GameScene's updatables.
 */
namespace util
{
    public class Timer
    {
        public delegate void CompleteTimerHandler();

        public event CompleteTimerHandler completeTimerHandler;

        public float duration;
        public float elapsed;
        public bool repeat;
        public bool isRunning;

        public Timer(float duration, bool repeat, bool isRunning)
        {
            this.duration = duration;
            this.repeat = repeat;
            this.isRunning = isRunning;
        }

        public void Update(float deltaTime)
        {
            if (!isRunning)
            {
                return;
            }
            elapsed += deltaTime;
            if (elapsed < duration)
            {
                return;
            }
            if (repeat)
            {
                // Keeps the overshoot: duration 1 and elapsed 1.3 leave 0.3, so repeats keep their
                // period; one Update fires at most once however far elapsed runs past.
                elapsed -= duration;
            }
            else
            {
                isRunning = false;
            }
            if (completeTimerHandler != null)
            {
                completeTimerHandler();
            }
        }

        public void Dispose(GameScene gameScene)
        {
            isRunning = false;
            completeTimerHandler = null;
            gameScene.RemoveUpdateable(this);
        }
    }
}
