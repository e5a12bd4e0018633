/// <summary>
/// A single method, BeginOutTransition, with no arguments and no result.
/// </summary>
public interface IBeginSceneOutTransitionHandler
{
    void BeginOutTransition();
}
