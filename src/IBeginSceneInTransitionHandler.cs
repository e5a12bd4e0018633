/// <summary>
/// A single method, BeginInTransition, with no arguments and no result.
/// </summary>
public interface IBeginSceneInTransitionHandler
{
    void BeginInTransition();
}
