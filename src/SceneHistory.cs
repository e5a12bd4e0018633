/// <summary>
/// Empty history type that SceneChanger stores on its stack and returns to a scene on Prev.
/// </summary>
public class SceneHistory {
}
