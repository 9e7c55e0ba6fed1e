public static class MainScreen
{
    public static void Build()
    {
        Managers.AddAll();
    }
}
