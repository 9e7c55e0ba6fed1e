public static class HomeScene
{
    public static void Build()
    {
        Managers.AddAll();
    }
}
