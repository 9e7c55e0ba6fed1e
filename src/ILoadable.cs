/// <summary>
/// A component that reads its tuning values from ProtoGameParamsLoader.
/// </summary>
public interface ILoadable
{
    void LoadParams();
}
