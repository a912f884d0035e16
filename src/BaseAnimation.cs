/// <summary>
/// Abstract base holding animation timing values with an empty, overridable Update.
/// </summary>
public abstract class BaseAnimation{
    public float speed;
    public float delayTime;
    public float aliveTime;

    public virtual void Update()
    {

    }
}
