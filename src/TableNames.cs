/// <summary>
/// Names of the spawn tables an Infinity scene picks from at random (the first five values); the
/// SpawnTablesContainer data holds a table under each name.
/// </summary>
public enum TableNames
{
    spawnInfinity1,
    spawnInfinity2,
    spawnInfinity3,
    spawnInfinity4,
    spawnInfinity5
}
