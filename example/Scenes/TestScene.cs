public static class TestScene
{
    public static void Build()
    {
    }
}
