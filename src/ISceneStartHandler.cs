/// <summary>
/// A single method, SceneStart, with no arguments and no result.
/// </summary>
public interface ISceneStartHandler
{
    void SceneStart();
}
