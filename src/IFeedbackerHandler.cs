/// <summary>
/// Adds a line to every feedback report (under 【追加メッセージ】) while registered with
/// Feedbacker.AddHandler.
/// </summary>
public interface IFeedbackerHandler
{
    string GetAddFeedbackMessage();
}
