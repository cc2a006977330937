/// <summary>
/// Has the same Update(count, deltaTime) shape as IRenderTick, but is a separate type.
/// </summary>
public interface ITick
{
    void Update(int count, float deltaTime);
}
