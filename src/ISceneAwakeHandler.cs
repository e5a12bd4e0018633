/// <summary>
/// One call hands over the scene arguments, history and transition together.
/// </summary>
public interface ISceneAwakeHandler
{
    void SceneAwake(SceneArguments args, SceneHistory history, SceneTransition transition);
}
