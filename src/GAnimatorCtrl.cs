/// <summary>
/// A piece's animation controller: the clip it plays and the controller path it comes from.
/// </summary>
public class GAnimatorCtrl
{
    public string animationName;
    public string controllerPath;

    public void PlayAnimation(string name, string path)
    {
        animationName = name;
        controllerPath = path;
    }
}
