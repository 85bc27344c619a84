// Sprite-name prefix of the tutorial guide character; TutorialBubble appends the sub-step's characterId.
public class TutorialGuideManager
{
    public static string spritePrefix = "guide_";
}
