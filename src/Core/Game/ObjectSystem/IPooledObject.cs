namespace Core.Game.ObjectSystem
{
    /// <summary>
    /// Marks an object that is handed out by a pool and returned to it.
    /// </summary>
    public interface IPooledObject
    {
    }
}
