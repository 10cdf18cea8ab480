/// <summary>
/// Names a loaded scene where the scene's flow (its prefabs and settings) is looked up by name.
/// </summary>
public struct SceneFlowId
{
    private readonly Scene scene;

    public SceneFlowId(Scene scene)
    {
        this.scene = scene;
    }

    public static implicit operator SceneFlowId(Scene scene)
    {
        return new SceneFlowId(scene);
    }

    public override string ToString()
    {
        return scene.ToString();
    }
}
