/// <summary>
/// The tutorial's progress is the saved tutorial step. No tutorial steps ship, so every player
/// has completed it.
/// </summary>
public static class TutorialManager
{
    /// <summary>
    /// Number of tutorial steps.
    /// </summary>
    private const int STEP_COUNT = 0;

    public static bool IsCompleteTutrial => SaveManager.GameData.UserData.TutorialStep >= STEP_COUNT;
}
