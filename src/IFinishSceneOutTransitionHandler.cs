/// <summary>
/// A single method, FinishOutTransition, with no arguments and no result.
/// </summary>
public interface IFinishSceneOutTransitionHandler
{
    void FinishOutTransition();
}
