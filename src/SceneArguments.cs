/// <summary>
/// Empty argument type that SceneChanger passes through to a scene's SceneAwake.
/// </summary>
public class SceneArguments {
}
