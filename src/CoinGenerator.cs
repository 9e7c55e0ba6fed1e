using UnityEngine;

/// <summary>
/// Заполняет террейн случайным содержимым 
/// </summary>
public class CoinGenerator : DefaultGenerator
{

}
