namespace TutorialMessage
{
    // Imported by MergeSlotsController. No tutorial ships (see TutorialManager), so it holds no
    // messages.
}
