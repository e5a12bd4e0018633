/// <summary>
/// A single method, SceneEnd, with no arguments and no result.
/// </summary>
public interface ISceneEndHandler
{
    void SceneEnd();
}
