/// <summary>
/// One method that builds and returns a SceneHistory object.
/// </summary>
public interface ICreateSceneHistoryHandler
{
    SceneHistory CreateHistory();
}
