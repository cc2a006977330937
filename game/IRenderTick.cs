/// <summary>
/// Declares one method, Update, which takes an int count and a float deltaTime.
/// </summary>
public interface IRenderTick
{
    void Update(int count, float deltaTime);
}
