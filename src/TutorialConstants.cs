/// <summary>
/// Ids of particular tutorial steps, matched against the stepData.id that TutorialStep reads from
/// each step's map.
/// </summary>
public static class TutorialConstants
{
    public static readonly int SELECT_JACKRUSSEL_FOR_QUEST_STEP_ID = 20;
    public static readonly int GIVING_LABRADOR_CARD_STEP_ID = 50;
    public static readonly int SELECT_LABRADOR_FOR_QUEST_STEP_ID = 60;
    public static readonly int SELECT_HERDING_FOR_QUEST_STEP_ID = 80;
    public static readonly int BREED_STEP_ID = 100;
}
