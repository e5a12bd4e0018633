/// <summary>
/// One method that builds and returns a SceneTransition object.
/// </summary>
public interface ICreateFirstSceneTransitionHandler
{
    SceneTransition CreateFirstSceneTransition();
}
