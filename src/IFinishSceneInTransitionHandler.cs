/// <summary>
/// A single method, FinishInTransition, with no arguments and no result.
/// </summary>
public interface IFinishSceneInTransitionHandler
{
    void FinishInTransition();
}
